/*
 * Marks a selected fighter in combat with a container placed above the fighter, holding a spinning
 * circle, that fighter's skill list, an info button and a "Tap to use" hint. The skills container
 * opens the SelectLine, which reports its moves and completion to the combat panel. Show can be
 * called again for another fighter while the panel is shown: it refreshes the position, skills and
 * info button, but starts the circle tween only on the first show. Hide undoes all of this.
 * SelectWeapoon decides whether the tap hint is visible.
 */
using System.Collections.Generic;
using App.Controller.Characters;
using App.Controller.Skills;
using App.Core.ButtonsManager;
using App.Core.GameObjectManager;
using App.Localization;
using Holoville.HOTween;
using UnityEngine;

namespace App.View.Combat
{
	public class SelectCharacterPanel
	{
		public SelectCharacterPanel(GameObject container, CombatPanel combatPanel)
		{
			_container = container;
			_circle = GOManager.GetChildByName(_container, "Circle");
			_combatPanel = combatPanel;

			GOManager.SetActive(_container, false);

			_selectLine = new SelectLine(GOManager.GetChildByName(_container, "Line"));
			_selectLine.SetListener(_combatPanel.OnMoveLine, _combatPanel.OnCompleteMoveLine);

			var items = GOManager.GetChildByName(_container, "Items");
			_skillsContainer = new SkillsContainer(items, _combatPanel.ShowInfoPanel, _selectLine.Show);
			_infoButton = GOManager.GetChildByName(items, "ItemInfo");

			_tapInfoPanel = GOManager.GetChildByName(_container, "TapUseBox");
			// The label text is set once, and the text wrapper is released right after.
			var tapInfoPanelLabel = new TKText(GOManager.GetChildByName(_tapInfoPanel, "Label"));
			tapInfoPanelLabel.SetText(Lang.Transl("Tap to use"));
			tapInfoPanelLabel.Destruct();
		}

		#region Vars

		private GameObject _container;
		private GameObject _circle;
		private Fighter _fighter;
		private bool _isShow;
		private CombatPanel _combatPanel;
		private SkillsContainer _skillsContainer;
		private SelectLine _selectLine;
		private GameObject _infoButton;
		private GameObject _tapInfoPanel;

		#endregion

		public void Show(Fighter fighter)
		{
			_fighter = fighter;

			// A null fighter is still stored, which clears the previous one, but nothing else on
			// the panel changes.
			if (_fighter == null)
			{
				return;
			}

			GOManager.SetActive(_container, true);

			var selPos = _fighter.GetCenter();
			// Places the container 80 units, scaled by DisplayController.Mult, above the fighter's
			// center, keeping the container's own depth.
			_container.transform.position = new Vector3(selPos.x, selPos.y + Core.DisplayManager.DisplayController.Mult(80), _container.transform.position.z);

			_skillsContainer.UpdateInfo(_fighter);
			_skillsContainer.Show();
			_selectLine.Hide();

			Buttons.Add(_infoButton, OnClickInfo);

			GOManager.SetActive(_tapInfoPanel, false);

			if (_isShow)
			{
				return;
			}
			_isShow = true;

			// Rotates the circle to 100 degrees past its current angle over one second and back
			// again. The loop never ends until Hide kills the tween.
			HOTween.To(_circle.transform, 1, new TweenParms().Prop("rotation", new Vector3(0, 0, _circle.transform.eulerAngles.z + 100))
			                                                 .Loops(-1, LoopType.Yoyo)
			                                                 .Ease(EaseType.Linear));
		}

		private void OnClickInfo(object obj)
		{
			_combatPanel.ShowCharInfo(_fighter);
		}

		public void Hide()
		{
			if (!_isShow)
			{
				return;
			}
			_isShow = false;
			_fighter = null;

			_skillsContainer.Hide();
			_selectLine.Hide();

			GOManager.SetActive(_container, false);
			Buttons.Remove(_infoButton);
			HOTween.Kill(_circle.transform);

			GOManager.SetActive(_tapInfoPanel, false);
		}

		public void Destruct()
		{
			Hide();

			_container = null;
			_combatPanel = null;
			_circle = null;
			
			_skillsContainer.Destruct();
			_skillsContainer = null;

			_infoButton = null;

			_selectLine.Destruct();
			_selectLine = null;
		}

		public void SelectWeapoon(SkillData selectSkill)
		{
			_skillsContainer.SelectWeapoon(selectSkill);

			// The hint shows only for skills targeting Self or AllAllies. A null skill hides it.
			var isTapInfoPanel = selectSkill != null && (selectSkill.Target == SkillData.TargetType.Self ||
			                                             selectSkill.Target == SkillData.TargetType.AllAllies);
			GOManager.SetActive(_tapInfoPanel, isTapInfoPanel);
		}
	}
}
