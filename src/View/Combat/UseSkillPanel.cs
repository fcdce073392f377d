/*
 * Flashes the name of a skill being used, on a background tinted green for positive skills and red
 * otherwise. Show activates the content and queues on its executor a fade-in, a 60-tick pause and
 * a fade-out. The Alpha helper's fade-out handler then hides the content and clears _isShow, which
 * allows the next Show.
 */
using App.Controller.Skills;
using App.Core.Effects;
using App.Core.GameObjectManager;
using App.Core.TaskManager;
using Holoville.HOTween;
using UnityEngine;

namespace App.View.Combat {
    public class UseSkillPanel {
        private GameObject _container;
        private GameObject _content;
        private CombatPanel _panel;
        private bool _isShow;
        private Alpha _alpha;
        private TaskExecutor _taskExecutor;
        private TKText _text;
        private TKSprite _sprite;

        public UseSkillPanel(GameObject container, CombatPanel panel) {
            _container = container;
            _panel = panel;
            _content = GOManager.GetChildByName(_container, "Content");
            GOManager.SetActive(_content, false);
            _isShow = false;
            _taskExecutor = new TaskExecutor();
            _alpha = new Alpha(_container);
            // Outside the constructor, this handler is the only place the flag goes back to false.
            _alpha.OnFadeOut = () => {
                GOManager.SetActive(_content, false);
                _isShow = false;
            };

            _text = new TKText(GOManager.GetChildByName(_content, "TextMesh"));
            _sprite = new TKSprite(GOManager.GetChildByName(_content, "Bg"));
        }

        private void SetStartPosition() {

        }

        public void Show(App.Controller.Skills.SkillData skill) {
            // Calls made while a flash is running are dropped until the fade-out handler resets
            // the flag.
            if (_isShow) {
                return;
            }
            _isShow = true;
            GOManager.SetActive(_content, true);
            _taskExecutor.AddInstantTask(new TaskAction(FadeIn));
            _taskExecutor.Pause(60);
            _taskExecutor.AddInstantTask(new TaskAction(FadeOut));

            // A null skill still plays the flash, with whatever text and colour were set last.
            if (skill != null) {
                _text.SetText(skill.Title);
                if (skill.IsPossitive()) {
                    _sprite.SetColor(new Color32(0, 255, 52, 255));
                } else {
                    _sprite.SetColor(new Color32(255, 0, 0, 255));
                }
            }
        }

        private void FadeIn() {
            _alpha.FadeIn(1, 10);
        }

        private void FadeOut() {
            _alpha.FadeOut(0, 10);
        }

        public void Destruct() {
            _alpha.Destruct();
            _alpha = null;
            _container = null;
            _panel = null;
            _taskExecutor.Destruct();
            _taskExecutor = null;
            _text.Destruct();
            _text = null;
            _sprite.Destruct();
            _sprite = null;
        }
    }
}
