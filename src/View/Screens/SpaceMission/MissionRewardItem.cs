/*
 * Shows one mission reward as an item face placed at half scale in the clip's ItemFace child. A
 * tap gesture on the clip opens a hint with the item's title and info.
 */
using UnityEngine;

using App.Core;
using App.Core.GameObjectManager;
using App.Core.HintManager;
using App.Core.InputManager;

using App.Controller;
using App.Controller.Items;
using App.Controller.Characters;

namespace App.View.Screens.SpaceMission
{
	public class MissionRewardItem
	{
		private GameObject _clip = null;
		private GameObject _faceContainer = null;
		private GameObject _countContainer = null;
		
		private tk2dTextMesh _countItems = null;
		
		private ItemData _itemData = null;
		
		private TapGesture tapGesture;
		
		public MissionRewardItem(GameObject clip, ItemData data)
		{
			_clip = clip;
			_itemData = data;
			_faceContainer = GOManager.GetChildByName(_clip, "ItemFace");
			
			UpdateItem(data);
		}
		
		public void UpdateItem(ItemData data)
		{
			// Existing face children are destroyed so that the new face replaces them rather than
			// joining them. The new face copies the container's rotation and sits at its origin.
			foreach(Transform child in _faceContainer.transform) GameObject.Destroy(child.gameObject);
			GameObject faceItem = ItemController.GetFace(data, 1f);
			GOManager.SetParent(_faceContainer,faceItem);
			faceItem.transform.eulerAngles = _faceContainer.transform.eulerAngles;
			faceItem.transform.localScale = new Vector3(0.5f,0.5f,1f);
			faceItem.transform.localPosition = new Vector3(0,0,0);
			// Each call creates and registers a new tap gesture and stores it in the field that
			// Destruct releases.
			tapGesture = new TapGesture();
			tapGesture.OnFinish = OnTapListener;
			tapGesture.Target = _clip;
			Gestures.Add(tapGesture);
		}
		
		HintData GetItemInfo(ItemData data){
			HintData hint = new HintData(){
				Title = data.Title,
				LeftMoreInfo = data.Info
			};
			return hint;
		}
		
		/// <summary>
		/// The hint reads _itemData, which only the constructor sets, not the argument of a later
		/// UpdateItem call.
		/// </summary>
		private void OnTapListener(GestureEvent evt)
		{
			Hint.Show(_clip, GetItemInfo(_itemData));
		}
		
		public void Destruct()
		{
			if(tapGesture != null){
				tapGesture.Destruct();
				tapGesture = null;
			}
			_itemData = null;
		}
	}
}
