/*
 * Fade overlay built from the gui bundle's Shadow prefab and driven by a queued TaskExecutor.
 * ShowAndHide shows the component, fades the Bg layer in, runs the onHide callbacks while it is
 * opaque, fades it out, hides it, and then runs the onComplete callbacks. With showTitle it goes
 * through two fade cycles, switching the Title object on between them and off again.
 * ShowServerShadow and HideServerShadow form a separate pair that fades Bg to partial opacity
 * together with the Light layer, then later back out. Each entry point checks IsShow first and
 * returns early, so overlapping requests are ignored.
 */
using App.Core.Effects;
using App.Core.GameObjectManager;
using App.Core.TaskManager;
using UnityEngine;
using System;

namespace App.View.Interface
{
	public class GameShadow : VisualComponent
	{
		/// <summary>
		/// Multicast callbacks that run once when the overlay is fully faded in; Invoke clears the
		/// field after calling them.
		/// </summary>
		private System.Action _onHide;
		/// <summary>
		/// Multicast callbacks that run once at the very end of ShowAndHide; CheckComplete clears
		/// the field after calling them.
		/// </summary>
		private System.Action _onComplete;
		private Alpha          _alpha;
		/// <summary>
		/// This fader is built on the Light object, not on Title, and InitChilds sets it to zero.
		/// </summary>
		private Alpha          _alphaTitle;
		private TKSprite      _sprite;
		private GameObject    _bg;
		private GameObject    _light;
		private GameObject    _title;
		private bool _showTitle;
		
		/// <summary>
		/// The Pause lengths below equal the durations passed to FadeIn and FadeOut, so each fade
		/// has time to run before the next step.
		/// </summary>
		private TaskExecutor  _taskExecutor = new TaskExecutor();
		
		public GameShadow() : base(string.Empty) {}
		
		public override void PreInit()
		{
			SetBundlPrefab("gui", "Shadow");
		}
		
		protected override void InitChilds()
		{
			_bg          = _clip.GetChildByName("Bg");
			_light      = _clip.GetChildByName("Light");
			_title      = _clip.GetChildByName("Title");
			_alpha       = new Alpha(_bg);
			_alphaTitle = new Alpha(_light);
			_alphaTitle.SetAlpha(0);
			_sprite      = new TKSprite(_bg);
			
			
			GOManager.SetActive(_light, false);
			GOManager.SetActive(_title, false);
		}
		
		protected override void DestructChilds()
		{
			_alpha.Destruct();
			_alpha = null;
			_alphaTitle.Destruct();
			_alphaTitle = null;
			
			_taskExecutor.Destruct();
			_taskExecutor = null;
			
			_sprite.Destruct();
			_sprite = null;
			
			_light = null;
			_title = null;
			_bg = null;
		}
		
		protected override void OnShow()
		{
			// Bg is reset to transparent on every show, so StartShow fades in from zero.
			_alpha.SetAlpha(0);
		}
		
		protected override void OnHide()
		{
			
		}
		
		public void AddOnComplete(System.Action onComplete)
		{
			_onComplete+=onComplete;
		}
		
		public void AddOnHide(System.Action onHide)
		{
			_onHide += onHide;
		}
		
		private void CheckComplete()
		{
			if(_onComplete!=null)
				_onComplete();
			
			_onComplete = null;
		}
		
		public void ShowAndHide(System.Action onHide=null, System.Action onComplete = null, bool showTitle = false, Func<bool> isLoad = null)
		{
			// Returns while the overlay is already shown, so callbacks passed to that call are
			// dropped, not queued.
			if(IsShow())
				return;
			if(onComplete!=null)
				_onComplete += onComplete;
            
			GOManager.SetActive(_light, false);
			_onHide += onHide;
			if(showTitle)
			{
				_taskExecutor.AddInstantTask(new TaskAction(Show));
				_taskExecutor.AddInstantTask(new TaskAction<double>(StartShow, 1));
				_taskExecutor.Pause (10);
				_taskExecutor.AddInstantTask(new TaskAction(() => GOManager.SetActive(_title, true)));
				_taskExecutor.AddInstantTask(new TaskAction<double>(StartHide, 0));
				_taskExecutor.Pause (15);
				_taskExecutor.AddInstantTask(new TaskAction(Invoke));
                // isLoad is queued with AddTask rather than AddInstantTask, between the onHide
                // callbacks and the second fade-in.
                if (isLoad != null)
                    _taskExecutor.AddTask(new TaskFunction(isLoad));
				_taskExecutor.AddInstantTask(new TaskAction<double>(StartShow, 1));
				_taskExecutor.Pause (10);
				_taskExecutor.AddInstantTask(new TaskAction(() => GOManager.SetActive(_title, false)));
				_taskExecutor.AddInstantTask(new TaskAction<double>(StartHide, 0));
				_taskExecutor.Pause (15);
				_taskExecutor.AddInstantTask(new TaskAction(Hide));
				_taskExecutor.AddInstantTask(new TaskAction(CheckComplete));
			}
			else
			{
				_taskExecutor.AddInstantTask(new TaskAction(Show));
				_taskExecutor.AddInstantTask(new TaskAction<double>(StartShow, 1));
				_taskExecutor.Pause (10);
				_taskExecutor.AddInstantTask(new TaskAction(Invoke));
				_taskExecutor.AddInstantTask(new TaskAction<double>(StartHide, 0));
				_taskExecutor.Pause (15);
				_taskExecutor.AddInstantTask(new TaskAction(Hide));
				_taskExecutor.AddInstantTask(new TaskAction(CheckComplete));
			}
		}
		
		private void Invoke()
		{
			if(_onHide!=null)
			{
				_onHide();
				_onHide = null;
			}
		}
		
		private void StartShow(double alpha)
		{
			
			// Returns without fading when the component is not initialised, because _alpha is only
			// created in InitChilds.
			if(!_isInit)
				return;
			_alpha.FadeIn(alpha, 10, true, 0);
		}
		
		private void StartHide(double alpha)
		{
			if(!_isInit)
				return;
			_alpha.FadeOut(alpha, 15, 0);
		}
		
		
		public void ShowServerShadow()
		{
			if(IsShow())
				return;
			_taskExecutor.AddInstantTask(new TaskAction(Show));
			_taskExecutor.AddInstantTask(new TaskAction(()=>GOManager.SetActive(_light, true)));
			_taskExecutor.AddInstantTask(new TaskAction(()=>_alpha.FadeIn(0.7, 15, true, 0)));
			_taskExecutor.AddInstantTask(new TaskAction(()=>_alphaTitle.FadeIn(1, 15, true, 0)));
		}
		
		public void HideServerShadow()
		{
			if(!IsShow())
				return;
			// The queue waits before fading. The Light layer is faded down by calling FadeIn with
			// a target of 0.
			_taskExecutor.Pause(30);
			_taskExecutor.AddInstantTask(new TaskAction(()=>_alpha.FadeOut(0, 15, 0)));
			_taskExecutor.AddInstantTask(new TaskAction(()=>_alphaTitle.FadeIn(0, 15, true, 0)));
			_taskExecutor.AddInstantTask(new TaskAction(()=>GOManager.SetActive(_light, false)));
			_taskExecutor.Pause(15);
			_taskExecutor.AddInstantTask(new TaskAction(Hide));	
		}
	}
}
