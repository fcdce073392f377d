/*
 * Holds the clip and bitmap prefabs in a singleton and instantiates or destroys copies through
 * GOManager. Init must run before Assembly2D is built, because Assembly2D checks IsInit first.
 */
using UnityEngine;

using App.Core.GameObjectManager;

namespace App.View.Animation 
{
	public class Animation2D 
    {
        private static readonly Animation2D instance = new Animation2D();

        private bool _isInit = false;

        private GameObject _clipPrefab;
        private GameObject _bitmapPrefab;

        private Animation2D() { }

	    public static Animation2D Instance { get { return instance; } }

        public static void Init()
        {
            // The flag is reset first, so calling Init again only counts as initialized if both
            // loads succeed this time too.
            instance._isInit = false;

            instance._clipPrefab = Resources.Load("Core/Animation/ClipPrefab", typeof(GameObject)) as GameObject;
            instance._bitmapPrefab = Resources.Load("Core/Animation/BitmapPrefab", typeof(GameObject)) as GameObject;

            if (instance._clipPrefab != null && instance._bitmapPrefab != null)
            {
                instance._isInit = true;
            }
        }

        public bool IsInit()
        {
            return _isInit;
        }

		public static GameObject CreateClip()
		{
            // Before a successful Init the prefab field is null.
            return GOManager.Instantiate(instance._clipPrefab);
		}

		public static GameObject CreateBitmap()
		{
            return GOManager.Instantiate(instance._bitmapPrefab);
		}

        public static void RemoveSymbol(GameObject obj)
        {
            GOManager.Destroy(obj);
        }
	}
}
