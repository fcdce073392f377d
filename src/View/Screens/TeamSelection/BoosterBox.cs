/*
 * Wraps one booster slot: it keeps the item data and slot number and registers a tap gesture on
 * the slot's clip. Tapping shows a hint whose title and description are chosen by the slot number,
 * with an Add button bound to the item data; Destruct unregisters and destroys the gesture.
 */
using System.Collections.Generic;
using UnityEngine;
using App.Core.GameObjectManager;
using App.Core.ButtonsManager;
using App.Controller.Items;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using App.Core;
using App.Core.Effects;
using Holoville.HOTween.Core;
using App.Core.DisplayManager;
using App.Data;
using App.Core.HintManager;
using App.Localization;
using App.Controller.Audio;
using App.Core.InputManager;


namespace App.View.Screens.TeamSelection {
    public class BoosterBox {
        private GameObject _clip;
        private GameObject _faceContainer;

        private ItemData _itemData;
        private TapGesture _tapGesture;
        private int _number;

        public BoosterBox(GameObject clip, ItemData data, int number) {

            _clip = clip;
            _itemData = data;
            // The slot number, not the item data, decides which hint text a tap shows.
            _number = number;

            _faceContainer = GOManager.GetChildByName(_clip, "ItemFace");
            UpdateItem(data);

            // Hint on tap.
            _tapGesture = new TapGesture();
            _tapGesture.OnFinish = OnTapListener;
            _tapGesture.Target = _clip;
            Gestures.Add(_tapGesture);
        }

        public void UpdateItem(ItemData data) {
        }

        #region Hints
        private void OnTapListener(GestureEvent evt) {

            // Slots 4 and 5 return here, so tapping them shows no hint.
            if (_number == 4 || _number == 5) {
                return;
            }

            HintData data = new HintData();

            // Numbers 1 to 3 select the text; any other number reaching this point leaves title
            // and info unset but still shows the hint.
            if (_number == 1) {
                data.Title = Lang.Transl("XP boost");
                data.Info = Lang.Transl("Doubles received XP and Gold");

            }else if (_number == 2) {
                data.Title = Lang.Transl("Damage boost");
                data.Info = Lang.Transl("Increases damage of the team by 30%");

            }else if (_number == 3) {
                data.Title = Lang.Transl("Armor boost");
                data.Info = Lang.Transl("Increases armor of the team by 30%");

            }else if (_number == 4) {
                data.Title = Lang.Transl("Loot boost");
                data.Info = Lang.Transl("Doubles a chance of falling out of objects");

            }else if (_number == 5) {
                data.Title = Lang.Transl("HP boost");
                data.Info = Lang.Transl("Doubles HP of the team");

            }

            // The Add button is bound to HintUse with _itemData as its data.
            data.AddButton(HintUse, _itemData, Lang.Transl("Add"), false);
            Hint.Show(_clip, data);
        }

        private void HintUse(object obj) {
            
        }

        #endregion

        public void Destruct() {
            // The gesture leaves the shared list before it is destroyed and nulled, so it receives
            // no further taps.
            Gestures.Remove(_tapGesture);

            if (_tapGesture != null) {
                _tapGesture.Destruct();
                _tapGesture = null;
            }

            _itemData = null;
            _faceContainer = null;
        }
    }
}
