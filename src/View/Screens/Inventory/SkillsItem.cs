/*
 * Renders one numbered slot of a character's skill tree and lets the player inspect or learn that
 * skill. UpdateView looks up the slot's skill and the skill heading its group, then fills the
 * level text, the upgrade markers and an icon whose alpha shows whether the skill is open. A tap
 * opens a hint with details. When the inventory screen shows its self character, the hint also
 * offers a Learn button that calls SkillController and plays the learn effect. Taps work only
 * between OnShow and OnHide, which add and remove the gesture.
 */
using UnityEngine;

using App.Core.GameObjectManager;
using App.Core.InputManager;
using App.Core.HintManager;
using App.Localization;

using App.Controller.Skills;
using App.Controller.Characters;
using App.Controller.Quests;

namespace App.View.Screens.Inventory
{
	public class SkillsItem
	{
	    private GameObject _parent;

	    private GameObject _clip;
	    private GameObject _imgClip;

	    private GameObject _arrow;
		private GameObject _wrapper;

		private GameObject _greenBorder;

		private Zennerel_emitter _learnEffect;

	    private int _number;
	    private SkillData _data;
	    private SkillData _parentSkillData;
	    private TKText _countText;

	    private bool _canUpgrade;

	    private App.Core.InputManager.TapGesture _tapGesture;

	    private CharacterData _character;

	    public SkillsItem(GameObject parent, int number) {
	        _parent = parent;

	        _number = number;
	        // The slot number picks the child named Item plus that number; for example, number 7
	        // looks up Item7.
	        _clip = GOManager.GetChildByName(_parent, "Item" + _number);

			_wrapper = GOManager.GetChildByName(_clip, "Wrapper");

			_learnEffect = GOManager.GetChildByName(_wrapper, "Efffect").GetComponent<Zennerel_emitter>();

			_greenBorder = GOManager.GetChildByName(_wrapper, "GreenBorder");

	        _imgClip = GOManager.GetChildByName(_wrapper, "Pict");

	        _arrow = GOManager.GetChildByName(_clip, "ArrowUp");

	        _countText = new TKText(GOManager.GetChildByName(_clip, "Label"), false);

	        _tapGesture = new App.Core.InputManager.TapGesture();
	        _tapGesture.Target = _clip;
	        _tapGesture.OnFinish = ShowInfoMessage;
	    }

	    public void UpdateView(CharacterData character) {
	        _character = character;

	        // Icon, text and markers are cleared first, so a slot with no skill ends up hidden and
	        // blank rather than showing stale data.
	        GOManager.DestroyAllGhilds(_imgClip);

	        _countText.SetText(string.Empty, false);

	        GOManager.SetActive(_arrow, false);

			GOManager.SetActive(_greenBorder, false);

	        _data = character.GetSkillByNum(_number);

	        // Slots form groups of four. Slots 1, 5, 9, 13 and 17 head a group, and the three
	        // after each depend on it; for example, slot 7 gets underNum 5. Head slots and slots
	        // 21 to 23 keep -1, which is passed on as is. A null parent skill puts no requirement
	        // on CanUpgrade.
	        int underNum = -1;
	        if (_number >= 2 && _number <= 4) {
	            underNum = 1;
	        } else if (_number >= 6 && _number <= 8) {
	            underNum = 5;
	        } else if (_number >= 10 && _number <= 12) {
	            underNum = 9;
	        } else if (_number >= 14 && _number <= 16) {
	            underNum = 13;
	        } else if (_number >= 18 && _number <= 20) {
	            underNum = 17;
	        }

	        _parentSkillData = character.GetSkillByNum(underNum);

	        _canUpgrade = CanUpgrade();

	        if (_data == null) {
	            GOManager.SetActive(_clip, false);
	            return;
	        }

	        GOManager.SetActive(_clip, true);

	        if (_data.Open) {
	            _countText.SetText(_data.Level + "/" + _data.MaxLevel, false);
	        } else {
	            _countText.SetText("0", false);
	        }

	        GOManager.SetActive(_arrow, _canUpgrade);
			GOManager.SetActive(_greenBorder, _canUpgrade);

	        GameObject skillSprite = null;
	        if (_data.CombatNum != 0 || _data.IsPassive()) {
				//Если скилл имет номер в комбинациях ИЛИ это пассививка, то мы рисуем ему прямую иконку
	            skillSprite = SkillFace.GetSprite(_data.Face.ToString());
	        } else {
				//В иных случаях используем эффекты в качестве иконки
	            skillSprite = SkillFace.GetSprite(_data.EffectFace);
				//Если скилл не открыт, то делаем его бордер полупрозрачным
				TKSprite borderSprite = new TKSprite(GOManager.GetChildByName(_wrapper, "Border"));
				borderSprite.SetAlpha(_data.Open ? 1f : 0.2f);
				borderSprite.Destruct();
	        }

	        GOManager.SetParent(_imgClip, skillSprite);

			TKSprite t_sprite = new TKSprite(skillSprite);
			t_sprite.SetAlpha(_data.Open ? 1f : 0.2f);
			t_sprite.Destruct();
	    }

	    private void ShowInfoMessage(GestureEvent evt) {
	        if (_data == null) {
	            return;
	        }

			HintData data = new HintData();

			data.Title = _data.Title;

			data.Info = _data.GetInfo();

			string nextLevelInfo = _data.GetNextLevelInfo();
			// The next-level text is appended only for open skills that have a next level and a
			// non-empty next-level description.
			if (nextLevelInfo != string.Empty && _data.Open && _data.HasNextLevel()) {
				data.Info += "\n\n" + Css.GREEN_TEXT + Lang.Transl("Next level:") + " " + Css.WHITE_TEXT + nextLevelInfo;
			}

	        data.AddMoreInfo(_data.GetInfoLeftPart(), _data.GetInfoRightPart());

			data.AddLevel(_character.Level.Value, _data.RequiredLevel);

			// Learn is offered only on the self inventory and while a next level exists. Whether
			// it is enabled comes from CanUpgrade at the moment the hint opens.
			if (Gui.InventoryScrn.IsSelf() && _data.HasNextLevel()) {
				data.AddButton(OnUpgrade, null, Lang.Transl("Learn"), CanUpgrade());
			}

			Hint.Show(_wrapper, data);

			TriggerController.Add("learn_skill_select", _data.Id.ToString(), 1);
	    }

	    /// <summary>
	    /// Learning needs spare skill points or a positive price, a level below the maximum for
	    /// open skills, and the required character level for closed ones. It also needs an open
	    /// parent skill when the slot has one. For example, an open skill at 3/3 returns false even
	    /// with points to spend.
	    /// </summary>
	    private bool CanUpgrade() {
	        if (_data == null) {
	            return false;
	        }
	        if (_character.SkillPoints.Value <= 0 && _data.Price <= 0) {
	            return false;
	        }
	        if (_data.Open && _data.Level >= _data.MaxLevel) {
	            return false;
	        }
	        if (!_data.Open && _character.Level.Value < _data.RequiredLevel) {
	            return false;
	        }

	        if (_parentSkillData == null || _parentSkillData.Open) {
	            return true;
	        }

	        return false;
	    }

	    private void OnUpgrade(System.Object data) {
	        SkillController.LearnSkill(_character, _data);

			//Делаем взрыв, только после того, как все выучено
			_learnEffect.PlayEmitter();
	    }

	    /// <summary>
	    /// The constructor only creates the tap gesture, so taps do nothing until this adds it to
	    /// Gestures.
	    /// </summary>
	    public void OnShow() {
	        App.Core.InputManager.Gestures.Add(_tapGesture);
	    }

	    public void OnHide() {
	        App.Core.InputManager.Gestures.Remove(_tapGesture);
	    }


	    /// <summary>
	    /// Relies on OnHide having already removed the tap gesture from Gestures before it is
	    /// destroyed here.
	    /// </summary>
	    public void Destruct() {
	        _clip = null;
	        _data = null;
	        _parentSkillData = null;

	        _countText.Destruct();
	        _countText = null;
			
			_wrapper = null;

	        _tapGesture.Destruct();
	        _tapGesture = null;

	        _arrow = null;

			_greenBorder = null;

			_learnEffect = null;

	        _character = null;
	    }
	}
}
