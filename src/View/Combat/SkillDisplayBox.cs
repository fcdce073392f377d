/*
 * Manages a fixed pool of ten popup boxes, found as the children Item0 to Item9 of the container.
 * Add gives the skill to the first free box, passing how many boxes currently show the same id so
 * that its rise is staggered. If all ten are busy, the skill is not shown.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;
using App.Core.TaskManager;
using App.View.Animation;
using App.Core.GameObjectManager;
using App.Controller.Skills;

namespace App.View.Combat {
	public class SkillDisplayBox {
		private const int MAX_SHOW_ITEMS=10;
		
		private GameObject _container;
		private bool _isInit;
		private List<SimpleSkillDisplayBox> _displayBoxs;
		
		/// <summary>
		/// With a null container the list stays null, so Add and IsAnimationComplete need a
		/// non-null container.
		/// </summary>
		public SkillDisplayBox (GameObject container) {
			_container=container;
			if (_container!=null) {
				_isInit=true;
				
				_displayBoxs=new List<SimpleSkillDisplayBox>();
				for (int i=0; i<MAX_SHOW_ITEMS; ++i) {
					_displayBoxs.Add(new SimpleSkillDisplayBox(GOManager.GetChildByName(_container, "Item"+i)));
				}
			}
		}
		
		public void Add (int id, SkillData skill, Vector3 position, bool isEnemy) {
			// Free boxes report id -1, so count includes only visible boxes. For example, two
			// showing boxes with id 7 give count 2.
			SimpleSkillDisplayBox free=_displayBoxs.FirstOrDefault(e=>e.IsFree());
			int count=0;
			foreach (SimpleSkillDisplayBox e in _displayBoxs) {
				if (e.GetId()==id) {
					count++;
				}
			}
			if (free!=null) {
				free.Show(id, count, skill, position, isEnemy);
			}
		}


		public bool IsAnimationComplete () {
			return _displayBoxs.All(e=>e.IsFree());
		}
		
		public void Destruct() {
			_container=null;
			if (_isInit) {
				_displayBoxs.ForEach(e=>e.Destruct());
				_displayBoxs.Clear();
				_displayBoxs=null;
			}
			_isInit=false;
		}
	}
}
