/*
 * Represents one star system on the map: it collects its Planet_1..Planet_N children as
 * PlanetItems, exposes the positions SpacePanel uses for centring and tap tests, and derives its
 * locked state from its planets each time saved location data is pushed in through UpdateData. The
 * lock overlay is faded only on request through ShowLocked.
 */
using System.Collections.Generic;
using App.Core.ButtonsManager;
using UnityEngine;
using App.Core.GameObjectManager;
using App.Controller.Locations;
using App.Core.EventManager;
using App.Localization;
using App.Core.Effects;


namespace App.View.Screens.SpaceMap {
    public class SystemItem {

        public int Id;

        public List<PlanetItem> PlanetList = new List<PlanetItem>();

        private bool _locked;

        private LocationData _data;

        private GameObject _clip;
        private GameObject _locker;
        private GameObject _viewAnchor;

        private Alpha _alphaLock;

        private int _planetCountOffset;


        public SystemItem(GameObject obj, int id, int planetOffset) {
            _clip = obj;
            Id = id;

            _viewAnchor = GOManager.GetChildByName(_clip, "ViewAnchor");
            _locker = GOManager.GetChildByName(_clip, "Lock");

            GameObject planets = GOManager.GetChildByName(_clip, "PlanetContainer");
            for (int i = 1; i <= planets.transform.childCount; i++) {
                GameObject planetClip = GOManager.GetChildByName(planets, "Planet_" + i);
                PlanetItem planet = new PlanetItem(planetClip);
                PlanetList.Add(planet);
            }

            // The lock marker starts fully transparent until ShowLocked(true) is called on a
            // locked system.
            _alphaLock = new Alpha(_locker);
            _alphaLock.SetAlpha(0);
        }

    #region Public methods

    public bool GetLocked()
    {
      return _locked;
    }

    public Vector3 GetViewAnchorPos()
    {
      if (_viewAnchor != null)
      {
        return _viewAnchor.transform.position;
      }

      return Vector3.zero;
    }

    public Vector3 GetSystemPos()
    {
      // The lock marker's position doubles as the system's tap target in SpacePanel.PickSystem;
      // the origin is returned when that child is absent.
      if (_locker != null)
      {
        return _locker.transform.position;
      }

      return Vector3.zero;
    }

    public string GetSystemName()
    {
      string _title = string.Empty;
      if (_data != null)
      {
        _title = _data.Title;
      }

      return _title;
    }

    public void UpdateData(LocationData data) {
            _data = data;

            // Пробегаем по точкам из даты и сравниваем с нашим массивом
            int pointNum = 0;
            bool allLocked = true;

            // Planets are matched to PointsList by index: with 4 planets and 3 points the fourth
            // gets null, and null data gives every planet null. A system whose planets are all
            // locked, or that has none, counts as locked.
            foreach (PlanetItem _planet in PlanetList) {
                if (data != null && data.PointsList.Count > pointNum) {
                    _planet.UpdateData(data.PointsList[pointNum]);
                }
                else {
                    _planet.UpdateData(null);
                }
                pointNum++;

                if (!_planet.LockedPlanet) {
                    allLocked = false;
                }
            }

      // Система закрыта, пока не открыта ни одна планета
      _locked = allLocked;

    }

    public void ShowLocked(bool show) {
      // Если показываем карту и система закрыта
      if (show)
      {
        // A lock is faded in only for locked systems, while hiding always fades out regardless of
        // state.
        if (_locked)
        {
          _alphaLock.FadeIn(1, 30);
        }
      }
      else
      {
        _alphaLock.FadeOut(0, 30);
      }
    }

    #endregion

    public void Destruct() {
      foreach (PlanetItem _planet in PlanetList) {
        _planet.Destruct();
      }

      PlanetList.Clear();

      _alphaLock.Destruct();
      _alphaLock = null;

      _clip = null;
      _locker = null;
      _viewAnchor = null;
    }
  }
}
