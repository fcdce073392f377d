/*
 * Finds active special offers in AppData.SpecialPropositionList, builds image paths for them and
 * starts their purchase. An offer counts only while IsActive holds, so the lookups skip finished
 * or expired ones. In debug open-bank mode, Purchase goes straight to the server; otherwise it
 * goes through the store item that the offer's LinkId points to.
 */
using System.Collections.Generic;
using App.Controller.Currency;
using App.Controller.Items;
using App.Core.DisplayManager;
using App.Core.PurchasesManager;
using App.Server;
using App.Data;
using UnityEngine;


namespace App.Controller.SpecialProposition
{

    public class SpecialPropositionController
	{

		public SpecialPropositionController()
		{
        }

        public static void Purchase(SpecialPropositionData proposition)
        {
            // Null or inactive offers are ignored.
            if (proposition == null || !proposition.IsActive())
                return;
            if (Config.DebugMode && Config.OpenBank)
                ServerRequest.SpecialPropositionPurchase(proposition.Id);
            else
            {
                // When no bank data exists for LinkId, nothing happens.
                BankData bankData = CurrencyController.GetSpecialBankDataById(proposition.LinkId);
                if (bankData != null)
                {
                    InAppPurchases.Purchase(bankData.Sku);
                }
            }
        }

        /// <summary>
        /// Returns an offer only if it is active; an inactive offer with a matching Id gives null.
        /// </summary>
        public static SpecialPropositionData GetPropositionById(int id)
        {
            foreach (SpecialPropositionData data in AppData.SpecialPropositionList)
            {
                if (data.IsActive() && data.Id == id)
                    return data;
            }
            return null;
        }

        public static List<SpecialPropositionData> GetActiveProposition()
        {
            List<SpecialPropositionData> props = new List<SpecialPropositionData>();
            foreach (SpecialPropositionData data in AppData.SpecialPropositionList)
            {
                if (data.IsActive())
                    props.Add(data);
            }
            return props;
        }

        /// <summary>
        /// Returns the first active offer in list order, or null.
        /// </summary>
        public static SpecialPropositionData GetFirstProposition()
        {
            List<SpecialPropositionData> props = GetActiveProposition();
            if (props.Count > 0)
                return props[0];
            return null;
        }

		public static string GetImagePath(SpecialPropositionData data)
		{
			if (data == null)
                return string.Empty;
            return GetPath(data.Path);
        }

        public static string GetFacePath(SpecialPropositionData data)
        {
            if (data == null)
                return string.Empty;
            return GetPath(data.Face);
        }

        /// <summary>
        /// Picks the folder for the current display type and appends ".jpg". For example, FullHd
        /// and "winter" give Config.FilePath + "images/special_proposition/full_hd/winter.jpg".
        /// </summary>
        private static string GetPath(string addPath)
        {
            string path = Config.FilePath + "images/special_proposition/";
			if (DisplayController.CurrentDisplayType == DisplayController.DisplayType.FullHd)
			{
				path += "full_hd/";
			}
			else if (DisplayController.CurrentDisplayType == DisplayController.DisplayType.Retina)
			{
				path += "retina/";
			}
			else
			{
				path += "normal/";
			}
            path += addPath + ".jpg";
            return path;
        }
	}
}
