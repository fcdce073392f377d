/*
 * Builds the combat-booster row of the team selection screen: one BoosterBox for each existing
 * child named Item1 to Item5, each given a new empty ItemData, plus a translated heading. Destruct
 * tears the boxes down and drops the references.
 */
using System.Collections.Generic;
using UnityEngine;
namespace App.View.Screens.TeamSelection
{
    public class BoosterPanel
    {
        private const int MAX_COUNT_ITEMS = 5;
        private GameObject _container;
        private List<BoosterBox> _bosstersList;

        public BoosterPanel(GameObject container)
        {
            _container = container;
            _bosstersList = new List<BoosterBox>();
            // Slot names and numbers are 1-based here (Item1 to Item5). A missing child is
            // skipped, so the list can hold fewer than five boxes.
            for (int i = 1; i <= MAX_COUNT_ITEMS; i++)
            {
                GameObject box = Core.GameObjectManager.GOManager.GetChildByName(_container, "Item" + i);
                if (box != null) _bosstersList.Add(new BoosterBox(box, new Controller.Items.ItemData(), i));
            }
            var label = new TKText(Core.GameObjectManager.GOManager.GetChildByName(_container, "Label"), false);
            label.SetText(Localization.Lang.Transl("Combat boosters"), false);
            // The TKText wrapper is only needed to set the heading once, so it is not kept.
            label.Destruct();      
        }

        public void Destruct()
        {
            _bosstersList.ForEach(e =>
                                      {
                                          e.Destruct();
                                      });
            _bosstersList = null;
            _container = null;
        }
    }
}
