/*
 * A detail panel for one quest: NPC face, title, description, reward slots, task rows and an award
 * button. UpdateContainer first clears the previous quest's reward and task wrappers, then
 * rebuilds them from the given QuestData. The award button completes the quest and waits for a
 * ServerUser event. It then rebuilds the quest screen's scroller and selects its first icon, which
 * feeds the panel again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App.Controller.Quests;
using App.Core;
using App.Core.EventManager;
using App.Core.GameObjectManager;
using App.Core.ImageManager;
using App.Core.ButtonsManager;
using Holoville.HOTween;
using UnityEngine;
using App.Controller.Items;

namespace App.View.Screens.Quests
{
  public class QuestPanel : ScreenPanel
  {
    private GameObject _itemsContainer;
    private List<QuestItem> _rewadItemsList = new List<QuestItem>();
    private List<QuestTask> _tasksList = new List<QuestTask>();
    private QuestData _data;
    private SimpleButton _awardButton;
    private GameObject _tasksContainer;
    private GameObject _shadow;
    private GameObject _npcFaceContainer;
    private GameObject _descriptionContainer;
    private GameObject _rewardContainer;
    private TKText _title;
    private TKText _description;

    public QuestPanel()
    {
    }

    protected override void OnInit()
    {
      var awardBut = GOManager.GetChildByName( _clip, "AwardButton" );
      _awardButton = Buttons.Add( awardBut, AwardButtonListener );
      _tasksContainer = GOManager.GetChildByName( _clip, "Tasks" );
      _shadow = GOManager.GetChildByName( _clip, "PixelShadow" );
      _npcFaceContainer = GOManager.GetChildByName( _clip, "NpcFaceContainer" );
      _descriptionContainer = GOManager.GetChildByName( _clip, "QuestDescription" );
      _rewardContainer = GOManager.GetChildByName( _clip, "Reward" );
      _title = new TKText( GOManager.GetChildByName( _descriptionContainer, "Title" ) );
      _description = new TKText( GOManager.GetChildByName( _descriptionContainer, "Description" ) );
      _itemsContainer = GOManager.GetChildByName( _rewardContainer, "Items" );
    }

    public void UpdateContainer( QuestData data )
    {
      ClearPanel();
      _data = data;
      UpdateFace( data );
      UpdateRewardContainer();
      UpdateTasks( _tasksContainer );
      // The award button and the shadow both show only for completed quests.
      _awardButton.SetVisible( data.IsComplete() );
      _shadow.SetActive( _data.IsComplete() );
      // Trailing CR and LF characters are trimmed from the title and description before display.
      _title.SetText( _data.Title.TrimEnd( new char[]{ '\r', '\n' } ) );
      _description.SetText( _data.Description.TrimEnd( new char[]{ '\r', '\n' } ) );
      QuestController.SetQuestShow( _data );
    }

    private void UpdateFace( QuestData data )
    {
      GOManager.DestroyAllGhilds( _npcFaceContainer );
      var face = new ImageResourcesLoaderData();
      face.Parent = _npcFaceContainer;
      // The NPC face path is fixed and uncached; the quest data passed in does not affect it.
      face.Path = "Images/Npc/Face3";
      face.Cashe = false;
      face.ClearParentOnLoad = true;
      face.AutoScale = true;
      face.Anchor = ImageResourcesLoader.AnchorType.Center;
      ImageResourcesLoader.Load( face );
    }

    private void UpdateRewardContainer()
    {
      var containerItems = GOManager.GetChildByName( _itemsContainer, "ItemsContainer" );
      if( _data.ItemList != null )
      {
        // Fewer than five rewards shift the row right by 30 units per missing item, e.g. two items
        // give x = (5 - 2) * 30 = 90; five or more reset x to 0. A null ItemList leaves the
        // position as it is.
        if( _data.ItemList.Count < 5 )
        {
          containerItems.transform.localPosition = new Vector3( ( 5 - Mathf.Clamp( _data.ItemList.Count, 0, 5 ) ) * 30, containerItems.transform.localPosition.y, containerItems.transform.localPosition.z );
        }
        else
        {
          containerItems.transform.localPosition = new Vector3( 0, containerItems.transform.localPosition.y, containerItems.transform.localPosition.z );
        }
      }
      UpdateItems( containerItems );
    }

    private void UpdateItems( GameObject container )
    {
      // Slots are found by the names Item1, Item2 and so on up to the child count. Slots beyond
      // the reward count are hidden, e.g. with five slots and two rewards, Item1 and Item2 show
      // rewards 0 and 1 and Item3 to Item5 are hidden.
      for( int i = 1; i <= container.transform.childCount; i++ )
      {
        var questItem = new QuestItem( GOManager.GetChildByName( container, "Item" + i ), new ItemData() );
        if( i > _data.ItemList.Count )
        {
          questItem.Hide();
        }
        else
        {
          questItem.Show();
          questItem.UpdateItem( _data.ItemList[i - 1] );
        }
        // Each wrapper, hidden or shown, is kept so ClearPanel can destruct it on the next update.
        _rewadItemsList.Add( questItem );
      }
    }

    private void UpdateTasks( GameObject clip )
    {
      var num = 1;
      var taskList = _data.GetTaskList();
      // Task rows are matched to tasks by child order, with num counting from 1, e.g. two tasks
      // over four rows activate rows 1 and 2 with tasks 0 and 1 and deactivate the rest.
      foreach( Transform child in clip.transform )
      {
        child.gameObject.SetActive( taskList.Count >= num );
        if( taskList.Count >= num )
        {
          var questTask = new QuestTask( child.gameObject, taskList[num - 1] );
          _tasksList.Add( questTask );
        }
        num++;
      }
    }

    public void AwardButtonListener( object obj = null )
    {
      // After completing the quest and adding the finish_quest trigger, the server shadow stays up
      // until a ServerUser event calls RecivedServerData.
      QuestController.CompleteQuest( _data );
      TriggerController.Add( "finish_quest", _data.Id.ToString() );
      Gui.Shadow.ShowServerShadow();
      AppEvents.AddListener( AppEventType.ServerUser, RecivedServerData, true );
    }

    private void RecivedServerData()
    {
      // Completed quests sort first, because OrderByDescending on a bool puts true before false.
      var quests = QuestController
        .GetVisibleQuest()
        .OrderByDescending( e => e.IsComplete() )
        .ToList();
      Gui.QuestScrn.SetHightLightToIcons( false );
      Gui.QuestScrn.Scroller.UpdateData( quests.Cast<object>().ToList() );
      if( quests.Count > 0 )
      {
        // The first icon in the refreshed scroller is selected and its quest loaded into the
        // panel; with no visible quests the panel is left as it was.
        var icon = Gui.QuestScrn.Scroller.GetItemList().Cast<QuestIcon>().ToList()[0];
        icon.Activate();
        Gui.QuestScrn.UpdateQuestPanel( icon.Data );
      }
      Gui.Shadow.HideServerShadow();
    }

    public void ClearPanel()
    {
      // Destructs the reward and task wrappers from the previous quest and empties both lists, so
      // UpdateContainer rebuilds from nothing.
      if( _rewadItemsList != null )
      {
        foreach( var item in _rewadItemsList )
        {
          item.Destruct();
        }
        _rewadItemsList.Clear();
      }
      if( _tasksList != null )
      {
        foreach( var task in _tasksList )
        {
          task.Destruct();
        }
        _tasksList.Clear();
      }
      GOManager.DestroyAllGhilds( _npcFaceContainer );
    }

    protected override void OnDestruct()
    {
      _awardButton.Destruct();
      _awardButton = null;
      _clip = null;
      _itemsContainer = null;
      _data = null;
      _tasksContainer = null;
      _npcFaceContainer = null;
      _shadow = null;
      _descriptionContainer = null;
      _rewardContainer = null;
      _title.Destruct();
      _description.Destruct();
      _title = null;
      _description = null;
    }
  }
}
