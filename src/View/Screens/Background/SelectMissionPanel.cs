using System;
using App.Controller.Combat;
using App.Controller.Locations;
using App.Core.ButtonsManager;
using App.Core.GameObjectManager;
using App.Localization;
using UnityEngine;

namespace App.View.Screens.Background
{
    /// <summary>
    /// The frame's panel from which a mission is started: it describes the chosen point's first
    /// mission (its boss mission if it has one), or the chosen mission, and Start goes to the
    /// team selection, or to the boss raid for a boss point.
    /// </summary>
    public class SelectMissionPanel
    {
        private GameObject _container;
        private TKText _titleText;
        private TKText _descriptionText;
        private TKText _infoText;
        private SimpleButton _startButton;
        private PointData _point;
        private MissionData _mission;
        private Action _onHide;

        public SelectMissionPanel(GameObject container)
        {
            _container = container;
            _titleText = new TKText(GOManager.GetChildByName(_container, "TitleText"));
            _descriptionText = new TKText(GOManager.GetChildByName(_container, "DescriptionText"));
            _infoText = new TKText(GOManager.GetChildByName(_container, "InfoText"));
            _startButton = Buttons.Add(GOManager.GetChildByName(_container, "StartButton"), OnStart);
            _startButton.SetLabel(Lang.Transl("Start"));
            GOManager.SetActive(_container, false);
        }

        public void Show(PointData point)
        {
            Show(point.GetFirstMission());
            _point = point;
        }

        public void Show(MissionData mission)
        {
            _point = null;
            _mission = mission;
            if (_mission == null)
            {
                Hide(false);
                return;
            }
            _titleText.SetText(_mission.Title);
            _descriptionText.SetText(_mission.Description);
            _infoText.SetText(Lang.Transl(_mission.GetDifficulty()) + "\n" + Lang.Transl("Energy") + ": " + _mission.Energy + "\n" + Lang.Transl("Gold") + ": " + _mission.Gold);
            GOManager.SetActive(_container, true);
        }

        /// <summary>
        /// callOnHide runs the action given by the screen in front (false when that screen is
        /// itself going away).
        /// </summary>
        public void Hide(bool callOnHide)
        {
            GOManager.SetActive(_container, false);
            _point = null;
            _mission = null;
            if (callOnHide && _onHide != null)
            {
                _onHide();
            }
        }

        public void SetOnHideAction(Action action)
        {
            _onHide = action;
        }

        private void OnStart(object data)
        {
            PointData point = _point;
            MissionData mission = _mission;
            Hide(true);
            if (point != null && mission.IsBossCombat)
            {
                CombatController.ConfirmStartBossCombat(point);
            }
            else
            {
                CombatController.SelectMission(mission);
            }
        }
    }
}
