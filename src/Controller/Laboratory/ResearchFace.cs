/*
 * A single shared instance loads research sprites from one collection and returns scaled sprite
 * objects. Init creates a new SpriteCreator on every call and must run before any lookup, since
 * GetSprite uses the creator and the returned object without checks. GetSprite applies the display
 * multiplier for a base of 1.0. GetFace with a base scale then overwrites that scale.
 */
using UnityEngine;

using App.Core.SpriteManager;
using App.Core.DisplayManager;

namespace App.Controller.Laboratory
{
    public class ResearchFace
    {
        private string _pathCollection = "Source/Research/scResearch";
        private string _namePrefix = "charFace";

        private SpriteCreator _spriteManager = null;

        private static readonly ResearchFace _instance;

        private ResearchFace()
        {
        }

        static ResearchFace()
        {
            _instance = new ResearchFace();
        }

        public static ResearchFace Instance
        {
            get { return _instance; }
        }

        public static void Init()
        {
            Instance._spriteManager = new SpriteCreator(Instance._pathCollection, Instance._namePrefix);
            Instance._spriteManager.Init();
        }

        /// <summary>
        /// The scale comes from DisplayController.FloatMult(1.0f) and is applied to x and y, with z
        /// kept at 1. The name must resolve to a sprite, because the returned object is used before
        /// any null check.
        /// </summary>
        public static GameObject GetSprite(string name)
        {
            GameObject go = Instance._spriteManager.GetSprite(name);
            tk2dSprite sprite = go.GetComponent<tk2dSprite>();
            float scale = DisplayController.FloatMult(1.0f);
            if (sprite != null)
            {
                sprite.scale = new Vector3(scale, scale, 1.0f);
            }

            return go;
        }

        public static GameObject GetFace(ResearchData research)
        {
            return GetSprite(research.Face);
        }

        /// <summary>
        /// The sprite already carries the 1.0-based scale from GetSprite. This replaces it with the
        /// multiplier for baseScale.
        /// </summary>
        public static GameObject GetFace(string face, float baseScale)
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
    }
}
