/*
 * Drives a bar whose Line sprite is scaled horizontally to a percent from 0 to 100, with an
 * optional Text label and an optional Change sprite. The bar's full width is read from the Bg
 * child's size once, at construction. ShowChangePecent uses the percent stored by the last
 * SetPecent call. It places the Change sprite over the span between that value and a new one, so
 * SetPecent should be called first.
 */
using UnityEngine;
using App.Core.GameObjectManager;

namespace App.View.Combat {
	public class StatusBar {
		private GameObject _container;
		
		private GameObject _textBox;
		private int _maxSize;
		private TKText _text;
		private TKTiledSprite _line;
		private TKTiledSprite _change;
		private GameObject _changeObject;
		private bool _isChange;
		private bool _isText;
		private int _percent;
		private int _border;
		
		public StatusBar (GameObject container, int maxSize=0, int border=0) {
			_container=container;
			_border=border;
			GameObject g=GOManager.GetChildByName(_container, "Line");
			GameObject bg=GOManager.GetChildByName(_container, "Bg");
			// The full width in pixels, rounded; later pixel positions are computed from it.
			_maxSize=(int)Mathf.RoundToInt(GOManager.GetSize(bg, true).x);
			
			_textBox=GOManager.GetChildByName(_container, "Text");
			if (_textBox!=null) {
				_text=new TKText(_textBox, false);
				_isText=true;
			}
			
			_line=new TKTiledSprite(g);
			_changeObject=GOManager.GetChildByName(_container, "Change");
			if (_changeObject!=null) {
				_change=new TKTiledSprite(_changeObject);
				_change.SetActive(false);
				_isChange=true;
			}			
		}
		
		public void SetPecent (int percent) {
			_percent=percent;
			
			if (_percent<0) {
				_percent=0;
			}
			
			if (_percent>100) {
				_percent=100;
			}
			
			_line.Scale(_percent/100f, 1);
		}

		public void SetPecent (float percent) {
			// The stored percent is rounded up to a whole number, while the bar scale uses the
			// unrounded clamped value. For example, 42.3 stores 43 but scales to 0.423.
			_percent=Mathf.Clamp(Mathf.CeilToInt(percent), 0, 100);
			
			if (percent<0) {
				percent=0;
			}
			
			if (percent>100) {
				percent=100;
			}
			
			_line.Scale(percent/100f, 1);
		}
		
		public void ShowChangePecent (int percent) {
			if (!_isChange) {
				return;
			}
			int p=percent;
			if (p<0) {
				p=0;
			}
			
			if (p>100) {
				p=100;
			}
			
			int m=Mathf.Min(_percent, p);
			int x=Mathf.Max(_percent, p);
						
			// Change starts at the lower percent and spans the gap between the two values. For
			// example, width 200, stored 30, new 50 and border 0 give position 60 and width 40.
			// border moves the start left.
			int pos=Mathf.CeilToInt((m/100f)*_maxSize)-_border;
			int width=Mathf.CeilToInt(((x-m)/100f)*_maxSize);			
			_change.SetActive(true);
			_change.SetWidth(width);
			
			Vector3 l=_changeObject.transform.localPosition;
			_changeObject.transform.localPosition=new Vector3(pos, l.y, l.z);
		}
		
		public void SetText (string text) {
			if (_isText) {
				_text.SetText(text);
			}
		}
		
		public void HideChangePecent () {
			if (_isChange) {
				_change.SetActive(false);
			}
		}
		
		public void SetActive (bool value) {
			GOManager.SetActive(_container, value);
		}
		
		public void Destruct () {
			_container=null;
			
			_textBox=null;
			if (_isText) {
				_text.Destruct();
				_text=null;
			}
			
			_line.Destruct();
			_line=null;
			
			if (_isChange) {
				_change.Destruct();
				_change=null;
			}	
			
			_changeObject=null;
		}
	}
}
