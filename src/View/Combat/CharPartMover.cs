/*
 * Play starts an endless HOTween on the container's localPosition, from where it stands to Height
 * above, and Stop kills it and restores the saved position. SetContainer must come first, since
 * Play does nothing without a container.
 */
using App.Controller.Characters;
using Holoville.HOTween;
using UnityEngine;

namespace App.View.Combat
{
    /// <summary>
    /// The fighter's idle sway between animations: the symbol floats up and down until Stop puts
    /// it back where it was.
    /// </summary>
    public class CharPartMover
    {
        private const float Height = 4f;
        private const float Duration = 1f;

        private GameObject _container;
        private Vector3 _startPosition;
        private bool _isPlay;

        /// <summary>
        /// The character is not used.
        /// </summary>
        public CharPartMover(CharacterData character)
        {
        }

        public void SetContainer(GameObject container)
        {
            _container = container;
        }

        public void Play()
        {
            if (_container == null || _isPlay)
            {
                return;
            }
            _isPlay = true;
            _startPosition = _container.transform.localPosition;
            // Each loop takes Duration, so the container rises 4 units in 1 second and sinks back
            // in the next; a loop count of -1 runs until killed.
            HOTween.To(_container.transform, Duration, new TweenParms()
                .Prop("localPosition", _startPosition + new Vector3(0, Height, 0))
                .Ease(EaseType.EaseInOutSine)
                .Loops(-1, LoopType.Yoyo));
        }

        public void Stop()
        {
            if (!_isPlay)
            {
                return;
            }
            _isPlay = false;
            HOTween.Kill(_container.transform);
            _container.transform.localPosition = _startPosition;
        }

        public void Destruct()
        {
            // Stop touches the container's transform, so it only runs while one is set.
            if (_container != null)
            {
                Stop();
            }
            _container = null;
        }
    }
}
