/*
 * Manages in-game message popups: one content object per message type, a single shared container,
 * and a queue shown one message at a time. Init registers the content objects and queues loading
 * and per-message initialization on a task executor. Add queues incoming data and skips repeated
 * positive ids. CheckShow hands the head of the queue to the animator, and the animator's callback
 * CompleteShow removes it and shows the next. Nothing is shown until Load has created the
 * container.
 */
using System;
using System.Collections.Generic;
using App.Controller.Messages;
using App.Core.GameObjectManager;
using App.Core.TaskManager;
using AssetManager;
using UnityEngine;

namespace App.View.Messages
{
    public class AppMessages
    {
        public enum MessageType
        {
            None,
            TextMessage,
            ErrorMessage,
            ConfirmAction,
            ConfirmDonateAction,
            ConfirmBuyAction,
            NoMoney,
            BuyItem,
            ChangeQuality,
            ChangeLanguage,
            InviteFriends,
            Research,
            ResearchWithoutItems,
            ResearchInfo,
            ResearchAccelerate,
            AddStaff,
            SelectCombatItem,
            ResearchNeed,
            LoadContent
        }

        private bool _isInit;

        private bool _isShow;

        private GameObject _clip;

        private UnityEngine.Object _prefab;

        private TaskExecutor _taskExecutor = new TaskExecutor();

        /// <summary>
        /// Holds every positive message id ever queued, which Add uses to drop repeats.
        /// </summary>
        private List<int> _showedMessageIds = new List<int>();

        /// <summary>
        /// Queue of messages waiting to be shown. Index 0 is the one on screen or next to show, and
        /// it stays in the list until CompleteShow removes it.
        /// </summary>
        private List<MessageData> _turnMessages = new List<MessageData>();

        private Dictionary<MessageType, BaseMessage> _contentList = new Dictionary<MessageType, BaseMessage>();

        private string _pathPrefab = "Gui/Messages/Message";

        private MessageAnimator _messageAnimator;

        public AppMessages()
        {
        }

        public void Init(int zIndex = 0)
        {
            this.InitContentList();
            // Load is queued on the executor instead of being called directly, so IsInit stays
            // false until that task has run.
            this._taskExecutor.AddInstantTask(new TaskAction(new Action(this.Load)), false);
            this._taskExecutor.Pause(1);
            this._taskExecutor.Pause(1);

            // Each registered message gets its own pause and a queued Init call. The message
            // variable is declared inside the loop, so every delegate captures its own instance.
            Dictionary<MessageType, BaseMessage>.Enumerator enumerator = _contentList.GetEnumerator();
            while (enumerator.MoveNext())
            {
                KeyValuePair<MessageType, BaseMessage> current = enumerator.Current;
                BaseMessage message = current.Value;
                if (message != null)
                {
                    this._taskExecutor.Pause(1);
                    this._taskExecutor.AddInstantTask(new TaskAction(delegate {
                        message.Init(0);
                    }), false);
                }
            }

        }

        private void Load()
        {
            this._prefab = AssetLoader.LoadComponent("gui", "Messages/MessageContainer", null) as UnityEngine.GameObject;
            if (this._prefab != null)
            {
                this._clip = GOManager.Instantiate(this._prefab as UnityEngine.GameObject);
                GOManager.SetParent(Gui.MessagesContainer(), this._clip, true);
                GOManager.SetActive(this._clip, false);
            }
            // _isInit becomes true only when the container prefab loaded and was instantiated. The
            // animator is created either way and receives CompleteShow as its finish callback.
            if (this._clip != null)
            {
                this._isInit = true;
            }
            this._messageAnimator = new MessageAnimator(this._clip, new Action<MessageData>(this.CompleteShow));
        }

        private void InitContentList()
        {
            // Types without an entry here, such as None or ConfirmDonateAction, cannot be
            // displayed by CheckShow.
            this._contentList = new Dictionary<MessageType, BaseMessage>();
            this._contentList.Add(MessageType.TextMessage, new TextMessage());
            this._contentList.Add(MessageType.ErrorMessage, new ErrorMessage());
            this._contentList.Add(MessageType.ConfirmAction, new ConfirmAction());
            this._contentList.Add(MessageType.ConfirmBuyAction, new ConfirmBuyAction());
            this._contentList.Add(MessageType.NoMoney, new NoMoney());
            this._contentList.Add(MessageType.BuyItem, new BuyItem());
            this._contentList.Add(MessageType.ChangeQuality, new ChangeQuality());
            this._contentList.Add(MessageType.ChangeLanguage, new ChangeLanguage());
            this._contentList.Add(MessageType.InviteFriends, new InviteFriends());
            this._contentList.Add(MessageType.Research, new Research());
            this._contentList.Add(MessageType.ResearchWithoutItems, new ResearchWithoutItems());
            this._contentList.Add(MessageType.ResearchAccelerate, new ResearchAccelerate());
            this._contentList.Add(MessageType.ResearchInfo, new ResearchInfo());
            this._contentList.Add(MessageType.AddStaff, new AddStaff());
            this._contentList.Add(MessageType.SelectCombatItem, new SelectCombatItem());
            this._contentList.Add(MessageType.ResearchNeed, new ResearchNeed());
            this._contentList.Add(MessageType.LoadContent, new LoadContent());
        }

        public bool IsInit()
        {
            return this._isInit;
        }

        public void Destruct()
        {
            // The message contents, animator, executor and queue are released before the container
            // GameObject is destroyed.
            Dictionary<MessageType, BaseMessage>.Enumerator enumerator = _contentList.GetEnumerator();
            while (enumerator.MoveNext())
            {
                KeyValuePair<MessageType, BaseMessage> current = enumerator.Current;
                BaseMessage message = current.Value;
                message.Destruct();
            }
            this._contentList.Clear();

            this._contentList = null;
            this._messageAnimator.Destruct();
            this._messageAnimator = null;
            this._taskExecutor.Destruct();
            this._taskExecutor = null;
            this._turnMessages.Clear();
            this._turnMessages = null;
            GOManager.Destroy(this._clip);
            this._clip = null;
            this._prefab = null;
        }

        public void Add(MessageData data)
        {
            if (data == null)
            {
                return;
            }
            // Example: adding id 7 twice queues it once, id 0 is queued every time, and a negative
            // id is queued but not remembered. CheckShow runs even when nothing was added.
            bool isShowed = false;
            this._showedMessageIds.ForEach(delegate(int messId)
            {
                if (messId == data.Id)
                {
                    isShowed = true;
                }
            });
            if (data.Id == 0 || !isShowed)
            {
                if (data.Id > 0)
                {
                    this._showedMessageIds.Add(data.Id);
                }
                this._turnMessages.Add(data);
            }
            this.CheckShow();
        }

        private void CheckShow()
        {
            // Nothing is shown before Load succeeds, while another message is on screen, or when
            // the queue is empty.
            if (!this._isInit || this._isShow || this._turnMessages.Count == 0)
            {
                return;
            }
            MessageData messageData = this._turnMessages[0];
            // A message of an unregistered type is left at the head of the queue without being
            // shown.
            if (!this._contentList.ContainsKey(messageData.Type))
            {
                return;
            }
            this._messageAnimator.ShowMessage(messageData, this._contentList[messageData.Type], messageData.Type);
            this._isShow = true;
        }

        private void CompleteShow(MessageData data)
        {
            // The animator calls this when a shown message finishes. MessagesController is told
            // the id, the message leaves the queue, and the next one is tried.
            MessagesController.CheckLastMessage(data.Id);
            this._turnMessages.Remove(data);
            this._isShow = false;
            this.CheckShow();
        }
    }
}
