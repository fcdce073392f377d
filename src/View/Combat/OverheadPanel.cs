/*
 * Keeps a text element on an overhead container together with a shown flag. Show and Hide only
 * flip that flag and touch no scene object. Destruct releases the text wrapper.
 */
using App.Core.GameObjectManager;
using App.Core.TaskManager;
using App.Localization;
using UnityEngine;
using App.Controller.Quests;
using App.Controller.Skills;
using App.Controller.Items;

namespace App.View.Combat
{
    public class OverheadPanel
    {
        public OverheadPanel(GameObject container)
        {
            _container = container;

            _titleText = new TKText(_container);
        }

        #region Details

        #region Vars

        private GameObject _container;

        private TKText _titleText;

        /// <summary>
        /// Guards Show and Hide so that repeated calls change nothing.
        /// </summary>
        private bool _isShow;
        #endregion

        public void Show()
        {
            if (_isShow)
            {
                return;
            }
            _isShow = true;
        }

        public void Hide()
        {
            if (!_isShow)
            {
                return;
            }
            _isShow = false;
        }

        public void Destruct()
        {
            _container = null;
            _titleText.Destruct();
            _titleText = null;
        }

        #endregion
    }
}
