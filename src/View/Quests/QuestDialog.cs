/*
 * Shows quest steps as an on-screen dialog. A step appears as a message box with the personage's
 * name, text revealed a few characters at a time, a face portrait and a background image, or as a
 * pointer box. PlayDialog is the entry point: it queues the step's action and classifies the step
 * with GetDialogType. UpdateVisualBox then fills in the content, and PlayVisualBox animates the
 * box in or out with HOTween sequences. The skip buttons and Escape first finish the text reveal
 * and then fire a "pass_dialog" trigger. On hide, the gesture block and scrolling are restored,
 * the children are torn down and the queued step actions are launched.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.View.Quests;
using App.Core;
using App.Core.ButtonsManager;
using App.Core.GameObjectManager;
using App.Core.ImageManager;
using App.Core.SpriteManager;
using App.Core.TaskManager;
using App.Controller.Quests;
using App.Core.Effects;
using App.View.Screens;
using App.View.Windows.Quests;
using UnityEngine;
using Holoville.HOTween;

namespace App.View.Quests
{
	public class QuestDialog : ScreenComponent
	{
		private const float DIALOG_TEXT_SPEED = 200f;

		private const float DIALOG_TEXT_DELAY = 0.2f;

		/// <summary>
		/// Duration in seconds of the message box slide and fade tweens.
		/// </summary>
		private const float DIALOG_BOX_SPEED = 0.75f;

		/// <summary>
		/// Set by ReInitScreen and cleared by Destruct; UpdateVisualBox, SkipButtonVoid and the
		/// null-step path of PlayDialog do nothing while it is false.
		/// </summary>
		private bool _inited;

		/// <summary>
		/// Holds one entry per played step; LaunchActions runs them in order and then empties the
		/// list, so each action runs once.
		/// </summary>
		private readonly List<StepActionForm> _actionsList = new List<StepActionForm>();

		/// <summary>
		/// Set by SkipAllButtonVoid. While it is true, each skippable step given to PlayDialog is
		/// passed at once; a non-skippable step resets it, and so does OnHide.
		/// </summary>
		private bool _skipAllSteps;

		public bool PlayingDialog;

		private bool _showGestureBlock;

		/// <summary>
		/// Reset to true by each UpdateVisualBox and cleared when a new background image other than
		/// "0" is loaded; ShowInDialogBox fades the background sprite's colour only while it is
		/// true.
		/// </summary>
		private bool _tweenBack;

		/// <summary>
		/// Makes the slide-in in ShowInDialogBox run once until ShowOutDialogBox or
		/// SkipTutorialPoint clears it.
		/// </summary>
		private bool _dialogBoxShowedIn;

		public string DialogTextTween = string.Empty;

		/// <summary>
		/// HOTween animates this by its string name between 0 and 1, and AlphaUpdate copies it onto
		/// the message box on each update, so renaming it breaks the tween lookups.
		/// </summary>
		public float AlphaBoxTween;

		public float AlphaPointBoxTween;

		private GameObject _messageBox;

		private GameObject _skipButtonContainer;

		private GameObject _skipAllButtonContainer;

		private GameObject _leftFaceContainer;

		private GameObject _rightFaceContainer;

		private SimpleButton _skipButton;

		private SimpleButton _skipAllButton;

		private tk2dSlicedSprite _background;

		private tk2dSlicedSprite _messageBoxBack;

		private tk2dSprite _sign;

		private TKText _persName;

		public QuestPointBox PointBoxScript = new QuestPointBox();

		private tk2dTextMesh _dialogText;

		/// <summary>
		/// Holds the queued text-reveal steps; an empty executor means the full text is already
		/// shown.
		/// </summary>
		private TaskExecutor _taskExecutor = new TaskExecutor();

		/// <summary>
		/// Full text of the current step, used to jump straight to the end when a skip interrupts
		/// the reveal.
		/// </summary>
		private string _finalText = string.Empty;

		private List<DialogFace> _dialogFaces = new List<DialogFace>();

		/// <summary>
		/// These two sequences are only checked by SkipButtonVoid and nulled by Destruct;
		/// HotWeenCheckSeqComplete treats null as complete.
		/// </summary>
		private Sequence _leftPersSeq;

		private Sequence _dialogBoxSeq;

		private Sequence _rightPersSeq;

		private Alpha _alphaMessageBox;

		private Alpha _alphaPointBox;

		private QuestPersonageData _dataPers;

		private QuestStepData _dataStep;

		/// <summary>
		/// While this is LeftText or RightText, PlayDialog ignores new steps unless passTrigger is
		/// set.
		/// </summary>
		private DialogTypeEnum _dialogType = DialogTypeEnum.No;

		public QuestDialog()
			: base(string.Empty)
		{

		}

		public override void PreInit ()
		{
			SetBundlPrefab ("gui", "DialogBox");
		}

		protected override void OnShow()
		{
			// The references are rebuilt on every show, and Escape is routed here until OnHide
			// removes the listener.
			ReInitScreen ();
			Buttons.AddEscapeListener (EscaPeListener);
		}
	
		private void ReInitScreen()
		{
			// Tears down the previous buttons, faces and helpers first, so repeated shows do not
			// stack duplicates.
			Destruct ();
			SetZIndex (120);
			_messageBox = GOManager.GetChildByName(_clip, "MessageBox");
			_background = GOManager.GetChildByName(_clip, "Background").GetComponent<tk2dSlicedSprite>();
			_leftFaceContainer = GOManager.GetChildByName(_clip, "PersLeftFace");
			_rightFaceContainer = GOManager.GetChildByName(_clip, "PersRightFace");
			_messageBoxBack = GOManager.GetChildByName(_messageBox, "BackBox").GetComponent<tk2dSlicedSprite>();
			_sign = GOManager.GetChildByName(_messageBox, "Sign").GetComponent<tk2dSprite>();
			PointBoxScript = new QuestPointBox();
			PointBoxScript.Init(GOManager.GetChildByName(_clip, "PointBox"));
			_dialogType = DialogTypeEnum.No;

			_persName = new TKText(GOManager.GetChildByName(_messageBox, "PersNameText"));
			_dialogText = GOManager.GetChildByName(_messageBox, "MessageText").GetComponent<tk2dTextMesh>();
			_skipButtonContainer = GOManager.GetChildByName(_messageBox, "SkipButton");
			_skipButtonContainer.SetActive (true);
			_skipButton = Buttons.Add(_skipButtonContainer, SkipButtonVoid);
			_skipButton.SetEnable(true);
			_skipAllButtonContainer = GOManager.GetChildByName(_clip, "SkipAllButtonContainer");
			_skipAllButtonContainer.SetActive (false);
			_skipAllButton = Buttons.Add(_skipAllButtonContainer, SkipAllButtonVoid);
			_skipAllButton.SetEnable(true);
			_alphaMessageBox = new Alpha(_messageBox);
			// Adding the skip-all container makes it fade together with the message box.
			_alphaMessageBox.AddChild(_skipAllButtonContainer);
			_alphaMessageBox.SetAlpha(0);
			AlphaBoxTween = 0f;
			AlphaPointBoxTween = 0f;
			AlphaPointBoxTween = 0f;
			// The gesture block's visibility is saved before hiding it, so RestoreGestureBlock can
			// put back whichever state it had; both scrollers stay off while the dialog is up.
			_showGestureBlock = Gui.GestureBlock.IsShow();
			Gui.GestureBlock.Hide();
			Core.ScrollManager.Scroller.Enabled = false;
			Core.ScrollManager.ContentScroller.Enabled = false;
			_isInit = true;
			_inited = true;
		}

		private void RestoreGestureBlock()
		{
			if (_showGestureBlock)
			{
				Gui.GestureBlock.Show();
			}
			else
			{
				Gui.GestureBlock.Hide();
			}
			
			Core.ScrollManager.Scroller.Enabled = true;
			Core.ScrollManager.ContentScroller.Enabled = true;
		}

		protected override void OnHide()
		{
			// Pointer-box mode disables this collider, so hiding re-enables it.
			_background.collider.enabled = true;
			if( _dialogBoxSeq != null )
			{
				// Finishes any running box tween at its end values before Destruct drops the
				// references.
				_dialogBoxSeq.Complete();
			}
			if( _skipButtonContainer != null )
			{
				_skipButtonContainer.SetActive(false);
			}
			RestoreGestureBlock();
			_skipAllSteps = false;
			PlayingDialog = false;
			Destruct();
			Buttons.RemoveEscapeListener(EscaPeListener);
			QuestController.ClearPrevDialogCache();
			// Queued step actions run only after the dialog is torn down; ShowOutDialogBox may
			// already have launched and cleared them on its shadow path, so they do not run twice.
			LaunchActions();
			Resources.UnloadUnusedAssets();
			ImageLoader.CleanInTurn();
			ImageLoader.CleanCashe();
			ImageResourcesLoader.Clean();
		}

		private void LaunchActions()
		{
			foreach (var actionsFORM in _actionsList)
			{
				actionsFORM.LaunchAction();
			}
			_actionsList.Clear();
		}

		private void UpdateVisualBox()
		{
			// Without a step, or before ReInitScreen has run, nothing can be filled in.
			if( _dataStep == null || !_inited)
			{
				Debug.Log("Trying to update with null step");
				return;
			}
			_dialogType = GetDialogType(_dataStep);
			_dataPers = QuestPersonageController.GetPersonageByTid(_dataStep.PersonageId);
			_tweenBack = true;
			
			
			// Skip-all appears only for skippable steps shown as left or right text.
			if( _dataStep.Skippable && _dialogType != DialogTypeEnum.PointBox && _dialogType != DialogTypeEnum.No)
			{
				_skipAllButtonContainer.SetActive(true);
			}
			else
			{
				_skipAllButtonContainer.SetActive(false);
			}
			if( _dialogType != DialogTypeEnum.PointBox)
			{
				UpdateDialogColor();
				_persName.SetText(_dataPers.Name.Trim());
				// PlayVisualBox reads this back as the full string for the timed reveal.
				_dialogText.text = _dataStep.Text.Trim();

				// Faces are rebuilt when none exist or when a visible face shows another portrait.
				// Example: face "A" is visible and the next step uses "B", so "A" is marked
				// ShowOut and a new "B" face is added beside it in the container chosen by the
				// dialog type.
				bool rebuildFaces = _dialogFaces.Count <= 0;
				foreach (DialogFace df in _dialogFaces)
				{
					// A face is identified by its GameObject name, which GetFace sets to the face
					// id.
					if(df.FaceSprite != null && df.FaceSprite.gameObject.name != _dataPers.Face && df.Visible)
					{
						df.animAction = DialogFace.AnimActionE.ShowOut;
						rebuildFaces = true;
					}
				}
				
				if(rebuildFaces)
				{
					if(_dialogType == DialogTypeEnum.LeftText)
					{
						GetFace(_leftFaceContainer, _dataPers.Face, DialogFace.AliginFace.Left);
					}
					else
					{
						GetFace(_rightFaceContainer, _dataPers.Face, DialogFace.AliginFace.Right);
					}
				}
				UpdateDialogSign();
				UpdateDialogBackground();
			}
		}

		private void GetFace(GameObject parent, string name, DialogFace.AliginFace align)
		{
			// Creates an empty sprite named after the face id and tracks it in _dialogFaces. The
			// portrait image loads into it from Images/Npc, mirrored horizontally for
			// right-aligned faces so they face inward.
			GameObject go = new GameObject();
			go.AddComponent<tk2dSprite>();
			go.name = name;
			GOManager.SetParent(parent, go);
			_dialogFaces.Add(new DialogFace(go, align));
			ImageResourcesLoaderData data = new ImageResourcesLoaderData();
			data.Parent = go;
			data.Path = "Images/Npc/" + name;
			data.Cashe = true;
			data.Name = name;
			if( align == DialogFace.AliginFace.Right)
			{
				data.FlipX = true;
			}
			data.AutoScale = true;
			data.ClearParentOnLoad = true;
			data.Anchor = ImageResourcesLoader.AnchorType.Center;
			ImageResourcesLoader.Load(data, true);
		}

		private void UpdateDialogColor()
		{
			// Friend and Neutral share the blue tint and Rival is red; any other relation keeps
			// the previous tint.
			if( _dataPers.GetRElation(_dataPers.PersRelation) == QuestPersonageData.RelationE.Friend)
			{
				SpriteManager.SetColor(_messageBoxBack.gameObject, new Color32(40, 200, 255, 255));
			}
			else if( _dataPers.GetRElation(_dataPers.PersRelation) == QuestPersonageData.RelationE.Rival)
			{
				SpriteManager.SetColor(_messageBoxBack.gameObject, new Color32(255, 40, 40, 255));
			}
			else if( _dataPers.GetRElation(_dataPers.PersRelation) == QuestPersonageData.RelationE.Neutral)
			{
				SpriteManager.SetColor(_messageBoxBack.gameObject, new Color32(40, 200, 255, 255));
			}
		}

		private void UpdateDialogSign()
		{
			QuestStepData.DialogInfoTypeE type = _dataStep.GetInfoType();
			// The sign shows for every type except Normal, and the three colour types pick its
			// sprite.
			_sign.gameObject.SetActive(type != QuestStepData.DialogInfoTypeE.Normal);
			
			if( type == QuestStepData.DialogInfoTypeE.BlueSign)
			{
				SpriteManager.SetSprite(_sign, "blueSign", "blueSign");
			}
			else if( type == QuestStepData.DialogInfoTypeE.YellowSign)
			{
				SpriteManager.SetSprite(_sign, "yellowSign", "yellowSign");
			}
			else if( type == QuestStepData.DialogInfoTypeE.RedSign)
			{
				SpriteManager.SetSprite(_sign, "redSign", "redSign");
			}
		}

		private void UpdateDialogBackground()
		{
			// The first child's name is the id of the loaded background. The image is replaced
			// only when the id differs: with "forest" loaded and BgType "forest" nothing changes,
			// while BgType "city" destroys the children and loads the city image.
			if( _background.gameObject.transform.childCount > 0)
			{
				GameObject oldBack = GOManager.GetChildAt(_background.gameObject, 0);
				if( oldBack.name != _dataPers.BgType)
				{
					GOManager.DestroyAllGhilds(_background.gameObject);
					ImageResourcesLoaderData data = new ImageResourcesLoaderData();
					data.Parent = _background.gameObject;
					data.Path = "Images/QuestBackground/" + _dataPers.BgType;
					data.Cashe = true;
					data.Name = _dataPers.BgType;
					data.AutoScale = true;
					data.ClearParentOnLoad = false;
					data.Anchor = ImageResourcesLoader.AnchorType.Center;
					ImageResourcesLoader.Load(data);
					// After a new background other than "0" is loaded, the sprite colour fade is
					// skipped on the next show-in.
					if( _dataPers.BgType != "0")
					{
						_tweenBack = false;
					}
				}
			}
			else
			{
				ImageResourcesLoaderData data = new ImageResourcesLoaderData();
				data.Parent = _background.gameObject;
				data.Path = "Images/QuestBackground/" + _dataPers.BgType;
				data.Cashe = true;
				data.Name = _dataPers.BgType;
				data.AutoScale = true;
				data.ClearParentOnLoad = false;
				data.Anchor = ImageResourcesLoader.AnchorType.Center;
				ImageResourcesLoader.Load(data);
				if( _dataPers.BgType != "0")
				{
					_tweenBack = false;
				}
			}
		}
		
		private void ChangeTweenBackBool()
		{
			_tweenBack = false;
		}

		public void PlayDialog(QuestStepData step, bool passTrigger = false)
		{
			if(!passTrigger)
			{
				// A text dialog on screen blocks the next step until a caller passes passTrigger.
				if( _dialogType == DialogTypeEnum.LeftText || _dialogType == DialogTypeEnum.RightText )
				{
					
					return;
				}
			}
			_dataStep = step;
			// A null step closes the dialog: the pointer hides and the box fades out, then the
			// screen hides.
			if( _dataStep == null)
			{
				if(_inited)
				{
					PointBoxScript.HidePoint();
					ShowOutDialogBox(true);
				}
				return;
			}
			
			Show();
			PlayingDialog = true;
			
			// The action is queued before any skip check, so skipped steps still run their actions
			// on hide.
			_actionsList.Add(new StepActionForm(_dataStep.ActionType, _dataStep.ActionValue));
			// Each skippable step arriving during skip-all goes straight to SkipButtonVoid without
			// being drawn.
			if( _skipAllSteps && _dataStep.Skippable)
			{ 
				SkipButtonVoid(null);
			}
			else
			{
				_skipAllSteps = false;
				if(!_inited)
				{
					ReInitScreen();
				}
				UpdateVisualBox();
				PlayVisualBox();
			}
		}
		
		private void PlayVisualBox()
		{
			// Text steps play their faces, hide the pointer, slide the box in and start the text
			// reveal.
			if( _dialogType == DialogTypeEnum.LeftText || _dialogType == DialogTypeEnum.RightText)
			{
					
				_dialogFaces.ForEach(action => action.PlayFace());
				PointBoxScript.HidePoint();
				ShowInDialogBox();
				ShowDialogText(_dialogText.text);
			}
			else if( _dialogType == DialogTypeEnum.No)
			{
				PointBoxScript.HidePoint();
				// With a background image the screen hides when the shadow hides; without one it
				// hides when the box fade completes.
				if (_background.gameObject.transform.childCount > 0)
				{
					Gui.Shadow.AddOnHide(Hide);
					ShowOutDialogBox(false);
				}
				else
				{
					PointBoxScript.HidePoint();
					ShowOutDialogBox(true);
				}
				
			}
			else if( _dialogType == DialogTypeEnum.PointBox)
			{
				// An empty pointer target means the point box is placed by hand from the step
				// data; otherwise it is placed automatically.
				if( _dataStep.PointerTarget == string.Empty)
				{
					PointBoxScript.ShowManualPoint(_dataStep);
				}
				else
				{
					PointBoxScript.ShowAutoPoint(_dataStep);
				}
				// The background collider is disabled and its image removed, and the box slides
				// out without hiding the screen.
				_background.collider.enabled = false;
				GOManager.DestroyAllGhilds(_background.gameObject);
				ShowOutDialogBox(false);

			}
		}

		public void SkipTutorialPoint()
		{
			// Only pointer or no-dialog modes are affected. The flag is reset so the next text
			// step slides in again.
			if( _dialogType == DialogTypeEnum.PointBox || _dialogType == DialogTypeEnum.No)
			{
				PointBoxScript.HidePoint();
				_dialogBoxShowedIn = false;
				_dialogFaces.ForEach(action => action.FadeOutAndDestroy());
				_dialogFaces.Clear();
			}
		}

		public void SkipButtonVoid(object obj=null)
		{
			if(!_inited)
			{
				return;
			}
			// A press works in two stages. While any tween or the reveal is still running, it only
			// completes the text. Once everything has finished, the pass_dialog trigger fires with
			// the step id. Example: the first press during the reveal shows the full text, and the
			// second press passes the step.
			bool canChangeStep = HotWeenCheckSeqComplete(_rightPersSeq) && HotWeenCheckSeqComplete(_leftPersSeq) && _taskExecutor.IsClean() && HotWeenCheckSeqComplete(_dialogBoxSeq);
			if(canChangeStep)
			{
				TriggerController.Add("pass_dialog", _dataStep.Id.ToString(), _dataStep.Id);
			}
			else
			{
				_taskExecutor.Clean();
				SetDialogText(_finalText);
			}
			
		}

		private void EscaPeListener()
		{
			// Escape acts as skip-all except in pointer mode.
			if( _dialogType != DialogTypeEnum.PointBox)
			{
				SkipAllButtonVoid();
			}
		}
		
		public void SkipAllButtonVoid(object obj=null)
		{
			// Finishes the text before setting the flag; SkipButtonVoid then fires the trigger
			// only if the box tweens are also complete.
			_taskExecutor.Clean();
			SetDialogText(_finalText);
			_skipAllSteps = true;
			SkipButtonVoid();
			
		}

		private void ShowDialogText(string tweenString)
		{
			// Any earlier reveal is dropped first. maxChars is set to the length plus one so the
			// mesh can hold the whole string.
			_taskExecutor.Clean();
			_dialogText.text = string.Empty;
			_dialogText.maxChars = tweenString.Length + 1;
			// One task is queued per full group of three characters, then one for the whole
			// string. Example: "Hello!!" has length 7, so i is 2 and the tasks show "Hel",
			// "Hello!" and then "Hello!!".
			for(int i = tweenString.Length/3, j = 1; j <= i; j++)
			{
				_taskExecutor.AddInstantTask(new TaskAction(SetDialogText, tweenString.Substring(0, j*3)));
			}
			
			_taskExecutor.AddInstantTask(new TaskAction(SetDialogText, tweenString));
			_finalText = tweenString;
		}

		private void SetDialogText(string text)
		{
			_dialogText.text = text;
			// tk2dTextMesh needs Commit to rebuild its mesh after the text changes.
			_dialogText.Commit();
		}

		private void ShowInDialogBox()
		{
			// The colliders are re-enabled on every call, even when the box is already in.
			_background.collider.enabled = true;
			_skipButton.ActiveCollider(true);
			_skipAllButton.ActiveCollider(true);
			if( _dialogBoxShowedIn)
			{
				return;
			}
			
			// The box starts 112 units below its current height with alpha 0, then all tweens run
			// together for DIALOG_BOX_SPEED and end at y 0 with alpha 1.
			_messageBox.transform.localPosition = new Vector3(0, _messageBox.transform.localPosition.y - 112, _messageBox.transform.localPosition.z);
			_background.color = new Color (_background.color.r, _background.color.g, _background.color.b, 0);
			_alphaMessageBox.SetAlpha(0);
			AlphaBoxTween = 0f;
			// The previous sequence is killed so two sequences do not animate the same properties.
			if( _dialogBoxSeq != null)
			{
				_dialogBoxSeq.Kill();
				_dialogBoxSeq = null;
			}
			_dialogBoxSeq = new Sequence();

			if( _tweenBack)
			{				
				_dialogBoxSeq.Insert(0f, HOTween.To( _background, DIALOG_BOX_SPEED, new TweenParms().Prop("color", new Color(_background.color.r, _background.color.g, _background.color.b, DIALOG_BOX_SPEED))));
			}
			_dialogBoxSeq.Insert(0f, HOTween.To( this, DIALOG_BOX_SPEED, new TweenParms().Prop("AlphaBoxTween", 1).OnUpdate(AlphaUpdate)));
			_dialogBoxSeq.Insert(0f, HOTween.To( _messageBox.transform, DIALOG_BOX_SPEED, new TweenParms().Prop("localPosition", new Vector3( 0, 0, _messageBox.transform.localPosition.z))));
			
			_dialogBoxSeq.Play();
			_dialogBoxShowedIn = true;
		}

		private void ShowOutDialogBox(bool hideScreenOnComplete)
		{
			// The buttons are disabled at once so presses during the fade-out do nothing.
			_skipButton.ActiveCollider(false);
			_skipAllButton.ActiveCollider(false);
			if( _dialogBoxSeq != null)
			{
				_dialogBoxSeq.Kill();
				_dialogBoxSeq = null;
			}
			_dialogBoxSeq = new Sequence();
			_dialogBoxSeq.Insert(0f, HOTween.To( _background, DIALOG_BOX_SPEED, new TweenParms().Prop("color", new Color(_background.color.r, _background.color.g, _background.color.b, 0))));
			if( hideScreenOnComplete)
			{
				// Without a background image, Hide runs when the fade completes. With one, Hide
				// waits for the shadow's hide callback and the queued actions launch right away.
				if (_background.gameObject.transform.childCount == 0)
				{
					_dialogBoxSeq.Insert(0f, HOTween.To( this, DIALOG_BOX_SPEED, new TweenParms().Prop("AlphaBoxTween", 0).OnUpdate(AlphaUpdate).OnComplete(Hide)));
				}
				else
				{
					Gui.Shadow.AddOnHide(Hide);
					_dialogBoxSeq.Insert(0f, HOTween.To( this, DIALOG_BOX_SPEED, new TweenParms().Prop("AlphaBoxTween", 0).OnUpdate(AlphaUpdate)));
					LaunchActions();
					
				}
				
			}
			else
			{
				_dialogBoxSeq.Insert(0f, HOTween.To( this, DIALOG_BOX_SPEED, new TweenParms().Prop("AlphaBoxTween", 0).OnUpdate(AlphaUpdate)));
			}
			// The box slides to y -112; the faces fade out and the face list is cleared at the
			// start, not when the slide ends.
			_dialogBoxSeq.Insert(0f, HOTween.To( _messageBox.transform, DIALOG_BOX_SPEED, new TweenParms().Prop("localPosition", new Vector3( 0, -112, _messageBox.transform.localPosition.z))));
			
			_dialogBoxShowedIn = false;
			_dialogFaces.ForEach(action => action.FadeOutAndDestroy());
			_dialogFaces.Clear();
			_dialogBoxSeq.Play();
		}

		public void AlphaUpdate()
		{
			_alphaMessageBox.SetAlpha(AlphaBoxTween);
		}

		public void DeactiveDialogBoxPanel()
		{
			_messageBox.SetActive(false);
		}

		private bool HotWeenCheckSeqComplete(Sequence seq)
		{
			// A sequence that was never created counts as complete, so it does not block skipping.
			if( seq != null)
			{
				return seq.isComplete;
			}
			return true;
		}
		public enum DialogTypeEnum
		{
			No,
			LeftText,
			RightText,
			PointBox
		}

		public static DialogTypeEnum GetDialogType( QuestStepData data)
		{
			// A non-zero ArrowType always gives PointBox. Otherwise "right" gives RightText and
			// any other alignment gives LeftText, so this method never returns No.
			DialogTypeEnum type = DialogTypeEnum.LeftText;
			if( data.ArrowType == 0)
			{
				if( data.PersonageAlign == "left")
				{
					type = DialogTypeEnum.LeftText;
				}
				else if( data.PersonageAlign == "right")
				{
					type = DialogTypeEnum.RightText;
				}
			}
			else
			{
				type = DialogTypeEnum.PointBox;
			}
			return type;
		}

		public override void Destruct()
		{

			// Releases the helpers, destroys the portrait children and removes both buttons from
			// Buttons. Resetting the type and _inited makes the next PlayDialog rebuild through
			// ReInitScreen.
			if( _dialogFaces != null)
			{
				_dialogFaces.ForEach(action => action.Destruct());
				_dialogFaces.Clear();
			}
			
			if( _alphaMessageBox != null)
			{
				_alphaMessageBox.Destruct();
				_alphaMessageBox = null;
			}
			
			if( _persName != null)
			{
				_persName.Destruct();
				_persName = null;
			}
			
			if( PointBoxScript != null)
			{
				PointBoxScript.Destruct();
				PointBoxScript = null;
			}
			if( _alphaPointBox != null)
			{
				_alphaPointBox.Destruct();
				_alphaPointBox = null;
			}
			_dialogText = null;
			
			if( _leftFaceContainer != null)
			{
				GOManager.DestroyAllGhilds(_leftFaceContainer);
			}
			
			if( _rightFaceContainer != null)
			{
				GOManager.DestroyAllGhilds(_rightFaceContainer);
			}
			if( _taskExecutor != null)
			{
				_taskExecutor.Destruct();
			}
			if( _skipButton != null)
			{
				Buttons.Remove(_skipButton);
				_skipButton.Destruct();
				_skipButton = null;
			}
			if( _skipAllButton != null)
			{
				_skipAllButton.Destruct();
				Buttons.Remove(_skipAllButton);
				_skipAllButton = null;
			}
			_dialogType = DialogTypeEnum.No;
			_dialogBoxSeq = null;
			_leftPersSeq = null;
			_rightPersSeq = null;
			_inited = false;

		}
	}
}
