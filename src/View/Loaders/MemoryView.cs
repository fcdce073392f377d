/*
 * Shows a sprite memory view whose only interaction is a global tap gesture. Any finished tap
 * takes the game to the main scene, and destroying the view unregisters and frees that gesture.
 */
using System;
using UnityEngine;

namespace App.View.Loaders
{
	public class MemoryView : App.View.VisualComponent
	{
		private App.View.TKText _percentText;

		private App.View.TKTiledSprite _progress;

		private GameObject _sprite;

		private App.Core.InputManager.TapGesture _gesture;

		public MemoryView() : base("Sprites/SpriteMemory")
		{
		}

		protected override void InitChilds()
		{
			this._sprite = App.Core.GameObjectManager.GOManager.GetChildByName(this._clip, "Sprite");
			this._sprite.transform.localPosition = new UnityEngine.Vector3(500f, 500f);
			this._gesture = new App.Core.InputManager.TapGesture();
			this._gesture.OnFinish = new Action<App.Core.InputManager.GestureEvent>(this.OnTapListener);
			// The gesture is added to the shared Gestures list, so it stays active until
			// DestructChilds removes it.
			App.Core.InputManager.Gestures.Add(this._gesture);
		}

		private void OnTapListener(App.Core.InputManager.GestureEvent evt)
		{
			Gui.ShowMainScene();
		}

		protected override void DestructChilds()
		{
			App.Core.InputManager.Gestures.Remove(this._gesture);
			this._gesture.Destruct();
			this._gesture = null;
			this._sprite = null;
		}
	}
}
