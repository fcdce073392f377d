/*
 * Plays one short labelled 2D effect (block, crit, stun, crush or flame) inside a container that
 * is hidden while idle. The constructor loads the effects assembly and parents its main symbol to
 * the container, and the object counts as initialised only if that symbol exists. PlayEffect
 * queues three steps on the symbol: a jump to the effect's label, a wait for the "end" label and a
 * stop on "clean". It then queues on its own executor a wait until the symbol's tasks are done,
 * followed by hiding the container again.
 */
using App.Controller.Skills;
using App.Core.Effects;
using App.Core.GameObjectManager;
using App.Core.TaskManager;
using App.View.Animation;
using Holoville.HOTween;
using UnityEngine;

namespace App.View.Combat {
    public class ShowEffect {
        private GameObject _container;
        private bool _isAnimate;
        private bool _isInit;
        private Assembly2D asm;
        private Symbol2D _effects;
        private TaskExecutor _taskExecutor = new TaskExecutor();

        public ShowEffect(GameObject container) {
            _container = container;
            GOManager.SetActive(_container, false);
            asm = new Assembly2D("Gui/CombatPanel/Effects/info", "Gui/CombatPanel/Effects/scEffects");
            if (asm == null) {
                return;
            }
            _effects = asm.GetMainSymbol();
            if (_effects != null) {
                _effects.InitFrameCreator();
                _effects.SetParent(_container);
                _effects.SetPosition(0, 0);
                _effects.SetZIndex(0);
                _isInit = true;
            }
        }

        public void Block() {
            PlayEffect("block");
        }

        public void Crit() {
            PlayEffect("crit");
        }

        public void Stun() {
            PlayEffect("stun");
        }

        public void Crush() {
            PlayEffect("crush");
        }

        public void Flame() {
            PlayEffect("flame");
        }

        private void PlayEffect(string type) {
            // A call made while an effect is still playing is dropped, not queued, so two quick
            // hits show only the first effect.
            if (!_isInit || _isAnimate) {
                return;
            }
            _isAnimate = true;
            GOManager.SetActive(_container, true);
            _effects.AddTask(Symbol2DTaskTypes.GotoAndPlayLabel, type, null);

            _effects.AddTask(Symbol2DTaskTypes.WaitLabel, "end", null);

            _effects.AddTask(Symbol2DTaskTypes.GotoAndStopLabel, "clean", null);

            // WaitAnimate is polled until the symbol reports all its tasks done; the instant task
            // after it then clears the flag and hides the container.
            _taskExecutor.AddTask(new TaskFunction(WaitAnimate));
            _taskExecutor.AddInstantTask(new TaskAction(AnimationComplete));
        }

        private void AnimationComplete() {
            _isAnimate = false;
            GOManager.SetActive(_container, false);
        }

        private bool WaitAnimate() {
            return _effects.CheckAllTasks();
        }

        /// <summary>
        /// Returns true when no effect is playing.
        /// </summary>
        public bool IsAnimate() {
            return !_isAnimate;
        }

        /// <summary>
        /// Nothing is released when construction did not reach the initialised state.
        /// </summary>
        public void Destrust() {
            if (!_isInit) {
                return;
            }
            _container = null;
            asm.Destruct();
            asm = null;
            _effects.Destruct();
            _effects = null;
            _taskExecutor.Destruct();
            _taskExecutor = null;
        }
    }
}
