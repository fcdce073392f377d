/*
 * Shows the hire-staff message. Six prefab rows are positioned once; each time the message opens,
 * it reads four upgrade values from the message data, wraps the rows in HireBox scroll items and
 * fills a vertical scroller with the in-game friend list. Opening clears the staff controller's
 * hire state and closing sends it with the same upgrade values, so those two calls bracket
 * whatever is picked while the message is open.
 */
namespace App.View.Messages
{
	using UnityEngine;
	using App.Core;
	using App.Core.GameObjectManager;
	using App.Core.DisplayManager;
	using App.Localization;
	using App.Core.ButtonsManager;
	using App.Core.ScrollManager;
	using App.Controller.Shop;
	using App.Controller.Social;
	using System.Collections.Generic;
	using App.Controller.Staff;

	public class AddStaff : BaseMessage
	{
		private GameObject _items;
		private List<GameObject> _itemList;
		private Scroller _scroller;
		/// <summary>
		/// Number of row objects Item0 to Item5 looked up in the prefab; InitChilds and InitScroll
		/// both index _itemList up to this count.
		/// </summary>
		private int _maxCountItems = 6;
		private int _itemHeight = 80;
		private string _upgradeInfo = string.Empty;
		private string _upgradeType = string.Empty;
		private string _upgradeFace = string.Empty;
		private int _upgradeSubtype;

		public AddStaff()
			: base("Gui/Messages/MessageContent/AddStaff", "AddStaff")
		{
		}

		public override void PreInit()
		{
			SetBundlPrefab("messages", "AddStaff");
		}

		protected override void InitChilds()
		{
			base.InitChilds();
			// Row pitch in display units; at a multiplier of 1 the rows sit at y = 0, -80, -160
			// and so on down to -400.
			_itemHeight = DisplayController.Mult(80);

			_itemList = new List<GameObject>();
			_items = GOManager.GetChildByName(_clip, "Items");

			for (int i = 0; i < _maxCountItems; i++)
			{
				GameObject go = GOManager.GetChildByName(_items, "Item" + i);
				GOManager.SetY(go, -i * _itemHeight);
				_itemList.Add(go);
			}
		}

		protected override void DestructChilds()
		{
			base.DestructChilds();
			_itemList.Clear();
			_itemList = null;
			_items = null;
		}

		protected override void SetContent()
		{
			base.SetContent();
			StaffController.CleanHireFriend();
			// Dictionary indexing needs all four keys present, as ShowMessage.AddStaff adds them;
			// a subtype that is not a boxed int falls back to 0.
			_upgradeInfo = _data.Info["upgradeInfo"] as string;
			_upgradeType = _data.Info["upgradeType"] as string;
			_upgradeFace = _data.Info["upgradeFace"] as string;
			_upgradeSubtype = _data.Info["upgradeSubtype"] is int ? (int)_data.Info["upgradeSubtype"] : 0;

			SetTitle(Lang.Transl("Hire staff"));
			SetOkButtons(Lang.Transl("Close"), ClickOk);
			UpdateView();
			InitScroll();
		}
		
		private void ClickOk(object obj)
		{
			HideMessage();
		}

		private void UpdateView()
		{

		}

		protected override void UnSetContent()
		{
			base.UnSetContent();
			DestructScroll();
			StaffController.SendHireFriend(_upgradeType, _upgradeSubtype, _upgradeInfo, _upgradeFace);
		}

		#region Scroll

		private void InitScroll()
		{
			List<BaseScrollItem> list = new List<BaseScrollItem>();
			for (int i = 0; i < _maxCountItems; i++)
			{
				HireBox item = new HireBox(_itemList[i]);
				item.SetSize(900, _itemHeight);
				item.SetType(_upgradeType, _upgradeSubtype);
				list.Add(item);
			}
			_scroller = new Scroller(list, new List<object>());
			_scroller.Init(GOManager.GetChildByName(_items, "ScrollMask"), Scroller.Type.Vertical);
			_scroller.SetItemsScrolled(null);
			// The visible height is one row less than the row count, for example 5 × 80 = 400 at a
			// multiplier of 1.
			_scroller.SetSize(new Vector2(100, (_maxCountItems - 1) * _itemHeight));

			List<App.Controller.Social.FriendData> friends = SocialController.GetUserInGame();
			List<object> friendsList = new List<object>(friends);
			_scroller.UpdateData(friendsList);
		}

		private void DestructScroll()
		{
			_scroller.Destruct();
			_scroller = null;
		}

		#endregion
	}
}
