/*
 * Reports each newly seen server message id to the server once for as long as the static list
 * lives. Init subscribes ParseServerMessages to the ServerMessages event and runs it once for
 * messages already loaded. Each pass reads AppData.MessageList, skips ids already in
 * _checkMessages, sends the rest through CheckLastMessage, and then replaces the message list with
 * an empty dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App.View.Windows;
using App.Core.EventManager;
using App.Data;
using App.Server;
using UnityEngine;

namespace App.Controller.Messages
{
    public static class MessagesController
    {
        #region Fields

        /// <summary>
        /// Ids already handled. It only grows, and it also holds 0 for messages without an id,
        /// which are never sent.
        /// </summary>
        private static List<int> _checkMessages = new List<int>();

        #endregion

        public static void Init()
        {
            AppEvents.AddListener(AppEventType.ServerMessages, ParseServerMessages);
            ParseServerMessages();
        }

        private static void ParseServerMessages()
        {
            foreach (var mess in AppData.MessageList)
            {
                var messObj = mess.Value as Dictionary<string, object>;
                if (messObj == null) continue;
                // Entries without an "id" key fall back to 0, which CheckLastMessage ignores.
                var lastId = 0;
                if (messObj.ContainsKey("id"))
                {
                    lastId = Utils.ToInt(messObj["id"]);
                }
                if (!_checkMessages.Contains(lastId))
                {
                    CheckLastMessage(lastId);
                    _checkMessages.Add(lastId);
                }
            }
            // Clearing after the loop stops the same entries from being read again on the next
            // event.
            AppData.MessageList = new Dictionary<string, object>();
        }

        public static void CheckLastMessage(int lastId)
        {
            // Zero means the message carried no id, so no request is made.
            if (lastId == 0)
            {
                return;
            }
            ServerRequest.CheckLastMessage(lastId);
        }
    }
}
