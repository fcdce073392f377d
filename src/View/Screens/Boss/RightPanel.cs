/*
 * Screen panel holding the stations the player can strike in a boss fight. It loads a prefab named
 * after the point's face and creates a StationBox for each Item child. Listeners, selection,
 * strikes and emitter setup are passed on to every box. UpdateView binds the boxes to the point's
 * support missions, and the type set by SetItemType decides which effect AddStrike spawns.
 */
using System;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using App.Controller.Combat;
using App.Controller.Items;
using App.Controller.Locations;
using App.Controller.Shop;
using App.Controller.User;
using App.Core.Effects;
using App.Core.EventManager;
using App.Core.FrameManager;
using App.Core.GameObjectManager;
using App.Core.InputManager;
using App.Localization;
using App.View.Messages;
using UnityEngine;

namespace App.View.Screens.Boss
{
    /// <summary>
    /// Правая панель с точками
    /// </summary>
    public class RightPanel : ScreenPanel
    {
        private List<StationBox> _list = new List<StationBox>();
        private string _bossFace = string.Empty;
        private GameObject _loadedContent;

        private string _effectType = string.Empty;

        public RightPanel()
        {
        }

        public void Init(GameObject container,PointData point)
        {
            if (point != null)
            {
                // The face must be stored before Init(container) runs, because OnInit builds the
                // prefab path from it. With a null point the path ends at the BossCombat folder.
                _bossFace = point.Face;
            }
            Init(container);
        }
        protected override void OnInit()
        {
            // Loaded under the panel's clip and destroyed again in OnDestruct.
            _loadedContent = GOManager.LoadFromResources(GOManager.GetPrefabPath()+"Gui/BossCombat/"+_bossFace,_clip);
            GameObject container = GOManager.GetChildByName(_loadedContent,"Items");

            int count = GOManager.GetCountChilds(container);
            for (int i = 0; i < count; i++)
            {
                _list.Add(new StationBox(GOManager.GetChildByName(container, "Item" + i)));
            }
        }

        public void CreateEmmiter(GameObject emNormal, GameObject emMedium, GameObject emLarge)
        {
            if (_list.Count > 0)
            {
                foreach (StationBox box in _list)
                {
                    // Each box picks one of the three emitters by the size marker found in its own
                    // container.
                    box.SetSomeEmmiter(emNormal, emMedium, emLarge);
                }
            }

        }

        protected override void OnDestruct()
        {
            GOManager.DestroyAllGhilds(_loadedContent);
            _loadedContent = null;
            _list.ForEach(e=> e.Destruct());
            _list.Clear();
        }

        public void UpdateView(PointData point)
        {
            // When view updates are not allowed or there is no point, every box gets null and
            // hides.
            if (!CanUpdateView() || point == null)
            {
                _list.ForEach(e=> e.SetInfo(null));
                return;
            }

            // Missions are bound by position. Boxes beyond the mission count are hidden.
            List<MissionData> list = point.GetBossSupportMission();
            for (int i = 0; i < _list.Count; i++)
            {
                if (i < list.Count)
                {
                    _list[i].SetInfo(list[i]);
                }
                else
                {
                    _list[i].SetInfo(null);
                }
            }
        }

        public void SetListeners(Action<GestureEvent> onStart, Action<GestureEvent> onFinish, Action<GestureEvent> onMove,Action<MissionData> onSelect)
        {
            _list.ForEach(e=>e.SetListeners(onStart,onFinish,onMove,onSelect));
        }

        public void CheckSelect(MissionData mission)
        {
            _list.ForEach(e=> e.CheckSelect(mission));
        }

        public void AddStrike(MissionData mission)
        {
            // Every box is asked, but only the box bound to this mission spawns an effect, and
            // only if its emitter has a child named after _effectType.
            _list.ForEach(e => e.HitSelect(mission, _effectType));
        }

        internal void SetItemType(string type)
        {
            this._effectType = type;
        }

        public GameObject GetBossExplosion()
        {
            GameObject targetEmmiter = null;
            foreach (var stationBox in _list)
            {
                // Finds the emitter whose instance name is Large(Clone). If several boxes match,
                // the last one wins, and null is returned when none matches.
                if (stationBox.GetSomeEmmiter().name == "Large(Clone)")
                {
                    targetEmmiter = stationBox.GetSomeEmmiter();
                }
            }
            return targetEmmiter;
        }
    }
}
