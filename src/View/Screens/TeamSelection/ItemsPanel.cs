/*
 * Builds the combat-item row of the team selection screen: one ItemBox for each existing child
 * named Item0 to Item4, using the same 0-based numbers, plus a translated heading. While the row
 * is active it listens for the SelectCombatItem event and refreshes every slot when it fires.
 * Destruct tears the boxes down.
 */
using System.Collections.Generic;
using App.Core.EventManager;
using App.Localization;
using UnityEngine;
using App.Core.GameObjectManager;
using App.Controller.Items;
namespace App.View.Screens.TeamSelection
{
    public class ItemsPanel
    {
        private const int MAX_COUNT_ITEMS = 5;

        private GameObject _container;
        private List<ItemBox> _itemList;


        public ItemsPanel(GameObject container)
        {
            _container = container;
            _itemList = new List<ItemBox>();
            // Slot numbers are 0-based here, and ItemBox compares them with the research cap. A
            // missing child is skipped.
            for (int i = 0; i < MAX_COUNT_ITEMS; i++)
            {
                GameObject box = GOManager.GetChildByName(_container, "Item" + i);
                if (box != null) _itemList.Add(new ItemBox(box, i));
            }
            var label = new TKText(GOManager.GetChildByName(_container, "Label"), false);
            label.SetText(Lang.Transl("Combat items"), false);
            label.Destruct();     
        }

        private void UpdateInfo()
        {
			// After Destruct the list is null, so a late event or call does nothing.
			if (_itemList == null)return;

            _itemList.ForEach(e =>
                                  {
                                      e.UpdateInfo();
                                  });

        }

        public void SetActive(bool value)
        {
			if (_itemList == null)return;

            _itemList.ForEach(e =>
                                  {
                                      e.SetActive(value);
                                  });
            if (value)
            {
                // The listener is attached only while the row is visible, so a selection made from
                // any slot refreshes all of them.
                AppEvents.AddListener(AppEventType.SelectCombatItem, UpdateInfo, false);
            }
            else
            {
                AppEvents.RemoveListener(AppEventType.SelectCombatItem, UpdateInfo);
            }
        }

        public void Destruct()
        {
            _itemList.ForEach(e => e.Destruct());
            _itemList = null;
            _container = null;
        }
    }
}
