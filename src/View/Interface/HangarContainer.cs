/*
 * Hangar entry panel. UpdateView rebuilds a click button on the panel clip when the hangar is
 * enabled in the game; otherwise it shows only the Closer object. A click opens the Hangar screen
 * once the OpenHangar research is done, and otherwise shows a need-research message.
 */
using App.Controller.Laboratory;
using App.Core.ButtonsManager;
using App.Core.FrameManager;
using App.Core.GameObjectManager;
using App.Localization;
using App.View.Messages;
using App.View.Screens;
using UnityEngine;
using App.Controller.Hangar;

namespace App.View.Interface
{
	public class HangarContainer : ScreenPanel
	{
		private GestureButton _button;
		private GameObject    _closer;
		private GameObject    _bg;
		private TKText        _title;

		public HangarContainer() {}

		protected override void OnInit()
		{
			base.OnInit();
			_closer = _clip.GetChildByName("Closer");
			_bg     = _clip.GetChildByName("Bg");
			_title  = new TKText(_clip.GetChildByName("Label"), false);
			_title.SetText(Lang.Transl("Hangar"), false);
		}

		protected override void OnDestruct()
		{
			base.OnDestruct();
			_title.Destruct();
			_title = null;
			_closer = null;
			_bg     = null;
		}

		public override void UpdateView()
		{
			if(!CanUpdateView()) return;
			// Any previous button is destroyed first, so each update leaves at most one button
			// alive.
			if(_button!=null)
			{
				_button.Destruct();
				_button = null;
			}

			if(!HangarController.IsEnabledInGame())
			{
				GOManager.SetActive(_closer, true);
				GOManager.SetActive(_bg, false);
				_title.SetActive(false);
			}
			else
			{
				GOManager.SetActive(_closer, false);
				_title.SetActive(true);
				_button = new GestureButton (_clip, OnClickListener, null, null);
			}
		}

		protected override void OnHide()
		{
			base.OnHide();
			// The button is released on hide, and the next UpdateView creates a new one.
			if(_button!=null)
			{
				_button.Destruct();
				_button = null;
			}
		}

		private void OnClickListener()
		{
			if(ResearchController.IsOpenHangar())
			{
				Gui.ShowScreen(Gui.ScreenType.Hangar, null, true, false, false);
			}
			else
			{
				ShowMessage.NeedResearch
					(
						ResearchTag.OpenHangar, 0f, true
					);
			}
		}
	}
}
