/*
 * Animates one dialogue portrait sprite. It slides the sprite in from one side while fading it in,
 * or slides it back out while fading it out and then tears it down. PlayFace dispatches on
 * animAction, and ShowIn and FadeOutAndDestroy pick start and end positions from Aligin. They pass
 * those positions to ShowInSprite or ShowOutSprite, which move the sprite with a HOTween position
 * tween and fade it through an Alpha helper. Destruct runs as the slide-out tween's completion
 * callback and clears FaceSprite, after which every animation method returns early.
 */
using UnityEngine;
using Holoville.HOTween;
using App.Core.SpriteManager;
using App.Core.Effects;
using App.Core.GameObjectManager;

namespace Assets.Scripts.View.Quests
{
    public class DialogFace
    {       
        private const float PERS_SHOW_IN_SPEED = 0.75f; 
        private const float PERS_SHOW_OUT_SPEED = 0.45f;
        /// <summary>
        /// Set after the first PlayFace call, so the ShowIn branch runs at most once per instance;
        /// the ShowOut branch does not check it.
        /// </summary>
        private bool Played = false;

        public tk2dSprite FaceSprite;
        public AliginFace Aligin = AliginFace.Left;       
        private Alpha alpfaFace;     
        /// <summary>
        /// Cleared by FadeOutAndDestroy, so a second slide-out request does nothing.
        /// </summary>
        public bool Visible = true;  
        public enum AnimActionE
        {
            ShowIn,
            ShowOut
        }

        public enum AliginFace
        {
            Left,
            Right
        }   

        public AnimActionE animAction = AnimActionE.ShowIn;

        /// <summary>
        /// A null clip leaves FaceSprite null, which turns every animation method into a no-op.
        /// </summary>
        public DialogFace(GameObject clip, AliginFace aligin)
        {
            Aligin = aligin;
            if (clip != null)
            {
                FaceSprite = clip.GetComponent<tk2dSprite>();           
            }
        }

        public void PlayFace()
        {
            if (animAction == AnimActionE.ShowIn && !Played)
            {              
                ShowIn();
            }
            else if (animAction == AnimActionE.ShowOut)             
            {
                FadeOutAndDestroy();
            }
            Played = true;
        }

        public void ShowIn()
        {
            if (FaceSprite == null || FaceSprite.transform == null)
                return;

            if (Aligin == AliginFace.Left)
            {
                // A left face starts 150 units left of the centre and slides to x 0; the end
                // position has y 0 and keeps the sprite's z.
                ShowInSprite(new Vector3(-150, FaceSprite.transform.localPosition.y, FaceSprite.transform.localPosition.z), new Vector3(0, 0, FaceSprite.transform.localPosition.z));            
            }
            else if( Aligin == AliginFace.Right)
            {
                ShowInSprite(new Vector3(150, FaceSprite.transform.localPosition.y, FaceSprite.transform.localPosition.z), new Vector3(0, 0, FaceSprite.transform.localPosition.z));          
            }
        }

        public void FadeOutAndDestroy()
        {
            if (FaceSprite == null || FaceSprite.transform == null)
                return;

            if (Visible)
            {
                if (Aligin == AliginFace.Left)
                {
                    // Slide-out mirrors ShowIn, going from x 0 to -150 on the left or +150 on the
                    // right, and Destruct is passed as the tween's completion callback.
                    ShowOutSprite(new Vector3(0.0f, FaceSprite.transform.localPosition.y, FaceSprite.transform.localPosition.z), new Vector3(-150f, 0, FaceSprite.transform.localPosition.z), this.Destruct);
                }
                else if (Aligin == AliginFace.Right)
                {
                    ShowOutSprite(new Vector3(0.0f, FaceSprite.transform.localPosition.y, FaceSprite.transform.localPosition.z), new Vector3(150f, 0, FaceSprite.transform.localPosition.z), this.Destruct);
                }
                Visible = false;
            }
        }

        public void ShowInSprite(Vector3 fromPos, Vector3 toPos)
        {
            if (FaceSprite == null || FaceSprite.transform == null)
                return;

            // The sprite is snapped to the start position and made fully transparent before the
            // fade and the slide begin. The integer argument (int)(15 / 1.5f) evaluates to 10.
            FaceSprite.transform.localPosition = fromPos;
            SpriteManager.SetAlpha(FaceSprite, 0.0f);
            alpfaFace = new Alpha(FaceSprite.gameObject);
            alpfaFace.UpdateChilds();
            alpfaFace.FadeIn(1.0f, (int)(15 / 1.5f), true, 0);
            HOTween.To(FaceSprite.transform, PERS_SHOW_IN_SPEED, new TweenParms()
              .Prop("localPosition", toPos)
              .Pause(false)
             );
        }

        public void ShowOutSprite(Vector3 fromPos, Vector3 toPos, System.Action onComplete)
        {
            if (FaceSprite == null || FaceSprite.transform == null)
                return;

            FaceSprite.transform.localPosition = fromPos;
            // The new helper replaces any earlier one in alpfaFace, and Destruct later releases
            // whichever one is stored there.
            alpfaFace = new Alpha(FaceSprite.gameObject);
            alpfaFace.UpdateChilds();
            alpfaFace.FadeOut(0.0f, (int)(15 / 1.5f), 0);
            HOTween.To(FaceSprite.transform, PERS_SHOW_OUT_SPEED, new TweenParms()
              .Prop("localPosition", toPos)
              .OnComplete(onComplete.Invoke)
              .Pause(false)
             );
        }

        /// <summary>
        /// Can run more than once: each step checks for null, and both references are cleared at
        /// the end.
        /// </summary>
        public void Destruct()
        {
            if (FaceSprite != null && FaceSprite.transform != null)
            {
                TweenManager.StopObjectTweem(FaceSprite.transform);
                GOManager.DestroyAllGhilds(FaceSprite.gameObject);
            }
            if (alpfaFace != null)
            {
                alpfaFace.Destruct();
            }

            alpfaFace = null;
            FaceSprite = null;
        }  
    }
}
