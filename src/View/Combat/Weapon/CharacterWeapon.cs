/*
 * Loads a weapon prefab from Resources into a character's container and plays its shot. The weapon
 * is rebuilt only when the resource path changes. The ShotGun component on the instance then
 * drives shooting, hit reporting and animation state, and callers poll HitEnemy and EndAnimation.
 * With no container, every call does nothing.
 */
using UnityEngine;
using App.Core.GameObjectManager;
using ParticlesSystem;

namespace App.View.Combat.Weapon
{
    public class CharacterWeapon : DisplayElement
    {
        private GameObject _container;
        private GameObject _weapoonPrefab;
        private GameObject _weapoon;

        private bool _isLoad;
        private bool _isInit;

        private string _pathInLibrary = string.Empty;

        private bool _isHitEnemy;

        private ShotGun _shotGun;

        private bool _isFlipped;

        /// <summary>
        /// Without a container, _isInit stays false, so UpdateView and DestructWeapon return at
        /// once.
        /// </summary>
        public CharacterWeapon(GameObject container, bool isFlipped)
        {
            this._container = container;
            this._isFlipped = isFlipped;

            if (this._container != null)
            {
                this._isInit = true;
            }
        }

        public void UpdateView(string pathInLibrary)
        {
            if (!this._isInit)
            {
                return;
            }

            // Passing the same path does nothing, while a new path tears down the old weapon
            // first. An empty path leaves no weapon, because Load returns early for it.
            if (pathInLibrary != this._pathInLibrary)
            {
                this._pathInLibrary = pathInLibrary;
                DestructWeapon();
                Load();
            }
        }

        void DestructWeapon()
        {
            if (!this._isInit)
            {
                return;
            }

            if (this._shotGun != null)
            {
                this._shotGun.Destruct();
                this._shotGun = null;
            }

            GOManager.Destroy(this._weapoon);
            this._weapoonPrefab = null;
            this._weapoon = null;
        }

        void Load()
        {
            if (_pathInLibrary == string.Empty)
            {
                return;
            }

            // The container's first child is read before the new ShotEffect holder is attached,
            // and it is passed to the ShotGun as its gun object.
            GameObject gunObject = GOManager.GetChildAt(this._container, 0);

            this._weapoonPrefab = Resources.Load(this._pathInLibrary, typeof(GameObject)) as GameObject;
            if (this._weapoonPrefab != null)
            {
                this._weapoon = GOManager.Instantiate(this._weapoonPrefab);
                var e = new GameObject("ShotEffect");

                // The hierarchy becomes container, then ShotEffect, then the weapon instance, with
                // local position, rotation and scale reset.
                GOManager.SetParent(this._container, e, true);
                GOManager.SetParent(e, this._weapoon, true);

                this._weapoon.transform.localPosition = new Vector3(0, 0, 0);
                this._weapoon.transform.localRotation = Quaternion.identity;
                this._weapoon.transform.localScale = new Vector3(1, 1, 1);
                e.transform.localScale = new Vector3(1, 1, 1);

                this._shotGun = this._weapoon.GetComponent<ShotGun>();

                this._shotGun.Init();

                if (this._isFlipped)
                {
                    this._shotGun.FlipWeapon();
                }
                

                this._shotGun.SetGunObject(gunObject);

                this._isLoad = true;
            }
        }

        public void Shot()
        {
            if (!this._isLoad)
            {
                return;
            }

            if (this._shotGun != null)
            {
                this._shotGun.Play(OnHitEnemy);
            }

            // The hit flag is cleared right after Play. OnHitEnemy sets it when the ShotGun
            // reports a hit.
            this._isHitEnemy = false;
        }

        private void OnHitEnemy()
        {
            this._isHitEnemy = true;
        }

        /// <summary>
        /// Returns true when no ShotGun is loaded, so callers polling it are not held up by a
        /// character without a weapon.
        /// </summary>
        public bool HitEnemy()
        {
            return this._shotGun == null || this._isHitEnemy;
        }

        /// <summary>
        /// True when no ShotGun is loaded; otherwise it reports the ShotGun's own animation state.
        /// </summary>
        public bool EndAnimation()
        {
            return this._shotGun == null || this._shotGun.EndAnimation();
        }

        public override void Destruct()
        {
            DestructWeapon();
            this._container = null;
        }

        public void AddListeners(System.Action<Color> action)
        {
            if (this._shotGun != null)
            {
                this._shotGun.AddListeners(action);
            }
        }

        public void AddEmmiter(Zennerel_emitter emmiter)
        {
            if (_shotGun != null)
            {
                _shotGun.AddEmmiter(emmiter);
            }
        }
    }
}
