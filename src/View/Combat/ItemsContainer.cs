/*
 * Shows the combat items in five fixed slot buttons, Item0 to Item4, and passes a tapped item to
 * the callback given at construction. Each transition from hidden to shown refills the slots from
 * CombatController.GetActiveCombatItems, so a repeated Show does not refresh them. Show and Hide
 * ignore their useTween argument.
 */
using UnityEngine;
using System.Collections.Generic;
using App.Controller.Items;
using App.Controller.Combat;
using App.Core.GameObjectManager;
using App.Core.ButtonsManager;
using App.View;
using App.Controller.Quests;

namespace App.View.Combat
{
	public class ItemsContainer
	{
		private const int COUNT_ITEMS = 5;
		
		private GameObject _container ;
		private List<ItemsContainerButton> _listButtons;
		private bool _isShow;
		
		private System.Action<ItemData> _onClick;
		
		public ItemsContainer(GameObject container, System.Action<ItemData> onClick)
		{
			_container = container;
			_onClick = onClick;
			
			_listButtons = new List<ItemsContainerButton>();
			
			// Slot objects must be named Item0 to Item4 under the container.
			for (int i = 0; i < COUNT_ITEMS; i++) {
				_listButtons.Add(new ItemsContainerButton(GOManager.GetChildByName(_container, "Item" + i), SelectItem, i));
			}
			
			_listButtons.ForEach(e => e.Hide());
		}
		
		public void Show(bool useTween)
		{
			if (_isShow)
				return;
				
			_isShow = true;
			
			UpdateInfo();
				
			_listButtons.ForEach(e => e.Show());
		}
		
		public void Hide(bool useTween)
		{
			if (!_isShow)
				return;
				
			_isShow = false;
			
			_listButtons.ForEach(e => e.Hide());
		}
		
		/// <summary>
		/// Empty slots pass null and are ignored; a real pick is also reported as a select_item
		/// quest trigger.
		/// </summary>
		private void SelectItem(ItemData item)
		{
			if (_onClick != null && item != null) {
				_onClick(item);
				
				TriggerController.Add("select_item", item.Tid.ToString(), 1);
			}
		}
		
		/// <summary>
		/// Fills slots in list order and blanks the rest: three items fill slots 0 to 2 and clear
		/// slots 3 and 4. Items beyond the fifth get no slot.
		/// </summary>
		private void UpdateInfo()
		{
			List<ItemData> itemsData = CombatController.GetActiveCombatItems();
			
			for (int i = 0; i < _listButtons.Count; i++) {
				if (i < itemsData.Count) {
					_listButtons[i].UpdateInfo(itemsData[i]);
				}
				else {
					_listButtons[i].UpdateInfo(null);
				}
			}
		}
		
		public void Destruct()
		{
			_container = null;
			_onClick = null;
			
			_listButtons.ForEach(e => e.Destruct());
			_listButtons.Clear();
			_listButtons = null;
		}
	}
}
