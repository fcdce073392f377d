using UnityEngine;

namespace App.Core.GameObjectManager
{
	/// <summary>
	/// Added by GOManager.Init. Creates and destroys scene objects for GOManager.
	/// </summary>
	public class GOScript : MonoBehaviour
	{
		// Создание копии префаба
		public GameObject InstantiateObject(GameObject prefab)
		{
			return Instantiate(prefab) as GameObject;
		}

		// Уничтожение обьекта в конце кадра
		public void DestroyObject(GameObject obj)
		{
			Destroy(obj);
		}
	}
}
