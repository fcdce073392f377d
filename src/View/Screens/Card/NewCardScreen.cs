/*
 * Reveals one or more character cards in turn, using tweened masks, brackets, flare, lights and
 * podiums. Show either takes a list of CharacterData or, given anything else, waits for the
 * ServerNewCharacter event, whose handler GetTrigger builds a one-item list. After a two-second
 * delay StartShow calls LaunchNextObj, which steps a 1-based index through the list, resets the
 * scene and plays ShowSeq; the flash at the end of that sequence enables the tap-wait phase. A tap
 * or escape then plays ToStartSeq, whose completion calls LaunchNextObj again, until the index
 * passes the end of the list and the screen goes back. OnHide removes the listeners, tweens and
 * podium instances that showing created.
 */
namespace App.View.Screens.Card
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;
	using Core;
	using Core.EventManager;
	using Core.SpriteManager;
	using Core.DisplayManager;
	using Core.InputManager;
	using Controller.Characters;
	using Controller.Quests;
	using Data;
	using Localization;
	using Lib;
	using Core.Effects;
	using Holoville.HOTween;
	using Core.GameObjectManager;
	using Core.ButtonsManager;

	public class NewCardScreen : ScreenComponent
	{
		#region Fields

		/// <summary>
		/// Full mask height. Init overrides the 400 default per display type, and OnShow and
		/// HideCard reset MaskHeight to it.
		/// </summary>
		private int _maskDefaultHeight = 400;
		/// <summary>
		/// Flare sprite's starting local y. ResetParams puts the flare here and ShowSeq raises it
		/// to _flarePostitionTo.
		/// </summary>
		private int _defaultFlarePos;
		/// <summary>
		/// Offset the brackets open to in ShowSeq, mirrored: left to -value, right to +value.
		/// </summary>
		private int _bracketTo;
		private int _flarePostitionTo;
		/// <summary>
		/// Closed bracket offset, mirrored the same way by ResetParams and ToStartSeq. On Retina
		/// the brackets travel from ±25 out to ±250.
		/// </summary>
		private int _braketsFrom;
		private readonly List<NewCardLight> _lights = new List<NewCardLight>();
		/// <summary>
		/// 1-based position of the current card. LaunchNextObj increments it before reading
		/// _charList[_prevCard - 1], so 0 means no card has been shown yet.
		/// </summary>
		private int _prevCard;
		/// <summary>
		/// Cards to reveal. It becomes null when Show gets a non-list argument and stays so until
		/// GetTrigger fills it.
		/// </summary>
		private List<CharacterData> _charList = new List<CharacterData>();
		/// <summary>
		/// Single reusable card view. Each card in the list is shown through UpdateFace on it, not
		/// by building a new card.
		/// </summary>
		private CharacterCard _cardData;
		private CardAnimPhase _cardAnimPhase;
		private Alpha _alphaCard;
		private Alpha _alphaFlare;
		private Alpha _alphaFinishMessage;
		/// <summary>
		/// Alpha wrapper over the front podium. ShowSeq fades it out to reveal the back podium,
		/// which carries the new card's grade.
		/// </summary>
		private Alpha _podiumAlphaList;
		private GameObject _circlesDynamicContainer;
		private GameObject _flare;
		private GameObject _leftBracket;
		private GameObject _mask;
		private GameObject _quadsContainer;
		private GameObject _rightBracket;

		private GameObject _cardContainer;
		private GameObject _visualEffContainer;

		private GameObject _charCard;
		private Zennerel_emitter _flareEmitterScript;
		private TapGesture _gesture;
		private GameObject _podiumBack;
		private GameObject _podiumFront;
		private tk2dSprite _flareSprite;
		private tk2dSprite _lightFlash;
		private tk2dTextMesh _finishMessage;
		private tk2dUIMask _maskScript;
		/// <summary>
		/// True when Show had no card list, so the reveal starts from the ServerNewCharacter event
		/// instead of the timer in OnShow.
		/// </summary>
		private bool _waitForTrigger = true;
		private Sequence _showCardSeq;
		private Sequence _toStartSeq;
		private Sequence _visualEffSeq;

		/// <summary>
		/// Tweened by name only as a timer: OnShow and GetTrigger animate it for two seconds and
		/// start the show on completion, and its value is never read. Renaming it breaks those
		/// tweens.
		/// </summary>
		public float DelayShowTimer = 0f;

		/// <summary>
		/// Gates input: taps and escape act only in TapWait, which is set once the flash finishes.
		/// </summary>
		private ViewPhase _cardStep = ViewPhase.Stopped;

		/// <summary>
		/// Tweened by name to 0 in ShowSeq. UpdateMaskHeight must run after each change to push the
		/// value to the mask.
		/// </summary>
		public int MaskHeight;

		/// <summary>
		/// Card most recently shown. ResetParams puts its grade on the front podium, and
		/// AddCardTrigger reports its Tid.
		/// </summary>
		private CharacterData _prevCharData;

		#endregion

		#region Constructor
		public NewCardScreen() : base(string.Empty, 500)
		{
		}
		#endregion

		#region PreInit
		public override void PreInit()
		{
			SetBundlPrefab("gui", "NewCardWindow");
		}
		#endregion

		#region Init
		public override void Init(int zIndex = 0)
		{
			base.Init(zIndex);

			// Without a clip nothing is wired, and the method returns before _isInit is set true
			// at the end.
			if (_clip == null)
			{
				return;
			}

			GameObject content = _clip.GetChildByName("Content");

			_cardContainer = content.GetChildByName("CardContainer");

			_visualEffContainer = content.GetChildByName("VisualEffContainer");
			_circlesDynamicContainer = _visualEffContainer.GetChildByName("CirclesDynamicContainer");
			_leftBracket = _visualEffContainer.GetChildByName("LeftBracket");
			_rightBracket = _visualEffContainer.GetChildByName("RightBracket");
			_quadsContainer = _visualEffContainer.GetChildByName("QuadsContainer");
			_flare = _visualEffContainer.GetChildByName("Flare");

			_podiumFront = content.GetChildByName("PodiumFront");
			_podiumBack = content.GetChildByName("PodiumBack");
			_mask = content.GetChildByName("Mask");
			_flareEmitterScript =_flare.GetChildByName("FlareEmmiter").GetComponent<Zennerel_emitter>();

			_finishMessage = content.GetChildByName("FinishMessage").GetComponent<tk2dTextMesh>();
			_lightFlash = content.GetChildByName("LightFlash").GetComponent<tk2dSprite>();

			_finishMessage.text = Lang.Transl("Tap to continue");

			// Clears the container so that only the card built below is linked to it.
			GOManager.DestroyAllGhilds(_cardContainer);

			// Built from an empty CharacterData. Real data arrives later through UpdateFace in
			// LaunchNextObj.
			_cardData = new CharacterCard(new CharacterData(), true, false, true, false);
			_cardData.ShowBottomInfo(true, false);

			_charCard = _cardData.Clip;
			_cardContainer.SetParent(_charCard);

			_maskScript = _mask.GetComponent<tk2dUIMask>();

			GameObject containerSprites = content.GetChildByName("LightSprites");
			GameObject containerLeft = containerSprites.GetChildByName("LeftContainer");
			GameObject containerRight = containerSprites.GetChildByName("RightContainer");
			_lights.Clear();
			// Looks up LightBig1 through LightBigN, where N is the child count, and skips names
			// that aren't found. Each side light's Id is its index, which LightsOn turns into a
			// fade-in delay of Id * 0.2 s.
			for (int i = 1; i < containerLeft.transform.childCount + 1; i++)
			{
				GameObject obj = containerLeft.GetChildByName("LightBig" + i);
				if (obj != null)
				{
					NewCardLight light = new NewCardLight(obj) {Id = i};
					_lights.Add(light);
				}
			}

			for (int i = 1; i < containerRight.transform.childCount + 1; i++)
			{
				GameObject obj = containerRight.GetChildByName("LightBig" + i);
				if (obj != null)
				{
					NewCardLight light = new NewCardLight(obj) { Id = i };
					_lights.Add(light);
				}
			}

			GameObject containerUp = containerSprites.GetChildByName("UpContainer");
			for (int i = 1; i < containerUp.transform.childCount + 1; i++)
			{
				GameObject obj = containerUp.GetChildByName("LightSmall" + i);
				if (obj != null)
				{
					// All small top lights share Id 10, so they begin fading in 2 s after
					// LightsOn.
					NewCardLight light = new NewCardLight(obj) { Id = 10 };
					_lights.Add(light);
				}
			}

			_lights.OrderByDescending(e => e.Id);

			// Stays hidden until OnShow activates it.
			_charCard.SetActive(false);

			_flareSprite = _flare.GetComponent<tk2dSprite>();

			// Layout values per display type. For example, on FullHd the mask is 625 high and the
			// flare travels from -300 to 300.
			_maskDefaultHeight = 400;
			_defaultFlarePos = -155;
			_bracketTo = 125;
			_flarePostitionTo = 200;
			_braketsFrom = 15;
			if (DisplayController.CurrentDisplayType == DisplayController.DisplayType.FullHd)
			{
				_maskDefaultHeight = 625;
				_defaultFlarePos = -300;
				_bracketTo = 200;
				_flarePostitionTo = 300;
				_braketsFrom = 20;
			}
			else if (DisplayController.CurrentDisplayType == DisplayController.DisplayType.Retina)
			{
				_maskDefaultHeight = 700;
				_defaultFlarePos = -350;
				_bracketTo = 250;
				_flarePostitionTo = 390;
				_braketsFrom = 25;
			}

			_isInit = true;
		}
		#endregion

		#region Show
		public override void Show(object list)
		{
			if (_charList != null)
			{
				// Clear empties the list object passed to the previous Show call itself, because
				// _charList holds that reference and not a copy.
				_charList.Clear();
			}
			_charList = list as List<CharacterData>;
			// The as-cast yields null for anything that isn't a List<CharacterData>, so such
			// arguments also mean waiting for the server event.
			_waitForTrigger = _charList == null;

			// Restarts the walk through the list from the first card.
			_prevCard = 0;

			if (_waitForTrigger)
			{
				AppEvents.AddListener(AppEventType.ServerNewCharacter, GetTrigger);
			}

			// Escape is routed to OnEscape both ways. OnHide removes the Buttons listener.
			AddOnEscapeAction(OnEscape);
			Buttons.AddEscapeListener(OnEscape);

			base.Show();
		}

		private void OnEscape()
		{
			// Same gate as TapListener: escape moves on only after the reveal sequence has
			// finished and the flash has set TapWait.
			if (_showCardSeq != null && _showCardSeq.isComplete && _cardStep == ViewPhase.TapWait)
			{
				ToStartSeq();
				StopMessageTween();
			}
		}

		protected override void OnShow()
		{
			base.OnShow();

			Gui.BackgroundScrn.Show();
			Gui.BackgroundScrn.SetVisibleBottomPanel(false, false, false);
			Gui.BackgroundScrn.SetVisibleTopPanel(false, false);

			// Both Alpha wrappers must exist before ResetParams below, which calls SetAlpha on
			// them. OnHide destroys _alphaFlare and sets it null.
			_alphaFlare = new Alpha(_flare);
			_alphaFinishMessage = new Alpha(_finishMessage.gameObject);
			// Cleared so that ResetParams leaves the front podium alone for the first card.
			_prevCharData = null;

			_charCard.SetActive(true);

			DelayShowTimer = 0;

			_lightFlash.SetAlpha(0);
			_lightFlash.gameObject.SetActive(false);

			_alphaFinishMessage.SetAlpha(0);

			MaskHeight = _maskDefaultHeight;
			_maskScript.size = new Vector2(_maskScript.size.x, MaskHeight);
			UpdateMaskHeight();

			ResetParams();

			// Both podiums start at the Base grade. LaunchNextObj later swaps the back podium to
			// the card's grade.
			SetPodiumGrade(_podiumFront, GradeTypes.Base);
			SetPodiumGrade(_podiumBack, GradeTypes.Base);

			// Stops leftover tweens under the clip before the looping background effects restart.
			TweenManager.StopChildsTweens(_clip);
			VisualEffTweens();

			if (!_waitForTrigger)
			{
				// Two-second linear timer on DelayShowTimer; StartShow runs when it completes.
				HOTween.To(this, 2, new TweenParms()
					.Prop("DelayShowTimer", 800)
					.Ease(EaseType.Linear)
					.OnComplete(StartShow));
			}
		}

		//Получение новой карты
		public void GetTrigger()
		{
			Debug.Log("Get Trigger");
			// Builds a one-card list from the character whose Tid is stored in AppData, then
			// zeroes that Tid.
			_charList = new List<CharacterData>();
			_charList.Add(CharactersController.GetCharByTid(AppData.NewCharacterTid));

			AppData.NewCharacterTid = 0;

			// Starts the show after two seconds, as OnShow does for a passed-in list.
			HOTween.To(this, 2, new TweenParms()
				.Prop("DelayShowTimer", 400)
				.Ease(EaseType.Linear)
				.OnComplete(StartShow));
		}

		public void StartShow()
		{
			LaunchNextObj();

			// The tap gesture is registered only after the first card starts.
			_gesture = new TapGesture
			{
				OnFinish = TapListener
			};
			Gestures.Add(_gesture);
		}

		public void TapListener(object obj)
		{
			// Taps during Showing or Hiding are ignored. A tap in TapWait starts ToStartSeq, which
			// sets Hiding, so further taps do nothing until the next card is waiting.
			if (_showCardSeq.isComplete && _cardStep == ViewPhase.TapWait)
			{
				ToStartSeq();
				StopMessageTween();
			}
		}

		//запускаем визаульные эффекты
		private void VisualEffTweens()
		{
			// Killing the previous sequence keeps repeated OnShow calls from stacking loops.
			if (_visualEffSeq != null)
			{
				_visualEffSeq.Kill();
			}
			_visualEffSeq = new Sequence();
			_visualEffSeq.loopType = LoopType.Incremental;
			// A loops value of -1 repeats indefinitely. OnHide rewinds and kills the sequence.
			_visualEffSeq.loops = -1;

			foreach (Transform quad in _quadsContainer.transform)
			{
				tk2dSprite quadSprite = quad.GetComponent<tk2dSprite>();
				// Each quad squashes its scale to y 0 over a random 0.5–1.5 s, so the quads fall
				// out of step with each other.
				_visualEffSeq.Insert(0, HOTween.To(quadSprite, UnityEngine.Random.Range(0.5f, 1.5f),
					new TweenParms().Prop("scale", new Vector3(quadSprite.scale.x, 0, 0)).Loops(-1, LoopType.Incremental).Ease(EaseType.EaseOutSine)));
			}

			foreach (Transform circle in _circlesDynamicContainer.transform)
			{
				// Each circle turns 180 degrees past its current angle and back, at its own random
				// speed.
				_visualEffSeq.Insert(0, HOTween.To(circle.transform, UnityEngine.Random.Range(0.5f, 1.5f),
					new TweenParms().Prop("rotation", new Vector3(0, 0, circle.transform.eulerAngles.z + 180)).Loops(-1, LoopType.Yoyo).Ease(EaseType.Linear)));
			}

			foreach (Transform bracket in _leftBracket.transform)
			{
				// Bracket children bounce toward local y 0 and back over 1–3 s.
				_visualEffSeq.Insert(0, HOTween.To(bracket.transform, UnityEngine.Random.Range(1.0f, 3.0f),
					new TweenParms().Prop("localPosition", new Vector3(bracket.transform.localPosition.x, 0, bracket.transform.localPosition.z)).Loops(-1, LoopType.Yoyo).Ease(EaseType.EaseOutBounce)));
			}

			foreach (Transform bracket in _rightBracket.transform)
			{
				_visualEffSeq.Insert(0, HOTween.To(bracket.transform, UnityEngine.Random.Range(1.0f, 3.0f),
					new TweenParms().Prop("localPosition", new Vector3(bracket.transform.localPosition.x, 0, bracket.transform.localPosition.z)).Loops(-1, LoopType.Yoyo).Ease(EaseType.EaseOutBounce)));
			}

			_visualEffSeq.Play();
		}

		private static void SetPodiumGrade(GameObject podium, GradeTypes grade)
		{
			GameObject podiumClip = null;
			// Unset and Common share the blue prefab, and Gold and Elite share the gold one. Any
			// other grade loads nothing, and podiumClip stays null.
			if (grade == GradeTypes.Unset)
			{
				podiumClip = GOManager.Instantiate(GOManager.Load(GOManager.GetPrefabPath() +"Gui/Podiums/PodiumBlue"));
			}
			else if (grade == GradeTypes.Common)
			{
				podiumClip = GOManager.Instantiate(GOManager.Load(GOManager.GetPrefabPath() +"Gui/Podiums/PodiumBlue"));
			}
			else if (grade == GradeTypes.Silver)
			{
				podiumClip = GOManager.Instantiate(GOManager.Load(GOManager.GetPrefabPath() +"Gui/Podiums/PodiumSilver"));
			}
			else if (grade == GradeTypes.Gold)
			{
				podiumClip = GOManager.Instantiate(GOManager.Load(GOManager.GetPrefabPath() +"Gui/Podiums/PodiumGold"));
			}
			else if (grade == GradeTypes.Elite)
			{
				podiumClip = GOManager.Instantiate(GOManager.Load(GOManager.GetPrefabPath() +"Gui/Podiums/PodiumGold"));
			}

			// Old podium children are destroyed before the new instance is attached.
			GOManager.DestroyAllGhilds(podium);
			podium.SetParent(podiumClip);
		}

		public void LaunchNextObj()
		{
			// Example: with two cards, the first two calls see 1 and 2 and show those cards. The
			// third call sees 3 > 2 and returns to the previous screen.
			_prevCard++;
			if (_prevCard <= _charList.Count)
			{
				// ResetParams runs before _prevCharData is replaced. The front podium therefore
				// gets the previous card's grade, while the back podium below gets the new one.
				ResetParams();
				_isInit = true;

				CharacterData listData = _charList[_prevCard - 1];
				if (listData != null)
				{
					_prevCharData = listData;
					_cardData.UpdateFace(listData, true, false, false, true);
					_alphaFinishMessage.SetAlpha(0);

					SetPodiumGrade(_podiumBack, listData.GetCardGrade());

					if (_podiumAlphaList != null)
					{
						// The front podium's wrapper is rebuilt because ResetParams may have
						// replaced the podium's children.
						_podiumAlphaList.Destruct();
					}
					_podiumAlphaList = new Alpha(_podiumFront.gameObject);
				}

				if (_alphaCard != null)
				{
					_alphaCard.Destruct();
				}
				// Rebuilt for each card and set to full opacity, because ToStartSeq faded the card
				// out.
				_alphaCard = new Alpha(_cardContainer);
				_alphaCard.SetAlpha(1);
				// Covers a null list entry, for which the branch above was skipped.
				if (_podiumAlphaList == null)
				{
					_podiumAlphaList = new Alpha(_podiumFront.gameObject);
				}
				_podiumAlphaList.SetAlpha(1);

				ShowSeq();
			}
			else
			{
				Gui.BackScreen();
			}
		}

		public void ResetParams()
		{
			// Restores full mask height and puts every moving part back at its start position,
			// ready for ShowSeq.
			HideCard();
			if (_prevCharData != null)
			{
				SetPodiumGrade(_podiumFront, _prevCharData.GetCardGrade());
			}
			_flareEmitterScript.StopEmitter();
			StopEmmLights();
			StopMessageTween();

			_lights.ForEach(obj =>
			{
				obj.HideLight(0);
			});

			_flareSprite.transform.localPosition = new Vector3(0, _defaultFlarePos, _flareSprite.transform.localPosition.z);
			_charCard.transform.localScale = new Vector3(1, 1, 1);
			_charCard.transform.localPosition = new Vector3(_charCard.transform.localPosition.x, 30, _charCard.transform.localPosition.z);
			_leftBracket.transform.localPosition = new Vector3(-_braketsFrom, _leftBracket.transform.localPosition.y, _leftBracket.transform.localPosition.z);
			_rightBracket.transform.localPosition = new Vector3(_braketsFrom, _rightBracket.transform.localPosition.y, _rightBracket.transform.localPosition.z);
			_alphaFlare.SetAlpha(0);

			_lightFlash.SetAlpha(0);
			_lightFlash.gameObject.SetActive(false);

			_alphaFinishMessage.SetAlpha(0);

			// Stopped keeps tap and escape inactive until the next flash completes.
			_cardStep = ViewPhase.Stopped;
		}

		private void ShowSeq()
		{

			if (_showCardSeq != null)
			{
				_showCardSeq.Kill();
			}

			LightsOn();

			_showCardSeq = new Sequence(new SequenceParms());

			// A fresh sequence has duration 0, so every tween below is inserted at time 0 and all
			// of them run in parallel.
			float insert = _showCardSeq.duration;

			// Over two seconds the mask height goes to 0. OnUpdate applies each intermediate
			// value, because changing the field alone does nothing on screen.
			_showCardSeq.Insert(insert, HOTween.To(this, 2, new TweenParms()
				.Prop("MaskHeight", 0)
				.Ease(EaseType.EaseOutSine)
				.OnUpdate(UpdateMaskHeight)));
			// The left bracket's opening starts the flare emitter.
			_showCardSeq.Insert(insert, HOTween.To(_leftBracket.transform, 2, new TweenParms()
				.Prop("localPosition", new Vector3(-_bracketTo, _leftBracket.transform.localPosition.y, _leftBracket.transform.localPosition.z))
				.Ease(EaseType.EaseOutBack)
				.OnStart(PlayFlare)));
			// When the right bracket finishes opening, StopFlare ends the flare and starts the
			// flash, whose end sets TapWait.
			_showCardSeq.Insert(insert, HOTween.To(_rightBracket.transform, 2, new TweenParms()
				.Prop("localPosition", new Vector3(_bracketTo, _rightBracket.transform.localPosition.y, _rightBracket.transform.localPosition.z))
				.Ease(EaseType.EaseOutBack)
				.OnComplete(StopFlare)));

			_alphaFlare.FadeIn(1, 10);

			// The flare rises to _flarePostitionTo, and on arrival the light emitters start.
			_showCardSeq.Insert(insert, HOTween.To(_flareSprite.transform, 2, new TweenParms()
				.Prop("localPosition", new Vector3(0, _flarePostitionTo, _flareSprite.transform.localPosition.z))
				.Ease(EaseType.EaseOutSine)
				.OnComplete(PlayLight)));

			// The front podium fades out, leaving the back podium with the current card's grade in
			// view.
			_podiumAlphaList.FadeOut(0, 30);

			_showCardSeq.Play();

			_cardStep = ViewPhase.Showing;
		}

		public void ToStartSeq()
		{
			if (_toStartSeq != null)
			{
				_toStartSeq.Kill();
			}

			_toStartSeq = new Sequence(new SequenceParms());

			// Every tween here starts at 0 and lasts one second. The right bracket's completion
			// chains into LaunchNextObj, which shows the next card or leaves the screen.
			_toStartSeq.Insert(0, HOTween.To(_leftBracket.transform, 1, new TweenParms()
				.Prop("localPosition", new Vector3(-_braketsFrom, 0, _leftBracket.transform.localPosition.z))
				.Ease(EaseType.EaseOutBounce)));
			_toStartSeq.Insert(0, HOTween.To(_rightBracket.transform, 1, new TweenParms()
				.Prop("localPosition", new Vector3(_braketsFrom, 0, _rightBracket.transform.localPosition.z))
				.Ease(EaseType.EaseOutBounce)
				.OnComplete(LaunchNextObj)));

			// The card shrinks to 21% and drops to local y 0 while _alphaCard fades it.
			_toStartSeq.Insert(0, HOTween.To(_charCard.transform, 1, new TweenParms()
				.Prop("localScale", new Vector3(0.21f, 0.21f, 1))
				.Ease(EaseType.Linear)));
			_toStartSeq.Insert(0, HOTween.To(_charCard.transform, 1, new TweenParms()
				.Prop("localPosition", new Vector3(_charCard.transform.localPosition.x, 0, _charCard.transform.localPosition.z))
				.Ease(EaseType.Linear)));

			_alphaCard.FadeOut(0, 30);

			_lights.ForEach(obj =>
			{
				obj.HideLight(0.5f);
			});

			_toStartSeq.Play();

			StopEmmLights();

			// Hiding blocks taps until the next reveal reaches TapWait.
			_cardStep = ViewPhase.Hiding;
		}

		public void LightsOn()
		{
			foreach (NewCardLight obj in _lights)
			{
				// Fades each light's alpha to 1 over 0.36 s after a delay of Id * 0.2 s. For
				// example, light 3 starts at 0.6 s.
				HOTween.To(obj.Lightsprite, 0.36f, new TweenParms().Prop("color", new Color(
					obj.Lightsprite.color.r,
					obj.Lightsprite.color.g,
					obj.Lightsprite.color.b,
					1)
					).Ease(EaseType.EaseOutSine)
					.Delay(obj.Id * 0.2f));
			}
		}

		public void StartTweeenMessage()
		{
			// Killing first keeps two loops from running on the text. The new loop runs until
			// StopMessageTween.
			StopMessageTween();
			HOTween.To(_finishMessage,0.8f,new TweenParms().Prop("color", new Color(
				1,
				1,
				1,
				1)
			).Loops(-1, LoopType.Incremental).Ease(EaseType.EaseOutSine));
		}

		public void StopMessageTween()
		{
			if (_finishMessage != null)
			{
				HOTween.Kill(_finishMessage);
				_finishMessage.gameObject.StopChildsTweens();
				// Alpha 0 hides the prompt at once instead of fading it.
				_finishMessage.SetAlpha(0);
			}
		}

		public void TweenFlash()
		{
			// Resets the flash to invisible before activating it, so each flash starts from alpha
			// 0.
			HOTween.Kill(_lightFlash);
			_lightFlash.gameObject.StopChildsTweens();
			_lightFlash.SetAlpha(0);
			_lightFlash.gameObject.SetActive(true);
			// Two yoyo loops brighten the flash for 0.65 s and dim it for 0.65 s, then
			// AddCardTrigger runs.
			HOTween.To(_lightFlash, 0.65f, new TweenParms().Prop("color", new Color(1, 1, 1, 1)).Ease(EaseType.EaseInSine).Loops(2, LoopType.Yoyo).OnComplete(AddCardTrigger));
		}

		public void AddCardTrigger()
		{
			_cardStep = ViewPhase.TapWait;
			_lightFlash.gameObject.SetActive(false);
			if (_prevCharData != null)
			{
				// Reports the shown card under complete_card_show. Tid is read with .Value, so it
				// must hold a value.
				TriggerController.Add("complete_card_show", _prevCharData.Tid.Value.ToString(), _prevCharData.Tid.Value);
			}
		}

		public void StopEmmLights()
		{
			_lights.ForEach(obj =>
			{
				obj.StopLights();
			});
		}
		public void HideCard()
		{
			// Full height, pushed to the mask at once by UpdateMaskHeight.
			MaskHeight = _maskDefaultHeight;
			UpdateMaskHeight();
		}

		public void PlayFlare()
		{
			_flareEmitterScript.PlayEmitter();
		}

		public void PlayLight()
		{
			_lights.ForEach(obj =>
			{
				obj.LightEmmiter.PlayEmitter();
			});
		}

		public void StopFlare()
		{
			// Runs when the right bracket finishes opening: it ends the flare and starts the flash
			// and the tap prompt.
			_flareEmitterScript.StopEmitter();

			TweenFlash();

			_alphaFlare.FadeOut(0, 10);

			StartTweeenMessage();
		}

		public void UpdateMaskHeight()
		{
			_maskScript.size = new Vector2(_maskScript.size.x, MaskHeight);
			// Build is called after each size change so that the new height takes effect.
			_maskScript.Build();
		}
		#endregion

		#region Hide
		protected override void OnHide()
		{
			Debug.Log("OnHide");
			// Removes the listeners added in Show, so a hidden screen ignores later server events
			// and escape presses.
			AppEvents.RemoveListener(AppEventType.ServerNewCharacter, GetTrigger);
			Buttons.RemoveEscapeListener(OnEscape);

			if (_toStartSeq != null)
			{
				// Rewinding before Kill returns the tweened objects to their starting values.
				_toStartSeq.Rewind();
				_toStartSeq.Kill();
			}
			if (_visualEffSeq != null)
			{
				_visualEffSeq.Rewind();
				_visualEffSeq.Kill();
			}
			if (_showCardSeq != null)
			{
				_showCardSeq.Kill();
			}
			if (_gesture != null)
			{
				_gesture.Destruct();
			}
			if (_alphaCard != null)
			{
				_alphaCard.Destruct();
			}
			_alphaCard = null;
			if (_podiumAlphaList != null)
			{
				_podiumAlphaList.Destruct();
			}
			_podiumAlphaList = null;
			if (_alphaFlare != null)
			{
				_alphaFlare.Destruct();
			}
			_alphaFlare = null;

			// Destroys the podium instances made by SetPodiumGrade, so UnloadUnusedAssets below
			// can release their loaded prefabs.
			GOManager.DestroyAllGhilds(_podiumBack);
			GOManager.DestroyAllGhilds(_podiumFront);

			Gui.BackgroundScrn.Hide();

			TweenManager.StopChildsTweens(_clip);

			// Kills tweens on this screen object, such as the DelayShowTimer timer and MaskHeight,
			// so that StartShow cannot fire after hiding.
			HOTween.Kill(this);

			Resources.UnloadUnusedAssets();
		}
		#endregion

		#region DestructChilds
		protected override void DestructChilds()
		{
			// Destroys each light wrapper and the gesture, then drops the references to the scene
			// objects found in Init.
			_lights.ForEach((action) =>
			{
				action.Destruct();
			});
			if (_gesture != null)
			{
				_gesture.Destruct();
			}
			_lights.Clear();

			_charCard = null;
			_circlesDynamicContainer = null;
			_flare = null;
			_leftBracket = null;
			_quadsContainer = null;
			_rightBracket = null;
			_cardContainer = null;
			_mask = null;
			_visualEffContainer = null;
			_flareEmitterScript = null;
			_gesture = null;
			_flareSprite = null;
			_podiumFront = null;
			_podiumBack = null;
		}
		#endregion

		/// <summary>
		/// Phases of one card's reveal: Showing during ShowSeq, TapWait after the flash, Hiding
		/// during ToStartSeq, and Stopped after ResetParams.
		/// </summary>
		private enum ViewPhase
		{
			Showing,
			Hiding,
			TapWait,
			Stopped
		}
	}
}
