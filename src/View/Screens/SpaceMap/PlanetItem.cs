/*
 * Wraps a planet object with a Lock child and a Description child holding a Name label. UpdateData
 * decides from the point's missions whether the planet is locked. ShowPlanetInfo fades in the
 * description for an open planet or the lock for a locked one, fading the other out. Both parts
 * start fully transparent.
 */
using App.Controller.Locations;
using App.Core;
using App.Core.DisplayManager;
using App.Core.Effects;
using App.Core.GameObjectManager;
using System.Linq;
using UnityEngine;

namespace App.View.Screens.SpaceMap
{
    public class PlanetItem
    {
        #region variables
        private PointData _data;
        /// <summary>
        /// Public, and true until UpdateData finds an open mission. ShowPlanetInfo reads it to pick
        /// which part to show.
        /// </summary>
        public bool LockedPlanet = true;
        private GameObject _lockSprite;
        private GameObject _clip;
        private GameObject _description;
        private TKText _planetName;
        private Alpha _alphaDescription;
        private Alpha _alphaLock;
        #endregion variables

        public PlanetItem(GameObject obj)
        {
            _clip = obj;

            _lockSprite = GOManager.GetChildByName(_clip, "Lock");
            _description = GOManager.GetChildByName(_clip, "Description");
            _planetName = new TKText(
                GOManager.GetChildByName(_description, "Name")
                );

            _alphaDescription = new Alpha(_description);
            _alphaLock = new Alpha(_lockSprite);

            _alphaDescription.SetAlpha(0);
            _alphaLock.SetAlpha(0);
        }

        public void UpdateData(PointData data)
        {
            _data = data;

            var isOpen = false;
            if (_data != null && _data.MissionList != null)
            {
                if (_data.MissionList.Any(dat => dat.Open))
                {
                    isOpen = true;
                }
            }

            // The planet is locked when there is no point, a null or empty mission list, or no
            // mission with Open set. One open mission unlocks it.
            if (_data == null || _data.MissionList == null || _data.MissionList.Count == 0 || !isOpen)
            {
                LockedPlanet = true;
            }
            else
            {
                LockedPlanet = false;
                // The name is set only for an unlocked planet, so a locked one keeps whatever text
                // the label already had.
                _planetName.SetText(data.Title);
            }
        }

        public PointData GetData()
        {
            return _data;
        }

        public Vector3 GetPlanetPosition()
        {
            var vec3 = new Vector3();

            // Returns the world position, or the zero vector once Destruct has cleared the object.
            if (_clip != null)
            {
                vec3 = _clip.transform.position;
            }

            return vec3;
        }

        public void ShowPlanetInfo(bool show)
        {
            if (show)
            {
                if (!LockedPlanet)
                {
                    _alphaDescription.FadeIn();
                    _alphaLock.FadeOut();
                }
                else
                {
                    _alphaDescription.FadeOut();
                    _alphaLock.FadeIn();
                }
            }
            else
            {
                // Hiding fades out both parts regardless of the lock state.
                _alphaDescription.FadeOut();
                _alphaLock.FadeOut();
            }
        }

        public void Destruct()
        {
            _lockSprite = null;
            _clip = null;
            _description = null;
            _planetName.Destruct();
            _planetName = null;

            _alphaDescription.Destruct();
            _alphaDescription = null;

            _alphaLock.Destruct();
            _alphaLock = null;
        }
    }
}
