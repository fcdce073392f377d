/*
 * Wraps a tk2dSlicedSprite on a container so its width, height and colour can be set one axis at a
 * time. SetWidth, SetHeight, SetColor and SetActive do nothing when the container or the component
 * was missing.
 */
namespace App.View
{
	using App.Core.GameObjectManager;
	using UnityEngine;

	public class TKSlicedSprite
	{
		GameObject _container;
		bool _isInit;
		tk2dSlicedSprite _sprite;
		
		
		public TKSlicedSprite(GameObject container)
		{
			_container = container;
			if (_container == null)
			{
				 return;
			}
			
			_sprite = _container.GetComponent<tk2dSlicedSprite>();
			if ((_sprite == null))
			{
				return;
			}
			
			
			_isInit = true;

		}

		public void SetWidth(float width)
		{
			if (!_isInit) return;
			// The other axis is read back from the current dimensions, so it keeps its value.
			_sprite.dimensions = new Vector2(width, _sprite.dimensions.y);
		}
		
		public void SetHeight(float height)
		{
			if (!_isInit) return;
			_sprite.dimensions = new Vector2(_sprite.dimensions.x, height);
		}

		public GameObject GetContainer()
		{
			return _container;
		}

		public void SetColor(Color color)
		{
			if (!_isInit) return;
			_sprite.color = color;
		}

		public void Destruct()
		{
			_container = null;
			_sprite = null;
		}
		
		public void SetActive(bool value)
		{
			if (!_isInit) {
				return;
			}
			
			_container.SetActive(value);
		}
	}
}
