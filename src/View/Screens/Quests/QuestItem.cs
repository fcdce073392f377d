/*
 * One reward slot in the quest panel, with an item face, a count and a tap that opens a hint
 * showing the item's title and info. QuestPanel creates one per slot, shows or hides it, fills it
 * with UpdateItem and later calls Destruct.
 */
using App.Controller.Items;
using App.Core;
using App.Core.GameObjectManager;
using App.Core.InputManager;
using App.Core.HintManager;
using UnityEngine;

namespace App.View.Screens.Quests
{
  public class QuestItem
  {
    private GameObject _clip;
    private GameObject _faceContainer;
    private GameObject _countContainer;
    private tk2dTextMesh _countItems;
    private ItemData _itemData;
    private TapGesture _tapGesture;

    public QuestItem( GameObject clip, ItemData data )
    {
      _clip = clip;
      _itemData = data;
      _faceContainer = GOManager.GetChildByName( _clip, "ItemFace" );
      _countContainer = GOManager.GetChildByName( _clip, "ItemCount" );
      _countItems = GOManager.GetChildByName( _countContainer, "CountText" ).GetComponent<tk2dTextMesh>();
    }

    public void Hide()
    {
      _clip.SetActive( false );
    }

    public void Show()
    {
      _clip.SetActive( true );
    }

    public void UpdateItem( ItemData data )
    {
      foreach( Transform child in _faceContainer.transform )
      {
        // Old faces are destroyed so the new face is the only child of the container.
        Object.Destroy( child.gameObject );
      }
      var face = ItemController.GetFace( data );
      GOManager.SetParent( _faceContainer, face );
      face.transform.eulerAngles = _faceContainer.transform.eulerAngles;
      // The face takes the container's world rotation and is drawn at half size.
      face.transform.localScale = new Vector3( 0.5f, 0.5f, 1f );
      _itemData = data;
      _countItems.text = data.Count.Value.ToString();
      // tk2d text meshes rebuild their geometry on Commit, so the new count appears only after
      // this call.
      _countItems.Commit();
      // The gesture targets the whole slot clip, so a tap anywhere on the slot opens the hint.
      _tapGesture = new TapGesture();
      _tapGesture.OnFinish = OnTapListener;
      _tapGesture.Target = _clip;
      Gestures.Add( _tapGesture );
    }

    private HintData GetItemInfo( ItemData data )
    {
      var itemInfo = new HintData();
      itemInfo.Title = data.Title;
      itemInfo.LeftMoreInfo = data.Info;
      return itemInfo;
    }

    private void OnTapListener( GestureEvent evt )
    {
      Hint.Show( _clip, GetItemInfo( _itemData ) );
    }

    public void Destruct()
    {
      if( _tapGesture != null )
      {
        _tapGesture.Destruct();
        _tapGesture = null;
      }
      _itemData = null;
      _clip = null;
      GOManager.DestroyAllGhilds( _faceContainer );
      _faceContainer = null;
      _countContainer = null;
      _countItems = null;
    }
  }
}
