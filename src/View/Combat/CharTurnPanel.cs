using System.Collections.Generic;
using App.Core.GameObjectManager;
using UnityEngine;

namespace App.View.Combat
{
    /// <summary>
    /// The combat's top row of turn slots ("Turn0".."Turn5", one a fighter of both teams): each
    /// names the fighter due in that place and empty slots are hidden.
    /// </summary>
    public class CharTurnPanel
    {
        private const int CountSlots = 6;

        private GameObject _container;

        public CharTurnPanel(GameObject container, CombatPanel combatPanel)
        {
            _container = container;
        }

        public void UpdateView(List<Fighter> fighters)
        {
            for (int i = 0; i < CountSlots; i++)
            {
                GameObject slot = GOManager.GetChildByName(_container, "Turn" + i);
                GOManager.SetActive(slot, i < fighters.Count);
                if (i < fighters.Count)
                {
                    new TKText(slot).SetText(fighters[i].GetCharacterData().Name);
                }
            }
        }

        public void Destruct()
        {
            _container = null;
        }
    }
}
