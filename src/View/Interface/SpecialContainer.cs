/*
 * Shows the face picture of the first special offer and opens the offer screen when tapped. OnShow
 * clears the old picture, starts a web load for the new one, and builds a tap gesture on the
 * collider mask. That gesture is registered only in the load callback, so with no offer it never
 * becomes active. OnHide clears the picture and removes and destroys the gesture.
 */
using App.Controller.SpecialProposition;
using App.Core.GameObjectManager;
using App.Core.ImageManager;
using App.Core.InputManager;
using App.View.Screens;
using System;
using UnityEngine;
namespace App.View.Interface
{
	public class SpecialContainer : ScreenPanel
	{
		private SpecialPropositionData _propositionData;
		private TapGesture _tapGesture;
		private GameObject _pict;
		private GameObject _collider;
		protected override void OnInit()
		{
			base.OnInit();
			this._pict = GOManager.GetChildByName(this._clip, "Pict");
			this._collider = GOManager.GetChildByName(this._clip, "ColliderMask");
		}
		protected override void OnDestruct()
		{
			base.OnDestruct();
			this._pict = null;
			this._collider = null;
		}
		protected override void OnShow()
		{
			base.OnShow();
			// Old children are removed before a new load starts, so repeated shows do not stack
			// pictures.
			GOManager.DestroyAllGhilds(this._pict);
			this._propositionData = SpecialPropositionController.GetFirstProposition();
			if (this._propositionData != null)
			{
				WebImageLoader.Load(this._pict, SpecialPropositionController.GetFacePath(this._propositionData), WebImageLoader.AnchorType.TopRight, new Action(this.OnLoad));
			}
			this._tapGesture = new TapGesture();
			this._tapGesture.Target = this._collider;
			this._tapGesture.OnFinish = new Action<GestureEvent>(this.OnClickListener);
		}
		private void OnLoad()
		{
			Gestures.Add(this._tapGesture);
		}
		protected override void OnHide()
		{
			base.OnHide();
			GOManager.DestroyAllGhilds(this._pict);
			Gestures.Remove(this._tapGesture);
			this._tapGesture.Destruct();
			this._tapGesture = null;
		}
		private void OnClickListener(GestureEvent evt)
		{
			// A tap with no offer bound opens nothing.
			if (this._propositionData == null)
			{
				return;
			}
			Gui.ShowScreen(Gui.ScreenType.SpecialProposition, this._propositionData, true, false, false);
		}
	}
}
