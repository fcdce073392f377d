/*
 * Shows a tutorial pointer box: a masked window framed by four border colliders and four corner
 * pieces, with a bobbing arrow on one edge and a dimmed background. Init looks up the child
 * objects by name, wires a tap gesture to each border collider and starts the box hidden and
 * transparent. ShowManualPoint places and sizes the mask from fixed quest step values, while
 * ShowAutoPoint fits it around a scene object found by name. Both then place the colliders,
 * corners, arrow and click zone from the new mask size, and UpdateBoxCollider must run first
 * because it refreshes the _maskSize that the corner and arrow steps read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using App.Core.ButtonsManager;
using App.Core.DisplayManager;
using App.Core.GameObjectManager;
using App.Core.AlignManager;
using App.Core.SpriteManager;
using App.Core.Effects;
using App.Core.InputManager;
using App.Controller.Quests;


namespace App.View.Windows.Quests
{
    public class QuestPointBox
    {
        private GameObject _clip;
        private tk2dSprite _arrow = null;
        private tk2dSlicedSprite _background = null;
        private tk2dUIMask _mask = null;
        private Aligner _maskAligner = null;
        private BoxCollider _downCollider = null;
        private BoxCollider _upCollider = null;
        private BoxCollider _leftCollider = null;
        private BoxCollider _rightCollider = null;
        private GameObject _downLCorner = null;
        private GameObject _downRcorner = null;
        private GameObject _upLCorner = null;
        private GameObject _upRCorner = null;
        private PointerTrigUpdate _pointTrigScript = null;
        /// <summary>
        /// World-space size of the mask renderer; only UpdateBoxCollider refreshes it, and the
        /// corner and arrow placement read it.
        /// </summary>
        private Vector2 _maskSize = Vector2.zero;
        /// <summary>
        /// Holds the four border-collider gestures so that Init and Destruct can unregister them.
        /// </summary>
        private List<TapGesture> _tapGesturesList = new List<TapGesture>();
        private Alpha _alphaBackgournd;
        private Alpha _alphaArrow;

        public QuestPointBox()
        {

        }

        public void Init(GameObject clip)
        {
            _clip = clip;
            // A null clip leaves every other field unset, so the Show methods need an Init that
            // found a clip.
            if (!_clip) return;

            _background = (tk2dSlicedSprite)GOManager.GetChildByName(_clip, "Background").GetComponent<tk2dSlicedSprite>();
            _mask = (tk2dUIMask)GOManager.GetChildByName(_background.gameObject, "Mask").GetComponent<tk2dUIMask>();
            _arrow = (tk2dSprite)GOManager.GetChildByName(_mask.gameObject, "Arrow").GetComponent<tk2dSprite>();
            _downCollider = (BoxCollider)GOManager.GetChildByName(_mask.gameObject, "DownCollider").GetComponent<BoxCollider>();
            _upCollider = (BoxCollider)GOManager.GetChildByName(_mask.gameObject, "UpCollider").GetComponent<BoxCollider>();
            _leftCollider = (BoxCollider)GOManager.GetChildByName(_mask.gameObject, "LeftCollider").GetComponent<BoxCollider>();
            _rightCollider = (BoxCollider)GOManager.GetChildByName(_mask.gameObject, "RightCollider").GetComponent<BoxCollider>();
            _downLCorner = GOManager.GetChildByName(_mask.gameObject, "DownLeftCorner");
            _downRcorner = GOManager.GetChildByName(_mask.gameObject, "DownRightCorner");
            _upLCorner = GOManager.GetChildByName(_mask.gameObject, "UpLeftCorner");
            _upRCorner = GOManager.GetChildByName(_mask.gameObject, "UpRightCorner");
            _pointTrigScript = _mask.gameObject.GetComponent<PointerTrigUpdate>();
            // Gestures from an earlier Init are removed and destroyed first, so initialising again
            // does not register duplicate taps.
            _tapGesturesList.ForEach(e => { Gestures.Remove(e); e.Destruct(); });
            _tapGesturesList.Clear();
            // i runs from 1 to 4, giving one gesture each for the down, up, left and right
            // colliders; all of them call ShowBordersOnClick.
            for (int i = 1; i < 5; i++)
            {
                var newTriggerScript = new TapGesture();
                newTriggerScript.OnFinish = ShowBordersOnClick;
                if (i == 1) newTriggerScript.Target = _downCollider.gameObject;
                if (i == 2) newTriggerScript.Target = _upCollider.gameObject;
                if (i == 3) newTriggerScript.Target = _leftCollider.gameObject;
                if (i == 4) newTriggerScript.Target = _rightCollider.gameObject;
                Gestures.Add(newTriggerScript);
                _tapGesturesList.Add(newTriggerScript);
            }

            // little black background
            _alphaBackgournd = new Alpha(_background.gameObject);
            // The arrow is excluded from the background's Alpha so the two fade independently;
            // both start fully transparent.
            _alphaBackgournd.RemoveChild(_arrow.gameObject);

            // arrow
            _alphaArrow = new Alpha(_arrow.gameObject);
            _alphaBackgournd.SetAlpha(0.0f);
            _alphaArrow.SetAlpha(0.0f);

            _maskAligner = (Aligner)_mask.gameObject.GetComponent<Aligner>();            

            // The box stays inactive until a Show method activates it.
            _clip.SetActive(false);
        }

        private void ShowBordersOnClick(GestureEvent evt)
        {
            // A tap on a border fades the background in again only when it is nearly invisible
            // (alpha 0.1 or less), so taps during or after a fade do not restart it.
            if (_alphaBackgournd != null && _alphaBackgournd.GetCurrAlpha() <= 0.1f)
            {
                _alphaBackgournd.SetAlpha(0.0f);
                _alphaBackgournd.FadeIn(0.75f, (int)(15 * 1), true, 0);
            }
        }

        /// <summary>
        /// Reads the horizontal part of the alignment text from its prefix, so "RightTop" gives
        /// Right; text with no known prefix falls back to Middle.
        /// </summary>
        private Aligner.HorizontalPosition GetAlignerHorizontalPos(string pos)
        {
            if (pos.StartsWith("Left"))
                return Aligner.HorizontalPosition.Left;
            else if (pos.StartsWith("Middle"))
                return Aligner.HorizontalPosition.Middle;
            else if (pos.StartsWith("Right"))
                return Aligner.HorizontalPosition.Right;
            else return Aligner.HorizontalPosition.Middle;
        }

        /// <summary>
        /// Reads the vertical part from the suffix, so "RightTop" gives Top; anything else gives
        /// Center.
        /// </summary>
        private Aligner.VerticalPosition GetAlignerVerticalPos(string pos)
        {
            if (pos.EndsWith("Bottom"))
                return Aligner.VerticalPosition.Bottom;
            else if (pos.EndsWith("Center"))
                return Aligner.VerticalPosition.Center;
            else if (pos.EndsWith("Top"))
                return Aligner.VerticalPosition.Top;
            else return Aligner.VerticalPosition.Center;
        }

        private void UpdateBoxCollider()
        {
            // Each collider sits just outside the matching mask edge. Example: a mask 200 wide and
            // a left collider 40 wide put the left collider at x -(20 + 100) = -120.
            _maskSize = _mask.gameObject.renderer.bounds.size;
            _leftCollider.gameObject.transform.localPosition = new Vector3(-(_leftCollider.size.x / 2 + _maskSize.x / 2), 0, 0);
            _rightCollider.gameObject.transform.localPosition = new Vector3(_leftCollider.size.x / 2 + _maskSize.x / 2, 0, 0);

            _downCollider.gameObject.transform.localPosition = new Vector3(0, -(_downCollider.size.y / 2 + _maskSize.y / 2), 0);
            _upCollider.gameObject.transform.localPosition = new Vector3(0, (_upCollider.size.y / 2 + _maskSize.y / 2), 0);
        }

        private void UpdateCornersPos()
        {
            // Corners go to the mask's four extremes at plus or minus half the width and height,
            // keeping their own z; for a 200 by 100 mask the upper-left corner lands at (-100,
            // 50).
            _upLCorner.transform.localPosition = new Vector3(-_maskSize.x / 2, _maskSize.y / 2, _upLCorner.transform.localPosition.z);
            _upRCorner.transform.localPosition = new Vector3(_maskSize.x / 2, _maskSize.y / 2, _upRCorner.transform.localPosition.z);
            _downLCorner.transform.localPosition = new Vector3(-_maskSize.x / 2, -_maskSize.y / 2, _downLCorner.transform.localPosition.z);
            _downRcorner.transform.localPosition = new Vector3(_maskSize.x / 2, -_maskSize.y / 2, _downRcorner.transform.localPosition.z);
        }

        private void UpdateTriggerClickZone()
        {
            // The click zone is the mask rectangle in world coordinates, with x and y at its
            // lower-left corner. A mask at (300, 200) sized 100 by 60 gives x 250 and y 170.
            _pointTrigScript.ClickZone.width = _mask.size.x;
            _pointTrigScript.ClickZone.height = _mask.size.y;
            _pointTrigScript.ClickZone.x = _mask.transform.position.x - _mask.size.x / 2;
            _pointTrigScript.ClickZone.y = _mask.transform.position.y - _mask.size.y / 2;
        }

        /// <summary>
        /// pos 1 puts the arrow on the top edge, 2 on the right, 3 on the bottom, and any other
        /// value on the left. Each rotation turns the arrow's local up direction away from the box.
        /// </summary>
        private void SetArrowFixedPos(int pos)
        {
            if (_arrow != null && _arrow.transform != null)
            {
                if (pos == 1)
                {
                    _arrow.transform.localPosition = new Vector3(0, _maskSize.y / 2, _arrow.transform.localPosition.z);
                    _arrow.transform.eulerAngles = new Vector3(0, 0, 0);
                }
                else if (pos == 2)
                {
                    _arrow.transform.localPosition = new Vector3(_maskSize.x / 2, 0, _arrow.transform.localPosition.z);
                    _arrow.transform.eulerAngles = new Vector3(0, 0, -90);
                }
                else if (pos == 3)
                {
                    _arrow.transform.localPosition = new Vector3(0, -_maskSize.y / 2, _arrow.transform.localPosition.z);
                    _arrow.transform.eulerAngles = new Vector3(0, 0, 180);
                }
                else
                {
                    _arrow.transform.localPosition = new Vector3(-_maskSize.x / 2, 0, _arrow.transform.localPosition.z);
                    _arrow.transform.eulerAngles = new Vector3(0, 0, 90);
                }

                if (_arrow != null && _arrow.transform != null)
                {
                    // Any running arrow tween is killed first so that repeated calls do not stack.
                    // The new tween loops forever as a yoyo between the edge position and 15 units
                    // along the arrow's up direction, so the arrow bobs outward from the edge.
                    HOTween.Kill(_arrow.transform);
                    HOTween.To(_arrow.transform, 1f, new TweenParms()
                      .Prop("localPosition", _arrow.transform.localPosition + _arrow.transform.up * 15, false)
                      .Loops(-1, LoopType.Yoyo)
                      .Ease(EaseType.EaseInOutSine));
                }
            }
        }

        public void ShowManualPoint(QuestStepData data)
        {
            // The arrow fade-in starts before the null check, so null data still leaves the clip
            // active with the arrow fading in and the mask unchanged.
            ShowClipPoint();
            if (data == null)
            {
                Debug.Log("QuestStepData is null");
                return;
            }

            _maskAligner.Horizontal = GetAlignerHorizontalPos(data.PointerAlignType);
            _maskAligner.Vertical = GetAlignerVerticalPos(data.PointerAlignType);
            _maskAligner.OffsetX = data.Dx;
            _maskAligner.OffsetY = data.Dy;
            _maskAligner.UpdatePosition();

            // Display scale is 2 on Retina, 1.5 on FullHd and 1 otherwise; here it applies to
            // Width and Height but not to Dx and Dy. Example: Width 100 on FullHd gives a mask 150
            // wide.
            float scale = 1;
            if (DisplayController.CurrentDisplayType == DisplayController.DisplayType.Retina)
            {
                scale = 2;
                Debug.Log(scale);     
            }
            else if (DisplayController.CurrentDisplayType == DisplayController.DisplayType.FullHd)
            {
                scale = 1.5f;                      
            }
     

            _mask.size = new Vector2(data.Width * scale, data.Height * scale);
            _mask.ReshapeBounds();

            _pointTrigScript.Skippable = data.Skippable;

            UpdateBoxCollider();
            UpdateCornersPos();
            SetArrowFixedPos(data.ArrowType);
            UpdateTriggerClickZone();      

            _clip.SetActive(true);
        }

        public void ShowAutoPoint(QuestStepData data)
        {
            ShowClipPoint();
            GameObject trObject = null;
            if (data == null)
            {
                Debug.Log("QuestStepData is null");
                return;
            }

            // GameObject.Find looks up an active object by name. If none is found, the point is
            // skipped through the dialog screen instead of being shown.
            trObject = GameObject.Find(data.PointerTarget);

            if (trObject == null)
            {
                Debug.Log("Object is NULL: " + data.PointerTarget);
                Gui.DialogScrn.SkipTutorialPoint();
                return;
            }

            // The aligner is anchored at the bottom-left and offset to the centre of the target's
            // renderer bounds, or to its transform position when it has no renderer; both values
            // are truncated to int.
            _mask.size.x = 0;
            _mask.size.y = 0;
            _maskAligner.Horizontal = Aligner.HorizontalPosition.Left;
            _maskAligner.Vertical = Aligner.VerticalPosition.Bottom;
            if (trObject.renderer != null)
            {
                _maskAligner.OffsetX = (int)trObject.renderer.bounds.center.x;
                _maskAligner.OffsetY = (int)trObject.renderer.bounds.center.y;
            }
            else
            {
                _maskAligner.OffsetX = (int)trObject.transform.position.x;
                _maskAligner.OffsetY = (int)trObject.transform.position.y;
            }

            float scale = 1;
            if (DisplayController.CurrentDisplayType == DisplayController.DisplayType.Retina)
            {
                scale = 2;
            }
            else if (DisplayController.CurrentDisplayType == DisplayController.DisplayType.FullHd)
            {
                scale = 1.5f;
            }
          
            // The quest offset is shifted by the display minimum and then scaled. Example: a
            // centre x of 412.7 becomes 412, and with Dx 10, MinX 0 and scale 2 the final OffsetX
            // is 432.
            _maskAligner.OffsetX += (int)((data.Dx - DisplayController.MinX) * scale);
            _maskAligner.OffsetY += (int)((data.Dy - DisplayController.MinY) * scale);
            _maskAligner.UpdatePosition();

            // With a renderer, the mask starts at the target's bounds plus 20 units on each axis;
            // without one, it keeps the zero size set above. The scaled Width and Height are then
            // added.
            if (trObject.renderer != null)
            {
                _mask.size = new Vector2(trObject.renderer.bounds.size.x + 20, trObject.renderer.bounds.size.y + 20);
            }

            _mask.size.x += data.Width*scale;
            _mask.size.y += data.Height*scale;
            // A mask that is still zero, as for a target with no renderer and zero Width and
            // Height, falls back to 50 by 50.
            if (_mask.size == Vector2.zero)
            {
                _mask.size.x = 50;
                _mask.size.y = 50;
            }
            _mask.ReshapeBounds();
            _pointTrigScript.Skippable = data.Skippable;

            UpdateBoxCollider();
            UpdateCornersPos();
            UpdateTriggerClickZone();            
            SetArrowFixedPos(data.ArrowType);

            _clip.SetActive(true);
        }

        public void HidePoint()
        {
            // The clip is deactivated only when the arrow's Alpha exists, which holds after an
            // Init that found a clip.
            if (_alphaArrow != null)
            {
                _alphaArrow.SetAlpha(0.0f);
                _clip.SetActive(false);
            }

            if (_alphaBackgournd != null)
            {
                _alphaBackgournd.SetAlpha(0.0f);
            }
        }

        private void ShowClipPoint()
        {
            _clip.SetActive(true);
            if (_alphaArrow != null)
            {
                _alphaArrow.SetAlpha(0.0f);
                _alphaArrow.FadeIn(1.0f, (int)(15 * 1), true, 0);
            }
        }

        /// <summary>
        /// Kills the arrow's looping tween, unregisters and destroys the border gestures, and
        /// releases both Alpha helpers; the scene objects themselves are left in place.
        /// </summary>
        public void Destruct()
        {
            if (_arrow != null && _arrow.transform != null)
            {
                HOTween.Kill(_arrow.transform);
            }

            _clip = null;
            _arrow = null;
            _background = null;
            _mask = null;

            if (_tapGesturesList != null)
            {
                _tapGesturesList.ForEach(e => { Gestures.Remove(e); e.Destruct(); });
                _tapGesturesList.Clear();
            }

            if (_alphaArrow != null)
            {
                _alphaArrow.Destruct();
                _alphaArrow = null;
            }

            if (_alphaBackgournd != null)
            {
                _alphaBackgournd.Destruct();
                _alphaBackgournd = null;
            }
            _pointTrigScript = null;
        }

    }
}
