/*
 * Wraps a tk2dSprite on a container for scaling, tinting, fading and size queries. Every member
 * except Destruct does nothing, or returns a zero vector, when the container or the component was
 * missing.
 */
namespace App.View
{
	using App.Core.GameObjectManager;
	using UnityEngine;

	public class TKSprite
	{
		GameObject _container;
		bool _isInit;
		tk2dSprite _sprite;
		
		
		public TKSprite(GameObject container)
		{
			_container = container;
			if (_container == null)
			{
				return;
			}
			
			_sprite = _container.GetComponent<tk2dSprite>();
			if ((_sprite == null))
			{
				return;
			}
			
			_isInit = true;
		
		}

		public void Scale (Vector3 scale)
		{
			if (!_isInit)
			{
				return;
			}
			_sprite.scale = scale;
		}

		public void Scale (double scaleX, double scaleY)
		{
			if (!_isInit)
			{
				return;
			}
			_sprite.scale = new Vector3((float)scaleX, (float)scaleY);
		}
		
		public void SetColor(Color color)
		{
			if (!_isInit)
			{
				return;
			}
			_sprite.color = color;
		}

		public Vector2 GetSourcePixelSize()
		{
			if (!_isInit)
			{
				return new Vector2();
			}

			tk2dSpriteDefinition spriteDef = _sprite.CurrentSprite;
			
			// Dividing the untrimmed size by the texel size converts sprite units to source
			// pixels. For example, 2 by 1 units at a texel size of 0.01 gives 200 by 100.
			Vector3 untrimmedSize = spriteDef.untrimmedBoundsData[1];
			return new Vector2(untrimmedSize.x / spriteDef.texelSize.x, untrimmedSize.y / spriteDef.texelSize.y);
		}

		public void Destruct()
		{
			_container = null;
			_sprite = null;
		}

		public void SetAlpha(float alpha)
		{
			if (!_isInit)
			{
				return;
			}
			// Only alpha changes, and the existing red, green and blue are kept.
			_sprite.color = new Color(_sprite.color.r, _sprite.color.g, _sprite.color.b, alpha);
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
