/*
 * Shows a character's stat summary, 23 skill slots, the spare skill point count and a Reset
 * button. OnInit builds the slots and the static labels once. Show, then UpdateView, fill the stat
 * texts, push the character to every SkillsItem and set the visibility of the reset controls.
 * OnShow and OnHide register and unregister the slot gestures and the reset button, so the button
 * object exists only while the panel is shown. Reset asks for confirmation before calling
 * CharactersController.
 */
using UnityEngine;
using System.Collections.Generic;

using App.Core.ButtonsManager;
using App.Core.GameObjectManager;
using App.Localization;

using App.View.Messages;

using App.Controller.Characters;
using App.Controller.Skills;

namespace App.View.Screens.Inventory
{
    public class SkillsPanel : ScreenPanel
    {
		private CharacterData _character;

		private TKText _countPoints;

		private List<SkillsItem> _items;
		
		private GameObject _resetButtonContainer;
		private App.Core.ButtonsManager.SimpleButton _reloadButton;

		private GameObject _panelCount;

		private bool _isSelf;

        public SkillsPanel() { }

		/// <summary>
		/// UpdateView is given false, so opening the panel never plays the stat-change effects.
		/// </summary>
		public void Show(CharacterData character, bool isSelf) {
	        Show();

			UpdateView(character, false);

	        _isSelf = isSelf;
	    }

		protected override void OnShow() {
			base.OnShow();

	        _items.ForEach(delegate(SkillsItem item) {
	        	item.OnShow();
	        });

			_reloadButton = App.Core.ButtonsManager.Buttons.Add(_resetButtonContainer, ResetSkills);

			_reloadButton.SetLabel(Lang.Transl("Reset"));
		}

		protected override void OnHide() {
			_character = null;

			base.OnHide();

	        _items.ForEach(delegate(SkillsItem item) {
	        	item.OnHide();
	        });


			App.Core.ButtonsManager.Buttons.Remove(_resetButtonContainer);

			_reloadButton = null;
		}

	    /// <summary>
	    /// Uses _reloadButton, which is created in OnShow, so this must run only while the panel is
	    /// shown. For each stat label, the old text is read before the new one is set. The label's
	    /// Effect emitter plays only when the text changed and playDownEmmiters is true; for
	    /// example, attack going from 10 to 12 plays it, while a refresh with equal values stays
	    /// silent.
	    /// </summary>
	    public void UpdateView(CharacterData character, bool playDownEmmiters = true) {
            if (!CanUpdateView()) {
                return;
            }

	        _character = character;

            //Идем по значимым текстам панелей
            string tempText = string.Empty;
            Zennerel_emitter effect;
            TKText tempLabel;

            //Атака
            tempLabel = new TKText(GOManager.GetChildByName(_clip, "AttackText"), false);
            tempText = tempLabel.GetText();

            string attackText1 = "^CFFD200FF" + _character.Attack + "^CFFFFFFFF";
            string attackText2 = "^CFFD200FF" + _character.GetDamage(0f, new List<SkillData.DemageType>()) + "^CFFFFFFFF";

            tempLabel.SetText(Lang.Transl("^CFFFFFFFFAttack: {0}\nDamage: {1}", attackText1, attackText2), false);

            effect = GOManager.GetChildByName(tempLabel.GetContainer(), "Effect").GetComponent<Zennerel_emitter>();

            if (effect != null && playDownEmmiters && tempLabel.GetText() != tempText) {
                effect.PlayEmitter();
            }

            tempLabel.Destruct();

            //Защита
            tempLabel = new TKText(GOManager.GetChildByName(_clip, "DefenseText"), false);
            tempText = tempLabel.GetText();

            string deffenceText1 = "^CFFD200FF" + _character.Defense + "^CFFFFFFFF";
            string deffenceText2 = "^CFFD200FF" + _character.GetDefense() + "^CFFFFFFFF";

            tempLabel.SetText(Lang.Transl("^CFFFFFFFFDefense: {0}\nShield: {1}", deffenceText1, deffenceText2), false);

            effect = GOManager.GetChildByName(tempLabel.GetContainer(), "Effect").GetComponent<Zennerel_emitter>();

            if (effect != null && playDownEmmiters && tempLabel.GetText() != tempText) {
                effect.PlayEmitter();
            }

            tempLabel.Destruct();

            //Здоровье
            tempLabel = new TKText(GOManager.GetChildByName(_clip, "HealthText"), false);
            tempText = tempLabel.GetText();

            string healthText1 = "^CFFD200FF" + _character.Stamina + "^CFFFFFFFF";
            string healthText2 = "^CFFD200FF" + _character.GetMaxHealth() + "^CFFFFFFFF";

            tempLabel.SetText(Lang.Transl("^CFFFFFFFFStamina: {0}\nHealth: {1}", healthText1, healthText2), false);

            effect = GOManager.GetChildByName(tempLabel.GetContainer(), "Effect").GetComponent<Zennerel_emitter>();

            if (effect != null && playDownEmmiters && tempLabel.GetText() != tempText) {
                effect.PlayEmitter();
            }

            tempLabel.Destruct();

            //Обновляем 
	        _items.ForEach(delegate(SkillsItem item) {
	        	item.UpdateView(_character);
	        });

	        _countPoints.SetText(_character.SkillPoints.Value.ToString());

			// The reset button and the point counter show only on the self inventory, and only for
			// a character that is not an allied NPC.
			bool isVisibleReloadSkill = Gui.InventoryScrn.IsSelf() && !_character.IsAllyNpc;
			_reloadButton.SetVisible(isVisibleReloadSkill);
			GOManager.SetActive(_panelCount, isVisibleReloadSkill);
	    }

	    protected override void OnInit() {
	        base.OnInit();

	        GameObject skillsClip = GOManager.GetChildByName(_clip, "Items");

	        _items = new List<SkillsItem>();
	        // Slots are numbered 1 to 23 to match the children Item1 to Item23 and the grouping
	        // that SkillsItem derives from the number.
	        for (int i = 1; i <= 23; i++) {
	            _items.Add(new SkillsItem(skillsClip, i));
	        }

			_resetButtonContainer = GOManager.GetChildByName(_clip, "ReloadButton");

	        TKText hintTitle = new TKText(GOManager.GetChildByName(_clip, "HintTitle"), false);
	        hintTitle.SetText(Lang.Transl("Tap on skill for more info"));
	        hintTitle.Destruct();


			_panelCount = GOManager.GetChildByName(_clip, "PanelCount");
			TKText label = new TKText(GOManager.GetChildByName(_panelCount, "Label"), false);
			label.SetText(Lang.Transl("Skill points:"));
			label.Destruct();
			// _countPoints is kept for later updates, unlike the one-off labels above, which are
			// set once and destructed.
			_countPoints = new TKText(GOManager.GetChildByName(_panelCount, "CountText"), false);
		}

		/// <summary>
		/// The confirmation callback reads _character when the player confirms, not when the button
		/// was pressed.
		/// </summary>
		private void ResetSkills(object obj) {
			ShowMessage.ConfirmAction(Lang.Transl("Reset skills?"), delegate{
				CharactersController.ResetSkill(_character);
			} );
		}

	    /// <summary>
	    /// Destructs every SkillsItem before dropping the list. The reset button itself is released
	    /// in OnHide.
	    /// </summary>
	    protected override void OnDestruct() {
	        base.OnDestruct();

			_resetButtonContainer = null;

			_countPoints.Destruct();
			_countPoints = null;

	        _items.ForEach(delegate(SkillsItem item) {
	            item.Destruct();
	        });

	        _items.Clear();
	        _items = null;

			_panelCount = null;
	    }
	}
}
