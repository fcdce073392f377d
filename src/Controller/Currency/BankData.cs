/*
 * Describes one bank entry: its type, price, count and per-store SKUs and prices, with Number,
 * Discount and LinkId. Strings default to empty or "$".
 */
using UnityEngine;

namespace App.Controller.Currency
{
    public class BankData
    {
		public enum ItemType
		{
			Gold = 0,
			Donate = 1,
			Energy = 2,
			Special = 3,
		}

		public int Id;
		public string Sku = string.Empty;
		public string GooglePlaySku = string.Empty;
		public string AppStoreSku = string.Empty;
		public string Text = string.Empty;
		public int Price = 0;
		public string StorePrice = "$";
		public float IosPrice = 0f;
		public int Count = 0;
		public ItemType Type = ItemType.Gold;
		public int Number = 0;
		public int Discount = 0;
		public int LinkId = 0;
		public double GooglePrice = 0.0f;
		public string GoogleCurrency = "$";
	}
}
