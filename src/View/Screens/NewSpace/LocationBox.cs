/*
 * Controls one star system on the map. It fills up to ten PointBox objects from the children named
 * Planet0 to Planet9 of its Planets object, then forwards selection, visibility, gesture listeners
 * and cleanup to them. SetPercent slides the planets group sideways as the map scrolls. With no
 * location data the object is deactivated and every other method does nothing, except Destruct,
 * which still clears its references.
 */
using App.Controller.Locations;
using App.Core;
using App.Core.DisplayManager;
using App.Core.GameObjectManager;
using App.Core.InputManager;
using App.Core.ScrollManager;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace App.View.Screens.NewSpace
{
    public class LocationBox
    {
        #region variables
        GameObject _content;
        GameObject _planetsBox;
        LocationData _data;
        bool _isInit;

        List<PointBox> _list;

        int _maxCountPlanet = 10;

        int _defaultDelta = 600;
        int _delta;

        Vector3 _startPositionPlanets = new Vector3();
        int _number;
        #endregion variables

        public LocationBox(GameObject content, LocationData data, int number, Action<PointData> onSelectPoint, GameObject simpleTextLeft, GameObject simpleTextRight)
        {
            _content = content;
            _data = data;
            _number = number;

            _isInit = _data != null;

            // _delta is the default 600 passed through DisplayController.Mult, and it bounds the
            // slide in SetPercent.
            _delta = DisplayController.Mult(_defaultDelta);

            GOManager.SetActive(_content, _isInit);

            if (_data == null)
                return;

            _planetsBox = GOManager.GetChildByName(_content, "Planets");
            _startPositionPlanets = _planetsBox.transform.localPosition;
            _isInit = true;

            _list = new List<PointBox>();

            var pointList = _data.PointsList;

            for (var i = 0; i < _maxCountPlanet; i++)
            {
                var childle = GOManager.GetChildByName(_planetsBox, "Planet" + i);

                PointData pointData = null;
                // Slots beyond the location's point count get null data. Missing Planet children
                // are skipped, so a PointBox keeps its slot index i even when the list is shorter.
                if(i < pointList.Count)
                {
                    pointData = pointList[i];
                }

                if (childle != null)
                {
                    _list.Add(new PointBox(childle, pointData, _data, i, _number, onSelectPoint, simpleTextLeft, simpleTextRight));
                }
            }

            foreach(var e in _list)
            {
                e.UpdateInfoMark();
            }
        }

        /// <summary>
        /// Ignores a null point, unlike CheckSelect, which passes null on to every box.
        /// </summary>
        public void SelectPoint(PointData data)
        {
            if(_list != null && data != null)
            {
                foreach (var e in _list)
                {
                    e.CheckSelect(data);
                }
            }
        }

        public void SetPercent(float percent)
        {
            if (!_isInit)
                return;

            // Percent 0 moves the group right by _delta, 50 leaves it at its start position, and
            // 100 moves it left by _delta.
            _planetsBox.transform.localPosition = _startPositionPlanets - new Vector3(-_delta + 2 * _delta * percent / 100f, 0, 0);
        }

        public void SetListeners(Action<GestureEvent> onStart, Action<GestureEvent> onFinish, Action<GestureEvent> onMove)
        {
            if (!_isInit)
                return;

            _list.ForEach(e => e.SetListeners(onStart, onFinish, onMove));
        }

        public void SetVisible(bool value)
        {
            if (!_isInit)
                return;

            _list.ForEach(e => e.SetVisible(value));
        }

        public void Destruct()
        {
            _content = null;
            _data = null;

            if (!_isInit)
                return;

            // Puts the planets group back at the start position recorded in the constructor before
            // the references are dropped.
            _planetsBox.transform.localPosition = _startPositionPlanets;
            _planetsBox = null;
            _isInit = false;

            _list.ForEach(e => e.Destruct());
            _list.Clear();
            _list = null;
        }

        public void UnselectAll()
        {
            if (!_isInit)
                return;

            _list.ForEach(e => e.SetSelect(false));
        }

        public void CheckSelect(PointData point)
        {
            if (!_isInit)
                return;

            _list.ForEach(e => e.CheckSelect(point));
        }
    }
}
