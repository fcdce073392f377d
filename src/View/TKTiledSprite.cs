/*
 * Wraps a tk2dTiledSprite and remembers its dimensions at construction, so Scale works relative to
 * that start size and Destruct can restore it. The setters do nothing when the container or the
 * component was missing.
 */
namespace App.View
{
	using App.Core.GameObjectManager;
	using UnityEngine;

	public class TKTiledSprite
	{
		GameObject _container;
		bool _isInit;
		tk2dTiledSprite _sprite;
		
		Vector2 _startDimensions;
		
		public TKTiledSprite(GameObject container)
		{
			_container = container;
			if (_container == null)
			{
				 return;
			}
			
			_sprite = _container.GetComponent<tk2dTiledSprite>();
			if ((_sprite == null))
			{
				return;
			}
			_startDimensions = _sprite.dimensions;
			
		
			
			_isInit = true;
		
		}
		
		public void Scale(double scaleX, double scaleY)
		{
			if (!_isInit)
			{
				return;
			}
			// Scaling uses the stored start size, not the current one, so repeated calls don't
			// compound. A start of 100 by 40 scaled by 0.5 and 2 gives 50 by 80 on every call,
			// even after SetWidth or SetHeight.
			_sprite.dimensions = new Vector2(_startDimensions.x * (float)scaleX, _startDimensions.y * (float)scaleY);
		}
		
		
		public void SetActive(bool value)
		{
			if (!_isInit) {
				return;
			}
			
			_container.SetActive(value);
		}

		public void SetWidth(int w)
		{
			if (!_isInit) return;
			_sprite.dimensions = new Vector2(w, _sprite.dimensions.y);
		}

		public bool IsInit
		{
			get { return _isInit; }

		}

		public void SetHeight(int h)
		{
			if (!_isInit) return;

			_sprite.dimensions = new Vector2(_sprite.dimensions.x, h);
		}

		public void Destruct()
		{
			if (!_isInit)
			{
				return;
			}
			
			_sprite.dimensions = _startDimensions;
			_container = null;
			_sprite = null;
		}


		public void SetColor(Color32 color)
		{
			if (!_isInit){
				return;
			}

			_sprite.color = color;
		}
	}
}
