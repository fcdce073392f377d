/*
 * Wraps the combat background sprite so callers can tint it. After Destruct releases the sprite
 * wrapper, SetLightColor can no longer be used.
 */
using UnityEngine;

namespace App.View.Combat
{
    public class LightBackground
    {
        public LightBackground(GameObject container)
        {
            _bgSprite = new TKSprite(container);
        }

        #region Vars

        private bool _isShow;

        private TKSprite _bgSprite;

        #endregion

        public void SetLightColor(Color c)
        {
            _bgSprite.SetColor(c);
        }

        public void Destruct()
        {
            _bgSprite.Destruct();

            _bgSprite = null;
        }
    }
}
