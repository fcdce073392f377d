/*
 * Routes message boxes, a loading indicator and a rate-us prompt to the Android or iOS native
 * plugin, based on Config.Platform; on any other platform the calls do nothing. The callback
 * overload of ShowMessage stores its action in one shared static field and subscribes
 * OnMessageClose to the dialog's "complete" event. That handler unsubscribes, runs the action once
 * and clears it. Because only one action is held, a second callback message shown before the first
 * closes replaces the first action. The rate prompt's close handler maps the dialog result onto
 * LocalSettings.
 */
using UnityEngine;

namespace App.Core.Native
{
	/// <summary>
	/// Native GUI
	/// </summary>
	public static class NativeGui
	{
		/// <summary>
		/// Holds the single pending close callback. The four-argument ShowMessage sets it, and
		/// OnMessageClose clears it after running it.
		/// </summary>
		private static System.Action _onMessageClose = null;

		/// <summary>
		/// Shows the message.
		/// </summary>
		/// <param name="title">Title.</param>
		/// <param name="info">Information.</param>
		public static void ShowMessage(string title, string info)
		{
			if(Config.Platform == Config.PlatformType.Android)
			{
				AndroidMessage.Create(title, info);
			}
			else if(Config.Platform == Config.PlatformType.iOs)
			{
				IOSNative.showMessage(title, info);
			}
		}
		
		/// <summary>
		/// Shows the message.
		/// </summary>
		/// <param name="title">Title.</param>
		/// <param name="info">Information.</param>
		/// <param name="ok">Ok.</param> 
		/// <param name="action">Action.</param> 
		public static void ShowMessage(string title, string info, string ok, System.Action action)
		{
			// Assigned before the platform check, so passing a null action also discards any
			// callback still pending from an earlier message.
			_onMessageClose = action;
			
			if(Config.Platform == Config.PlatformType.Android)
			{
				AndroidMessage am = AndroidMessage.Create(title, info, ok);
				// The listener is attached only when there is an action, so a dialog shown without
				// one never reaches OnMessageClose.
				if(action != null) {am.addEventListener("complete", OnMessageClose);}
			}
			else if(Config.Platform == Config.PlatformType.iOs)
			{
				IOSMessage im = IOSMessage.Create(title, info, ok);
				if(action != null) {im.addEventListener("complete", OnMessageClose);}
			}
		}

		/// <summary>
		/// Ons the message close handler.
		/// </summary>
		private static void OnMessageClose(CEvent e)
		{
			if(Config.Platform == Config.PlatformType.Android)
			{
				AndroidMessage am = e.dispatcher as AndroidMessage;
				// Removing the listener from the dialog that raised the event stops the handler
				// from firing again for it.
				if(am != null) {am.removeEventListener("complete", OnMessageClose);}
			}
			else if(Config.Platform == Config.PlatformType.iOs)
			{
				IOSMessage im = e.dispatcher as IOSMessage;
				if(im != null) {im.removeEventListener("complete", OnMessageClose);}
			}

			if(_onMessageClose != null)
			{
				_onMessageClose();
				_onMessageClose = null;
			}
		}

		/// <summary>
		/// Shows the preloader.
		/// </summary>
		/// <param name="title">Title.</param>
		/// <param name="info">Information.</param>
		public static void ShowPreloader(string title, string info)
		{
			if(Config.Platform == Config.PlatformType.Android)
			{
				AndroidNativeUtility.ShowPreloader(title, info);
			}
			else if(Config.Platform == Config.PlatformType.iOs)
			{
			}
		}

		/// <summary>
		/// Hides the preloader.
		/// </summary>
		public static void HidePreloader()
		{
			if(Config.Platform == Config.PlatformType.Android)
			{
				AndroidNativeUtility.HidePreloader();
			}
			else if(Config.Platform == Config.PlatformType.iOs)
			{
			}
		}

		/// <summary>
		/// Shows the rate.
		/// </summary>
		public static void ShowRate()
		{
			string title = App.Localization.Lang.Transl("Like playing Mecha Titans?");
			// Starts empty and is filled with store-specific text inside whichever platform branch
			// runs.
			string description = string.Empty;
			string ratebutton = App.Localization.Lang.Transl("Rate now");
			string remindbutton = App.Localization.Lang.Transl("Ask me later");
			string declinebutton = App.Localization.Lang.Transl("No, thanks");
			
			if(Config.Platform == Config.PlatformType.Android)
			{
				description = App.Localization.Lang.Transl("Please rate us in the Google Play");

				// The Android popup receives the rate URL from Config, while the iOS popup is
				// created without one.
				AndroidRateUsPopUp popUp = AndroidRateUsPopUp.Create(title, description, Config.GetRateUrl(), ratebutton, remindbutton, declinebutton);
				popUp.addEventListener("complete", onRatePopUpClose);
			}
			else if(Config.Platform == Config.PlatformType.iOs)
			{
				description = App.Localization.Lang.Transl("Please rate us in the App Store");

				IOSRateUsPopUp popUp = IOSRateUsPopUp.Create(title, description, ratebutton, remindbutton, declinebutton);
				popUp.addEventListener("complete", onRatePopUpClose);
			}
		}
		
		/// <summary>
		/// Ons the rate pop up close.
		/// </summary>
		/// <param name="e">Event</param>
		private static void onRatePopUpClose(CEvent e)
		{
			if(Config.Platform == Config.PlatformType.Android)
			{
				(e.dispatcher as AndroidRateUsPopUp).removeEventListener("complete", onRatePopUpClose);

				// e.data is unboxed as an int before the enum cast, so it must hold a boxed int or
				// the cast throws InvalidCastException.
				AndroidDialogResult result = (AndroidDialogResult)((int)e.data);
				if(result == AndroidDialogResult.RATED || result == AndroidDialogResult.DECLINED)
				{
					// Rated and declined both end prompting through CompleteRate, and REMIND calls
					// RemindRate; any other result leaves settings unchanged.
					App.Data.Settings.LocalSettings.CompleteRate();
				}
				else if(result == AndroidDialogResult.REMIND)
				{
					App.Data.Settings.LocalSettings.RemindRate();
				}
			}
			else if(Config.Platform == Config.PlatformType.iOs)
			{
				(e.dispatcher as IOSRateUsPopUp).removeEventListener("complete", onRatePopUpClose);
				
				IOSDialogResult result = (IOSDialogResult)((int)e.data);
				if(result == IOSDialogResult.RATED || result == IOSDialogResult.DECLINED)
				{
					App.Data.Settings.LocalSettings.CompleteRate();
				}
				else if(result == IOSDialogResult.REMIND)
				{
					App.Data.Settings.LocalSettings.RemindRate();
				}
			}
		}
	}
}
