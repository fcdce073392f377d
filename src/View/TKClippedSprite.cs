/*
 * Wraps a tk2dClippedSprite on a container and shows only a fraction of it by setting ClipRect
 * from the (0,0) corner. Construction resets the clip to the full rect, and every setter is a
 * no-op without the component. Destruct restores the full rect before dropping its references.
 */
namespace App.View
{
	using App.Core.GameObjectManager;
	using UnityEngine;
	
	public class TKClippedSprite
	{
		private GameObject _container;
		private bool _isInit;
		private tk2dClippedSprite _sprite;

		private Vector2 _startDimensions;
		public TKClippedSprite(GameObject container)
		{
			_container = container;
			if (_container == null)
			{
				return;
			}
			
			_sprite = _container.GetComponent<tk2dClippedSprite>();
			if ((_sprite == null))
			{
				return;
			}
			_sprite.ClipRect = new Rect(0, 0, 1, 1);
			
			_isInit = true;

		}
		
		public void SetPersent(float percentX, float percentY)
		{
			if (!_isInit)
			{
				return;
			}
			// Values are fractions of the sprite, so SetPersent(0.5f, 1f) keeps the half that
			// starts at the rect origin, across the full height. SetPersentX and SetPersentY hold
			// the other axis at 1.
			_sprite.ClipRect = new Rect(0, 0, percentX, percentY);
		}

		public void SetPersentX(float percentX)
		{
			if (!_isInit)
			{
				return;
			}
			_sprite.ClipRect = new Rect(0, 0, percentX, 1);
        }

        public void SetPersentY(float percentY)
        {
            if (!_isInit)
            {
                return;
            }
            _sprite.ClipRect = new Rect(0, 0, 1, percentY);
        }

        public void SetColor(Color32 color)
		{
			if (!_isInit) return;
			_sprite.color = color;
			
		}

		public bool IsInit
		{
			get { return _isInit; }
			
		}
		
		public void Destruct()
		{
			if (!_isInit) return;
			_sprite.ClipRect = new Rect(0, 0, 1, 1);

			_isInit = false;
			_container = null;
			_sprite = null;
		}
		
		public void SetActive(bool value)
		{
			if (!_isInit) {
				return;
			}
			
			GOManager.SetActive(_container, value);
		}
	}
}
