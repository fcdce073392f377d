/*
 * Wraps a card's light, which is a tk2dSprite on the given clip plus the emitter on its child
 * named lightEmm, with calls to stop the emitter and to fade the sprite's alpha to zero.
 */
using UnityEngine;
using App.Core.GameObjectManager;
using Holoville.HOTween;

namespace App.View.Screens.Card
{
	public class NewCardLight
	{
		public int Id;
		
		public Zennerel_emitter  LightEmmiter = null;
		public tk2dSprite Lightsprite       = null;
		
		/// <summary>
		/// With a null clip, both references stay null.
		/// </summary>
		public NewCardLight(GameObject clip)
		{
			if (clip != null)
			{
				this.Lightsprite     = clip.GetComponent<tk2dSprite>();
				GameObject emmiterGO = GOManager.GetChildByName(clip, "lightEmm");
				this.LightEmmiter = emmiterGO.GetComponent<Zennerel_emitter>();
			}
		}
		
		public void StopLights()
		{
			if(this.LightEmmiter != null)
			{
				LightEmmiter.StopEmitter();
			}
		}
		
		/// <summary>
		/// Stops the emitter, then changes only the alpha. A time of zero or less sets it at once.
		/// Any positive time tweens it linearly over a fixed half second, whatever value was
		/// passed.
		/// </summary>
		public void HideLight(float time)
		{
			LightEmmiter.StopEmitter();
			if (time <= 0)
			{
				Lightsprite.color = new Color(Lightsprite.color.r, Lightsprite.color.g, Lightsprite.color.b, 0);
			}
			else
			{
				HOTween.To(Lightsprite, 0.5f, new TweenParms().Prop("color", new Color(Lightsprite.color.r, Lightsprite.color.g, Lightsprite.color.b, 0)).Ease(EaseType.Linear)); 
			}
		}
		
		public void Destruct()
		{
			LightEmmiter = null;
			Lightsprite = null;
		}
	}
}
