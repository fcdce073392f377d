/*
 * Lets the player choose a graphics quality level from three check boxes. The boxes carry ids 0, 1
 * and 2, with labels translated from AppSettings.GetQuality, and the selection starts from
 * AppSettings.QualityId. Select stores a click and redraws all boxes, and ClickOk calls
 * AppSettings.ChangeQuality only when a box was clicked before closing.
 */
using System.Collections.Generic;
using UnityEngine;
using App.Core;
using App.Localization;
using App.Core.GameObjectManager;
using App.Data.Settings;

namespace App.View.Messages
{
    /// <summary>
    /// Изменение качества графики
    /// </summary>
    public class ChangeQuality : BaseMessage
    {
        private List<CheckBox> _list;
        /// <summary>
        /// Becomes true on any click, so re-selecting the current level still triggers
        /// ChangeQuality on Apply.
        /// </summary>
        private bool _isChange;
        private int _value;

        public ChangeQuality()
            : base("Gui/Messages/MessageContent/ChangeQuality", "ChangeQuality")
        {
        }

        public override void PreInit()
        {
            SetBundlPrefab("messages", "ChangeQuality");
        }

        protected override void SetContent()
        {
            base.SetContent();

            SetTitle(Lang.Transl("Quality"));
            SetOkCancelButtons(Lang.Transl("Apply"), Lang.Transl("Cancel"), ClickOk, HideMessage);

            _list = new List<CheckBox>();
            // The same index is used both to fetch the label and as the box value, which keeps
            // each label matched with the quality it applies.
            _list.Add(new CheckBox(GOManager.GetChildByName(_clip, "LowCheck"), Lang.Transl(AppSettings.GetQuality(0)), 0));
            _list.Add(new CheckBox(GOManager.GetChildByName(_clip, "MediumCheck"), Lang.Transl(AppSettings.GetQuality(1)), 1));
            _list.Add(new CheckBox(GOManager.GetChildByName(_clip, "HightCheck"), Lang.Transl(AppSettings.GetQuality(2)), 2));

            _list.ForEach(e => e.AddCheckEvent(Select));

            _isChange = false;
            _value = AppSettings.QualityId;
            UpdateView();
        }

        private void ClickOk(object obj)
        {
            if (!_isChange)
            {
                HideMessage();
                return;
            }

            AppSettings.ChangeQuality(_value);
            HideMessage();
        }

        private void Select(int value)
        {
            _isChange = true;
            _value = value;
            UpdateView();
        }

        private void UpdateView()
        {
            _list.ForEach(e => e.CheckValue(_value));
        }

        protected override void UnSetContent()
        {
            base.UnSetContent();

            // Each box is destructed before the list is dropped, and the list is rebuilt on the
            // next SetContent.
            _list.ForEach(e => e.Destruct());
            _list.Clear();
            _list = null;
        }
    }
}
