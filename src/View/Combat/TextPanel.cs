/*
 * Shows a one-line prompt over a coloured background: green or red for a skill depending on
 * whether it is positive, green for the two hint texts and white for the wait message. Each public
 * Show method writes the text and colour first, then calls Show with its type. Hide clears the
 * type and deactivates the content only after a delay on the task executor.
 */
using App.Controller.Skills;
using App.Core.Effects;
using App.Core.GameObjectManager;
using App.Core.TaskManager;
using App.Localization;
using UnityEngine;

namespace App.View.Combat {
    public class TextPanel {
        public enum ShowType {
            CustomHint,
            Wait,
            ShowSkill,
            None
        }
        private GameObject _container;
        private GameObject _content;
        private bool _isShow;
        private ShowType _currenType = ShowType.None;

        private Alpha _alpha;
        private TKSprite _spriteBg;

        private TKText _titleText;
        private TaskExecutor _taskExecutor;

        Color _greenColor = new Color32(0, 255, 52, 255);
        Color _redColor = new Color32(255, 0, 0, 255);
        Color _whiteColor = new Color32(255, 255, 255, 255);

        public TextPanel(GameObject container) {
            _container = container;
            _content = GOManager.GetChildByName(_container, "Content");
            GOManager.SetActive(_content, false);
            _currenType = ShowType.None;

            _titleText = new TKText(GOManager.GetChildByName(_content, "TitleText"));
            _spriteBg = new TKSprite(GOManager.GetChildByName(_content, "Bg"));
            _taskExecutor = new TaskExecutor();
        }

        public void Show(ShowType type) {
            if (_currenType == type) {
                return;
            }

            // When the panel is already visible, only the text and colour written by the caller
            // change; the content stays active.
            if (_isShow) {
                return;
            }
            _isShow = true;
            GOManager.SetActive(_content, true);
        }

        public void Hide() {
            if (!_isShow) {
                return;
            }
            _isShow = false;
            // Hiding waits for 10 ticks of the executor before deactivating; a Show in between
            // keeps the panel visible.
            _taskExecutor.Pause(10);
            _taskExecutor.AddInstantTask(new TaskAction(() => {
                if (!_isShow) {
                    GOManager.SetActive(_content, false);
                }
            }));
            // The type is reset at once, before the delayed deactivation runs.
            _currenType = ShowType.None;
        }

        public void Destruct() {
            // Hide is called first, so the visible flag and type are reset before the parts are
            // released.
            Hide();
            _titleText.Destruct();
            _titleText = null;
            _container = null;
            _content = null;
            _spriteBg.Destruct();
            _spriteBg = null;
            _taskExecutor.Destruct();
            _taskExecutor = null;
        }

        public void ShowSkill(SkillData skill) {
            // Nothing happens for a null skill, and the panel keeps its current text.
            if (skill == null) {
                return;
            }

            Color c = skill.IsPossitive()?_greenColor:_redColor;
            UpdateInfo(skill.Title, c);
            Show(ShowType.ShowSkill);
        }

        public void ShowHint(int hintType) {
            
            string text =
                hintType == 0 ? Lang.Transl("Select a robot") : Lang.Transl("Select a skill,\ndrag it on enemy");
            UpdateInfo(text, _greenColor);
            Show(ShowType.CustomHint);
        }

        public void ShowWait() {
            UpdateInfo(Lang.Transl("Please, wait..."), _whiteColor);
            Show(ShowType.Wait);
        }

        /// <summary>
        /// The callers pass Color fields, which are converted to Color32 here.
        /// </summary>
        private void UpdateInfo(string text, Color32 color) {
            _titleText.SetText(text);
            _spriteBg.SetColor(color);
        }
    }
}
