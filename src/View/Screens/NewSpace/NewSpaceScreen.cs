/*
 * Runs the galaxy map screen. NeedLoadContent and OnShow both turn the passed mission, point,
 * location or galaxy into a galaxy, falling back to the first one. A galaxy whose Id differs from
 * the loaded one marks the content for unload, and LoadGalaxy then instantiates that galaxy's
 * prefab with three layers, scattered stars, an info panel and a tap gesture. Each OnShow builds a
 * LocationBox per system and a ContentScroller whose percent and pointer callbacks move the layers
 * and planets and update the paginator and info panels. OnHide tears these down while the galaxy
 * stays loaded, and DestructChilds unloads it.
 */
using App.Controller.Locations;
using App.Core;
using App.Core.AlignManager;
using App.Core.DisplayManager;
using App.Core.Effects;
using App.Core.GameObjectManager;
using App.Core.InputManager;
using App.Core.SpriteManager;
using App.Core.ScrollManager;
using App.Core.TaskManager;
using App.Localization;
using App.View.Screens.Background;
using App.View.Screens.SpaceMap;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace App.View.Screens.NewSpace
{
    public class NewSpaceScreen : ScreenComponent
    {
        #region variables
        private GameObject _content;
        private GameObject _spaceContent;

        /// <summary>
        /// _layer0 and _layer1 are shifted in PercentListener. _layer2 holds the System children
        /// and is passed first to the scroller's Init.
        /// </summary>
        GameObject _layer0;
        GameObject _layer1;
        GameObject _layer2;

        ContentScroller _scroller;

        float _layerWidth0;
        float _layerWidth1;

        /// <summary>
        /// How far each layer can shift: its width minus the display width, covered over scroll
        /// percent 0 to 100.
        /// </summary>
        float _layerDelta0;
        float _layerDelta1;

        /// <summary>
        /// Sun objects of the systems, used as the scroller's pointers.
        /// </summary>
        List<GameObject> _listPointer;

        List<LocationBox> _list;
        List<LocationData> _listData;

        /// <summary>
        /// _percent and _pointer survive OnHide, so the next OnShow restores the last scroll
        /// position and system unless a matching location or a point sets the pointer.
        /// </summary>
        float _percent;
        int _pointer;

        int _maxCountSystem = 10;

        List<GameObject> _starPrefabs;

        EffectManipulator _effectManipulator;

        InfoPanel _infoPanel;
        SelectMissionPanel _selectMissionPanel;
        TapGesture _tapGesture;

        PaginatorPanel _paginatorPanel;

        GalaxyData _galaxyData;
        LocationData _location;
        PointData _selectPoint;

        /// <summary>
        /// The last request passed to OnShow, reused when the screen is shown with no data.
        /// SelectMission and PointerListener also update the stored point and location.
        /// </summary>
        GalaxyData _prevGalaxy;
        LocationData _prevLocation;
        MissionData _prevMission;
        PointData _prevPoint;
        GameObject _simpletTextLeft;
        GameObject _simpletTextRight;

        /// <summary>
        /// _needUnload is set by NeedLoadContent on a galaxy change and consumed by LoadGalaxy.
        /// _isLoadGalaxy keeps loading and unloading from running twice in a row.
        /// </summary>
        bool _needUnload;
        bool _isLoadGalaxy;
        #endregion variables

        public NewSpaceScreen()
            : base(string.Empty, 580)
        {
        }

        public override void PreInit()
        {
            SetBundlPrefab("gui", "Space/SpaceScreen");
        }

        public override void Init(int zIndex = 0)
        {
            base.Init(0);
        }

        protected override void InitChilds()
        {
            var basePanel = GOManager.GetChildByName(_clip, "Space");

            _content = GOManager.GetChildByName(basePanel, "Content");

            _simpletTextLeft = GOManager.GetChildByName(basePanel, "LabelUL");
            _simpletTextRight = GOManager.GetChildByName(basePanel, "LabelUR");

            _paginatorPanel = new PaginatorPanel(
                GOManager.GetChildByName(_clip, "PointsPanel"),
                MoveScrollToLocation
                );

            // Content counts as not loaded until LoadGalaxy finishes.
            SetCompleteLoadContent(false);
        }

        public override bool NeedLoadContent(object data)
        {
            MissionData mission = null;
            PointData point = null;
            LocationData location = null;
            GalaxyData galaxy = null;

            mission = data as MissionData;
            point = data as PointData;
            location = data as LocationData;
            galaxy = data as GalaxyData;

            // Resolution goes upward: a mission gives its point, location and galaxy, a point
            // gives its location and galaxy, and a location gives its galaxy.
            if(mission != null)
            {
                point = LocationController.GetPoint(mission);
                location = LocationController.GetLocation(point);
                galaxy = LocationController.GetGalaxyData(location);
            }
            else if (point != null)
            {
                location = LocationController.GetLocation(point);
                galaxy = LocationController.GetGalaxyData(location);
            }
            else if (location != null)
            {
                galaxy = LocationController.GetGalaxyData(location);
            }

            if(galaxy == null)
            {
                galaxy = LocationController.GetFirstGalaxy();
            }

            if(galaxy != null)
            {
                // Only a first load or a galaxy with a different Id marks content for reload. The
                // same galaxy keeps what is already built.
                var isNewLoad = _galaxyData == null || (_galaxyData != null && _galaxyData.Id != galaxy.Id);
                if (isNewLoad)
                {
                    SetCompleteLoadContent(false);
                    _needUnload = true;
                }
            }

            // The result comes from the base class's load state, which the call above may have
            // just reset.
            return NeedLoadContent();
        }

        private void LoadGalaxy()
        {
            // The unload runs before the guard below, so a changed galaxy clears _isLoadGalaxy and
            // is rebuilt from _galaxyData, which OnShow sets before calling this.
            if (_needUnload)
            {
                _needUnload = false;
                UnloadGalaxy();
            }

            if (_galaxyData == null || _isLoadGalaxy)
                return;

            _isLoadGalaxy = true;

            // The prefab path ends with the galaxy's Face value. The instance goes under _content,
            // which UnloadGalaxy later empties.
            _spaceContent = GOManager.Instantiate(GOManager.Load(GOManager.GetPrefabPath() + "Gui/Space/" + _galaxyData.Face));
            GOManager.SetActive(_spaceContent, true);
            GOManager.SetParent(_content, _spaceContent, true);

            var background = GOManager.GetChildByName(_spaceContent, "Background");
            if(background != null)
            {
                var aligner = background.GetComponent<Aligner>();
                if (aligner != null)
                {
                    // Background is centered on screen when it carries an Aligner.
                    aligner.UpdatePosition(Position.Horizontal.Center, Position.Vertical.Middle);
                }
            }

            _layer0 = GOManager.GetChildByName(_spaceContent, "Layer0");
            _layer1 = GOManager.GetChildByName(_spaceContent, "Layer1");
            _layer2 = GOManager.GetChildByName(_spaceContent, "Layer2");

            var l0Size = GOManager.GetSize(_layer0, true);
            _layerWidth0 = l0Size.x;
            _layerWidth1 = GOManager.GetSize(_layer1, true).x;

            // Example: a layer 3000 wide on a 1000-wide display gives a delta of 2000, the most
            // that layer moves left at 100 percent.
            _layerDelta0 = _layerWidth0 - DisplayController.Width;
            _layerDelta1 = _layerWidth1 - DisplayController.Width;

            // All three layers start at x 0, matching scroll percent 0.
            GOManager.SetX(_layer0, 0, true);
            GOManager.SetX(_layer1, 0, true);
            GOManager.SetX(_layer2, 0, true);

            _starPrefabs = new List<GameObject>();
            // Star prototypes are the BlankItems children named Item0, Item1 and so on, up to the
            // child count. A null lookup is added as is and skipped by the loops below.
            var blankItems = GOManager.GetChildByName(_layer0, "BlankItems");
            var count = GOManager.GetCountChilds(blankItems);
            for (var i = 0; i < count; i++)
            {
                _starPrefabs.Add(GOManager.GetChildByName(blankItems, "Item" + i));
            }

            _effectManipulator = new EffectManipulator(null);

            _infoPanel = new InfoPanel(
                GOManager.GetChildByName(_clip, "SystemInfo")
                );

            // The random stars are grouped in one container on _layer0 so they can be passed to
            // SpriteManager.BatchSprite in a single call.
            var batchCont = new GameObject("BatchContainer");
            GOManager.SetParent(_layer0, batchCont, true);
            // Galaxy Id 1 gets 201 stars spread over the whole layer area. Any other galaxy gets
            // 101 rotated, randomly scaled stars in a horizontal band.
            if (_galaxyData.Id == 1)
            {
                for (var i = 0; i <= 200; i++)
                {
                    // The integer Random.Range excludes its upper bound, so the index stays below the list count.
                    var itemId = UnityEngine.Random.Range(0, _starPrefabs.Count);
                    var itemPref = _starPrefabs[itemId];
                    if (itemPref != null)
                    {
                        var item = GOManager.Instantiate(itemPref);
                        item.SetActive(true);
                        GOManager.SetParent(batchCont, item, true);
                        item.transform.localPosition = new Vector3(UnityEngine.Random.value * l0Size.x, UnityEngine.Random.value * l0Size.y, -0.1f);
                    }
                }
            }
            else
            {
                // The band runs from height - shift + maxRange to height + shift + maxRange, that
                // is, around half the layer height offset by maxRange.
                var maxRange = DisplayController.FloatMult(-100);
                var shift = DisplayController.FloatMult(100);
                var height = l0Size.y / 2;
                var min = height - shift + maxRange;
                var max = height + shift + maxRange;

                for (var i = 0; i <= 100; i++)
                {
                    var itemId = UnityEngine.Random.Range(0, _starPrefabs.Count);
                    var itemPref = _starPrefabs[itemId];
                    if (itemPref != null)
                    {
                        var item = GOManager.Instantiate(itemPref);
                        item.SetActive(true);
                        GOManager.SetParent(batchCont, item, true);
                        item.transform.localPosition = new Vector3(UnityEngine.Random.value * l0Size.x, UnityEngine.Random.Range(min, max), -0.1f);
                        item.transform.localEulerAngles = new Vector3(0, 0, UnityEngine.Random.value * 360);

                        var sprite = item.GetComponent<tk2dSprite>();
                        if (sprite != null)
                        {
                            // Each star's scale is a random value from 0.01 to 1 passed through
                            // FloatMult.
                            var sz = DisplayController.FloatMult(UnityEngine.Random.Range(0.01f, 1f));
                            sprite.scale = new Vector3(sz, sz, 1);
                        }
                    }
                }
            }

            SpriteManager.BatchSprite(batchCont, false);

            _listPointer = new List<GameObject>();
            // Systems without a Sun child are skipped, so _listPointer can be shorter than
            // _maxCountSystem.
            for (var i = 0; i < _maxCountSystem; i++)
            {
                var systemContent = GOManager.GetChildByName(_layer2, "System" + i);
                var sunObj = GOManager.GetChildByName(systemContent, "Sun");
                if (sunObj != null)
                {
                    _listPointer.Add(sunObj);
                }
            }

            // Any start, finish or cancel of a tap on the background layer closes the mission
            // panel and clears the selection.
            _tapGesture = new TapGesture();
            _tapGesture.Target = _layer0;
            _tapGesture.OnCancel = HideMissionInfo;
            _tapGesture.OnStart = HideMissionInfo;
            _tapGesture.OnFinish = HideMissionInfo;

            // Content is marked loaded only after everything above exists.
            SetCompleteLoadContent(true);
        }

        /// <summary>
        /// Does nothing unless a galaxy is loaded. It releases the galaxy-level objects and
        /// destroys every child of _content, including the galaxy instance, then marks content
        /// unloaded.
        /// </summary>
        private void UnloadGalaxy()
        {
            if (!_isLoadGalaxy)
                return;

            _isLoadGalaxy = false;

            _layer0 = null;
            _layer1 = null;
            _layer2 = null;

            _starPrefabs.Clear();
            _starPrefabs = null;

            _listPointer.Clear();
            _listPointer = null;
            _effectManipulator.Destruct();
            _effectManipulator = null;

            _infoPanel.Destruct();
            _infoPanel = null;

            _tapGesture.Destruct();
            _tapGesture = null;

            _spaceContent = null;
            GOManager.DestroyAllGhilds(_content);

            SetCompleteLoadContent(false);
        }

        public void MoveScrollToLocation(int location)
        {
            // Paginator taps pass a system index here. The scroller exists only between OnShow and
            // OnHide.
            _scroller.MoveToPointer(location);
        }

        protected override void DestructChilds()
        {
            // The galaxy is unloaded first because it lives under _content, which is emptied
            // below.
            UnloadGalaxy();

            GOManager.DestroyAllGhilds(_content);
            _content = null;

            _paginatorPanel.Destruct();
            _paginatorPanel = null;

            _simpletTextLeft = null;
            _simpletTextRight = null;
        }

        protected override void OnShow()
        {
            base.OnShow();

            MissionData mission = null;
            PointData point = null;
            LocationData location = null;
            GalaxyData galaxy = null;

            // With no data, the last stored request is used instead.
            if (_data == null)
            {
                mission = _prevMission;
                point = _prevPoint;
                location = _prevLocation;
                galaxy = _prevGalaxy;
            }
            else
            {
                mission = _data as MissionData;
                point = _data as PointData;
                location = _data as LocationData;
                galaxy = _data as GalaxyData;
            }

            // Stores the raw request before resolution, so a later show without data resolves it
            // again.
            _prevGalaxy = galaxy;
            _prevLocation = location;
            _prevMission = mission;
            _prevPoint = point;

            // Same resolution as in NeedLoadContent, here kept in _location and _galaxyData for
            // LoadGalaxy.
            if (mission != null)
            {
                point = LocationController.GetPoint(mission);
                location = LocationController.GetLocation(point);
                galaxy = LocationController.GetGalaxyData(location);
            }
            else if (point != null)
            {
                location = LocationController.GetLocation(point);
                galaxy = LocationController.GetGalaxyData(location);
            }
            else if (location != null)
            {
                galaxy = LocationController.GetGalaxyData(location);
            }

            if (galaxy == null)
            {
                galaxy = LocationController.GetFirstGalaxy();
            }

            _location = location;
            _galaxyData = galaxy;

            LoadGalaxy();

            Gui.BackgroundScrn.Show();
            Gui.BackgroundScrn.SetTitle(Lang.Transl("Tactical map"));
            Gui.BackgroundScrn.SetVisibleBottomPanel(true);
            Gui.BackgroundScrn.SetVisibleTopPanel(true);

            _selectMissionPanel = Gui.BackgroundScrn.GetSelectMissionPanel();
            _selectMissionPanel.SetOnHideAction(UnselectAll);

            // Boxes are rebuilt on every show from the System children of _layer2. A slot past the
            // galaxy's location count gets null data, and its object is deactivated.
            _list = new List<LocationBox>();

            _listData = new List<LocationData>();
            if (_galaxyData != null)
            {
                _listData = _galaxyData.LocationsList;
            }

            for (var i = 0; i < _maxCountSystem; i++)
            {
                var systemContent = GOManager.GetChildByName(_layer2, "System" + i);
                LocationData data = null;
                if (i < _listData.Count)
                {
                    data = _listData[i];
                }

                if (systemContent != null)
                {
                    _list.Add(new LocationBox(systemContent, data, i, SelectMission, _simpletTextLeft, _simpletTextRight));
                }

                // The pointer goes to the system whose location matches the requested one. If none
                // matches, the pointer from the last show stays.
                if (data != null && _location != null && data.Id == _location.Id)
                {
                    _pointer = i;
                }
            }

            // A requested point opens its mission panel, and its first mission's LocationId
            // overrides the pointer.
            if (point != null)
            {
                _selectMissionPanel.Show(point);

                var misData = point.GetFirstMission();
                if (misData != null)
                {
                    // Example: LocationId 3 gives pointer 2, and LocationId 12 gives pointer 1.
                    if (misData.LocationId > 10)
                    {
                        _pointer = misData.LocationId - 11;
                    }
                    else
                    {
                        _pointer = misData.LocationId - 1;
                    }

                    foreach (var e in _list)
                    {
                        e.SelectPoint(point);
                    }
                }
            }
            _paginatorPanel.Show();
            _paginatorPanel.UpdatePosition(10);
            _paginatorPanel.SetActive(_pointer);

            // The scroller covers the full display size and is created anew on each show.
            _scroller = new ContentScroller(ContentScroller.TypeScroll.Horizontal, new Vector2(DisplayController.Width, DisplayController.Height));
            _scroller.Init(_layer2, _layer0, null);

            _scroller.PercentListener = PercentListener;
            _scroller.PointerListener = PointerListener;
            // The stored percent is restored before the pointers are set. The two listeners are
            // then called directly so the layers, boxes, paginator and info panel match the
            // restored state right away.
            _scroller.MoveToPercent(_percent);
            _scroller.SetPointers(_listPointer, _pointer);
            _scroller.OnStartMove = OnStartMove;
            _scroller.OnCompleteMove = OnCompleteMove;
            PercentListener(_percent);
            PointerListener(_pointer);

            // Every box gets the scroller's start, finish and move handlers, so the planets'
            // gestures feed the same scroller.
            _list.ForEach(e => e.SetListeners(_scroller.GetOnStart(), _scroller.GetOnFinish(), _scroller.GetOnMove()));

            Gestures.Add(_tapGesture);
        }

        protected override void OnHide()
        {
            // Only per-show objects are released here. The galaxy content, _infoPanel and
            // _tapGesture stay for the next OnShow.
            base.OnHide();

            Gui.BackgroundScrn.Hide();

            _selectMissionPanel.SetOnHideAction(null);
            _selectMissionPanel = null;

            // Clears the info panel's location, so SetInfo with the same location animates again
            // next time.
            _infoPanel.OnHide();

            _selectPoint = null;

            _scroller.Destruct();
            _scroller = null;

            _list.ForEach(e => e.Destruct());
            _list.Clear();
            _list = null;

            _listData = null;

            // Clearing _data makes the next OnShow without new data fall back to the stored
            // request.
            _data = null;

            _location = null;

            _paginatorPanel.Hide();

            Gestures.Remove(_tapGesture);
        }

        /// <summary>
        /// Maps the percent to layer offsets rounded up. Example: _layerDelta0 of 2000 at 25
        /// percent gives x -500. The boxes then slide their planets, and the effect manipulator
        /// receives the same percent.
        /// </summary>
        private void PercentListener(float percent)
        {
            _percent = percent;

            var v = 1.0f * _percent;

            var delta = Mathf.Ceil(_layerDelta0 / 100.0f * v);
            GOManager.SetX(_layer0, -1 * delta, true);

            var delta1 = Mathf.Ceil(_layerDelta1 / 100.0f * v);
            GOManager.SetX(_layer1, -1 * delta1, true);

            _list.ForEach(e => e.SetPercent(percent));

            _effectManipulator.SetPercent(_percent);
        }

        /// <summary>
        /// A pointer past the location count shows no new info. A valid one also becomes the
        /// location remembered for the next show.
        /// </summary>
        private void PointerListener(int pointer)
        {
            _pointer = pointer;

            _paginatorPanel.SetActive(_pointer);

            if (_listData != null)
            {
                LocationData loc = null;
                if (_pointer < _listData.Count)
                {
                    loc = _listData[_pointer];
                }

                _infoPanel.SetInfo(loc);
                if (loc != null)
                {
                    _prevLocation = loc;
                }
            }
        }

        /// <summary>
        /// Planets are hidden while the map moves and shown again in OnCompleteMove.
        /// </summary>
        private void OnStartMove()
        {
            _list.ForEach(e => e.SetVisible(false));
            HideMissionInfo(null);
        }

        private void OnCompleteMove()
        {
            _list.ForEach(e => e.SetVisible(true));
        }

        /// <summary>
        /// Tapping the selected point again, or passing null, closes the panel and clears the
        /// selection. Any other point becomes selected. Either way, the boxes' highlight follows
        /// _selectPoint.
        /// </summary>
        private void SelectMission(PointData point)
        {
            _prevPoint = point;

            if (point == null)
            {
                _selectMissionPanel.Hide(true);
                _selectPoint = null;
            }
            else if(_selectPoint != null && point.Id == _selectPoint.Id)
            {
                _selectMissionPanel.Hide(true);
                _selectPoint = null;
            }
            else
            {
                _selectPoint = point;
                _selectMissionPanel.Show(point);
            }

            CheckSelect(_selectPoint);
        }

        /// <summary>
        /// Set as the mission panel's hide action, so closing the panel clears every highlight
        /// without touching _selectPoint.
        /// </summary>
        private void UnselectAll()
        {
            _list.ForEach(e => e.CheckSelect(null));
        }

        private void CheckSelect(PointData point)
        {
            _list.ForEach(e => e.CheckSelect(point));
        }

        /// <summary>
        /// Takes the gesture event only to fit the gesture callbacks. OnStartMove passes null.
        /// </summary>
        private void HideMissionInfo(GestureEvent obj)
        {
            _selectMissionPanel.Hide(true);
            _selectPoint = null;

            CheckSelect(_selectPoint);
        }
    }
}
