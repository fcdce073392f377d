/*
 * Builds the inbox by combining server letters that are not yet received with a new LetterData
 * made for each pending social request. Accepting or cancelling sends the letter to the social API
 * or to the server depending on LettType, then removes it from AppData.LetterList by Id.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Social;

namespace App.Controller.Letters
{
    public static class LettersController
    {
        public static List<LetterData> GetActiveLetters()
        {
            List<LetterData> lList = new List<LetterData>();

            foreach (var letter in App.Data.AppData.LetterList)
            {
                if (!letter.ReceiveTmpl && !letter.Receive)
                {
                    lList.Add(letter);
                }
            }
            // Social letters are rebuilt on every call and never stored in LetterList, so their Id
            // stays 0. Face gets the prefix "item:" before the item's face. If no item is created
            // for the tid, Face and Info stay empty.
            if (App.Social.SocialData.RequestList != null)
                foreach (var data in App.Social.SocialData.RequestList)
                {
                    LetterData letter = new LetterData();

                    letter.LettType = LetterData.LetterType.Social;
                    letter.SocialData = data;
                    letter.Name = data.FromUserName;
                    letter.Photo = App.Social.SocialApi.GetPhotoPath(new App.Social.SocialUserData() { Id = data.FromUserId }, 50, 50);

                    Items.ItemData item = Items.ItemController.CreateItemByTid(GetSocialItemTid(letter));
                    if (item != null)
                    {
                        letter.Face = "item:" + item.Face;
                        letter.Info = item.Title;
                    }

                    lList.Add(letter);
                }

            return lList;
        }

        public static void SendLetter()
        {
        }

        /// <summary>
        /// For a social Ask, energy is sent and the request removed. For a social Send, the item
        /// tid is granted through the server and the request is removed both from the local list
        /// and through the API. Any other social type does nothing. A server letter is accepted by
        /// its Id. RemoveLetter runs in every case except null input.
        /// </summary>
        public static void AcceptLetter(LetterData data)
        {
            if (data == null)
            {
                return;
            }

            if (data.LettType == LetterData.LetterType.Social)
            {
                if (data.SocialData != null)
                {
                    if (data.SocialData.Type == SocialRequestData.RequestType.Ask)
                    {
                        Controller.Social.SocialController.SendEnergy(data.SocialData);
                        App.Social.SocialApi.RemoveRequest(data.SocialData);
                    }
                    else if (data.SocialData.Type == SocialRequestData.RequestType.Send)
                    {
                        Server.ServerRequest.AddItem(GetSocialItemTid(data));
                        App.Social.SocialData.RemoveFromList(App.Social.SocialData.RequestList, data.SocialData);
                        App.Social.SocialApi.RemoveRequest(data.SocialData);
                    }
                }
            }
            else
            {
                Server.ServerRequest.AcceptLetter(data.Id);
            }

            RemoveLetter(data);
        }

        /// <summary>
        /// Any exception from the social API removal is swallowed, so the letter is still removed
        /// locally.
        /// </summary>
        public static void CancelLetter(LetterData data)
        {
            if (data == null)
            {
                return;
            }

            if (data.LettType == LetterData.LetterType.Social)
            {
                try
                {
                    App.Social.SocialApi.RemoveRequest(data.SocialData);
                }
                catch
                {
                }
            }
            else
            {
                Server.ServerRequest.CancelLetter(data.Id);
            }

            RemoveLetter(data);
        }

        /// <summary>
        /// Removes every entry in LetterList whose Id equals the given letter's Id, not just the
        /// first one.
        /// </summary>
        public static void RemoveLetter(LetterData data)
        {
            if (data == null)
            {
                return;
            }

            App.Data.AppData.LetterList.RemoveAll(delegate(LetterData e)
            {
                return e.Id == data.Id;
            });
        }

        /// <summary>
        /// Returns 0 when there is no letter or no social data. Otherwise it gives the social
        /// request's ItemId.
        /// </summary>
        private static int GetSocialItemTid(LetterData letter)
        {
            if (letter == null || letter.SocialData == null)
            {
                return 0;
            }

            return letter.SocialData.ItemId;
        }
    }
}
