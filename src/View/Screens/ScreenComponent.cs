/*
 * Base class for full screens. It parents each screen under Gui.ScreenContainer with a z-index,
 * stores the data passed to Show, binds the escape key while the screen is shown, and runs show
 * and hide callbacks once each. Escape calls CloseScreen, which goes back one screen, unless an
 * escape action was added before showing.
 */
using System;
using App.Core.ButtonsManager;
using App.Core.GameObjectManager;
using UnityEngine;

namespace App.View.Screens
{
	public class ScreenComponent : VisualComponent
	{
        #region Screen Params

		public bool OnlyHide = false;

		#endregion

		/// <summary>
		/// Starts true, so a screen needs no content loading until a subclass sets it false with
		/// SetCompleteLoadContent.
		/// </summary>
		private bool _isCompeteLoadContent = true;

		private int _screenZIndex;

		protected object _data;

		private Action _onHide;
		private Action _onShow;
		private Action _onEscape;

		public ScreenComponent(string path, int zIndex = 0) : base(path)
		{
			this._screenZIndex = zIndex;
		}

		public override void Init(int zIndex = 0)
		{
			base.Init();

			this.SetParent(Gui.ScreenContainer());
			// A nonzero constructor z-index wins: RechargeTeamScreen, built with 580, stays at 580
			// whatever Init receives.
			this.SetZIndex(this._screenZIndex != 0 ? this._screenZIndex : zIndex);
		}

		protected override void DestructChilds()
		{
			base.DestructChilds();

			this._data = null;
			this._onHide = null;
			this.RemoveEscapeListener();
		}

		#region Show Methods

		/// <summary>
		/// Data is stored before showing so that OnShow overrides can read _data.
		/// </summary>
		public virtual void Show(object data)
		{
			this._data = data;
			this.Show();
		}


		protected override void OnShow()
		{
			base.OnShow();
			this.AddEscapeListener();

			// Callbacks run once and are then cleared, so AddOnShowAction must be called again
			// before each show that needs it.
			if (this._onShow != null)
			{
				this._onShow();
				this._onShow = null;
			}
		}

		#endregion

		#region Hide Methods

		protected override void OnHide()
		{
			base.OnHide();
			this.RemoveEscapeListener();

			if (this._onHide != null)
			{
				this._onHide();
				this._onHide = null;
			}

			// Unused assets are unloaded after every hide.
			Resources.UnloadUnusedAssets();
		}

		#endregion

		#region Actions Methods

		public void AddOnHideAction(Action onHide)
		{
			this._onHide += onHide;
		}

		public void AddOnShowAction(Action onShow)
		{
			this._onShow += onShow;
		}

		public void AddOnEscapeAction(Action onEscape)
		{
			this._onEscape += onEscape;
		}

		#endregion

		#region Escape Actions

		public virtual void AddEscapeListener()
		{
			if (this._onEscape != null)
			{
				Buttons.AddEscapeListener(this._onEscape);
			}
			else
			{
				Buttons.AddEscapeListener(this.CloseScreen);
			}
		}

		/// <summary>
		/// Also clears _onEscape, so a custom escape action lasts for one show only.
		/// </summary>
		public virtual void RemoveEscapeListener()
		{
			Buttons.RemoveEscapeListener(this.CloseScreen);
			Buttons.RemoveEscapeListener(this._onEscape);

			this._onEscape = null;
		}

		public virtual void CloseScreen()
		{
			Gui.BackScreen(true);
		}

		#endregion

		#region Action For ScreenManager

		public virtual void OnCompleteHide()
		{
		}

		public virtual void OnCompleteShow()
		{
		}

		#endregion

		#region Loader Methods

		public bool NeedLoadContent()
		{
			return !this._isCompeteLoadContent;
		}

		public virtual bool NeedLoadContent(object data)
		{
			return !this._isCompeteLoadContent;
		}

		public bool IsCompleteLoadContent()
		{
			return this._isCompeteLoadContent;
		}

		protected void SetCompleteLoadContent(bool value)
		{
			this._isCompeteLoadContent = value;
		}
        
		#endregion
	}
}
