/*
 * Supplies skill icon sprites through one shared instance, created in the static constructor. Init
 * must run first: it builds a SpriteCreator over the skills collection path and name prefix and
 * marks the instance ready. Until then, GetSprite returns null. Each fetched sprite is scaled
 * uniformly by the display multiplier.
 */
using App.Core.SpriteManager;
using UnityEngine;
using App.Core.DisplayManager;

namespace App.Controller.Skills
{
    public class SkillFace
    {
        private static readonly SkillFace _instance;
        private SpriteCreator _spriteManager;
        private bool _isInit = false;

        private string _pathCollection = @"Source/Skills/scSkills";

        private string _namePrefix = @"skill";

        private SkillFace()
        {
        }

        static SkillFace()
        {
            _instance = new SkillFace();
        }

        public static SkillFace Instance
        {
            get { return _instance; }
        }

        public static void Init()
        {
            Instance._spriteManager = new SpriteCreator(Instance._pathCollection, Instance._namePrefix);
            Instance._spriteManager.Init();

            Instance._isInit = true;
            Instance._isInit = true;
        }

        /// <summary>
        /// Numeric overload; converts the id to a string and uses the same lookup.
        /// </summary>
        public static GameObject GetSprite(int name)
        {
            return GetSprite(name.ToString());
        }

        public static GameObject GetSprite(string name)
        {
            if (!Instance._isInit)
                return null;
            // When the object has a tk2dSprite, it gets the same x and y scale from
            // DisplayController.FloatMult(1f), with z kept at 1.
            GameObject face = Instance._spriteManager.GetSprite(name);
            tk2dSprite sprite = face.GetComponent<tk2dSprite>();
            float scale = DisplayController.FloatMult(1f);
            if (sprite != null)
            {
                sprite.scale = new Vector3(scale, scale, 1f);
            }
            return face;
        }
    }
}
