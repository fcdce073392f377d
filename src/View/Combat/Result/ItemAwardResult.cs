/*
 * A single item-reward slot on the combat result screen. The constructor finds the Pict, Bg,
 * Border and CountText children and registers a tap gesture on the container. SetData hides the
 * slot for null, or shows the item's face at 0.5 with its count. A tap shows the item's hint, and
 * Destruct unregisters the gesture and destroys the face.
 */
using System;
using App.Controller.Items;
using App.Core;
using App.Core.HintManager;
using App.Core.InputManager;
using App.Data;
using UnityEngine;

namespace App.View.Combat.Result
{
    public class ItemAwardResult
    {
        private GameObject _container;
        private GameObject _imgClip;
        private GameObject _bgClip;
        private ItemData _data;
        private Action<int> _action;
        private TKSprite _borderSprite;
        private int _num;
        private bool _isSelect;
        private TapGesture _tapGesture;
        private TKText _countText;

        /// <summary>
        /// num is the slot index given by CombatResult, from 0 to 2.
        /// </summary>
        public ItemAwardResult(GameObject container, int num)
        {
            _container = container;
            _num = num;
            _imgClip = App.Core.GameObjectManager.GOManager.GetChildByName(_container, "Pict");
            _bgClip = App.Core.GameObjectManager.GOManager.GetChildByName(_container, "Bg");
            _borderSprite = new TKSprite(App.Core.GameObjectManager.GOManager.GetChildByName(_container, "Border"));
            _countText = new TKText(App.Core.GameObjectManager.GOManager.GetChildByName(_container, "CountText"));
            // Placeholder text shown until SetData supplies a count.
            _countText.SetText("???");
            _tapGesture = new TapGesture();
            _tapGesture.Target = _container;
            _tapGesture.OnFinish = OnClick;
            Gestures.Add(_tapGesture);
        }

        /// <summary>
        /// Shows the background again and sets the border back to opaque white, undoing the
        /// background hiding done in SetData.
        /// </summary>
        public void UpdateView()
        {
            App.Core.GameObjectManager.GOManager.SetActive(_bgClip, true);
            _borderSprite.SetColor(new Color(1, 1, 1, 1));
        }

        /// <summary>
        /// Hides the container first, so null data leaves the slot hidden. The previous face is
        /// destroyed before the new one is attached, so the slot holds only one face.
        /// </summary>
        public void SetData(ItemData data)
        {
            _data = data;
            App.Core.GameObjectManager.GOManager.SetActive(_container, false);
            if (_data == null)
            {
                return;
            }
            App.Core.GameObjectManager.GOManager.SetActive(_container, true);
            _isSelect = true;
            App.Core.GameObjectManager.GOManager.DestroyAllGhilds(_imgClip);
            var face = ItemController.GetFace(_data, 0.5f);
            App.Core.GameObjectManager.GOManager.SetParent(_imgClip, face, true);
            App.Core.GameObjectManager.GOManager.SetActive(_bgClip, false);
            _countText.SetText(_data.Count.Value.ToString());
        }

        /// <summary>
        /// Taps on an empty slot are ignored.
        /// </summary>
        private void OnClick(object obj)
        {
            if (_data == null)
            {
                return;
            }
            Hint.Show(_container, _data.GetHintInfo(false));
        }

        /// <summary>
        /// Removes the gesture from Gestures before destroying it. The border is reset to opaque
        /// white before the sprite is destructed.
        /// </summary>
        public void Destruct()
        {
            _container = null;
            _data = null;
            _action = null;
            if (_tapGesture != null)
            {
                Gestures.Remove(_tapGesture);
                _tapGesture.Destruct();
                _tapGesture = null;
            }
            App.Core.GameObjectManager.GOManager.DestroyAllGhilds(_imgClip);
            _imgClip = null;
            _bgClip = null;
            _countText.Destruct();
            _countText = null;
            _borderSprite.SetColor(new Color(1, 1, 1, 1));
            _borderSprite.Destruct();
            _borderSprite = null;
        }
    }
}
