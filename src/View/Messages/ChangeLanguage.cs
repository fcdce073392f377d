/*
 * Lets the player pick the interface language from two check boxes and applies the choice only on
 * Apply. SetContent builds the boxes with ids 1 and 2, seeds the selection from
 * AppSettings.LanguageId and redraws. Select records a click and redraws. ClickOk calls
 * AppSettings.ChangeLanguage only if some box was clicked, and closes the message either way.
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
    /// Изменение языка
    /// </summary>
    public class ChangeLanguage : BaseMessage
    {
        private List<CheckBox> _list;
        /// <summary>
        /// Set by any click, even on the language already selected, so Apply then re-applies the
        /// same id.
        /// </summary>
        private bool _isChange;
        private int _value;

        public ChangeLanguage()
            : base("Gui/Messages/MessageContent/ChangeLanguage", "ChangeLanguage")
        {
        }

        public override void PreInit()
        {
            SetBundlPrefab("messages", "ChangeLanguage");
        }

        protected override void SetContent()
        {
            base.SetContent();

            SetTitle(Lang.Transl("Language"));
            SetOkCancelButtons(Lang.Transl("Apply"), Lang.Transl("Cancel"), ClickOk, HideMessage);

            _list = new List<CheckBox>();
            // The third argument is the language id that Select receives and UpdateView compares
            // against.
            _list.Add(new CheckBox(GOManager.GetChildByName(_clip, "Check0"), "English", 1));
            _list.Add(new CheckBox(GOManager.GetChildByName(_clip, "Check1"), "Русский", 2));

            _list.ForEach(e => e.AddCheckEvent(Select));

            _isChange = false;
            _value = AppSettings.LanguageId;
            UpdateView();
        }

        private void ClickOk(object obj)
        {
            if (!_isChange)
            {
                HideMessage();
                return;
            }

            AppSettings.ChangeLanguage(_value);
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
            // Hands the current selection to every box.
            _list.ForEach(e => e.CheckValue(_value));
        }

        protected override void UnSetContent()
        {
            base.UnSetContent();

            _list.ForEach(e => e.Destruct());
            _list.Clear();
            _list = null;
        }

    }
}
