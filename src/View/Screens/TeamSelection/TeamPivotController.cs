/*
 * Moves cards between booster pivots (PivotList) and team slots (ChoosenSlotsList), all held by
 * the shared TeamPanelScript. A pivot and the slot holding it are linked only by equal StaticId.
 * Releasing a slot sets its StaticId to 0, so any lookup by id must run before the release.
 * ChoosenCardsCnt is raised only in AddToChoosenCard and lowered by callers that move or remove
 * cards.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using App.Core.GameObjectManager;

namespace App.View.Screens.TeamSelection
{
	public static class TeamPivotController
	{
		/// <summary>
		/// Increments the chosen count and moves the clip under the static container. It copies the
		/// card's data and ids onto the slot, then tweens the clip for 0.5 s to the slot's x/y at
		/// CardZIndex-2. The running tween is killed first, so two tweens never fight over the
		/// position.
		/// </summary>
		public static void AddToChoosenCard(Pivot sourcePivot, Pivot choosenSlot)
		{
			Gui.TeamSelectionScrn.TeamPanelScript.ChoosenCardsCnt++;
			
			GOManager.SetParent(Gui.TeamSelectionScrn.TeamPanelScript.PivotsStaticContainer, sourcePivot.Clip, false);
			sourcePivot.Choosen = true;
			sourcePivot.Drag = false;
			sourcePivot.UpdateZ = true;
			
			choosenSlot.HasCard = true;
			choosenSlot.CardData = sourcePivot.CardData;
			choosenSlot.CharacterCardData = sourcePivot.CharacterCardData;
			choosenSlot.StaticId = sourcePivot.StaticId;
			choosenSlot.CardId = sourcePivot.CardId;
			
			HOTween.Kill(sourcePivot.Clip.transform);
			HOTween.To(sourcePivot.Clip.transform,0.5f,new TweenParms().Prop("position",new Vector3(choosenSlot.Clip.transform.position.x,choosenSlot.Clip.transform.position.y,Gui.TeamSelectionScrn.TeamPanelScript.CardZIndex-2)).OnComplete(Gui.TeamSelectionScrn.TeamPanelScript.TweeningCard).UpdateType(UpdateType.FixedUpdate));
			
			Gui.TeamSelectionScrn.TeamPanelScript.UpdateChoosenList();
		}
		
		/// <summary>
		/// fromSlot must be found before ReleaseSlotWithId zeroes its StaticId, or the lookup would
		/// fail. If the target is occupied, its pivot is also looked up before release, then sent
		/// back to fromSlot. Each AddToChoosenCard adds one to the count, and each decrement
		/// cancels one, so a swap leaves the count unchanged.
		/// </summary>
		public static void SwitchChoosenSlot(Pivot sourcePivot, 
			                                        Pivot toSlot)
		{
			Pivot bufferSlot = null, fromSlot;
			
			fromSlot = GetSlotFromPivot(sourcePivot);
			
			ReleaseSlotWithId(sourcePivot.StaticId);
			
			if (toSlot.HasCard)
			{
				bufferSlot = GetPivotFromSlot(toSlot);
				
				ReleaseSlotWithId(bufferSlot.StaticId);
				
				AddToChoosenCard(bufferSlot, fromSlot);
				
				Gui.TeamSelectionScrn.TeamPanelScript.ChoosenCardsCnt--;
			}
			
			AddToChoosenCard(sourcePivot, toSlot);
			
			Gui.TeamSelectionScrn.TeamPanelScript.ChoosenCardsCnt--;
		}
		
		
		/// <summary>
		/// Only clears flags, reparents the clip and shifts ViewId for pivots with a higher
		/// StaticId. The slot release and count decrement are left to the caller, as
		/// RemoveFromChoosenSlot does.
		/// </summary>
		public static void ReturnToBooster(Pivot pivot)
		{
			pivot.Choosen = false;
			pivot.Drag = false;

			foreach(Pivot p in Gui.TeamSelectionScrn.TeamPanelScript.PivotList)
			{
				if (p.StaticId > pivot.StaticId)
				{
					p.ViewId++; 
				}
			}

			GOManager.SetParent(Gui.TeamSelectionScrn.TeamPanelScript.PivotsContainer,pivot.Clip,false);
			
			Gui.TeamSelectionScrn.TeamPanelScript.UpdateChoosenList();
		}
		
		/// <summary>
		/// Tweens the card back to the slot with the same StaticId, at CardZIndex-1. The count and
		/// slot data are not changed. If no slot matches, nothing moves.
		/// </summary>
		public static void ReturnToChoosenSlot(Pivot pivot)
		{
			pivot.Choosen = true;
			pivot.Drag = false;
			pivot.UpdateZ = true;
			foreach(Pivot choosenSlot in Gui.TeamSelectionScrn.TeamPanelScript.ChoosenSlotsList)
			{
				if(choosenSlot.StaticId == pivot.StaticId)
				{
					HOTween.Kill(pivot.Clip.transform);
					HOTween.To(pivot.Clip.transform,0.5f,new TweenParms().Prop("position",new Vector3(choosenSlot.Clip.transform.position.x,choosenSlot.Clip.transform.position.y,Gui.TeamSelectionScrn.TeamPanelScript.CardZIndex-1)).OnComplete(Gui.TeamSelectionScrn.TeamPanelScript.TweeningCard).UpdateType(UpdateType.FixedUpdate));
				}
			}
		}
		
		/// <summary>
		/// Locked cards stay in their slot. Otherwise the count drops, the slot is freed and the
		/// card goes back to the boosters.
		/// </summary>
		public static void RemoveFromChoosenSlot(Pivot pivot)
		{
			if (!pivot.Locked)
			{
				Gui.TeamSelectionScrn.TeamPanelScript.ChoosenCardsCnt--;
				ReleaseSlotWithId(pivot.StaticId);
				ReturnToBooster(pivot);
			}
		}
		
		/// <summary>
		/// Every slot with a matching StaticId is cleared, not just the first.
		/// </summary>
		public static void ReleaseSlotWithId(int id)
		{
			foreach (Pivot pivot in Gui.TeamSelectionScrn.TeamPanelScript.ChoosenSlotsList)
			{
				if (pivot.StaticId == id)
				{
					pivot.HasCard = false;
					pivot.CardId = 0;
					pivot.StaticId = 0;
				}
			}
		}
		
		// получаем выбранный пивот в бустерах по слоту
		public static Pivot GetPivotFromSlot(Pivot sourceSlot)
		{
			// Returns the first booster pivot whose StaticId equals the slot's, or null if none
			// matches.
			var teamPanelScript = Gui.TeamSelectionScrn.TeamPanelScript;
			Pivot resultPivot = null;
			foreach (var pivot in teamPanelScript.PivotList)
			{
				if (pivot.StaticId == sourceSlot.StaticId)
				{
					resultPivot = pivot;
					break;
				}
			}
			
			return resultPivot;
		}

		/// <summary>
		/// Mirror of GetPivotFromSlot: returns the first slot with the pivot's StaticId, or null.
		/// </summary>
		public static Pivot GetSlotFromPivot(Pivot sourcePivot)
		{
			var teamPanelScript = Gui.TeamSelectionScrn.TeamPanelScript;
			Pivot resultSlot = null;
			foreach (var slot in teamPanelScript.ChoosenSlotsList)
			{
				if (slot.StaticId == sourcePivot.StaticId)
				{
					resultSlot = slot;
					break;
				}
			}

			return resultSlot;

		}
	}
}
