/*
 * Shows the end-of-combat banner: a full-screen shadow, a horizontal line and an info panel
 * holding victory and defeat labels, loaded from the "gui" bundle prefab. InitChilds finds the
 * children, sets localized label texts and applies the start state, which hides the shadow,
 * collapses the line and parks the panel past the left screen edge. ShowResult and HideResult
 * queue steps on one task executor, separated by pauses, with HOTween animating the line and the
 * panel. The panel slides in from the left and leaves to the right.
 */
using System;
using App.Core.Effects;
using App.Core.GameObjectManager;
using App.Core.TaskManager;
using App.Localization;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

namespace App.View.Combat
{
	public class CombatComplete : VisualComponent
	{
		private GameObject _content;
		private Alpha _alphaShadow;
		private TKSprite _shadow;
		private GameObject _line;
		private GameObject _info;
		private GameObject _victory;
		private GameObject _defeat;
		private Vector2 _sizeInfo = new Vector2();
		private TaskExecutor _taskExecutor;
		private GameObject _effectContainer;
		
		public CombatComplete () : base(String.Empty)
		{
		}
		
		public override void PreInit ()
		{
			SetBundlPrefab("gui", "CombatComplete");
		}
		
		/// <summary>
		/// The panel's x is half the screen width plus its own width to the left: a display 1000
		/// wide and a panel 300 wide give -800, which puts it fully off screen. Hide and OnHide
		/// reuse this as the reset.
		/// </summary>
		private void SetStartCondition()
		{
			_shadow.SetActive(false);
			_line.transform.localScale = new Vector3(_line.transform.localScale.x, 0);
			_info.transform.localPosition = new Vector3(-App.Core.DisplayManager.DisplayController.Width/2 - _sizeInfo.x, _info.transform.localPosition.y, _info.transform.localPosition.z);
		}
		
		protected override void InitChilds ()
		{
			_content = GOManager.GetChildByName(_clip, "Content");
			
			GameObject shadowContainer = GOManager.GetChildByName(_content, "Shadow");
			_alphaShadow = new Alpha(shadowContainer);
			_shadow = new TKSprite(shadowContainer);
			_effectContainer = GOManager.GetChildByName(_clip, "EffectContainer");
			// The shadow covers the display plus 10%, and halved values are passed, so a display
			// 1000 wide gives a first argument of 550.
			float scale = 1.1f;
			float shadowWidth = App.Core.DisplayManager.DisplayController.Width * scale;
			float shadowHeight = App.Core.DisplayManager.DisplayController.Height * scale;
			_shadow.Scale(shadowWidth/2, shadowHeight/2);
			
			_line = GOManager.GetChildByName(_content, "Line");
			
			_info = GOManager.GetChildByName(_content, "Info");
			_victory = GOManager.GetChildByName(_info, "Victory");
			_defeat = GOManager.GetChildByName(_info, "Defeat");
			
			// Each text wrapper is destroyed right after it sets its localized text, because it is
			// needed only once.
			TKText label = new TKText(GOManager.GetChildByName(_victory, "Label"), false);
			label.SetText(Lang.Transl("Victory"), false);
			label.Destruct();
			label = new TKText(GOManager.GetChildByName(_defeat, "Label"), false);
			label.SetText(Lang.Transl("Defeat"), false);
			label.Destruct();
			
			// The panel size is read before SetStartCondition moves the panel, and both slide
			// distances depend on it.
			_sizeInfo = GOManager.GetSize(_info, true);
			
			SetStartCondition();
			
			_taskExecutor = new TaskExecutor();
		}
		
		/// <summary>
		/// true shows the victory label and false the defeat label. The effect container is hidden
		/// first and shown again only when the panel's slide-in tween completes.
		/// </summary>
		public void ShowResult(Boolean value)
		{
			Boolean val = value;
			GOManager.SetActive(_effectContainer, false);
			GOManager.SetActive(_victory, val);
			GOManager.SetActive(_defeat, !val);
			Show();
			_taskExecutor.Pause(10);
			_taskExecutor.AddInstantTask(new TaskAction(delegate
			{
				
				_shadow.SetActive(true);
				_alphaShadow.FadeIn(0.7, 15, true, 0);
			}), false);
			
			_taskExecutor.Pause(10);
			
			_taskExecutor.AddInstantTask(new TaskAction(delegate
			{
				HOTween.To (_line.transform, 0.2f,new TweenParms().Prop("localScale", new Vector3 (1, 1, 1)).Ease(EaseType.EaseInQuad));
			}), false);
			
			_taskExecutor.Pause(10);
			
			_taskExecutor.AddInstantTask(new TaskAction(delegate
			{
				Action tw = delegate
				{
					GOManager.SetActive(_effectContainer, true);
				};
				HOTween.To (_info.transform, 0.25f,new TweenParms().Prop("localPosition", new Vector3 (0, _info.transform.localPosition.y, _info.transform.localPosition.z)).Ease(EaseType.EaseOutBack).OnComplete(new TweenDelegate.TweenCallback(tw)));
			}), false);
			
		}
		
		/// <summary>
		/// Steps go on the same executor as ShowResult, so they run after any pending show steps.
		/// The panel exits to the mirror of its start position on the right, and action runs after
		/// the final pause if it is not null.
		/// </summary>
		public void HideResult(Action action)
		{
			_taskExecutor.AddInstantTask(new TaskAction(delegate
			{
				HOTween.To (_info.transform, 0.3f,new TweenParms().Prop("localPosition", new Vector3 (App.Core.DisplayManager.DisplayController.Width/2 + _sizeInfo.x, _info.transform.localPosition.y, _info.transform.localPosition.z)).Ease(EaseType.EaseInBack));
			}), false);
			
			_taskExecutor.Pause(2);
			
			_taskExecutor.AddInstantTask(new TaskAction(delegate
			{
				HOTween.To (_line.transform, 0.1f,new TweenParms().Prop("localScale", new Vector3 (1, 0, 1)).Ease(EaseType.EaseInOutQuad));
			}), false);
			
			_taskExecutor.Pause(20);
			
			_taskExecutor.AddInstantTask(new TaskAction(delegate
			{
				if (action != null)
					action();
			}), false);
		}
		
		public override void Hide ()
		{
			base.Hide ();
			SetStartCondition();
		}
		
		protected override void DestructChilds ()
		{
			_content = null;
			_alphaShadow.Destruct();
			_alphaShadow = null;
			_shadow.Destruct();
			_shadow = null;
			_line = null;
			_info = null;
			_victory = null;
			_defeat = null;
			_taskExecutor.Destruct();
			_taskExecutor = null;
			_effectContainer = null;
		}
		
		protected override void OnHide ()
		{
			SetStartCondition();
		}
	}
}
