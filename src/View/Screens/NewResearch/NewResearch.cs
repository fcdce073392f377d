/*
 * Plays a reveal sequence for each research in the list given to Show, one entry at a time. Each
 * pass is a chain of callbacks: a 2-second delay timer, a flare that stretches open, loading of
 * the research face (or a default one) and its effect prefab, then fades that reveal the title and
 * a blinking tap prompt. The tap handler is attached only once the flare has faded. A tap either
 * fades the black square back in to restart the chain for the next entry, or leaves the screen
 * after the last one. OnHide kills the tweens and callbacks so a hidden screen stops the chain.
 */
using System.Collections.Generic;
using App.Controller.Laboratory;
using App.Core;
using App.Core.Effects;
using App.Core.GameObjectManager;
using App.Core.InputManager;
using App.Core.SpriteManager;
using AssetManager;
using Holoville.HOTween;
using UnityEngine;

namespace App.View.Screens.NewResearch
{
  public class NewResearch : ScreenComponent
  {
    /// <summary>
    /// Entries to present, in order; replaced on every Show and indexed by _prevResearch.
    /// </summary>
    private List<ResearchData> _researchList = new List<ResearchData>();
    private ResearchData _currResearchData;

    private GameObject _faceContainer;
    private GameObject _effectsContainer;
    private GameObject _prefabContainer;
    private tk2dTextMesh _titleText;
    private tk2dTextMesh _tapToContinue;
    private GameObject _apearenceFlare;
    private tk2dSprite _blackBack;
    private GameObject _content;

    private TapGesture _gesture;

    /// <summary>
    /// Set by CheckFace when the research's own face did not load, so FadeOutFlareAc instantiates
    /// the default research_0 effect instead of the one named after the face.
    /// </summary>
    private bool _loadDefaultEffect;
    private Alpha _apearenceFlareAlpha;
    private Alpha _blaskSquareAlpha;
    private Alpha _titleAlpha;
    private Alpha _whiteSplashAlpha;
    private Sequence _bracketsSeq = new Sequence();

    private bool _waitForTrigger;
    /// <summary>
    /// Index of the entry in play; UpdateFace reads it and ActivateSkipTap advances it, so by the
    /// time a tap is accepted it already points at the next entry.
    /// </summary>
    private int _prevResearch;
    /// <summary>
    /// The flare's scale with y collapsed to 0, captured in Init; every launch restores it before
    /// growing the flare.
    /// </summary>
    private Vector3 _flareStartScale = new Vector3();
    /// <summary>
    /// Public so HOTween can tween it by name; the 0 to 800 tween over 2 seconds only serves as a
    /// timer whose completion callback starts the next step, and ResetWindow sets it back to 0
    /// first.
    /// </summary>
    public int DelayShowTimer;

    public NewResearch() : base( string.Empty, 500 )
    {
    }

    public override void PreInit()
    {
      SetBundlPrefab( "gui", "NewResearchWindow" );
    }

    public override void Init( int zIndex = 0 )
    {
      base.Init( zIndex );
      // If the prefab clip is missing, Init skips the child lookups and leaves _isInit unset.
      if( _clip == null )
      {
        return;
      }
      _content = GOManager.GetChildByName( _clip, "Content" );
      _faceContainer = GOManager.GetChildByName( _content, "FaceContainer" );
      _effectsContainer = GOManager.GetChildByName( _content, "Effects" );
      _prefabContainer = GOManager.GetChildByName( _effectsContainer, "PrefabContainer" );
      _blackBack = GOManager.GetChildByName( _effectsContainer, "BlackBack" ).GetComponent<tk2dSprite>();
      _apearenceFlare = GOManager.GetChildByName( _effectsContainer, "ApearenceFlare" );
      _tapToContinue = GOManager.GetChildByName( _content, "TapToContinue" ).GetComponent<tk2dTextMesh>();
      _titleText = GOManager.GetChildByName( _content, "Title" ).GetComponent<tk2dTextMesh>();
      _apearenceFlareAlpha = new Alpha( _apearenceFlare );
      _blaskSquareAlpha = new Alpha( _blackBack.gameObject );
      _titleAlpha = new Alpha( _titleText.gameObject );
      _whiteSplashAlpha = new Alpha( GOManager.GetChildByName( _effectsContainer, "WhiteSplash" ) );
      // With its height at zero the flare is invisible until LaunchResearchAnim stretches it.
      _apearenceFlare.transform.localScale = new Vector3( _apearenceFlare.transform.localScale.x, 0, 1 );
      _flareStartScale = _apearenceFlare.transform.localScale;
      _isInit = true;
    }

    public override void Show( object list )
    {
      if( _researchList != null )
      {
        _researchList.Clear();
      }
      _researchList = list as List<ResearchData>;
      _waitForTrigger = _researchList == null;
      _prevResearch = 0;
      ResetWindow();
      // A null, non-list or empty argument skips the presentation: no gesture is created and the
      // screen goes back after the same 2-second delay.
      if( _researchList != null && _researchList.Count > 0 )
      {
        // The gesture is registered here but gets no OnFinish until ActivateSkipTap, so taps
        // during the animation do nothing.
        _gesture = new TapGesture();
        Gestures.Add( _gesture );
        LaunchWithDelay();
      }
      else
      {
        ExitWithDelay();
      }
      base.Show();
    }

    protected override void OnShow()
    {
      Gui.BackgroundScrn.Show();
      Gui.BackgroundScrn.SetVisibleBottomPanel( false, false );
      Gui.BackgroundScrn.SetVisibleTopPanel( true, true );
      Gui.BackgroundScrn.SetTitle( "Research Complete" );

      // Killing the previous sequence keeps bracket tweens from an earlier show from stacking with
      // the new ones.
      if( _bracketsSeq != null )
      {
        _bracketsSeq.Kill();
      }
      _bracketsSeq = new Sequence();
      _bracketsSeq.loopType = LoopType.YoyoInverse;
      _bracketsSeq.loops = -1;

      var leftBracketContainer = GOManager.GetChildByName( _content, "LeftBracket" );
      // Each bracket piece bounces between its current height and y = 0 with its own random
      // duration of 1 to 3 seconds, so the pieces move out of step.
      foreach( Transform child in leftBracketContainer.transform )
      {
        _bracketsSeq.Insert( 0, HOTween.To( child.transform, Random.Range( 1f, 3f ), new TweenParms().Prop( "localPosition", new Vector3( child.transform.localPosition.x, 0, child.transform.localPosition.z ) ).Loops( -1, LoopType.Yoyo ).Ease( EaseType.EaseOutBounce ) ) );
      }
      var rightBracketContainer = GOManager.GetChildByName( _content, "RightBracket" );
      foreach( Transform child in rightBracketContainer.transform )
      {
        _bracketsSeq.Insert( 0, HOTween.To( child.transform, Random.Range( 1f, 3f ), new TweenParms().Prop( "localPosition", new Vector3( child.transform.localPosition.x, 0, child.transform.localPosition.z ) ).Loops( -1, LoopType.Yoyo ).Ease( EaseType.EaseOutBounce ) ) );
      }
      _bracketsSeq.Play();
    }

    private void ResetWindow()
    {
      DelayShowTimer = 0;
      SpriteManager.SetAlpha( _tapToContinue, 0 );
      SpriteManager.SetAlpha( _titleText, 0 );
      GOManager.DestroyAllGhilds( _faceContainer );
      _apearenceFlare.transform.localScale = _flareStartScale;
      SpriteManager.SetAlpha( _blackBack, 0 );
      _apearenceFlareAlpha.SetAlpha( 1 );
      _blaskSquareAlpha.SetAlpha( 1 );
      _whiteSplashAlpha.SetAlpha( 0 );
    }

    private void UpdateFace()
    {
      // The face load for the current index ends in CheckFace, which decides whether the fallback
      // is needed; the research is also reported to ResearchController as shown.
      _currResearchData = _researchList[_prevResearch];
      GOManager.DestroyAllGhilds( _faceContainer );
      AssetLoader.LoadResearch( _faceContainer, _currResearchData.FaceNewReserch, CheckFace );
      _titleText.text = _currResearchData.Title;
      ResearchController.CheckShowedResearch( _currResearchData.Id );
    }

    private void CheckFace( object obj = null )
    {
      // An empty face container after loading means the research's own face was not found; the
      // generic research_0 face is loaded instead and FadeOutFlareAc runs from that load's
      // callback.
      if( _faceContainer.transform.childCount == 0 )
      {
        AssetLoader.LoadResearch( _faceContainer, "research_0", FadeOutFlareAc );
        _loadDefaultEffect = true;
      }
      else
      {
        _loadDefaultEffect = false;
        FadeOutFlareAc();
      }
    }

    private void FadeOutFlareAc( object obj = null )
    {
      SpriteManager.SetAlpha( _titleText, 1 );
      GOManager.DestroyAllGhilds( _prefabContainer );
      if( !_loadDefaultEffect )
      {
        // The effect prefab has the face's name under Gui/Research/; the other branch uses
        // research_0 to match the default face.
        var loadedEffect = GOManager.Instantiate( GOManager.Load( GOManager.GetPrefabPath() + "Gui/Research/" + _currResearchData.FaceNewReserch ) );
        GOManager.SetParent( _prefabContainer, loadedEffect );
      }
      else
      {
        var loadedEffect = GOManager.Instantiate( GOManager.Load( GOManager.GetPrefabPath() + "Gui/Research/research_0" ) );
        GOManager.SetParent( _prefabContainer, loadedEffect );
      }
      SpriteManager.SetAlpha( _tapToContinue, 1 );
      // Tweens the prompt's alpha to 0 and back forever so it blinks until GoBackToStartAnim or
      // OnHide kills the tween.
      HOTween.To( _tapToContinue, 1, new TweenParms().Prop( "color", new Color( 1, 1, 1, 0 ) ).Loops( -1, LoopType.YoyoInverse ).Ease( EaseType.Linear ) );
      // Setting the callback before the fade starts means taps are accepted only once the flare
      // has fully faded.
      _apearenceFlareAlpha.OnFadeOut = ActivateSkipTap;
      _apearenceFlareAlpha.FadeOut( 0, 10, 0 );
      _blaskSquareAlpha.FadeOut( 0, 10, 0 );
      _whiteSplashAlpha.SetAlpha( 1 );
      _whiteSplashAlpha.FadeOut( 0, 10, 0 );
    }

    private void LaunchWithDelay()
    {
      HOTween.To( this, 2, new TweenParms().Prop( "DelayShowTimer", 800 ).Ease( EaseType.Linear ).OnComplete( LaunchResearchAnim ) );
    }

    private void ExitWithDelay()
    {
      HOTween.To( this, 2, new TweenParms().Prop( "DelayShowTimer", 800 ).Ease( EaseType.Linear ).OnComplete( ScreenGoBack ) );
    }

    private void ScreenGoBack()
    {
      Gui.BackScreen();
      // The timer is reset after leaving so the next Show's delay starts from 0.
      DelayShowTimer = 0;
    }

    private void LaunchResearchAnim()
    {
      ResetWindow();
      _apearenceFlare.transform.localScale = _flareStartScale;
      // The flare grows from 0 to 12 on y in 0.2 s, and UpdateFace runs only when it is fully
      // open.
      HOTween.To( _apearenceFlare.transform, 0.2f, new TweenParms().Prop( "localScale", new Vector3( _flareStartScale.x, 12, 1 ) ).Ease( EaseType.EaseOutSine ).OnComplete( UpdateFace ) );
      _whiteSplashAlpha.FadeIn( 1, 20 );
    }

    private void ActivateSkipTap()
    {
      // Advancing here rather than on tap is what TapListener's check relies on: with two entries,
      // after the first reveal the index is 1, so a tap relaunches; after the second it is 2, so a
      // tap leaves the screen.
      _prevResearch++;
      _gesture.OnFinish = TapListener;
    }

    private void GoBackToStartAnim()
    {
      // When the black square has faded back in, LaunchWithDelay restarts the cycle for the entry
      // at _prevResearch.
      _blaskSquareAlpha.OnFadeIn = LaunchWithDelay;
      _blaskSquareAlpha.FadeIn( 1, 20 );
      _titleAlpha.SetAlpha( 1 );
      _titleAlpha.FadeOut( 0, 20, 0 );
      // The child tweens and the blinking color tween are stopped before alpha is zeroed; a
      // still-running yoyo would bring the prompt back.
      TweenManager.StopChildsTweens( _tapToContinue.gameObject );
      HOTween.Kill( _tapToContinue );
      HOTween.Kill( _tapToContinue.color );
      SpriteManager.SetAlpha( _tapToContinue, 0 );
    }

    public void TapListener( object obj )
    {
      if( _prevResearch >= _researchList.Count )
      {
        Gui.BackScreen();
      }
      else
      {
        GoBackToStartAnim();
      }
      // Clearing the handler limits each entry to one tap; further taps are ignored until the next
      // ActivateSkipTap.
      _gesture.OnFinish = null;
    }

    protected override void OnHide()
    {
      Gui.BackgroundScrn.Hide();
      // Killing tweens on this stops a pending delay timer from calling LaunchResearchAnim or
      // ScreenGoBack after hiding; clearing the Alpha callbacks does the same for pending fades.
      HOTween.Kill( this );
      HOTween.Kill( _apearenceFlare.transform );
      _apearenceFlareAlpha.OnFadeOut = null;
      _blaskSquareAlpha.OnFadeIn = null;
      if( _bracketsSeq != null )
      {
        // Rewinding before the kill returns the bracket pieces to their starting positions for the
        // next show.
        _bracketsSeq.Rewind();
        _bracketsSeq.Kill();
      }
      TweenManager.StopChildsTweens( _tapToContinue.gameObject );
      HOTween.Kill( _tapToContinue.color );
      HOTween.Kill( _tapToContinue );
      SpriteManager.SetAlpha( _tapToContinue, 0 );
      Gestures.Remove( _gesture );
      if( _gesture != null )
      {
        _gesture.Destruct();
      }
      _gesture = null;
      GOManager.DestroyAllGhilds( _prefabContainer );
      // The effect prefab is destroyed just above, so it no longer holds its assets when unused
      // ones are unloaded.
      Resources.UnloadUnusedAssets();
    }

    protected override void DestructChilds()
    {
      // Releases the Alpha helpers created in Init and drops the object references collected
      // there.
      if( _apearenceFlareAlpha != null )
      {
        _apearenceFlareAlpha.Destruct();
      }
      _apearenceFlareAlpha = null;
      if( _blaskSquareAlpha != null )
      {
        _blaskSquareAlpha.Destruct();
      }
      _blaskSquareAlpha = null;
      if( _titleAlpha != null )
      {
        _titleAlpha.Destruct();
      }
      _titleAlpha = null;
      _titleText = null;
      _tapToContinue = null;
      _faceContainer = null;
      _effectsContainer = null;
      _prefabContainer = null;
    }
  }
}
