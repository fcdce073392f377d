/*
 * Drives the friend-selection grid through static state shared with FriendSetBox and FriendItem.
 * Init caches the line and cell objects and sizes the panel to the display. Show then loads the
 * in-game friend list, splits it into lines of four FriendSetBox items inside a vertical Scroller,
 * and loads the photos. SaveSelectedFriends copies the checked friends into SelectFriendList, and
 * Destruct drops the references and the scroller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App.Controller.Social;
using App.Core.ScrollManager;
using App.Core.ImageManager;
using UnityEngine;
namespace App.View.Screens.TeamSelection
{
    public class FriendPanel
    {
        /// <summary>
        /// This is the number of cells per line. It must match FriendSetBox's own IN_LINE, because
        /// that class indexes _friendsBox[line, i] for i up to that value.
        /// </summary>
        private const int IN_LINE = 4;
        /// <summary>
        /// This value is overwritten in Init from the display height before any array is sized with
        /// it.
        /// </summary>
        private static int LINE_COUNT = 8;
        private static GameObject _clip;
        private static Scroller _scroller;
        private static GameObject _scrollMask;
        public static List<FriendData> FriendList;
        public static List<FriendData> SelectFriendList;
        public static List<FriendItem> FriendItemList;
        private static GameObject _panelContainer;
        private static GameObject[] _linesContainer;
        private static GameObject[,] _friendContainer;
        /// <summary>
        /// This is public because FriendSetBox takes each cell's checkbox from it by [line,
        /// column].
        /// </summary>
        public static CheckBox[,] _friendsBox;

        public FriendPanel()
        {
        }

        public void Init(GameObject clip)
        {
            // With a null clip nothing is set up, and the static fields keep whatever they held
            // before.
            if (clip == null) return;
            _clip = clip;
            var background = Core.GameObjectManager.GOManager.GetChildByName(_clip, "Background").GetComponent<tk2dSlicedSprite>(); 
            // 146 px are taken off the display height. For example, a 746-px display gives 600, so
            // the background becomes 270x600 and LINE_COUNT becomes floor(600/60) = 10.
            var height = Core.DisplayManager.DisplayController.Height - 116 - 30;
            background.dimensions = new Vector2(270, height);
            LINE_COUNT = (int)Math.Floor(height / 60d);

            FriendList = new List<FriendData>();
            SelectFriendList = new List<FriendData>();
            FriendItemList = new List<FriendItem>();
            _linesContainer = new GameObject[LINE_COUNT];
            _friendContainer = new GameObject[LINE_COUNT, IN_LINE];
            _friendsBox = new CheckBox[LINE_COUNT, IN_LINE];
            _panelContainer = Core.GameObjectManager.GOManager.GetChildByName(_clip, "ItemCollection");
            for (int i = 0; i < LINE_COUNT; i++)
            {
                // Lines are named Line0, Line1 and so on. All of them start hidden, and InitScroll
                // shows only those that hold friends.
                _linesContainer[i] = Core.GameObjectManager.GOManager.GetChildByName(_panelContainer, "Line" + i);
                Core.GameObjectManager.GOManager.SetActive(_linesContainer[i], false);
                for (int j = 0; j < IN_LINE; j++)
                {
                    _friendContainer[i, j] = Core.GameObjectManager.GOManager.GetChildByName(_linesContainer[i],
                                                                                             "FriendItem" + j);
                    // Each cell's CheckBox is created once here and reused by whichever FriendItem
                    // later occupies that cell.
                    _friendsBox[i, j] = new CheckBox(_friendContainer[i, j], string.Empty, false);
                    _friendsBox[i, j].SetActive(false);
                }
            }

            _scrollMask = Core.GameObjectManager.GOManager.GetChildByName(_panelContainer, "ScrollMask");
        }

        public static void Show()
        {
            // Order matters here. InitScroll builds FriendItems that read FriendList by index, so
            // the list must be loaded first.
            LoadFriends();
            InitScroll();
            FriendPhoto();
        }

        public static void Destruct()
        {
            for (int i = 0; i < LINE_COUNT; i++)
            {
                _linesContainer[i] = null;
                for (int j = 0; j < IN_LINE; j++)
                {
                    _friendsBox[i, j] = null;
                }
            }
            FriendList = null;
            SelectFriendList = null;
            // The scroller is created only in InitScroll, so Destruct expects Show to have run.
            DestructScroll();
        }

        public static void LoadFriends()
        {
            FriendList = SocialController.GetUserInGame();
        }

        public static void AddFriend(FriendItem frIt)
        {
            FriendItemList.Add(frIt);
        }

        public static void FriendPhoto()
        {
            foreach (FriendItem friendItem in FriendItemList)
            {
                if (friendItem != null) friendItem.SetPhoto();
            }
        }

        public static void SaveSelectedFriends()
        {
            // The list is rebuilt from scratch on each call, so a friend who has been unchecked no
            // longer appears in it.
            SelectFriendList.Clear();
            foreach (FriendItem friendItem in FriendItemList)
            {
                if (friendItem.IsCheked())
                {
                    SelectFriendList.Add(friendItem.UserData);
                }
            }
            Debug.Log("In list:" + SelectFriendList.Count);
        }

        private static void InitScroll()
        {            
            _scrollMask = Core.GameObjectManager.GOManager.GetChildByName(_clip, "ScrollMask");
            var box = ((BoxCollider)_scrollMask.collider);
            var height = Core.DisplayManager.DisplayController.Height - 116 - 30;
            box.size = new Vector2(260, height);
            List<BaseScrollItem> boxList = new List<BaseScrollItem>();
            // count tracks the friends not yet placed, and k is the FriendList index of the next
            // line's first friend.
            int count = FriendList.Count;
            int k = 0;
            // This is the number of lines that hold friends. For example, 10 friends need
            // ceil(10/4) = 3 lines, so Line0 to Line2 are shown.
            int inRow = (int)Math.Ceiling(FriendList.Count / (double)IN_LINE);

            for (var i = 0; i < LINE_COUNT; i++)
            {
                _linesContainer[i].SetActive(i < inRow);
                // Friends are split into runs of at most four. With 10 friends the lines get 4, 4
                // and 2, then 0 for the rest, with start ids 0, 4 and 8. A FriendSetBox is made
                // for every line, including empty ones. Only LINE_COUNT * IN_LINE friends get a
                // cell.
                int linecount = count >= IN_LINE ? IN_LINE : count;
                var primitive = new FriendSetBox(_linesContainer[i], linecount, k, i);
                count -= linecount;
                k += linecount;
                boxList.Add(primitive);
            }

            _scroller = new Scroller(boxList, new List<object>());
            _scroller.Init(_scrollMask, Scroller.Type.Vertical);
            _scroller.SetItemsScrolled(null);
            _scroller.UpdateData(FriendList.Cast<object>().ToList());
            FriendPhoto();
        }

        private static void DestructScroll()
        {
            _scroller.Destruct();
            _scroller = null;
        }
        
    }
}
