/*
 * Shows one skill popup: a title and an optional picture that fade in, rise upward and fade out.
 * Show sets the busy flag and the id, and registers an OnFadeOut callback. That callback hides the
 * container and resets the flag and the id, so the box stays unavailable until its fade-out ends.
 */
using UnityEngine;
using Holoville.HOTween;
using App.Core.TaskManager;
using App.View.Animation;
using App.Core.GameObjectManager;
using App.Controller.Skills;
using App.Core.DisplayManager;
using App.Core.Effects;

namespace App.View.Combat {
	public class SimpleSkillDisplayBox {
		private GameObject _container;
		/// <summary>
		/// -1 means no id. GetId also returns -1 whenever the box is hidden, whatever this field
		/// holds.
		/// </summary>
		private int _id=-1;
		private bool _isShow;
		private TKText _titleText;
		private TaskExecutor _taskExecutor;
		private GameObject _pict;
		private Alpha _alpha;
		
		public SimpleSkillDisplayBox (GameObject container) {
			_container=container;
			
			_taskExecutor=new TaskExecutor();
			_titleText=new TKText(GOManager.GetChildByName(_container, "Title"), false);
			
			_pict=GOManager.GetChildByName(_container, "Pict");
			
			_alpha=new Alpha(_container);
			_alpha.SetAlpha(0);
			GOManager.SetActive(_container, false);
		}
		
		public void Show (int id, int count, SkillData data, Vector3 position, bool isEnemy) {
			// A box that is already showing ignores new calls, and null data shows nothing.
			if (_isShow || data==null) {return;}
			
			_id=id;
			_titleText.SetText(data.Title);
			
			_isShow=true;
			GOManager.SetActive(_container, true);
			
			// Children left from an earlier skill are removed first so pictures don't pile up. If
			// SkillFace returns null, the holder stays empty.
			GOManager.DestroyAllGhilds(_pict);
			GameObject pict=SkillFace.GetSprite(data.EffectFace);
			if (pict!=null) {
				GOManager.SetParent(_pict, pict);
			}
			
			_alpha.UpdateChilds();
			_alpha.FadeIn(1, 10, true, 0);
			_alpha.OnFadeOut=(()=>{
					GOManager.SetActive(_container, false);
					_isShow=false;
					_id=-1;
				});
			
			Vector2 size=GOManager.GetSize(_container, true);
			// Centers the box horizontally on the given point and keeps z. For example, x=500 with
			// width 200 gives x=400.
			_container.transform.position=new Vector3(position.x-size.x/2f, position.y, _container.transform.position.z);
			
			
			_taskExecutor.AddInstantTask(new TaskAction(()=>{
				// The delay grows by 0.2 s for each box already showing this id, so repeat popups
				// rise one after another instead of overlapping.
				HOTween.To(_container.transform, 1.1f, new TweenParms().Prop("localPosition", new Vector3(0, DisplayController.Mult(300f), 0), true)
					.Delay(0.2f*count)
					.Ease(EaseType.EaseOutCubic)
					.OnStepComplete(()=>{
					}));
			}));
			
			_taskExecutor.Pause(50);
			
			_taskExecutor.AddInstantTask(new TaskAction(()=>{
				// This fade-out is queued after the executor's pause, and its end triggers the
				// OnFadeOut callback set above.
				_alpha.FadeOut(0, 10, 0);
			}));
		}
		
		public int GetId () {
			if (_isShow==false) {
				return -1;
			}			
			return _id;
		}

		public bool IsFree () {
			return (_isShow==false);
		}
		
		public void Destruct () {
			_container=null;
			
			_titleText.Destruct();
			_titleText=null;
			
			_taskExecutor.Destruct();
			_taskExecutor=null;
			
			GOManager.DestroyAllGhilds(_pict);
			_pict=null;
			
			_alpha.Destruct();
			_alpha=null;
		}
	}
}
