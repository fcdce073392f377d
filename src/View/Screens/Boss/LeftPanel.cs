/*
 * Screen panel listing the attacking players in a boss fight. On init it creates an AttackerBox,
 * with its index, for each child of the Items object. ShowContent then fills the boxes in order
 * from the user list.
 */
using System;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using App.Controller.Combat;
using App.Controller.Items;
using App.Controller.Locations;
using App.Controller.Shop;
using App.Controller.User;
using App.Core.Effects;
using App.Core.EventManager;
using App.Core.FrameManager;
using App.Core.GameObjectManager;
using App.Core.InputManager;
using App.Localization;
using App.View.Messages;
using UnityEngine;

namespace App.View.Screens.Boss
{
    /// <summary>
    /// Панель, отображающая данные о твоих игроках
    /// Боссе
    /// </summary>
    public class LeftPanel:ScreenPanel
    {
        private List<AttackerBox> _list = new List<AttackerBox>();

        public LeftPanel()
        {
        }

        protected override void OnInit()
        {
            GameObject container = GOManager.GetChildByName(_clip,"Items");
            int count = GOManager.GetCountChilds(container);
            for (int i = 0; i < count; i++)
            {
                // Boxes are found by the names Item0 to Item(count - 1) under Items.
                _list.Add(new AttackerBox(GOManager.GetChildByName(container,"Item"+i),i));
            }
        }

        protected override void OnDestruct()
        {
            _list.ForEach(e=> e.Destruct());
            _list.Clear();
        }

        public void ShowContent(List<BossCombatUserData> userList)
        {
            for (int i = 0; i < _list.Count; i++)
            {
                // Boxes past the end of the list are shown with null. For example, 4 boxes and 2
                // users leave boxes 2 and 3 empty.
                if (i < userList.Count)
                {
                    _list[i].Show(userList[i]);
                }
                else
                {
                    _list[i].Show(null);
                }
            }
        }
        public void HideContent()
        {
            // Hides each box but keeps the list, so ShowContent can reuse the boxes.
            _list.ForEach(e=> e.Hide());
        }
    }
}
