/*
 * Base for a panel inside a screen. Init binds it to a GameObject and hides that object, and Show
 * and Hide toggle the object and call the OnShow and OnHide hooks. Guards make a repeated Show or
 * Hide, or any call before a successful Init, do nothing.
 */
using App.Core.GameObjectManager;
using UnityEngine;

namespace App.View.Screens
{
	public class ScreenPanel
	{
		protected GameObject _clip;

		protected bool _isInit;
		private bool _isShow;

		public void Init(GameObject clip)
		{
			this._clip = clip;

			// With a null object the panel never becomes initialized, so every later Show and Hide
			// is ignored.
			if (this._clip == null)
			{
				return;
			}

			GOManager.SetActive(this._clip, false);

			this._isInit = true;
			this.OnInit();
		}

		public void Show()
		{
			if (this._isShow || !this._isInit)
			{
				return;
			}

			this._isShow = true;
			GOManager.SetActive(this._clip, true);

			this.OnShow();
		}

		public virtual void UpdateView()
		{
			if (!this.CanUpdateView())
			{
				return;
			}
		}

		protected bool CanUpdateView()
		{
			return this._isShow && this._isInit;
		}

		public bool IsShow()
		{
			return this._isShow;
		}

		public void Hide()
		{
			if (!this._isShow || !this._isInit)
			{
				return;
			}

			this._isShow = false;
			GOManager.SetActive(this._clip, false);

			this.OnHide();
		}

		public void Destruct()
		{
			// OnDestruct runs even if Init never succeeded; only the object reference depends on
			// initialization.
			this.OnDestruct();

			if (!this._isInit)
			{
				return;
			}

			this._clip = null;
		}

		#region Action Methods

		protected virtual void OnShow()
		{
			this.UpdateView();
		}

		protected virtual void OnHide()
		{
		}

		protected virtual void OnInit()
		{
		}

		protected virtual void OnDestruct()
		{
		}

		#endregion
	}
}
