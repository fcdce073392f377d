/*
 * Shows or hides a target marker container, which starts hidden. The flag makes repeated Show or
 * Hide calls do nothing.
 */
using UnityEngine;
using App.Core.GameObjectManager;
using App.Core.DisplayManager;

namespace App.View.Combat {
	public class TargetBox {
		private GameObject _container;
		private bool _isShow=false;
		
		public TargetBox (GameObject container, bool isScale) {
			_container=container;
			GOManager.SetActive(_container, false);
		}
		
		public void Show () {
			if (_isShow) {return;}
			_isShow=true;
			GOManager.SetActive(_container, true);
		}
		
		public void Hide () {
			if (_isShow==false) {return;}
			_isShow=false;
			GOManager.SetActive(_container, false);
		}
		
		/// <summary>
		/// Only drops the reference; the GameObject itself is not destroyed.
		/// </summary>
		public void Destruct () {
			_container=null;
		}
	}
}
