/*
 * Shows a popup box for one skill or active effect: its icon, title, description and, when
 * relevant, a gold duration line. The effect-data overload records the effect's remaining duration
 * and forwards its skill to the skill overload, which does all the drawing. A null input hides the
 * box.
 */
using App.Controller.Characters;
using App.Controller.Skills;
using App.Core.GameObjectManager;
using UnityEngine;
using App.Core.DisplayManager;
using App.Localization;

namespace App.View.Combat
{
	public class CharEffectBox
	{
		private GameObject _container;
		private GameObject _pict;
		private TKText _infoText;
		private SkillData _data;
		/// <summary>
		/// Set only from effect data, and reused whenever isSkill is false.
		/// </summary>
		private int _duration;

		public CharEffectBox(GameObject container)
		{
			_container = container;
			_container.SetActive(false);
			
			_infoText = new TKText(_container.GetChildByName("InfoText"), false);
			_pict = _container.GetChildByName("Pict");
		}

		public void UpdateInfo (BaseEffectData data, bool isSkill)
		{ 
			if (data == null)
			{
				// A typed local selects the SkillData overload, because a bare null would be
				// ambiguous between the two overloads.
				SkillData skill = null;
				UpdateInfo(skill, isSkill);
				return;
			}
			_duration = data.GetDuration();
			UpdateInfo (data.Skill, isSkill);
		}

		public void UpdateInfo(SkillData data, bool isSkill)
		{
			_data = data;

			_pict.DestroyAllGhilds();

			if (data == null)
			{
				_container.SetActive(false);
				return;
			}
			_container.SetActive(true);
			
			_pict.DestroyAllGhilds();
			
			GameObject face = SkillFace.GetSprite(_data.EffectFace);

			if (face != null)
			{
				_pict.SetParent(face);
			}
			
			string descriptDuration = string.Empty;
			// Effects show their recorded duration even when it is zero. Skills show theirs only
			// when it is above zero; for example, Duration 3 adds "Duration: 3". Passive skills
			// drop the line in either case.
			if (!isSkill)
			{
				descriptDuration = "\n" + Css.GOLD_TEXT + Lang.Transl("Duration:") + " " + _duration;
			}
			else
			{
				if (_data.Duration > 0)
				{
					descriptDuration = "\n"+Css.GOLD_TEXT + Lang.Transl("Duration:")+" "+_data.Duration;
				}
			}
			
			if (_data.IsPassive())
			{
				descriptDuration = string.Empty;
			}

			_infoText.SetText(_data.Title + "\n" + _data.GetInfo() + descriptDuration);
		}

		public void SetPosition(Vector3 position)
		{
			_container.SetY(position.y, false);
		}

		public Vector3 GetMinPosition()
		{
			// Offsets y by -10, scaled through the display multiplier.
			return _container.GetMinPositionPoint() + new Vector3(0, DisplayController.Mult(-10), 0);
		}

		public void Destruct()
		{
			_container = null;
			_pict.DestroyAllGhilds();
			_pict = null;
			_infoText.Destruct();
			_infoText = null;
		}

		public GameObject GetContainer()
		{
			return _container;
		}
	}
}
