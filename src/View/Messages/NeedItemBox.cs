/*
 * Shows one required item inside a container: its picture and an owned/needed counter, plus a hint
 * when the container is tapped. The tap gesture is registered globally in the constructor and is
 * only removed again by Destruct. UpdateInfo can be called repeatedly to swap the item or hide the
 * box.
 */
namespace App.View.Messages
{
	using App.Controller.Items;
	using App.Core;
	using App.Core.GameObjectManager;
	using App.Core.HintManager;
	using App.Core.InputManager;
	using App.Core.ScrollManager;
	using System.Collections.Generic;
	using UnityEngine;

	public class NeedItemBox
	{
		private GameObject _container;
		private GameObject _pict;
		private ItemData _data;
		private TapGesture _tapGesture;
		private TKText _countText;

		public NeedItemBox(GameObject container){
			_container = container;

			_pict = GOManager.GetChildByName(_container, "Pict");

			_countText = new TKText(GOManager.GetChildByName(_container, "CountText"));

			// The box starts hidden until a caller passes real item data.
			UpdateInfo(null);

			_tapGesture =  new TapGesture();
			_tapGesture.Target = _container;
			_tapGesture.OnFinish = OnTapListener;

			Gestures.Add(_tapGesture);
		}

		public void UpdateInfo(ItemData data){
			_data = data;
			if(_data == null){
				GOManager.SetActive(_container, false);
				return;
			}
			GOManager.SetActive(_container, true);
			// Old pictures are cleared first so that repeated updates don't stack faces under
			// Pict.
			GOManager.DestroyAllGhilds(_pict);
			GOManager.SetParent(_pict, ItemController.GetFace(_data, 0.5f));

			int countItems = ItemController.CountItems(_data.Tid);
			// Example: owning 3 of 5 needed gives "3/5" in NO_LEVEL colour; owning 5 or more
			// switches it to YES_LEVEL.
			Color countColot = countItems >= _data.Count.Value ? Css.YES_LEVEL : Css.NO_LEVEL;
			_countText.SetColor(countColot);
			_countText.SetText(countItems + "/" + _data.Count.Value);
		}

		private void OnTapListener(GestureEvent obj){
			if(_data == null) return;
			Core.HintManager.Hint.Show(_container, _data.GetHintInfo(false));
		}

		public void Destruct(){
			_container = null;
			_data = null;
			GOManager.DestroyAllGhilds(_pict);
			_pict = null;
			// The gesture is taken out of Gestures before it is destructed, so the global list
			// keeps no destructed gesture.
			Gestures.Remove(_tapGesture);
			_tapGesture.Destruct();
			_tapGesture = null;

			_countText.Destruct();
			_countText = null;
		}
	}
}
