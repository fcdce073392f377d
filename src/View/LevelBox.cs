/*
 * Shows a character's level number and one of four grade markers and four rank markers inside a
 * container. UpdateInfo stores the character and toggles the markers. SetVisible hides the box
 * whenever no character is stored or the character is dead, while SetVisibleForce skips those
 * checks.
 */
namespace App.View
{
	using App.Controller.Characters;
	using App.Core.GameObjectManager;
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// Level box.
	/// </summary>
	public class LevelBox
	{
		/// <summary>
		/// The container.
		/// </summary>
		private GameObject _container;
		private CharacterData _character;
		private List<GameObject> _grade;
		private List<GameObject> _rank;

		private TKText _levelText;

		private bool _isInit;
		
		public LevelBox (GameObject container)
		{
			_container = container;

			_isInit = _container != null;

			if (!_isInit)
			{
				GOManager.SetActive(_container, false);
			}
			// A "LivesText" child is preferred and "LevelText" is the fallback, so containers with
			// either child name work.
			var livesText = GOManager.GetChildByName(_container, "LivesText");
			if (livesText == null)
			{
				livesText = GOManager.GetChildByName(_container, "LevelText");
			}
			_levelText = new TKText(livesText);

			_grade = new List<GameObject>();
			_rank = new List<GameObject>();
			var grade = GOManager.GetChildByName(_container, "Grade");
			var rank = GOManager.GetChildByName(_container, "Rank");
			// Children "Grade1" to "Grade4" and "Rank1" to "Rank4" go to list indexes 0 to 3.
			for (int i = 1; i < 5; i++)
			{
				_grade.Add(GOManager.GetChildByName(grade,"Grade" + i));
				_rank.Add(GOManager.GetChildByName(rank,"Rank" + i));
			}
			
			SetVisible(false);
		}

		public void UpdateInfo(CharacterData character)
		{
			_character = character;
			if (!_isInit || _character == null)
			{
				return;
			}
		
			_levelText.SetText(_character.Level.Value.ToString());
			for (int i = 1; i < 5; i++)
			{
				// Only the marker at index value minus one is lit. For example, grade number 3
				// activates _grade[2], while any value outside 1 to 4 clears all four.
				GOManager.SetActive(_grade[i - 1], _character.GetGradeNumber() == i);
				GOManager.SetActive(_rank[i - 1], _character.Rank == i);
			}
		}

		public void SetVisible(bool value)
		{
			
			if (!_isInit)
			{
				return;
			}
		
			GOManager.SetActive(_container, value && _character != null && !_character.IsDie());
		}

		public void SetVisibleForce (bool value)
		{
			GOManager.SetActive(_container, value);
		}

		public void Destruct()
		{
	
			_container = null;
			_character = null;
			_grade.Clear();
			_grade = null;
			_rank.Clear();
			_rank = null;
			_levelText.Destruct();
			_levelText = null;
		}
	}
}
