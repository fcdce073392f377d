/*
 * Models a card position on the team-selection screen: a clip object, the card data placed on it,
 * and the flags and ids that tie a booster pivot to a chosen slot. Slot matching elsewhere
 * compares StaticId values. GetNearestSlot picks a drop target by world distance to the clip.
 */
using UnityEngine;

using System.Collections.Generic;

using App.Controller.Characters;

namespace App.View.Screens.TeamSelection
{
	public class Pivot
	{
		public GameObject Clip;
		public GameObject CardObj;
		public CharacterData CardData = new CharacterData();
		public CharacterCard CharacterCardData;
		
		public bool HasCard;
		public bool Choosen;
		public bool Drag;
		public bool UpdateZ;
		
		public int ChoosenId;
		public int ViewId;
		public int StaticId;
		public int CardId;
		
		public bool Locked;

		public Pivot(GameObject clip)
		{
			Clip = clip;
		}

		/// <summary>
		/// The first eligible pivot is a fallback. A later one replaces it only if it is closer
		/// than every eligible pivot seen so far and under 250 units away. Example with
		/// searchInFree and free pivots at 300 then 200: the first is taken, then the 200 one wins.
		/// At 300 then 280 the first is kept. Without searchInFree, an empty pivot also replaces an
		/// occupied winner at any distance. Returns null for an empty list, or in free mode when no
		/// pivot is free.
		/// </summary>
		public Pivot GetNearestSlot(List<Pivot> pivotList, bool searchInFree = false)
		{
			float diff;
			float minValue = 5000;
			float errorValue = 250;
			
			Pivot nearestPivot = null;
			
			foreach (Pivot pivot in pivotList)
			{
				diff = Vector3.Distance(Clip.transform.position, pivot.Clip.transform.position);
				
					if (searchInFree)
					{
						if (!pivot.HasCard)
						{
							if (nearestPivot == null) nearestPivot = pivot;
						
							if (diff < minValue)
							{
								if (diff < errorValue) nearestPivot = pivot;
							
								minValue = diff;
							}
						}
					}
					else
					{
						if (nearestPivot == null) nearestPivot = pivot;
					
						if (diff < minValue || (!pivot.HasCard && nearestPivot.HasCard))
						{
							if (diff < errorValue || (!pivot.HasCard && nearestPivot.HasCard)) nearestPivot = pivot;
						
							minValue = diff;
						}
					}
			}
			
			return nearestPivot;
		}
		
		/// <summary>
		/// Destroys both the card object and the clip, then clears both references.
		/// </summary>
		public void Destruct()
		{
			Object.Destroy(CardObj);
			Object.Destroy(Clip);
			CardObj = null;
			Clip = null;
		}
	}
}
