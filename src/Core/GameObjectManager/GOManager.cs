/*
 * Static helpers for the scene hierarchy: parenting, finding and counting children, activation,
 * colliders, alpha, positions, sizes and bounds, plus prefab loading and creation. Init must run
 * first. It finds the "EnterPoint" object, creates a child named "GOManager" under it and adds a
 * GOScript to that child. Instantiate and Destroy pass their work to that GOScript and do nothing
 * while _isInit is false. Most other helpers are stateless and take their objects as arguments.
 * The size helpers walk the hierarchy recursively and use the z of a returned point as a marker
 * for "no vertices found".
 */
using System.Linq;
using System.Collections.Generic;
using App.Core.DisplayManager;
using UnityEngine;
using System;

namespace App.Core.GameObjectManager
{
    public class GOManager
    {
		// Поворот обьекта
		public enum FacingDirection
		{
			/// <summary>
			/// Each value is a sprite's resting angle in degrees. FaceObject subtracts it from the
			/// direction angle.
			/// </summary>
			UP = 270,
			DOWN = 90,
			LEFT = 180,
			RIGHT = 0
		};

		// Название обьекта-родителя
		private string _parentName = "EnterPoint";

		// Название обьекта
		private string _objectName = "GOManager";

		// Собственный обьект на сцене
		private GameObject _object;

		// Обьект-родитель
		private GameObject _parent;

		// Флаг инициализированности
		private bool _isInit;

		// Создатель префабов
		private GOScript _prefabScript;

		public GOManager()
        {

        }

		#region Singleton

		private static readonly GOManager _instance = new GOManager();

		public static GOManager Instance
		{
			get { return _instance; }
		}

		// Инициализация
		public static void Init()
		{
			// Нахождение родителя
			Instance._parent = GameObject.Find(Instance._parentName);

			// Создание обьекта
			Instance._object = new GameObject(Instance._objectName);

			// Добавление обьекта к родителю
			SetParent(Instance._parent, Instance._object);


			// This is always true after `new GameObject`. The GOScript is added even when no
			// "EnterPoint" was found, because SetParent then just returns.
			if (Instance._object != null)
			{
				Instance._prefabScript = Instance._object.AddComponent<GOScript>();

				Instance._isInit = true;
			}
		}
		#endregion

		#region PrefabCreater

		// Оболчка для вызова 2 методов - загрузки и создания префаба из ресурсов
		public static GameObject LoadFromResources(string path, GameObject parent = null)
		{
			// Загрузка префаба
			GameObject prefab = Load(path);

			// Создание префаба из загруженного
			GameObject instance = null;
			// When Load finds nothing, instance stays null. When Instantiate runs before Init, it
			// returns null too. In both cases SetParent below ignores the null child and the
			// caller gets null.
			if (prefab != null)
			{
				instance = Instantiate(prefab);
			}

			// Если можно запихнуть префаб в родительский обьект
			if (parent != null)
				SetParent(parent, instance);

			// Вернуть созданный префаб
			return instance;
		}

		// Создание Обьекта из префаба 
		public static GameObject Instantiate(GameObject prefab)
		{
			if (!Instance._isInit)
				return null;

			// Отдать работу скрипту-создателю
			return Instance._prefabScript.InstantiateObject(prefab);
		}
		#endregion

		// Получение пути обьекта
		public static string GetPath(GameObject current, string prevPath = "")
        {
			// Each level puts its own name plus "/" before the path built from its ancestors. For
			// child "B" under root "A" with an empty prevPath, the result is "A/B/", with a
			// trailing slash.
			string returnPath = current.name + "/" + prevPath;
			if (current.transform.parent != null)
				returnPath = GetPath(current.transform.parent.gameObject, prevPath) + returnPath;

			return returnPath;
        }

		// Получить квартерион, чтобы обьект "смотрел" в направлении, указанном в принесенных параметров начальной позици, позиции обьекта, куда смотреть и длины смещения по углу
		public static Quaternion FaceObject(Vector2 startingPosition, Vector2 targetPosition, FacingDirection facing)
		{
			Vector2 dir = targetPosition - startingPosition;
			float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg; // Высчитывание угла через arctan

			// Example: start (0,0) and target (0,1) give atan2 = 90°. With UP (270) the angle
			// becomes -180°, and that is the rotation applied around Z.
			angle -= (float)facing;

			Quaternion rot = Quaternion.AngleAxis(angle, Vector3.forward);
			return rot;
		}

		// Уничтожить обьект 
		public static void Destroy(GameObject obj)
		{
			if (!Instance._isInit)
				return;

			Instance._prefabScript.DestroyObject(obj);
		}

		// Добавление одного обьекта к другому
		public static void SetParent(GameObject parent, GameObject child, bool changePosition = true)
		{
			// If either object is null, the call does nothing.
			if (parent == null || child == null)
				return;

			// Запоминание позиции потомка
			Vector3 lastPosition = child.transform.position;

			// Добавление родителя
			child.transform.parent = parent.transform;

			// Смещение относительно родителя
			if (changePosition)
				child.transform.localPosition = new Vector3(0, 0, 0);

			// Возвращения обратно глобальной позиции
			else
				child.transform.position = lastPosition;
		}

		// Загрузить префаб по указанному пути
		public static GameObject Load(string path)
		{
			// `as` gives null when the path is missing or the asset is not a GameObject.
			return Resources.Load(path, typeof(GameObject)) as GameObject;
		}

		// Методам по отгрузке переданных ассетов
		public static void UnLoad(UnityEngine.Object asset)
		{
			if (asset == null)
				return;
			Resources.UnloadAsset(asset);
		}

		// Установка активности обьекта
		public static void SetActive(GameObject clip, bool value)
		{
			if (clip != null)
				clip.SetActive(value);
		}

		// Получение дочернего обьекта по имени
		public static GameObject GetChildByName(GameObject parent, string name)
		{
			if (parent == null)
				return null;

			// Only direct children are checked, in transform order, and the first match by name
			// wins.
			foreach (Transform trs in parent.transform)
            {
				if (trs.gameObject.name == name)
					return trs.gameObject;
			}
			return null;
		}

		// Получние кличества дочерних обьектов
		public static int GetCountChilds(GameObject parent)
		{
			if (parent == null)
				return 0;
			return parent.transform.childCount;
		}

		// Вернут илист всех дочерних обьектов плоским списком
		public static List<GameObject> GetAllChilds(GameObject parent)
		{
			List<GameObject> returnList = new List<GameObject>();
			if (parent != null)
			{
				// Only direct children are included. The caller gets a separate list, so
				// DestroyAllGhilds and the activation helpers loop over that list and not over the
				// live transform.
				returnList.AddRange(from Transform trs in parent.transform select trs.gameObject);
			}


			return returnList;
		}

		// Рецурсивный сбор всех дочерних объектов
		public static List<GameObject> GetAbsoluteAllChilds(ref List<GameObject> returnList, GameObject parent, bool addParent = false)
		{
			// The order is depth-first pre-order. Descendants are always added, but the starting
			// object is added only when addParent is true. The method appends to the list it is
			// given and returns that same list.
			if (addParent)
				returnList.Add(parent);


			foreach (Transform transform in parent.transform)
			{
				GetAbsoluteAllChilds(ref returnList, transform.gameObject, true);
			}
			return returnList;
		}

		// Вернуть дочерний обьект с указанным номером
		public static GameObject GetChildAt(GameObject parent, int number)
		{
			if (parent == null)
				return null;

			int i = 0;
			foreach (Transform trs in parent.transform)
            {
				// The index follows transform order. A negative index or one past the last child
				// returns null.
				if (i == number)
					return trs.gameObject;
				i++;
			}

			// Не найден
			return null;
		}

		// Установить степень прозрачности указанному обьекту
		public static void SetAlpha(GameObject parent, double alpha)
		{
			// Сброс степени прозрачности при ошибках
			if (alpha < 0)
				alpha = 0;
			// Values outside [0, 1] are clamped, so 1.5 becomes 1. Only tk2dSprite alpha changes
			// and RGB is kept, but the change reaches every descendant.
			if (alpha > 1)
				alpha = 1;

			tk2dSprite sprite = parent.GetComponent<tk2dSprite>();
			if (sprite != null)
				sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, (float)alpha);

			foreach (Transform childTransform in parent.transform)
			{
				SetAlpha(childTransform.gameObject, alpha);
			}


		}

		// Уничтожить все дочернии обьекты
		public static void DestroyAllGhilds(GameObject imageContainer)
		{
			List<GameObject> gameObjectList = App.Core.GameObjectManager.GOManager.GetAllChilds(imageContainer);
			foreach (GameObject obj in gameObjectList)
			{
				App.Core.GameObjectManager.GOManager.Destroy(obj);
			}
		}

		// Скрыть дочерние обьекты
		public static void DeactivateAllChilds(GameObject imageContainer)
		{
			List<GameObject> gameObjectList = App.Core.GameObjectManager.GOManager.GetAllChilds(imageContainer);
			foreach (GameObject obj in gameObjectList)
			{
				obj.SetActive(false);
			}
		}

		// Показать дочернии обьекты
		public static void ActivateAllChilds(GameObject imageContainer)
		{
			List<GameObject> gameObjectList = App.Core.GameObjectManager.GOManager.GetAllChilds(imageContainer);
			foreach (GameObject obj in gameObjectList)
			{
				obj.SetActive(true);
			}
		}

		// Выключить/Включить колайдеры у дочерних обьектов
		public static void ActiveColliders(GameObject imageContainer, bool state)
		{
			List<GameObject> gameObjectList = App.Core.GameObjectManager.GOManager.GetAllChilds(imageContainer);
			foreach (GameObject obj in gameObjectList)
			{
				// Only BoxColliders on direct children are switched. Grandchildren keep their
				// state.
				BoxCollider collider = obj.GetComponent<BoxCollider>();
				if (collider != null)
					collider.enabled = state;
			}
		}

		// Вернуть размер обьекта
		public static Vector2 GetSizeObj(GameObject obj, bool useNotActive = false)
		{
            // This is the world axis-aligned size of the object's own Renderer, with Z dropped.
            // Children are not included.
            var objSize = (Vector2)obj.GetComponent<Renderer>().bounds.size;

			return objSize;
		}

		public static Bounds GetBounds(GameObject obj)
		{
			Bounds bounds = new Bounds();
			bool hasBounds = false;

			Renderer renderer = obj.transform.GetComponent<Renderer>();

			if (renderer != null)
			{
				bounds = renderer.bounds;
				hasBounds = true;
			}
			// Рекурсивный сбор
			foreach (Transform transform in obj.transform)
			{
				// Subtrees with no Renderer anywhere, inactive ones included, are skipped. Merging
				// them would add the default empty Bounds at the world origin. If nothing is found
				// at all, the result is an empty Bounds at the origin.
				if (transform.GetComponentsInChildren<Renderer>(true).Length == 0)
					continue;
				Bounds childBounds = GetBounds(transform.gameObject);
				if (hasBounds)
					bounds.Encapsulate(childBounds);
				else
				{
					bounds = childBounds;
					hasBounds = true;
				}
			}

			return bounds;
		}

		// Получить размер обьекта, используя его вершины
		public static Vector2 GetSize(GameObject obj, bool useNotActive = false)
		{
			Vector3 minPoint = GetMinPositionPoint(obj, useNotActive);
			Vector3 maxPoint = GetMaxPositionPoint(obj, useNotActive);

			// A z of -1 from either helper means no vertex was found, and then the size is zero.
			// Example: min (-2,1,0) and max (3,4,0) give a size of (5,3).
			if (minPoint.z != 0 || maxPoint.z != 0)
				return new Vector2(0, 0);

			return new Vector2(Mathf.Abs(maxPoint.x - minPoint.x), Mathf.Abs(maxPoint.y - minPoint.y));
		}

		// Получить максимальную точку обьекта, используя его вершины
		public static Vector3 GetMaxPositionPoint(GameObject obj, bool useNotActive = false)
		{
			float maxX = 0f;
			float maxY = 0f;
			// The flags make the first vertex found replace the starting 0. Without them, an
			// object lying entirely at negative X or Y would report 0 as its maximum.
			bool flagX = false;
			bool flagY = false;

			if (obj != null)
			{

				if (obj.activeInHierarchy || useNotActive)
				{
					var meshFilter = obj.GetComponent<MeshFilter>();
					if (meshFilter != null)
					{
						Mesh mesh = meshFilter.sharedMesh;
						if (mesh != null)
						{
							foreach (Vector3 vec in mesh.vertices)
							{
								// Vertices go into world space, so scale, rotation and position
								// count, and the result compares directly with the results from
								// children.
								Vector3 someChanges = obj.transform.TransformPoint(vec);
								if (!flagX || maxX < (someChanges.x))
								{
									maxX = someChanges.x;
									flagX = true;
								}
								if (!flagY || maxY < (someChanges.y))
								{
									maxY = someChanges.y;
									flagY = true;
								}
							}
						}
					}
				}
			}

			// Рекурсивный расчет
			List<GameObject> allChilds = GetAllChilds(obj);
			foreach (GameObject childObj in allChilds)
			{
				if (childObj.activeInHierarchy || useNotActive)
				{
					Vector3 dV = GetMaxPositionPoint(childObj, useNotActive);
					// Children that report z = -1 have no vertices and are skipped, so their
					// placeholder zeros never win.
					if (dV.z == 0)
					{

						if (!flagX || dV.x > maxX)
						{
							maxX = dV.x;
							flagX = true;
						}
						if (!flagY || dV.y > maxY)
						{
							maxY = dV.y;
							flagY = true;
						}

					}
				}
			}

			// Z is a marker and not a coordinate: 0 means at least one vertex was found, -1 means
			// none was.
			return new Vector3(maxX, maxY, flagX || flagY ? 0 : -1);
		}

		// Получить минимальную точку обьекта, используя его вершины
		public static Vector3 GetMinPositionPoint(GameObject obj, bool useNotActive = false)
		{
			float minX = 0f;
			float minY = 0f;
			bool flagX = false;
			bool flagY = false;

			if (obj != null)
			{
				if (obj.activeInHierarchy || useNotActive)
				{
					var meshFilter = obj.GetComponent<MeshFilter>();
					if (meshFilter != null)
					{
						Mesh mesh = meshFilter.sharedMesh;
						if (mesh != null)
						{
							foreach (Vector3 vec in mesh.vertices)
							{
								Vector3 someChanges = obj.transform.TransformPoint(vec);
								// This mirrors GetMaxPositionPoint, keeping the smaller value
								// instead. The flags again make the first vertex replace the
								// starting 0.
								if (!flagX || minX > (someChanges.x))
								{
									minX = someChanges.x;
									flagX = true;
								}
								if (!flagY || minY > (someChanges.y))
								{
									minY = someChanges.y;
									flagY = true;
								}
							}
						}
					}
				}
			}

			// Рекурсивный сбор
			List<GameObject> allChilds = GetAllChilds(obj);
			foreach (GameObject childObj in allChilds)
			{
				if (childObj.activeInHierarchy || useNotActive)
				{
					Vector3 dV = GetMinPositionPoint(childObj, useNotActive);
					if (dV.z == 0)
					{

						if (!flagX || dV.x < minX)
						{
							minX = dV.x;
							flagX = true;
						}
						if (!flagY || dV.y < minY)
						{
							minY = dV.y;
							flagY = true;
						}

					}
				}
			}

			// Z again marks whether any vertex was found, with the same meaning as in
			// GetMaxPositionPoint.
			return new Vector3(minX, minY, flagX || flagY ? 0 : -1);
		}

		//Set Position
		public static void SetPosition(GameObject container, Vector3 position, bool isLocal = true)
		{
			if (container == null)
				return;
			if (isLocal)
				container.transform.localPosition = position;
			else
				container.transform.position = position;
		}

		// Установить Y состояние обьекту
		public static void SetY(GameObject container, float position, bool isLocal = true)
		{
			if (container == null)
				return;
			// Only Y changes, with X and Z kept. isLocal chooses the parent-relative position or
			// the world position.
			if (isLocal)
				container.transform.localPosition = new Vector3(container.transform.localPosition.x, position, container.transform.localPosition.z);
			else
				container.transform.position = new Vector3(container.transform.position.x, position, container.transform.position.z);
		}

		// Установить Х состояние обьекту
		public static void SetX(GameObject container, float position, bool isLocal = true)
		{
			if (container == null)
				return;
			if (isLocal)
				container.transform.localPosition = new Vector3(position, container.transform.localPosition.y, container.transform.localPosition.z);
			else
				container.transform.position = new Vector3(position, container.transform.position.y, container.transform.position.z);
		}

		// Вернуть путь префаба, зависящего от дисплея
		public static string GetPrefabPath()
		{
			// The folder prefix is chosen by the current display type. Any type other than FullHd
			// or Retina falls back to "Normal/".
			if (DisplayController.CurrentDisplayType == DisplayController.DisplayType.FullHd) // FullHD
				return "FullHd/";
			if (DisplayController.CurrentDisplayType == DisplayController.DisplayType.Retina) // Retina
				return "Retina/";
			return "Normal/";
		}

		// расстояние между двумя обьектами
		public static Vector3 Distance(GameObject obj1, GameObject obj2)
		{
			if (obj1 == null || obj2 == null)
				return new Vector3();

			Vector3 v = obj1.transform.position - obj2.transform.position;
			// This is the absolute difference on each axis, not a Euclidean length. For example,
			// (1,5,0) and (4,2,0) give (3,3,0). A null argument gives a zero vector.
			v = new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z));
			return v;
		}
	}
}
