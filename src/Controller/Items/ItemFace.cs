/*
 * A single shared instance loads item sprites from one sprite collection and builds scaled sprite
 * objects from it. Init must run first. Until it does, every lookup returns null because the
 * private GetSprite checks _isInit. The overload that takes a face name returns a single scaled
 * sprite. The overload that takes an ItemData builds a container holding the item's face sprite
 * plus a grade overlay. Each sprite's x and y scale comes from DisplayController.FloatMult of the
 * base scale, and z stays 1.
 */
using UnityEngine;
using App.Core.SpriteManager;
using App.Core.GameObjectManager;
using App.Core.DisplayManager;

namespace App.Controller.Items
{
    public class ItemFace
    {
        private string _pathCollection = "Source/Items/scItems";
        private string _namePrefix = "item";

        private SpriteCreator _spriteManagerResource = null;

        private bool _isInit = false;

        private static readonly ItemFace _instance;

        private ItemFace()
        {
        }

        static ItemFace()
        {
            _instance = new ItemFace();
        }

        public static ItemFace Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Creates and initialises a new SpriteCreator only when none exists or the current one
        /// reports it is not initialised, so repeated calls reuse a ready creator. _isInit is set
        /// to true in both cases.
        /// </summary>
        public static void Init()
        {
            if (Instance._spriteManagerResource == null || !Instance._spriteManagerResource.IsInit())
            {
                Instance._spriteManagerResource = new SpriteCreator(Instance._pathCollection, Instance._namePrefix);
                Instance._spriteManagerResource.Init();
            }

            Instance._isInit = true;
        }

        /// <summary>
        /// The one gate on the instance's init flag. Every public overload looks sprites up through
        /// this method.
        /// </summary>
        private static GameObject GetSprite(string name)
        {
            if (!Instance._isInit)
            {
                return null;
            }

            return Instance._spriteManagerResource.GetSprite(name);
        }

        public static GameObject GetSprite(string face, float baseScale)
        {
            float scale = DisplayController.FloatMult(baseScale);

            GameObject go = GetSprite(face);

            if (go != null)
            {
                tk2dSprite sprite = go.GetComponent<tk2dSprite>();
                if (sprite != null)
                {
                    sprite.scale = new Vector3(scale, scale, 1.0f);
                }
            }

            return go;
        }

        /// <summary>
        /// Returns null before Init or when item is null. Otherwise it always returns a container
        /// named "ItemFace", which is empty if neither sprite is found. The face sprite sits at
        /// local z -0.01 and the grade overlay at z 0, so the two never share a depth.
        /// </summary>
        public static GameObject GetSprite(ItemData item, float baseScale)
        {
            float scale = DisplayController.FloatMult(baseScale);

            if (!Instance._isInit || item == null)
            {
                return null;
            }

            GameObject container = new GameObject();
            container.name = "ItemFace";

            GameObject img = GetSprite(item.Face);
            if (img != null)
            {
                tk2dSprite sprite = img.GetComponent<tk2dSprite>();
                if (sprite != null)
                {
                    sprite.scale = new Vector3(scale, scale, 1.0f);
                }

                GOManager.SetParent(container, img);
                img.transform.localPosition = new Vector3(0.0f, 0.0f, -0.01f);
            }

            // The grade name is lowercased to match the sprite name. For example, Grade 4 gives
            // "Artefact", which becomes "artefact".
            GameObject gradeImg = GetSprite(item.GetGrade().ToLower());
            if (gradeImg != null)
            {
                tk2dSprite sprite = gradeImg.GetComponent<tk2dSprite>();
                if (sprite != null)
                {
                    sprite.scale = new Vector3(scale, scale, 1.0f);
                }

                GOManager.SetParent(container, gradeImg);
                gradeImg.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            }

            return container;
        }
    }
}
