/*
 * A scroll-list item that shows one quest with its face image, new and completed labels, a
 * highlight and an arrow. The scroller fills it through UpdateInfo. Activate makes it the single
 * selected icon through the static SelectedIcon and pushes its quest to the quest screen's panel
 * and current id. A button click marks the quest as shown through QuestController.
 */
using System;
using System.Collections.Generic;
using App.Controller.Quests;
using App.Core;
using App.Core.GameObjectManager;
using App.Core.ImageManager;
using App.Core.InputManager;
using App.Core.ButtonsManager;
using App.Core.ScrollManager;
using Holoville.HOTween;
using UnityEngine;

namespace App.View.Screens.Quests
{
  public class QuestIcon:BaseScrollItem
  {
    /// <summary>
    /// Shared by all icons: the one currently selected, so Activate can turn off the previous
    /// selection's highlight and arrow.
    /// </summary>
    public static QuestIcon SelectedIcon = null;

    public GameObject Clip;
    public QuestData Data;

    private GameObject _questIconFace;
    private GameObject _questLight;
    private GameObject _questEmptyFace;
    private GameObject _questArrow;
    private GameObject _newBox;
    private GameObject _completedBox;
    public int Id;
    private Action<int> _changeQuestNum;
    private int _changeMission;
    /// <summary>
    /// Whether this icon is the selected one; EndTap restores the highlight from it, so a
    /// non-selected icon stays lit only while it is pressed.
    /// </summary>
    public bool _active;

    public QuestIcon( GameObject clip ) : base( clip )
    {
      Buttons.Remove( Clip );
      Clip = clip;
      Clip.SetActive( true );
      _questLight = GOManager.GetChildByName( Clip, "QuestLight" );
      _questEmptyFace = GOManager.GetChildByName( Clip, "EmptyFace" );
      _questArrow = GOManager.GetChildByName( Clip, "Arrow" );
      _newBox = GOManager.GetChildByName( Clip, "NewMessageBox" );
      _completedBox = GOManager.GetChildByName( Clip, "CompletedMessageBox" );
      _questIconFace = GOManager.GetChildByName( Clip, "QuestFace" );
      _questArrow.SetActive( false );
      _completedBox.SetActive( false );
      _newBox.SetActive( false );

      Highlight( false );
      Buttons.Add( Clip, ButtonListener );
    }

    protected override void OnClick()
    {
      Activate();
    }

    protected override void StartTap()
    {
      base.StartTap();
      Highlight( true );
    }

    protected override void EndTap()
    {
      base.EndTap();
      Highlight( _active );
    }

    public override void UpdateInfo( object data )
    {
      var questData = data as QuestData;
      // The tap target is active only when the data is QuestData; anything else leaves the icon
      // without a target.
      GOManager.SetActive( _gesture.Target, questData != null );
      // Returning early when the same data object arrives again avoids reloading the face on every
      // refresh; the comparison is by reference.
      if( questData == null || data == Data )
      {
        return;
      }
      Data = questData;
      ShowCompleteLabel( questData.IsComplete() );
      // The new label shows only for quests that are neither shown nor complete, so a completed
      // quest gets only the completed label.
      ShowNewLabel( !questData.IsShowed() && !questData.IsComplete() );
      UpdateFace( questData.Face );
      // Selection comes from the quest screen's current quest id, so a recycled icon gets the
      // highlight and arrow when it receives the current quest.
      var same = Gui.QuestScrn.CurrQuestId == questData.Id;
      Highlight( same );
      _active = same;
      _questArrow.SetActive( same );
    }

    public void UpdateFace( string faceId )
    {
      GOManager.DestroyAllGhilds( _questIconFace );

      var icon = new ImageResourcesLoaderData();
      icon.Parent = _questIconFace;
      // The path is built from Data.Face, which UpdateInfo has already set; the faceId argument is
      // not used.
      icon.Path = "Images/Quests/" + Data.Face;
      icon.Cashe = true;
      icon.AutoScale = true;
      icon.ClearParentOnLoad = true;
      // After loading, UpdateEmptyFace shows the empty placeholder only if nothing was added to
      // the face container.
      icon.OnComplete = UpdateEmptyFace;
      icon.Anchor = ImageResourcesLoader.AnchorType.Center;
      ImageResourcesLoader.Load( icon );
    }

    public void UpdateEmptyFace()
    {
      if( _questEmptyFace != null )
      {
        _questEmptyFace.SetActive( _questIconFace.transform.childCount == 0 );
      }
    }

    public void ButtonListener( object obj = null )
    {
      QuestController.SetQuestShow( Data );
    }

    public void Highlight( bool active )
    {
      _questLight.SetActive( active );
    }

    public void Activate()
    {
      // All icons are unhighlighted through the quest screen first, then the previous selection's
      // flag and arrow are reset.
      Gui.QuestScrn.SetHightLightToIcons( false );
      if( SelectedIcon != null && SelectedIcon != this )
      {
        SelectedIcon._active = false;
        SelectedIcon.Highlight( false );
        SelectedIcon._questArrow.SetActive( false );
      }
      SelectedIcon = this;
      _active = true;
      _questArrow.SetActive( true );
      Highlight( true );
      // With null Data the icon still becomes selected, but the panel and the current quest id are
      // left unchanged.
      if( Data != null )
      {
        Gui.QuestScrn.QuestPanelComp.UpdateContainer( Data );
        Gui.QuestScrn.CurrQuestId = Data.Id;
      }
    }

    public void ShowNewLabel( bool show )
    {
      _newBox.SetActive( show );
    }

    public void ShowCompleteLabel( bool show )
    {
      _completedBox.SetActive( show );
    }

    public override void Destruct()
    {
      base.Destruct();
      Buttons.Remove( Clip );
      Clip = null;
      // Clears the shared selection, whichever icon it points to.
      SelectedIcon = null;
      GOManager.DestroyAllGhilds( _questIconFace );
      _questIconFace = null;
      _questLight = null;
      _newBox = null;
      _completedBox = null;
      _changeQuestNum = null;
      _questEmptyFace = null;
    }
  }
}
