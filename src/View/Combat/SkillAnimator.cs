/*
 * Plays one labelled skill animation at a time from a 2D symbol asset. PlayEffect queues three
 * steps on the symbol: jump to the label, wait for "end", then stop on "clean". The task executor
 * then polls WaitAnimate until the symbol reports all tasks done, and calls AnimationComplete to
 * clear the busy flag and hide the container. Calls made while an animation runs are dropped, and
 * so are calls made when the symbol failed to load.
 */
using UnityEngine;
using Holoville.HOTween;
using App.Core.TaskManager;
using App.View.Animation;
using App.Core.GameObjectManager;

namespace App.View.Combat {
	public class SkillAnimator {
		private GameObject _container;
		private bool _isInit;
		private bool _isAnimate;
		private TaskExecutor _taskExecutor=new TaskExecutor();
		private Assembly2D _asm;
		private Symbol2D _effects;
		
		public SkillAnimator (GameObject container) {
			_container = container;
			GOManager.SetActive(_container, false);
			_asm=new Assembly2D("Gui/CombatPanel/SkillAnim/info", "Gui/CombatPanel/SkillAnim/scSkillAnim");
			if (_asm==null) {return;}
			
			
			_effects=_asm.GetMainSymbol();
			if (_effects!=null) {
				_effects.InitFrameCreator();
				_effects.SetParent(_container);
				_effects.SetPosition(0, 0);
				_effects.SetZIndex(0);
				_isInit=true;
			}		
			
		}
		
		/// <summary>
		/// number picks the label; for example, 2 plays "attack2".
		/// </summary>
		public void ShowSkill (int number) {
			PlayEffect("attack"+number);
		}

		private void PlayEffect (string type) {
		    if (_isInit==false || _isAnimate==true) {return;}
			
			_isAnimate = true;
			GOManager.SetActive(_container, true);
			
			_effects.AddTask(Symbol2DTaskTypes.GotoAndPlayLabel, type);
			_effects.AddTask(Symbol2DTaskTypes.WaitLabel, "end");
			_effects.AddTask(Symbol2DTaskTypes.GotoAndStopLabel, "clean");
			_taskExecutor.AddTask(new TaskFunction(WaitAnimate));
			_taskExecutor.AddInstantTask(new TaskAction(AnimationComplete));
		}
		
		private void AnimationComplete () {
			_isAnimate=false;
			GOManager.SetActive(_container, false);	
		}
		
		private bool WaitAnimate () {
			return _effects.CheckAllTasks();
		}

		public bool IsAnimate () {
			return (_isAnimate==false);
		}
		
		/// <summary>
		/// Does nothing if the symbol never loaded.
		/// </summary>
		public void Destrust () {
			if (_isInit==false) {return;}
			_container=null;

			_asm.Destruct();
			_asm=null;
			
			_effects.Destruct();
			_effects=null;
			
			_taskExecutor.Destruct();
			_taskExecutor=null;
		}
	}
}
