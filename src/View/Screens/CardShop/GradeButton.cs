/*
 * Selectable tab for one grade. Clicking its normal background reports the grade to the supplied
 * callback. SetSelectType switches the tab between the normal look and the selected look.
 */
using System;
using App.Controller.Characters;
using App.Core;
using App.Core.ButtonsManager;
using App.Core.GameObjectManager;
using UnityEngine;

namespace App.View.Screens.CardShop
{
	public class GradeButton
	{
		private GameObject _content;

		private GradeTypes _grade;

		private GameObject _normalBg;

		private GameObject _selectBg;

		private Action<GradeTypes> _action;

		private TKText _textLabel;

		public GradeButton(GameObject content, string label, GradeTypes grade, Action<GradeTypes> action)
		{
			_content = content;
			_grade = grade;
			_action = action;
			_normalBg = GOManager.GetChildByName(_content, "Normal");
			_selectBg = GOManager.GetChildByName(_content, "Select");
			_textLabel = new TKText(GOManager.GetChildByName(_content, "Label"), false);
			_textLabel.SetText(label, false);

			Buttons.Add(_normalBg, OnClickListener, null);
		}

		public void SetSelectType(GradeTypes grade)
		{
			// The matching grade shows the Select background with black text; any other grade
			// shows Normal with white text.
			bool flag = grade == _grade;
			GOManager.SetActive(_normalBg, !flag);
			GOManager.SetActive(_selectBg, flag);
			_textLabel.SetColor(flag ? new Color32(0, 0, 0, 255) : new Color32(255, 255, 255, 255));
		}

		private void OnClickListener(object evt)
		{
			if (_action != null)
			{
				_action(_grade);
			}
		}

		public void Destruct()
		{
			// Unregisters the click handler before the references are cleared.
			Buttons.Remove(_normalBg);

			_content = null;
			_normalBg = null;
			_selectBg = null;
			_textLabel.Destruct();
			_textLabel = null;
		}
	}
}
