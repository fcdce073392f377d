/*
 * Holds one character card's scene object, its character data and its selection flags, and
 * destroys that object on request.
 */
using UnityEngine;


using App.Controller.Characters;
using App.Controller.Items;

namespace App.View.Screens.TeamSelection
{
	public class Card
	{
		public GameObject CardObj;
		public CharacterData CardData = new CharacterData();
		public CharacterCard CharacterCardData;
		
		public int CardId;
		public bool Busy;
		public bool Choosen;
	
		public Card()
		{
		}
	
		/// <summary>
		/// Destroys the card object and drops the reference so it is not reused after destruction.
		/// </summary>
		public void Destruct()
		{
			Object.Destroy(CardObj);
			CardObj = null;
		}
	}
}
