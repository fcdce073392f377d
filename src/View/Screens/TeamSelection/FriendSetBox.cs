/*
 * Represents one scrollable line of up to four friend cells. On construction it creates a
 * FriendItem for each filled cell, reusing that cell's checkbox from FriendPanel, and registers
 * the item with FriendPanel. It hides the checkboxes of the unused cells. It also reports which
 * cells in the line are checked.
 */
using System.Collections;
using App.Core.ScrollManager;
using UnityEngine;
namespace App.View.Screens.TeamSelection
{
    public class FriendSetBox : BaseScrollItem
    {
        private const int IN_LINE = 4;
        public GameObject _clip;
        public FriendItem[] _data;
        private int _items;
        public FriendSetBox(GameObject clip, int items, int start_id,int line)
            : base(clip)
            {
                _clip = clip;
                // A line with no friends keeps _data null, and the constructor creates no
                // FriendItem for it.
                if (items > 0)
                {
                    _items = items;
                    _data = new FriendItem[IN_LINE];
                    for (int i = 0; i < IN_LINE; i++)
                    {
                        if (i < _items)
                        {
                            var fgo = Core.GameObjectManager.GOManager.GetChildByName(_clip, "FriendItem" + i);
                            // For example, items = 2, start_id = 8 and line = 2 gives cells 0 and
                            // 1 friends 8 and 9, and the checkboxes at [2,2] and [2,3] are hidden.
                            _data[i] = new FriendItem(fgo, FriendPanel._friendsBox[line, i], start_id + i);
                            FriendPanel.AddFriend(_data[i]);
                        }
                        else
                        {
                            FriendPanel._friendsBox[line, i].SetActive(false);
                        }
                    }


                }
                else
                {
                    _data = null;
                }
            }

        public override void UpdateInfo(object data)
        {
            if (_data != null)
            {
                for (int i = 0; i < _items; i++)
                {
                    
                    // Each pass shows or hides the whole line clip according to whether slot i
                    // holds an item, so _isInit ends up reflecting the last filled slot.
                    _isInit = _data[i] != null;
                    {
                        Core.GameObjectManager.GOManager.SetActive(_clip, _isInit);
                    }
                }
            }
            if (!_isInit)
            {
                return;
            }
        }

        /// <summary>
        /// As an iterator, this runs only when enumerated. It yields FriendPanel.FriendList indices
        /// of the checked cells, boxed as objects because the IEnumerable is non-generic.
        /// </summary>
        public IEnumerable GetSelected()
        {
            for (int i = 0; i < _items; i++)
            {
                if (_data[i].IsCheked())
                {
                    yield return _data[i].ListId;
                }
            }
        }

        protected override void OnClick()
        {
        }

        public override void Destruct()
        {
            base.Destruct();
            _data = null;
        }
    }
}
