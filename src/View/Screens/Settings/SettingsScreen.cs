/*
 * Shows the settings screen: sound and notification toggles, support and reset buttons, version
 * details, and the login state for the social service and game center. InitChilds looks up the
 * fixed objects once. OnShow creates the checkboxes and button handlers each time and OnHide
 * destroys them, so they exist only while the screen is shown. UpdateInfo redraws every label that
 * depends on login or language; it runs on show, after the connect actions, and on each
 * ChangeSetting event while the screen is visible.
 */
using App.Controller.Loader;
using App.Core.ButtonsManager;
using App.Core.EventManager;
using App.Core.GameObjectManager;
using App.Core.ImageManager;
using App.Data;
using App.Data.Settings;
using App.GameCenter;
using App.Localization;
using App.Social;
using App.View.Messages;
using UnityEngine;

namespace App.View.Screens.Settings
{
	public class SettingsScreen : ScreenComponent
	{
		private GameObject _content;
		private GameObject _basePanel;
		private GameObject _socialPanel;
		private GameObject _advancedPanel;

		/// <summary>
		/// Markup placed before and after each highlighted value, both in the version text and in
		/// the language label.
		/// </summary>
		private string _startColor = "^cFB0F";
		private string _endColor = "^cFFFF";

		private CheckBox _musicCheckBox;
		private CheckBox _effectCheckBox;
		private CheckBox _pushNotifyCheckBox;

		#region PreInit Method

		/// <summary>
		/// Button object found in InitChilds; its SimpleButton is created again on each show.
		/// </summary>
		private GameObject _languageButton;
		private SimpleButton _languageSimpleButton;

		private GameObject _resetGameButton;
		private GameObject _forumButton;

		private GameObject _userPict;

		private GameObject _connectButton;
		private GameObject _connectButton2;

		private SimpleButton _connectSimpleButton;
		private SimpleButton _connectSimpleButton2;

		private GameObject _achivButton;

		private TKText _userNameText;
		private TKText _socialInfoText;
		private TKText _versionText;

		private GameObject _iosPict;
		private GameObject _googlePict;

		public SettingsScreen() : base(string.Empty, 560)
		{
		}

		public override void PreInit()
		{
			this.SetBundlPrefab("gui", "Settings");
		}

		#endregion

		#region Init Methods

		/// <summary>
		/// The z-index argument isn't passed on; ScreenComponent.Init still picks 560 because a
		/// nonzero constructor value takes precedence.
		/// </summary>
		public override void Init(int zIndex = 0)
		{
			base.Init();
		}

		/// <summary>
		/// Only finds objects; handlers and checkboxes are attached in OnShow so that they follow
		/// show and hide.
		/// </summary>
		protected override void InitChilds()
		{
			this._content = GOManager.GetChildByName(this._clip, "Content");

			this._basePanel = GOManager.GetChildByName(this._content, "BasePanel");
			this._socialPanel = GOManager.GetChildByName(this._content, "SocialPanel");
			this._advancedPanel = GOManager.GetChildByName(this._content, "AdvancedPanel");

			this._languageButton = GOManager.GetChildByName(this._basePanel, "LanguageButton");
			this._forumButton = GOManager.GetChildByName(this._advancedPanel, "ForumButton");
			this._resetGameButton = GOManager.GetChildByName(this._basePanel, "ResetButton");
			this._connectButton = GOManager.GetChildByName(this._socialPanel, "ConnectButton");
			this._connectButton2 = GOManager.GetChildByName(this._socialPanel, "ConnectButton2");
			this._achivButton = GOManager.GetChildByName(this._socialPanel, "AchivButton");

			this._iosPict = GOManager.GetChildByName(this._achivButton, "IosPict");
			this._googlePict = GOManager.GetChildByName(this._achivButton, "GooglePict");

			this._userNameText = new TKText(GOManager.GetChildByName(this._socialPanel, "UserNameText"), false);
			this._socialInfoText = new TKText(GOManager.GetChildByName(this._socialPanel, "InfoText"), false);
			this._versionText = new TKText(GOManager.GetChildByName(this._advancedPanel, "VersionText"), false);

			// The photo goes into the "Pict" child, so clearing that child's children leaves the
			// surrounding object in place.
			var userPictGO = GOManager.GetChildByName(this._socialPanel, "UserPict");
			this._userPict = GOManager.GetChildByName(userPictGO, "Pict");
		}

		#endregion

		#region Destruct Methods

		/// <summary>
		/// Releases the text wrappers and drops the object references; the button registrations
		/// were already removed in OnHide.
		/// </summary>
		protected override void DestructChilds()
		{
			this._content = null;

			this._advancedPanel = null;
			this._basePanel = null;
			this._socialPanel = null;

			this._languageButton = null;
			this._forumButton = null;
			this._resetGameButton = null;
			this._connectButton = null;
			this._connectButton2 = null;
			this._achivButton = null;

			this._userNameText.Destruct();
			this._userNameText = null;
			this._socialInfoText.Destruct();
			this._socialInfoText = null;
			this._versionText.Destruct();
			this._versionText = null;

			this._iosPict = null;
			this._googlePict = null;
		}

		#endregion

		#region Action Methods

		protected override void OnShow()
		{
			base.OnShow();

			Gui.BackgroundScrn.Show();
			Gui.BackgroundScrn.SetTitle(Lang.Transl("Settings"));
			Gui.BackgroundScrn.SetVisibleBottomPanel(true, true, false);
			Gui.BackgroundScrn.SetVisibleTopPanel(true);

			// Each checkbox starts from the stored setting and writes changes back through the
			// matching AppSettings setter.
			this._musicCheckBox = new CheckBox(
				GOManager.GetChildByName(this._basePanel, "MusicCheck"),
				Lang.Transl("Music"),
				AppSettings.IsMusic);

			this._musicCheckBox.AddCheckEvent(AppSettings.SetMusic);

			this._effectCheckBox = new CheckBox(
				GOManager.GetChildByName(this._basePanel, "EffectsCheck"),
				Lang.Transl("Effects"),
				AppSettings.IsEffects);

			this._effectCheckBox.AddCheckEvent(AppSettings.SetEffect);

			this._pushNotifyCheckBox = new CheckBox(
				GOManager.GetChildByName(this._basePanel, "PushCheck"),
				Lang.Transl("Push notification"),
				AppSettings.IsPushNotify);

			this._pushNotifyCheckBox.AddCheckEvent(AppSettings.SetNotify);
			// The push notification box is built but left inactive.
			this._pushNotifyCheckBox.SetActive(false);

			this._languageSimpleButton = Buttons.Add(this._languageButton, this.ClickLanguageButton);
			// The language button is registered but hidden; UpdateInfo still keeps its label
			// current.
			this._languageSimpleButton.SetVisible(false);

			// One variable is reused for each returned button, only to set its label.
			var label = Buttons.Add(this._forumButton, this.ClickIssue);
			label.SetLabel(Lang.Transl("Support"));

			label = Buttons.Add(this._resetGameButton, this.ClickResetGame);
			label.SetLabel(Lang.Transl("Reset game"));
			// The reset button stays hidden unless Config.CanResetGame is true.
			label.SetVisible(Config.CanResetGame);

			label = Buttons.Add(this._achivButton, this.ClickAchiv);
			label.SetLabel(Lang.Transl("Achievements"));

			var str = string.Empty;
			// Builds three lines, version, user id and device id, with each value wrapped in the
			// highlight markup.
			str += Lang.Transl("Version:") + " " + this._startColor + Config.Version + this._endColor + '\n';
			str += Lang.Transl("Uid:") + " " + this._startColor + AppData.User.Uid + this._endColor + '\n';
			str += Lang.Transl("Device Id:") + " " + this._startColor + Config.DeviceId + this._endColor;

			this._versionText.SetText(str, false);

			this._connectSimpleButton = Buttons.Add(this._connectButton, this.ClickConnectButton);
			this._connectSimpleButton2 = Buttons.Add(this._connectButton2, this.ClickConnectButton2);

			// Only the icon for the current platform shows on the achievements button; on any
			// other platform both icons are hidden.
			GOManager.SetActive(this._iosPict, Config.Platform == Config.PlatformType.iOs);
			GOManager.SetActive(this._googlePict, Config.Platform == Config.PlatformType.Android);

			this.UpdateInfo();
			// Paired with the RemoveListener call in OnHide, so this handler runs only while the
			// screen is shown.
			AppEvents.AddListener(AppEventType.ChangeSetting, this.UpdateInfo);
		}

		/// <summary>
		/// Reads the social login flag and the game center auth state and labels each connect
		/// button "Connected" or "Disconected". The null checks let it run before OnShow has
		/// created those buttons. The user name and a 70 by 70 photo appear only while logged in;
		/// otherwise the photo's children are destroyed.
		/// </summary>
		protected override void UpdateInfo()
		{
			DevTools.DebugConsole.DebugConsole.Log("SettingsScreen::UpdateInfo");

			base.UpdateInfo();

			if (this._languageSimpleButton != null)
			{
				this._languageSimpleButton.SetLabel(Lang.Transl("Language:") + " " +
													this._startColor + Lang.Transl(AppSettings.GetLanguage()) +
													this._endColor);
			}

			var flag = SocialApi.Data.IsLoad;

			if (this._connectSimpleButton != null)
			{
				this._connectSimpleButton.SetLabel(flag ? Lang.Transl("Connected") : Lang.Transl("Disconected"));
			}

			var flag2 = GCController.isAuth();

			if (this._connectSimpleButton2 != null)
			{
				this._connectSimpleButton2.SetLabel(flag2 ? Lang.Transl("Connected") : Lang.Transl("Disconected"));
			}

			DevTools.DebugConsole.DebugConsole.Log("SettingsScreen::UpdateInfo isConnect=" + flag);

			this._userNameText.SetText(flag ? SocialApi.Data.User.Name : string.Empty);
			this._socialInfoText.SetText(Lang.Transl("We will never post in facebook feed without your approvement"));

			if (flag)
			{
				WebImageLoader.Load(
					this._userPict,
					SocialApi.GetPhotoPath(SocialApi.Data.User, 70, 70),
					WebImageLoader.AnchorType.TopLeft);
			}
			else
			{
				GOManager.DestroyAllGhilds(this._userPict);
			}
		}

		protected override void OnHide()
		{
			base.OnHide();

			Gui.BackgroundScrn.Hide();

			// The checkboxes are created again on the next show, so they are destructed here
			// rather than in DestructChilds.
			this._musicCheckBox.Destruct();
			this._musicCheckBox = null;

			this._effectCheckBox.Destruct();
			this._effectCheckBox = null;

			this._pushNotifyCheckBox.Destruct();
			this._pushNotifyCheckBox = null;

			// Handlers are removed by object, matching the Buttons.Add calls in OnShow.
			Buttons.Remove(this._languageButton);
			Buttons.Remove(this._forumButton);
			Buttons.Remove(this._resetGameButton);
			Buttons.Remove(this._connectButton);
			Buttons.Remove(this._connectButton2);
			Buttons.Remove(this._achivButton);

			this._languageSimpleButton = null;
			this._connectSimpleButton = null;

			GOManager.DestroyAllGhilds(this._userPict);

			AppEvents.RemoveListener(AppEventType.ChangeSetting, this.UpdateInfo);
		}

		#endregion

		#region Clicks Methods

		private void ClickLanguageButton(object obj)
		{
			ShowMessage.ChangeLanguage();
		}

		private void ClickResetGame(object obj)
		{
			// The reset is handed to the confirmation dialog as its action instead of being run
			// directly.
			ShowMessage.ConfirmAction(Lang.Transl("Reset game? All progress will be lost"), AppController.NullGame);
		}

		private void ClickAchiv(object obj)
		{
			GCController.ShowAchievementUI();
			UpdateInfo();
		}

		private void ClickIssue(object obj)
		{
			Application.OpenURL(Config.ForumPath);
		}

		/// <summary>
		/// Toggles the social session. Logging out redraws the labels at once, while logging in
		/// redraws them through CompleteLogin when the login call reports back.
		/// </summary>
		private void ClickConnectButton(object obj)
		{
			DevTools.DebugConsole.DebugConsole.Log("SettingsScreen::ClickConnectButton");

			if (SocialApi.Data.IsLoad)
			{
				SocialApi.Logout();
				this.UpdateInfo();
			}
			else
			{
				SocialApi.Login(this.CompleteLogin);
			}
		}

		/// <summary>
		/// Toggles game center auth and redraws the labels straight after the call in both
		/// branches, so they show the state at that moment.
		/// </summary>
		private void ClickConnectButton2(object obj)
		{
			DevTools.DebugConsole.DebugConsole.Log("SettingsScreen::ClickConnectButton2");

			if (GCController.isAuth())
			{
				GCController.LogOut();
				UpdateInfo();
			}
			else
			{
				GCController.Auth();
				UpdateInfo();
			}
		}

		private void CompleteLogin()
		{
			DevTools.DebugConsole.DebugConsole.Log("SettingsScreen::CompleteLogin");
			this.UpdateInfo();
		}
		#endregion
	}
}
