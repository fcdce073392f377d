/*
 * Wraps one galaxy marker: a label, a lock sprite and a tap gesture. It is filled from a
 * GalaxyData, and taps go to the main interface's ShowSystem.
 */
using App.Controller.Locations;
using UnityEngine;
using App.Core.ButtonsManager;
using App.Core.GameObjectManager;

namespace App.View.Interface
{
	public class GalaxyPoint
	{
		private GameObject			  _clip;

		private GestureButton _tapGesture;

		private bool _isInit = false;
		
		tk2dBaseSprite _lock;
		tk2dBaseSprite _circle;
		TKText   _label;
		
		GalaxyData _data;

		public GalaxyPoint(GameObject clip)
		{
			_clip = clip;

			_lock	  = GOManager.GetChildByName(_clip, "Lock").GetComponent<tk2dBaseSprite>();
			_circle   = GOManager.GetChildByName(_clip, "Circle").GetComponent<tk2dBaseSprite>();
			_label 	  = new TKText(GOManager.GetChildByName(_clip, "Label"));

			_tapGesture = new GestureButton(clip, OnClick, null, null);
			_isInit = true;
		}

		/// <summary>
		/// Open galaxies accept taps and hide the lock; closed ones show the lock and deactivate
		/// the gesture.
		/// </summary>
		private void SetActive(bool state)
		{
			_tapGesture.SetActivate(state);
			_lock.gameObject.SetActive(!state);
		}

		private void OnClick()
		{
            if (_data == null) {
				return;
			}
			Gui.Interface.ShowSystem(_data);
		}

		public void Destruct ()
		{
			// The flag makes a second Destruct do nothing.
			if (!_isInit) {
				return;
			}
			_isInit = false;
			
			_clip = null;
			
			_tapGesture.Destruct();
			_tapGesture = null;

			_lock = null;
			_circle = null;
			_label.Destruct();
			_label = null;
		}

		public void UpdateInfo(GalaxyData data)
		{
			_data = data;

			// Null hides the marker and leaves _data null, so OnClick ignores taps.
			if (_data == null) {
				GOManager.SetActive(_clip, false);
				return;
			}

			GOManager.SetActive(_clip, true);

			_label.SetText (_data.Title, false);
			SetActive (_data.IsOpen);
		}
	}
}
