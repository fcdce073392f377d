/*
 * Wraps one laboratory slot object: a click button, a Pict holder for the research face and a
 * Label that shows the remaining research time. UpdateInfo binds a research or null. A bound
 * research starts a once-per-second tick that rewrites the label until the time runs out. A click
 * opens the Laboratory screen on the bound research id, or on 0 when the slot is empty.
 */
using App.Controller.Laboratory;
using App.Core.ButtonsManager;
using App.Core.FrameManager;
using App.Core.GameObjectManager;
using App.Localization;
using UnityEngine;

namespace App.View.Interface
{
	public class LaboratoryButton
	{
		private GestureButton _button;
		private GameObject    _container;
		private GameObject    _pict;
		private TKText        _timeText;
		
		private ResearchData _research;
		
		public LaboratoryButton(GameObject container)
		{
			_container    = container;
			_pict         = _container.GetChildByName("Pict");
			_button       = new GestureButton(_container, OnClick, null, null);
			_timeText     = new TKText(_container.GetChildByName("Label"), false);
		}
		
		public void UpdateInfo(ResearchData research)
		{
			_research = research;
			// The old face is cleared before either branch, so faces never pile up when the slot
			// is rebound.
			_pict.DestroyAllGhilds();
			if(_research!=null)
			{
				StartTimer();
				_timeText.SetActive(true);
				_timeText.SetText(TextUtils.SecondsToTime(_research.ResearchTimeLeft(), true), false);
				_pict.SetParent(ResearchFace.GetFace(_research.Face, 0.5f), true);
			}
			else
			{
				StopTimer();
				_timeText.SetActive(false);
				_pict.DestroyAllGhilds();
			}
		}
		
		public void Destruct()
		{
			_container    = null;
			_button.Destruct();
			_button       = null;
			_timeText.Destruct();
			_timeText     = null;
			_pict.DestroyAllGhilds();
			_pict         = null;
			StopTimer();
		}
		
        private void OnClick()
		{
			Gui.ShowScreen(Gui.ScreenType.Laboratory, _research != null ? _research.Id : 0, true, false, false);
		}
		
		private void StartTimer()
		{
			if(_research==null) return;
			FrameCreator.AddEverySeconds(EnterFrame);
			EnterFrame();
		}
		
		private void StopTimer()
		{
			FrameCreator.RemoveEverySeconds(EnterFrame);
		}
		
		private void EnterFrame()
		{
			int time = _research.ResearchTimeLeft();
			// At zero or below, the tick unregisters itself and the label keeps its last text. For
			// example, going from 1 second left to 0 leaves the label showing the 1-second value.
			if(time <= 0) StopTimer();
			else _timeText.SetText(TextUtils.SecondsToTime(time, true), false);
		}
	}
}
