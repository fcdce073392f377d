/*
 * Animates one attacker slot on the boss screen. The slot rests off to the left, slides back to
 * its start position when a user is assigned, and then loads that user's photo into the picture
 * child. Show, Hide and Destruct share the recorded start position and the current user, and each
 * of Hide and Destruct kills the container's tween.
 */
using UnityEngine;
using Holoville.HOTween;
using App.Controller.Combat;
using App.Core.GameObjectManager;
using App.Core.DisplayManager;
using App.Core.ImageManager;

namespace App.View.Screens.Boss
{
	public class AttackerBox
	{
		private GameObject _container;

		private GameObject _line;

		private GameObject _ship;

		private GameObject _pict;

		private int _number;

		private BossCombatUserData _data;

		private Vector3 _startPosition;

		public AttackerBox(GameObject container, int number)
		{
			_container = container;
			_number = number;
			_pict = GOManager.GetChildByName(_container, "Pict");
			_line = GOManager.GetChildByName(_container, "Line");
			_ship = GOManager.GetChildByName(_container, "Ship");
			// Captured once, so Hide can park the slot at a fixed offset from it and Destruct can
			// put it back.
			_startPosition = _container.transform.localPosition;
		}

		public void Destruct()
		{
			_container.transform.localPosition = _startPosition;
			HOTween.Kill(_container);
			_container = null;
			GOManager.DestroyAllGhilds(_pict);
			_pict = null;
			_line = null;
			_ship = null;
			_data = null;
		}

		public void Hide()
		{
			// Parks the slot 700 display-scaled units to the left, so Show can tween it back in
			// from outside the view.
			_container.transform.localPosition = _startPosition - new Vector3((float)DisplayController.Mult(700f), 0f, 0f);
			GOManager.SetActive(_container, false);
			GOManager.SetActive(_line, false);
			GOManager.SetActive(_pict, false);
			GOManager.DestroyAllGhilds(_pict);
			_data = null;
			HOTween.Kill(_container);
		}

		public void Show(BossCombatUserData user)
		{
			// The same user again is ignored, so a refresh does not restart the slide-in or reload
			// the photo. A null user clears _data but leaves the slot where it is.
			if (_data != null && user != null && _data.Uid == user.Uid)
			{
				return;
			}
			_data = user;
			if (_data != null)
			{
				GOManager.SetActive(_container, true);
				// The delay grows with the slot number, e.g. slot 3 waits 0.3 s, so the slots
				// arrive one after another.
				TweenParms parms = new TweenParms().Prop("localPosition", _startPosition).Delay((float)_number * 0.1f).Ease(EaseType.EaseOutCubic)
					.OnComplete(CompleteLoad);
				HOTween.To(_container.transform, 0.5f, parms);
			}
		}

		private void CompleteLoad()
		{
			GOManager.SetActive(_pict, true);
			GOManager.SetActive(_line, true);
			GOManager.DestroyAllGhilds(_pict);
			WebImageLoader.Load(_pict, _data.Photo, WebImageLoader.AnchorType.TopLeft);
		}
	}
}
