/*
 * Animates three clipped sprite children, Clipped1 to Clipped3, whenever the object becomes
 * visible. Each clip rectangle is reset to a start x and then tweened back and forth in an endless
 * yoyo loop. All three tweens are killed when the object becomes invisible.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;
using App.Core;
using App.Core.GameObjectManager;
using App.Core.ButtonsManager;
using App.Core.SpriteManager;
using App.Core.Effects;
using App.View.Messages;
using App.Controller.Locations;
using App.Core.EventManager;

namespace App.View.Screens.NewSpace
{
	/// <summary>
	/// Анимация обрезки спрайтов
	/// </summary>
	public class SpaceHudUpdate : MonoBehaviour
	{
		tk2dClippedSprite _cliped1;
		tk2dClippedSprite _cliped2;
		tk2dClippedSprite _cliped3;

		private void Init()
		{
			_cliped1 = GOManager.GetChildByName(gameObject, "Clipped1").GetComponent<tk2dClippedSprite>();
			_cliped2 = GOManager.GetChildByName(gameObject, "Clipped2").GetComponent<tk2dClippedSprite>();
			_cliped3 = GOManager.GetChildByName(gameObject, "Clipped3").GetComponent<tk2dClippedSprite>();
		}

		private void OnBecameVisible()
		{
			Init();

			// If any of the three sprites is missing its clipped component, none of them is
			// animated.
			if (_cliped1 == null || _cliped2 == null || _cliped3 == null)
				return;

			// Only the x of each clip rectangle moves, within 1 to 2. For example, Clipped1 goes
			// from 1 to 2 in 0.5 s and back, and Clipped3 goes from 1.7 down to 1 in 0.3 s.
			_cliped1.ClipRect = new Rect(1f, 0, -1, 1);
			_cliped2.ClipRect = new Rect(2f, 0, -1, 1);
			_cliped3.ClipRect = new Rect(1.7f, 0, -1, 1);
			HOTween.To(_cliped1, 0.5f, new TweenParms().Prop("ClipRect", new PlugRect(new Rect(2f, 0, -1, 1), EaseType.EaseInOutQuad)).Loops(-1, LoopType.Yoyo));
			HOTween.To(_cliped2, 0.8f, new TweenParms().Prop("ClipRect", new PlugRect(new Rect(1.29f, 0, -1, 1), EaseType.EaseInOutQuad)).Loops(-1, LoopType.Yoyo));
			HOTween.To(_cliped3, 0.3f, new TweenParms().Prop("ClipRect", new PlugRect(new Rect(1f, 0, -1, 1), EaseType.EaseInOutQuad)).Loops(-1, LoopType.Yoyo));
		}

		private void OnBecameInvisible()
		{
			HOTween.Kill(_cliped1);
			HOTween.Kill(_cliped2);
			HOTween.Kill(_cliped3);
		}

		private void OnDestroy()
		{
			_cliped1 = null;
			_cliped2 = null;
			_cliped3 = null;
		}
	}
}
