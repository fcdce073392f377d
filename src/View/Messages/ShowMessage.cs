/*
 * Builds a MessageData for each kind of message and queues it with Gui.Messages.Add. Type chooses
 * the body that will read it, and the Info keys added here are the ones that body reads, such as
 * the four upgrade keys AddStaff reads. Methods with a null guard or a precondition return without
 * queuing anything.
 */
namespace App.View.Messages
{
	using App.Localization;
	using App.Controller.Laboratory;
	using App.Controller.Staff;
	using App.Controller.Shop;
	using App.Controller.User;
	using App.Controller.Currency;
	using System;
	using App.Controller.Loader;
	using UnityEngine;

	public static class ShowMessage
	{
		public static void Text(string text)
		{
			MessageData data = new MessageData();
			data.Type = AppMessages.MessageType.TextMessage;
			// Single-argument Text passes the text untranslated, unlike ShowError and
			// ConfirmAction, which translate theirs.
			data.Info.Add("text", text);
			Gui.Messages.Add(data);
		}

		public static void Text(string title, string info, string ok, Action act)
		{
			MessageData data = new MessageData();
			data.Type = AppMessages.MessageType.TextMessage;
			data.Info.Add("title", title);
			data.Info.Add("text", info);
			data.Info.Add("ok", ok);
			data.OkAction = act;
			Gui.Messages.Add(data);
		}

		public static void ShowError(string text)
		{
			MessageData data = new MessageData();
			// Error messages cannot be closed by the back key, close button or backdrop tap,
			// because MessageAnimator.HideMessage returns for non-closable data.
			data.CanClose= false;
			data.Type = AppMessages.MessageType.ErrorMessage;
			data.Info.Add("text", Lang.Transl(text));
			Gui.Messages.Add(data);
		}

		public static void ConfirmAction(string text, Action act)
		{
			MessageData data = new MessageData();
			data.Type = AppMessages.MessageType.ConfirmAction;
			data.OkAction = act;
			data.Info.Add("text", Lang.Transl(text));
			Gui.Messages.Add(data);
		}

		public static void ConfirmBuyAction(string text, CurrencyData currency, Action act, bool check = true)
		{
			if (currency == null)
			{
				return;
			}
			// Passing check = false queues the confirmation even when the currency cannot be
			// afforded.
			if (CurrencyController.CanBuy(currency) || check == false)
			{
				MessageData data = new MessageData();
				data.Type = AppMessages.MessageType.ConfirmBuyAction;
				data.OkAction = act;
				data.Info.Add("text", Lang.Transl(text));
				// The currency object itself goes into Info alongside the translated text.
				data.Info.Add("currency", currency);
				Gui.Messages.Add(data);
			}
			else
			{
				// When the currency is unaffordable the two checks are independent: a currency
				// that is both donate and gold queues two messages, and one that is neither queues
				// none.
				if (currency.IsDonate())
				{
					NoDonate();
				}
				if (currency.IsGold())
				{
					NoGold();
				}
			}
		}

		public static void NoDonate()
		{
			MessageData data = new MessageData();
			data.Type = AppMessages.MessageType.NoMoney;
			// NoDonate and NoGold share the NoMoney body and tell it apart by the type key.
			data.Info.Add("text", Lang.Transl("You have no crystal!"));
			data.Info.Add("type", "donate");
			Gui.Messages.Add(data);
		}

		public static void NoGold()
		{
			MessageData data = new MessageData();
			data.Type = AppMessages.MessageType.NoMoney;
			data.Info.Add("text", Lang.Transl("You have no gold!"));
			data.Info.Add("type", "gold");
			Gui.Messages.Add(data);
		}

		public static void ExitGame()
		{
			// Before the tutorial is finished, the exit prompt is not shown.
			if (UserController.IsFinishTutorual() == false)
			{
				return;
			}
			MessageData data = new MessageData();
			data.Type = AppMessages.MessageType.ConfirmAction;
			data.OkAction = AppController.Quit;
			data.Info.Add("text", Lang.Transl("Get out of the game?"));
			Gui.Messages.Add(data);
		}

		public static void Tutorial(int i)
		{
			MessageData data = new MessageData();
			data.Type = AppMessages.MessageType.TextMessage;
			data.Info.Add("text", Lang.Transl("Let's select a new robot."));
			Gui.Messages.Add(data);
		}

		public static void BuyItem(ShopItemData item)
		{
			if (item == null)
			{
				return;
			}
			MessageData data = new MessageData();
			data.Type = AppMessages.MessageType.BuyItem;
			// The buy body receives the item under the key item; a null item queues nothing.
			data.Info.Add("item", item);
			Gui.Messages.Add(data);
		}

		public static void ChangeQuality()
		{
			MessageData data = new MessageData();
			data.Type = AppMessages.MessageType.ChangeQuality;
			Gui.Messages.Add(data);
		}

		public static void ChangeLanguage()
		{
			MessageData data = new MessageData();
			data.Type = AppMessages.MessageType.ChangeLanguage;
			Gui.Messages.Add(data);
		}

		public static void InviteFriends()
		{
			MessageData data = new MessageData();
			data.Type = AppMessages.MessageType.InviteFriends;
			Gui.Messages.Add(data);
		}

		public static void Research(ResearchData research)
		{
			MessageData data = new MessageData();
			data.Info.Add("data", research);
			// research must be non-null; a non-empty NeedItems list selects the Research body and
			// an empty one selects ResearchWithoutItems.
			if (research.NeedItems.Count > 0)
			{
				data.Type = AppMessages.MessageType.Research;
			}
			else
			{
				data.Type = AppMessages.MessageType.ResearchWithoutItems;
			}
			Gui.Messages.Add(data);
		}

		public static void AccelerateResearch(ResearchData research)
		{
			MessageData data = new MessageData();
			data.Info.Add("data", research);
			data.Type = AppMessages.MessageType.ResearchAccelerate;
			Gui.Messages.Add(data);
		}

		public static void ResearchInfo(ResearchData research)
		{
			MessageData data = new MessageData();
			data.Info.Add("data", research);
			data.Type = AppMessages.MessageType.ResearchInfo;
			Gui.Messages.Add(data);
		}

		public static void AddStaff(LaboratoryData laboratory)
		{
			MessageData data = new MessageData();
			data.Info.Add("upgradeType", laboratory.UpgradeType);
			// The laboratory Id travels as upgradeSubtype; AddStaff reads it as 0 unless it is
			// stored as a boxed int.
			data.Info.Add("upgradeSubtype", laboratory.Id);
			data.Info.Add("upgradeInfo", laboratory.UpgradeInfo);
			data.Info.Add("upgradeFace", laboratory.UpgradeFace);
			data.Type = AppMessages.MessageType.AddStaff;
			Gui.Messages.Add(data);
		}

		public static void SelectCombatItem(int number)
		{
			MessageData data = new MessageData();
			data.Info.Add("number", number);
			data.Type = AppMessages.MessageType.SelectCombatItem;
			Gui.Messages.Add(data);
		}

		public static void NeedResearch(string tag, float value, bool canGoToResearch = true)
		{
			// A lookup that returns null shows nothing, through the guard in the other overload.
			ResearchData research = ResearchController.GetResearch(tag, value);
			NeedResearch(research, canGoToResearch);
		}

		public static void NeedResearch(ResearchData research, bool canGoToResearch = true)
		{
			if (research == null)
			{
				return;
			}
			MessageData data = new MessageData();
			data.Info.Add("data", research);
			data.Info.Add("canGoToResearch", canGoToResearch);
			data.Type = AppMessages.MessageType.ResearchNeed;
			Gui.Messages.Add(data);
		}

		public static void LoadContent(int level)
		{
			MessageData data = new MessageData();
			data.Info.Add("level", level);
			data.Type = AppMessages.MessageType.LoadContent;
			// The loading message ignores backdrop taps but stays closable through the close
			// button and back key, since CanClose keeps its default.
			data.DisableHideOnShadowTap = true;
			Gui.Messages.Add(data);
		}
	}
}
