/*
 * Drives the scrollable star-system map. OnInit builds one SystemItem per "System_N" child,
 * measures pan limits from the background and derives the zoomed-out scale; each OnShow then
 * resets to full scale, registers swipe and pinch gestures and centres the current system.
 * Single-finger drags pan the container inside the borders, and on release a long enough swipe
 * snaps to the nearest system in the swipe direction while a short one snaps back. Taps open a
 * planet's missions at full scale or pick a system when zoomed out, and pinches or the zoom button
 * toggle between the two views. _tweenProcess and _searchSystem are shared guards: while a pan
 * tween runs or a drag is in progress, buttons, zoom and taps are refused.
 */
using App.Controller.Audio;
using App.Controller.Locations;
using App.Core;
using App.Core.ButtonsManager;
using App.Core.DisplayManager;
using App.Core.Effects;
using App.Core.EventManager;
using App.Core.GameObjectManager;
using App.Core.InputManager;
using App.Data;
using App.Localization;
using Assets.Scripts.Utils;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System.Collections.Generic;
using UnityEngine;


namespace App.View.Screens.SpaceMap
{
  public class SpacePanel : ScreenPanel
  {

    /// <summary>
    /// Systems in Id order: index i holds the system with Id i+1, which is why _currAnchor - 1 is
    /// used as the index throughout.
    /// </summary>
    private List<SystemItem> _systemsList = new List<SystemItem>();

    private Vector2 _touchStart;
    private Vector2 _touchEnd;

	private GameObject _centerSpace;
    private GameObject _spaceContainer;

    public SpaceButtons ButtonsScript;

    /// <summary>
    /// 1-based Id of the system the full-size map is centred on, and the one restored when zooming
    /// back in.
    /// </summary>
    private int _currAnchor = 1;
    /// <summary>
    /// Last-open system Id seen at the previous init or show, so OnShow can tell whether a new
    /// system has been unlocked since.
    /// </summary>
    private int _currAnchorCache = 1;
		
		/// <summary>
		/// Pan limits for the container's position, filled once in OnInit from the background
		/// bounds and applied after every drag step.
		/// </summary>
		SpacePanel.SpaceBorder borders = new SpacePanel.SpaceBorder();
    private SwipeGesture _gesture;
    private PinchGesture _gesturePinch;
    private Vector2 _startTouch;

    public bool ZoomOut = true;
    private int _systemCount;

    /// <summary>
    /// _zoom is true while the zoomed-out overview is shown; _tweenProcess is true from the start
    /// of a pan tween until EndTweenProcess runs on its completion.
    /// </summary>
    private bool _zoom, _tweenProcess;
    private Tweener _panTween;
    public bool _mouseCheck;
    public bool _busyPos;
    public bool _busyZoom;

    bool _multitouchZoom = false;
    private bool _readMultiTouch = true;
    private float _MultiTouchStartDist = 1;
    private float _MultiTouchResult = 1;

    // Масштаб открытой карты
    private float _scaleFactor;

    /// <summary>
    /// Set once a single-finger drag moves the map and cleared at the next gesture start; while
    /// set, OnFinishGesture treats the release as a swipe rather than a tap.
    /// </summary>
    private bool _searchSystem = false;

    protected override void OnInit()
    {
      _spaceContainer = GOManager.GetChildByName(_clip, "SpaceContainer");
      _centerSpace = GOManager.GetChildByName(_spaceContainer, "Center");

      // Button callbacks route to the same navigation and zoom methods the gestures use, so both
      // paths share the _tweenProcess and _searchSystem guards.
      ButtonsScript = new SpaceButtons(GOManager.GetChildByName(_clip, "ControllButtons"));
      ButtonsScript.NextSystemAction = MoveToNextSystem;
      ButtonsScript.PrevSystemAction = MoveToPrevSystem;
      ButtonsScript.ZoomSpaceAction = ZoomFunc;

      GameObject _back = GOManager.GetChildByName(_spaceContainer, "Background");
			
      Vector2 _maxPoint = (Vector2)GOManager.GetMaxPositionPoint(_back, true);
      Vector2 _minPoint = (Vector2)GOManager.GetMinPositionPoint(_back, true);

			// Background extremes become container position limits; e.g. a background whose min x
			// is -300 lets the container move right only until its x reaches 300.
			borders.Left = (Mathf.Abs(_minPoint.x));
			borders.Right = -(_maxPoint.x - DisplayController.Width) + DisplayController.MinX;
			borders.Up = -(_maxPoint.y - DisplayController.Height) + DisplayController.MinY;
			borders.Down = -_minPoint.y + DisplayController.MinY;

      // Расчитываем положение отступа кнопок между масштабированными и обычными картами
      float screenW = DisplayController.Width;
      // With a 2048-pixel-wide screen this gives 2048 / 1024 * 0.21 = 0.42, the localScale the
      // zoom-out tween ends at.
      _scaleFactor = (screenW / 1024) * 0.21f;

      // Running total of planets in earlier systems; systems with 3 and 4 planets get offsets 0
      // and 3, and the next one gets 7.
      int planetOffset = 0;

      GameObject allSystem = GOManager.GetChildByName(_spaceContainer, "SystemsContainer");
      // Children are looked up by the names System_1..System_N, N being the child count, so Ids
      // follow the names rather than the hierarchy order.
      for (int i = 1; i <= allSystem.transform.childCount; i++)
      {
        GameObject systemClip = GOManager.GetChildByName(allSystem, "System_" + i);
        SystemItem system = new SystemItem(systemClip, i, planetOffset);
        planetOffset += system.PlanetList.Count;
        _systemsList.Add(system);
      }

      _systemCount = _systemsList.Count;


      // Saved location data must be applied before GetLastOpenPoint, since each system's lock
      // state comes from UpdateData.
      UpdateSystemsData();
      ShowSystemLocks(false);
      _currAnchor = GetLastOpenPoint();
      _currAnchorCache = _currAnchor;
    }

    protected override void OnShow()
    {
      // Every show starts at full scale in the system view, discarding any zoom state from a
      // previous visit.
      _zoom = false;
      _spaceContainer.transform.localScale =  new Vector3(1f, 1f, 1);
      ButtonsScript.ShowSwitchButtons(true);

      // Gestures are created on each show and destroyed in OnHide, so their callbacks are only
      // registered while the panel is visible.
      _gesture = new SwipeGesture();
      _gesture.OnStart = OnStartGesture;
      _gesture.OnMove = OnMoveGesture;
      _gesture.OnFinish = OnFinishGesture;
      _gesture.OnCancel = OnFinishGesture;
      Gestures.Add(_gesture);

      _gesturePinch = new PinchGesture();
      _gesturePinch.OnFinish = OnFinishPinchGesture;
      _gesturePinch.OnCancel = OnFinishPinchGesture;
      Gestures.Add(_gesturePinch);

      UpdateSystemsData();
      ShowSystemLocks(false);

      // Jump to the newest unlocked system only when it changed since the last visit; otherwise
      // keep the system the player was last viewing.
      if (_currAnchorCache != GetLastOpenPoint())
      {
        _currAnchorCache = GetLastOpenPoint();
        _currAnchor = _currAnchorCache;
      }

      Vector3 anchorPos = Vector3.zero;

      int toPoint = _currAnchor;
      if (toPoint != 0)
      {
        foreach (SystemItem system in _systemsList)
        {
          if (toPoint == system.Id)
          {
            // The anchor is read with the container at scale 1 so the offset matches the full-size
            // map; the previous scale is put back afterwards.
            Vector3 prevScale = _spaceContainer.transform.localScale;
            _spaceContainer.transform.localScale = new Vector3(1.0f, 1.0f, 1);
            anchorPos = system.GetViewAnchorPos();
            _spaceContainer.transform.localScale = prevScale;
            _currAnchor = toPoint;
            break;
          }
        }

      }
      else {
        anchorPos = new Vector3(_centerSpace.transform.position.x, _centerSpace.transform.position.y, 0);
      }

      ButtonsScript.ActiveNextButton(_currAnchor < _systemCount);
      ButtonsScript.ActivePrevButton(_currAnchor > 1);
      ButtonsScript.SetSystemTitle(_systemsList[_currAnchor - 1].Id.ToString() + "/" + _systemsList.Count + "  " + _systemsList[_currAnchor - 1].GetSystemName());

      // Translate is relative, so shifting by screen centre minus the anchor's world position puts
      // the anchor in the middle of the screen; e.g. an anchor at (900, 300) on a 1024x768 screen
      // moves the container by (-388, 84).
      _spaceContainer.transform.Translate(-anchorPos.x + Screen.width / 2, -anchorPos.y + Screen.height / 2, 0);
    }

    protected override void OnHide()
    {
      // Each gesture is destroyed, removed from the shared Gestures list and nulled, undoing the
      // registration made in OnShow.
      if (_gesture != null)
      {
        _gesture.Destruct();
      }

      if (_gesturePinch != null)
      {
        _gesturePinch.Destruct();
      }

      Gestures.Remove(_gesture);
      Gestures.Remove(_gesturePinch);
      _gesturePinch = null;

      _gesture = null;
    }

    /// <summary>
    /// Обрабатывает нажатие на систему в масштабированной карте
    /// </summary>
    /// <param name="evt"></param>
    private void PickSystem(GestureEvent evt)
    {
      // A zero position is treated as missing and replaced by the touch recorded in
      // OnStartGesture.
      Vector2 touchPos = (Vector2)evt.Position;
      if (touchPos == Vector2.zero)
      {
        touchPos = _startTouch;
      }

      // The nearest system whose lock marker lies within 75 pixels of the touch wins; 10000 only
      // seeds the comparison.
      float curDist = 10000;
      SystemItem toSystem = null;

      // Идем искать куда нажали
      foreach (SystemItem system in _systemsList)
      {
        float dist = Vector2.Distance((Vector2)(system.GetSystemPos()), touchPos);
        if (dist < curDist && dist < 75)
        {
          curDist = dist;
          toSystem = system;
        }
      }

      // Что то всетки нашли
      if (toSystem != null)
      {
        // Choosing a system both sets it as the anchor and toggles the zoom, which from the
        // overview returns to full scale centred on it.
        _currAnchor = toSystem.Id;
        ZoomFunc();
      }
    }

    /// <summary>
    /// Обрабатывает нажатие на план. точку в немасштабированной карте
    /// </summary>
    /// <param name="evt"></param>
    private void PickPlanet(GestureEvent evt)
    {
      Vector2 touchPos = (Vector2)evt.Position;
      if (touchPos == Vector2.zero)
      {
        touchPos = _startTouch;

      }

      float curDist = 10000;
      PlanetItem planet = null;

        // Ищем куда нажали
        if (_systemsList != null && _systemsList.Count >= _currAnchor && _systemsList[_currAnchor -1] != null)
        {
          foreach (PlanetItem _planet in _systemsList[_currAnchor - 1].PlanetList)
          {
            float dist = Vector2.Distance((Vector2)(_planet.GetPlanetPosition()), touchPos);
            if (dist < curDist && dist < 50)
            {
              curDist = dist;
              planet = _planet;
            }
          }
        }

      // Что то всетки нашли
      if (planet != null)
      {
        // An unlocked planet with data opens the Missions screen with that point's data; tapping a
        // locked planet only plays the deny sound.
        if (!planet.LockedPlanet)
        {
          PointData pointData = planet.GetData();
          if (pointData != null)
          {
            Gui.ShowScreen(Gui.ScreenType.Missions, pointData, true);
          }
        }
        else {
          AudioController.Instance.PlayAudio(AudioController.S_SPACE_DENY, AudioController.ChannelTypeE.Effects, false, false);
        }
      }
    }

    #region Pinch Gesture

    public void OnFinishPinchGesture(GestureEvent evt)
    {
      if (_tweenProcess || _searchSystem)
      {
        return;
      }

      // A pinch switches views only when clearly past a threshold: in the overview the scale must
      // exceed 1.3 to zoom back in, and at full scale it must drop below 0.7 to zoom out; e.g. 0.8
      // at full scale does nothing.
      if (_zoom)
      {
        if (evt.Scale > 1.3f)
        {
          ZoomFunc();
        }
      }
      else {
        if (evt.Scale < 0.7f)
        {
          ZoomFunc();
        }
      }
    }

    public void OnMovePinchGesture(GestureEvent evt)
    {
    }

    public void OnStartGesture(GestureEvent evt)
    {
      // Only single-finger starts record the drag origin and clear the drag flag, so a second
      // finger landing during a pinch does not reset them.
      if (Input.touchCount < 2)
      {
        _startTouch = (Vector2)evt.Position;
        _searchSystem = false;
      }
    }

    public void OnMoveGesture(GestureEvent evt)
    {
      // Dragging only pans the full-size map; in the overview and during multi-touch the container
      // stays put.
      if (!_zoom)
      {
        if (Input.touchCount < 2)
        {
          _searchSystem = true;
          _spaceContainer.transform.Translate(evt.Offset.x,evt.Offset.y,0);
          
					// After each step the position is clamped on both axes: y may not exceed
					// borders.Down nor go below borders.Up, and x may not exceed borders.Left nor
					// go below borders.Right.
					if(_spaceContainer.transform.position.y > borders.Down)
						_spaceContainer.transform.position = new Vector3(_spaceContainer.transform.position.x,borders.Down,_spaceContainer.transform.position.z);
					if(_spaceContainer.transform.position.y < borders.Up)
						_spaceContainer.transform.position = new Vector3(_spaceContainer.transform.position.x,borders.Up,_spaceContainer.transform.position.z);
					if(_spaceContainer.transform.position.x > borders.Left)
						_spaceContainer.transform.position = new Vector3(borders.Left,_spaceContainer.transform.position.y,_spaceContainer.transform.position.z);
					if(_spaceContainer.transform.position.x < borders.Right)
						_spaceContainer.transform.position = new Vector3(borders.Right,_spaceContainer.transform.position.y,_spaceContainer.transform.position.z);
        }
      }
    }

    public void OnFinishGesture(GestureEvent evt)
    {
      // A release without drag movement is a tap, handled only with one finger and no pan tween
      // running.
      if (!_searchSystem && !_tweenProcess)
      {
        if (Input.touchCount < 2)
        {
          if (_zoom)
          {
            PickSystem(evt);
          }
          else {
            PickPlanet(evt);
          }
        }
      }

      // A release after dragging snaps the map to a system instead of leaving it where the finger
      // stopped.
      if (_searchSystem && Input.touchCount < 2)
      {
        float curDist = 10000;
        SystemItem toSystem = null;
        Vector2 screenCenter = new Vector2(Screen.width / 2f, Screen.height / 2f);

        // The swipe angle from MathHelper is shifted by 180 degrees and wrapped into 0–360 before
        // bucketing; e.g. 90 becomes 270, which selects the up zone.
        float angle = (MathHelper.GetAngleOfVectors(_startTouch, (Vector2)(evt.Position)) + 180) % 360;

        // Buckets as coded: [135, 225) right, [225, 315] up, above 315 or below 45 left, [45, 135)
        // down; up is also the default.
        _squareZone zone = _squareZone.up;

        if (angle >= 135 && angle < 225) // Right
        {
          zone = _squareZone.right;
        }

        if (angle >= 225 && angle <= 315) // Down
        {
          zone = _squareZone.up;
        }

        if (angle > 315 || angle < 45f) // Left
        {
          zone = _squareZone.left;
        }

        if (angle >= 45 && angle < 135) // Up
        {
          zone = _squareZone.down;
        }

        // Swipes of 150 pixels or less snap back to the current system; longer ones look for the
        // other system closest to the screen centre within the matching 90-degree sector around
        // that centre.
        if (Vector2.Distance((Vector2)(evt.Position), _startTouch) > 150)
        {
          // Находим систему из нужного нам квадранта
          foreach (SystemItem system in _systemsList)
          {
            // Sector bounds are exclusive, so a system lying at exactly 45, 135, 225 or 315
            // degrees is never chosen; the current system is skipped so the swipe moves away
            // whenever a candidate exists.
            float angleSystem = MathHelper.GetAngleOfVectors(screenCenter, (Vector2)(system.GetViewAnchorPos()));

            if (zone == _squareZone.right && angleSystem > 135 && angleSystem < 225)
            {
              float dist = Vector2.Distance(screenCenter, (Vector2)(system.GetViewAnchorPos()));
              if (dist < curDist && system.Id != _currAnchor)
              {
                curDist = dist;
                toSystem = system;
              }
            }

            if (zone == _squareZone.up && angleSystem > 225 && angleSystem < 315)
            {
              float dist = Vector2.Distance(screenCenter, (Vector2)(system.GetViewAnchorPos()));
              if (dist < curDist && system.Id != _currAnchor)
              {
                curDist = dist;
                toSystem = system;
              }
            }

            if (zone == _squareZone.left && (angleSystem > 315 || angleSystem < 45))
            {
              float dist = Vector2.Distance(screenCenter, (Vector2)(system.GetViewAnchorPos()));
              if (dist < curDist && system.Id != _currAnchor)
              {
                curDist = dist;
                toSystem = system;
              }
            }

            if (zone == _squareZone.down && angleSystem > 45 && angleSystem < 135)
            {
              float dist = Vector2.Distance(screenCenter, (Vector2)(system.GetViewAnchorPos()));
              if (dist < curDist && system.Id != _currAnchor)
              {
                curDist = dist;
                toSystem = system;
              }
            }
          }


          // With no candidate in that direction, the map re-centres on the current system, undoing
          // the drag offset.
          if (toSystem != null)
          {
            MoveToSystem(toSystem.Id);
          }
          else {
            MoveToSystem(_currAnchor);
          }
        }
        else {
          MoveToSystem(_currAnchor);
        }

        _startTouch = (Vector2)evt.Position;
      }
    }

    #endregion

    /// <summary>
    /// Обновляет информацию которая сохранена в данный момент
    /// </summary>
    private void UpdateSystemsData()
    {
      // Locations are matched by position: the n-th entry in enumeration order updates system n
      // only if its Id is also n; a mismatched or surplus entry is skipped, but the counter still
      // advances.
      int localId = 1;
      foreach (KeyValuePair<int, LocationData> data in AppData.LocationList)
      {
        LocationData locData = data.Value;
        if (locData.Id == localId && _systemsList.Count >= localId)
        {
          _systemsList[localId - 1].UpdateData(data.Value);
        }

        localId += 1;
      }
    }

    /// <summary>
    /// Показать или скрыть замки у систем
    /// </summary>
    /// <param name="show"></param>
    private void ShowSystemLocks(bool show)
    {
      foreach (SystemItem system in _systemsList)
      {
        // SystemItem fades a lock in only when the system is locked, while planet info frames
        // follow the opposite of show, so the overview shows locks and the full map shows planet
        // info.
        system.ShowLocked(show);

        // Показываем информационный фрейм на открытых планетах
        foreach (PlanetItem planet in system.PlanetList)
        {
          planet.ShowPlanetInfo(!show);
        }
      }


    }
    public int GetLastOpenPoint()
    {
      // Highest Id among unlocked systems, or 0 when all are locked; e.g. with systems 1 and 2
      // unlocked and 3 locked it returns 2.
      int id = 0;
      foreach (SystemItem system in _systemsList)
      {
        if (!system.GetLocked())
        {
          if (system.Id > id)
            id = system.Id;
        }
      }

      return id;
    }
    private void MoveToNextSystem()
    {
      if (_tweenProcess || _searchSystem)
      {
        return;
      }

      // Stepping past the last system is undone without moving; e.g. with 5 systems, anchor 5
      // becomes 6 and is set back to 5.
      _currAnchor += 1;
      if (_currAnchor <= _systemCount)
      {
        MoveToSystem(_currAnchor);
      }
      else {
        _currAnchor = _systemCount;
      }
    }
		private void MoveToPrevSystem()
    {
      if (_tweenProcess || _searchSystem)
      {
        return;
      }

      // Stepping below 1 is undone the same way, leaving the anchor at 1 without moving.
      _currAnchor -= 1;
      if (_currAnchor > 0)
      {
        MoveToSystem(_currAnchor);
      }
      else {
        _currAnchor = 1;
      }
    }
		private void MoveToSystem(int systemNum)
    {
      Vector3 anchorPos = Vector3.zero;

      // Argument 0 targets the map centre marker and leaves _currAnchor unchanged, which ZoomFunc
      // relies on to return to the same system later.
      if (systemNum != 0)
      {
        foreach (SystemItem system in _systemsList)
        {
          if (systemNum == system.Id)
          {
            Vector3 prevScale = _spaceContainer.transform.localScale;
            _spaceContainer.transform.localScale = new Vector3(1.0f, 1.0f, 1);
            anchorPos = system.GetViewAnchorPos();
            _spaceContainer.transform.localScale = prevScale;
            _currAnchor = systemNum;
            break;
          }
        }

      }
      else {
        anchorPos = new Vector3(_centerSpace.transform.position.x, _centerSpace.transform.position.y, 0);
      }
      // Kill targets _clip, not the container, so a running pan tween on the container is
      // stopped separately through _panTween.
      HOTween.Kill(_clip);
      // Any previous pan tween is killed before a new one starts, so only one pan tween drives the
      // container at a time.
      if (_panTween != null)
      {
        _panTween.Kill();
      }
      _tweenProcess = true;

      // The target is relative, added to the current position just like the Translate in OnShow;
      // EndTweenProcess on completion releases the _tweenProcess guard set just above.
      _panTween = HOTween.To(_spaceContainer.transform, 0.45f, new TweenParms().Prop("position", new Vector3(-anchorPos.x + Screen.width / 2, -anchorPos.y + Screen.height / 2, 0), true).Ease(EaseType.EaseOutSine).OnComplete(EndTweenProcess));
      ButtonsScript.ActiveNextButton(_currAnchor < _systemCount);
      ButtonsScript.ActivePrevButton(_currAnchor > 1);
      // The title reads as Id/count, two spaces, then the system name, e.g. "3/7  " followed by
      // the name.
      if (_systemsList.Count >= _currAnchor)
      {
        ButtonsScript.SetSystemTitle(_systemsList[_currAnchor - 1].Id.ToString() + "/" + _systemsList.Count + "  " + _systemsList[_currAnchor - 1].GetSystemName());
      }
      AudioController.Instance.PlayAudio(AudioController.S_SPACE_CHOOSE_SYSTEM, AudioController.ChannelTypeE.Effects, false, false);

    }
		public void ZoomFunc()
    {
      if (!_tweenProcess && !_searchSystem)
      {
        // The flag is flipped first, so the lines below already act on the new view.
        _zoom = !_zoom;

        ButtonsScript.ShowSwitchButtons(!_zoom);
        ShowSystemLocks(_zoom);

        if (_zoom)
        {
          // Zooming out centres the map marker and, through a relative tween, subtracts 1 -
          // _scaleFactor from the scale; with _scaleFactor 0.42, a scale of 1 becomes 0.42.
          MoveToSystem(0);
          ButtonsScript._alphaPanel.FadeOut(0, 30);
          HOTween.To(_spaceContainer.transform, 0.45f, new TweenParms().Prop("localScale", new Vector3(-(1 - _scaleFactor), -(1 - _scaleFactor), 1), true).Ease(EaseType.EaseOutSine));
        }
        else {
          MoveToSystem(_currAnchor);
          ButtonsScript._alphaPanel.FadeIn(1, 30, true);
          // Zooming in adds back whatever separates the current scale from 1, e.g. 0.42 + 0.58 =
          // 1; the pan tween started by MoveToSystem runs the same 0.45 s and holds _tweenProcess,
          // so another toggle is refused meanwhile.
          HOTween.To(_spaceContainer.transform, 0.45f, new TweenParms().Prop("localScale", new Vector3(1 - _spaceContainer.transform.localScale.x, 1 - _spaceContainer.transform.localScale.y, 0), true).Ease(EaseType.EaseOutSine));
        }

        AudioController.Instance.PlayAudio(AudioController.S_SPACE_ZOOM, AudioController.ChannelTypeE.Effects, false, false);
      }
    }
    /// <summary>
    /// Вызывается по завершению анимации выбора
    /// </summary>
    public void EndTweenProcess()
    {
      _tweenProcess = false;
    }

    protected override void OnDestruct()
    {
      // Items are destroyed before the list is cleared; the gesture cleanup repeats OnHide so
      // destruction without a prior hide still unregisters them.
      _systemsList.ForEach(actio => actio.Destruct());
      _systemsList.Clear();

      _centerSpace = null;
      _spaceContainer = null;

      ButtonsScript.Destruct();

      if (_gesture != null)
      {
        _gesture.Destruct();
      }

      if (_gesturePinch != null)
      {
        _gesturePinch.Destruct();
      }

      Gestures.Remove(_gesture);
      Gestures.Remove(_gesturePinch);
      _gesturePinch = null;

      _gesture = null;
    }

		// Класс окантовки карты (чтобы за нее не улетать)
		private class SpaceBorder
		{
			public float Up;
			public float Down;
			public float Right;
			public float Left;
		}
    /// <summary>
    /// Swipe direction bucket chosen in OnFinishGesture to select which angular sector of systems
    /// to search.
    /// </summary>
    enum _squareZone
  {
    up,
    down,
    left,
    right
  }
}

}
