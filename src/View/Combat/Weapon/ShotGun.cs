/*
 * The owner calls Init and then hands over the gun object, emitter and light listener, each
 * optional. Play starts one Shot coroutine, and EndAnimation reports _isPlay, which Shot clears at
 * its very end. The light listener gets LightColor as the shot starts and white right after the
 * hit.
 */
using System;
using System.Collections;
using Holoville.HOTween;
using UnityEngine;

namespace App.View.Combat.Weapon
{
    /// <summary>
    /// The component of a weapon prefab that fires it: a shot lights the arena in the weapon's
    /// colour, kicks the gun back, sets off the floor emitter and reports the hit halfway
    /// through; EndAnimation is true once the shot is over.
    /// </summary>
    public class ShotGun : MonoBehaviour
    {
        /// <summary>
        /// Public, so each weapon prefab can set its own colour in the inspector.
        /// </summary>
        public Color LightColor = Color.white;

        private const float HitTime = 0.25f;
        private const float EndTime = 0.25f;
        /// <summary>
        /// The kick distance, added to the gun object's localPosition along x.
        /// </summary>
        private const float Recoil = 6f;

        private GameObject _gunObject;
        private Zennerel_emitter _emmiter;
        private Action<Color> _lightListener;
        private bool _isPlay;

        public void Init()
        {
            _isPlay = false;
        }

        public void SetGunObject(GameObject gunObject)
        {
            _gunObject = gunObject;
        }

        public void AddEmmiter(Zennerel_emitter emmiter)
        {
            _emmiter = emmiter;
        }

        public void AddListeners(Action<Color> lightListener)
        {
            _lightListener = lightListener;
        }

        public void FlipWeapon()
        {
            Vector3 scale = transform.localScale;
            transform.localScale = new Vector3(-scale.x, scale.y, scale.z);
        }

        public void Play(Action onHit)
        {
            _isPlay = true;
            StartCoroutine(Shot(onHit));
        }

        private IEnumerator Shot(Action onHit)
        {
            if (_lightListener != null)
            {
                _lightListener(LightColor);
            }
            if (_gunObject != null)
            {
                // A relative tween 6 units back over 0.125 s, played twice as a yoyo, goes out and
                // returns in 0.25 s. It ends where it started just as the hit lands.
                HOTween.To(_gunObject.transform, HitTime / 2, new TweenParms()
                    .Prop("localPosition", new Vector3(-Recoil, 0, 0), true)
                    .Loops(2, LoopType.Yoyo));
            }
            yield return new WaitForSeconds(HitTime);
            if (_emmiter != null)
            {
                _emmiter.PlayEmitter();
            }
            // onHit is called without a null check, so Play needs a callback.
            onHit();
            if (_lightListener != null)
            {
                _lightListener(Color.white);
            }
            yield return new WaitForSeconds(EndTime);
            // A whole shot takes HitTime plus EndTime, 0.5 s, from Play until EndAnimation turns
            // true.
            _isPlay = false;
        }

        public bool EndAnimation()
        {
            return !_isPlay;
        }

        public void Destruct()
        {
            _isPlay = false;
            _gunObject = null;
            _emmiter = null;
            _lightListener = null;
        }
    }
}
