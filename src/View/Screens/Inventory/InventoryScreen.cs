/*
 * Drives the inventory screen, which shows one character through a character panel and a skills
 * panel found under the prefab's Content child. SetCharacter stores the character and the self and
 * combat-result flags. OnShow sets up the shared background screen, fills both panels through
 * SetType and UpdateInfo, and subscribes to ServerCharacters events. While _isSelf is true, each
 * such event reloads the character by id and pushes it to both panels. OnHide undoes the
 * background and listener setup and hides both panels.
 */
using UnityEngine;

using App.Core.EventManager;
using App.Core.GameObjectManager;
using App.Localization;

using App.Controller.Characters;

namespace App.View.Screens.Inventory
{
	public class InventoryScreen : ScreenComponent
	{
	    private CharacterData _character;
	    private CharacterPanel _characterPanel = new CharacterPanel();
		private SkillsPanel _skillsPanel = new SkillsPanel();
	    private GameObject _content;

	    private bool _isSelf;
	    private bool _inCombatResult;

	    public InventoryScreen() : base(string.Empty, 580) { }

	    public override void PreInit() {
	        SetBundlPrefab("gui", "Inventory");
	    }

	    /// <summary>
	    /// Only the character panel is refreshed here, and only when a character is given. The
	    /// skills panel is filled later by UpdateInfo when the screen shows.
	    /// </summary>
	    public void SetCharacter(CharacterData character, bool isSelf = true, bool inCombatResult = false) {
	        _character = character;
	        _isSelf = isSelf;
			_inCombatResult = inCombatResult;

	        if (_character != null) {
	            _characterPanel.Show(_character, _isSelf, _inCombatResult);
	        }
	    }

	    protected override void InitChilds() {
	        _content = GOManager.GetChildByName(_clip, "Content");
	        _characterPanel.Init(GOManager.GetChildByName(_content, "CharacterPanel"));
			_skillsPanel.Init(GOManager.GetChildByName(_content, "SkillsPanel"));
	    }

	    protected override void DestructChilds() {
	        _characterPanel.Destruct();
			_skillsPanel.Destruct();
	    }

	    protected override void OnShow() {
	        base.OnShow();

	        Gui.BackgroundScrn.Show();
	        Gui.BackgroundScrn.SetTitle(Lang.Transl("Inventory"));
	        Gui.BackgroundScrn.SetVisibleBottomPanel(true, true, true);
			Gui.BackgroundScrn.SetVisibleTopPanel(true, true);

	        SetType(_data);

	        AppEvents.AddListener(AppEventType.ServerCharacters, UpdateServerInfo, false);
	    }

	    public void SetType(object data) {
	        UpdateInfo();
	    }

	    protected override void OnHide() {
	        base.OnHide();

	        Gui.BackgroundScrn.Hide();

	        AppEvents.RemoveListener(AppEventType.ServerCharacters, UpdateServerInfo);

	        _characterPanel.Hide();
			_skillsPanel.Hide();
	    }

		/// <summary>
		/// Ignores events before init, while hidden, or when not showing the self character. If the
		/// controller has no character with the stored id, the old data is kept and the panels are
		/// left untouched.
		/// </summary>
		private void UpdateServerInfo() {
			if (!_isInit || !IsShow() || !_isSelf) {
				return;
			}

			CharacterData tempData = CharactersController.GetCharById(_character.Id);
			if (tempData != null) {
				_character = tempData;

				_characterPanel.UpdateView(_character, true);
				_skillsPanel.UpdateView(_character, true);
			}
		}

		protected override void UpdateInfo() {
			_characterPanel.Show(_character, _isSelf, _inCombatResult);
			_skillsPanel.Show(_character, _isSelf);
		}

		public bool IsSelf() {
			return _isSelf;
		}
	}
}
