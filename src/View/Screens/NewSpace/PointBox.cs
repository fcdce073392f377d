/*
 * Builds and drives one point marker on the space map from a scene object and its PointData. The
 * constructor finds child objects by name and adds a title label. When data is present, it also
 * registers a horizontal swipe gesture and styles the lock, path line and point sprite from the
 * open and research state. Swipe events are passed to listeners set through SetListeners, and a
 * gesture that ends or is cancelled without any move counts as a click. OnClick checks that click
 * against research and lock state before reporting the point to the selection callback.
 * UpdateInfoMark and SetSelect refresh the marks and the rotating highlight later, and Destruct
 * releases the gesture and the helpers.
 */
using System;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using App.Controller.Laboratory;
using App.Controller.Locations;
using App.Controller.Quests;
using App.Core;
using App.Core.ButtonsManager;
using App.Core.GameObjectManager;
using App.Core.InputManager;
using App.Core.SpriteManager;
using App.Core.Effects;
using UnityEngine;
using App.View.Messages;
using App.View.Screens.NewSpace;


namespace App.View.Screens.NewSpace
{
	public class PointBox
	{
		private GameObject _content;
		private GameObject _lock;
		private tk2dSprite _infoMark;

		private PointData _data;
		private LocationData _location;

		private SwipeGesture _swipeGesture;
		private bool _isInit;
		/// <summary>
		/// Set by every move event and cleared at swipe start and end; a finish or cancel that
		/// arrives while it is still false is treated as a click.
		/// </summary>
		private bool _isMove;

		private Action<GestureEvent> _onStart;
		private Action<GestureEvent> _onFinish;
		private Action<GestureEvent> _onMove;

		private TKText _title;
		private Alpha	_alpha;

		// порядковый номер точки
		private int _number;
		// порядковый номер системы
		private int _systemNumber;

		// закрыта ли локация из-за неоткрытого исследования
		private bool _isOpenResearch;

		/// <summary>
		/// Receives this point's data only when a click passes the research and lock checks in
		/// OnClick.
		/// </summary>
		private Action<PointData> _onSelectPoint;

		private GameObject _titlePoint;

		private GameObject _point;
		private Zennerel_emitter _pointEmmiter;

		/// <summary>
		/// Looked up only for boxes built with data, so it stays null for an empty point, and
		/// SetSelect then does nothing.
		/// </summary>
		private GameObject _hightLight;

		private TKTiledSprite _way;
		/// <summary>
		/// Set when this point turns out to be the last open one; it decides whether the emitter
		/// plays in UpdateInfoMark and SetVisible.
		/// </summary>
		private bool _isInfoSwords;

		public PointBox(GameObject content, PointData data, LocationData location, int number, int systemNumber, Action<PointData> onSelectPoint, GameObject simpleTextLeft, GameObject simpleTextRight)
		{
			_content = content;
			_data = data;
			_location = location;
			_number = number;
			_systemNumber = systemNumber;
			_onSelectPoint = onSelectPoint;
			_isInit = _data != null; // в data может прийти null для формирования пустой точки

			// по-умному, ужасным способом находим объект внутри content
			_lock = GOManager.GetChildByName(_content, "Lock");
			var infoMarkContainer = GOManager.GetChildByName(_content, "InfoMarkContainer");
			if (infoMarkContainer != null)
			{
				_infoMark = GOManager.GetChildByName(infoMarkContainer, "Bg").GetComponent<tk2dSprite>();
			}

			_titlePoint = GOManager.GetChildByName(_content, "Title");

			// _point and _titlePoint are the same object, so the emitter, point sprite and tint
			// changes below all apply to the Title child.
			_point = _titlePoint;
			var pointEmmiter = GOManager.GetChildByName(_point, "Emmiter");
			if (pointEmmiter != null)
			{
				_pointEmmiter = pointEmmiter.GetComponent<Zennerel_emitter>();
			}

			var bound = GOManager.GetChildByName(_titlePoint, "LabelUL");
			GameObject simpleTextGO = null;

			// A LabelUL child gets a copy of simpleTextLeft; otherwise the label goes under
			// LabelUR with a copy of simpleTextRight.
			if (bound != null)
			{
				simpleTextGO = GOManager.Instantiate(simpleTextLeft);
			}
			else
			{
				bound = GOManager.GetChildByName(_titlePoint, "LabelUR");
				simpleTextGO = GOManager.Instantiate(simpleTextRight);
			}

			GOManager.SetParent(bound, simpleTextGO);
			GOManager.SetActive(simpleTextGO, true);

			_title = new TKText(simpleTextGO);
			_alpha = new Alpha(_titlePoint);
			_alpha.SetAlpha(1);

			_way = new TKTiledSprite(GOManager.GetChildByName(_titlePoint, "way"));

			// An empty point (null data) stays hidden and returns before the gesture and styling
			// are set up, so its _swipeGesture and _hightLight remain null.
			GOManager.SetActive(_content, _isInit);

			if (_data == null)
			{
				return;
			}

			_swipeGesture = new SwipeGesture();
			_swipeGesture.Target = _content;
			_swipeGesture.Direction = GestureDirection.Horizontal;
			_swipeGesture.OnStart = OnStart;
			_swipeGesture.OnFinish = OnFinish;
			_swipeGesture.OnMove = OnMove;
			_swipeGesture.OnCancel = OnCancel;
			Gestures.Add(_swipeGesture);


			_title.SetText(_data.Title);

			_isOpenResearch = true;
			// The lock is shown when the location is closed or its opening research exists and is
			// not complete; a research that is not found counts as done.
			var r = ResearchController.GetResearchById(_location.GetOpenResearchId());
			if (r != null && !r.IsComplete())
			{
				_isOpenResearch = false;
			}
			var openLock = _location.Open && _isOpenResearch;

			GOManager.SetActive(_lock, !openLock);
			GOManager.SetActive(_titlePoint, true);

			_hightLight = GOManager.GetChildByName(_content, "HighLight");

			//3. 160, 160, 160 (для закрытого квадрата, линии)
			//4. 67-235-255(для открытого круга)
			_way.SetColor(_data.Open ? new Color32(67, 235, 255, 255) : new Color32(160, 160, 160, 255));

			// Sprite choice: a closed point gets pointLocked, an open one gets point, and an open
			// one whose first mission is won gets pointComplete.
			string pointSprite = "pointLocked";
			if (_data.Open)
			{
				pointSprite = "point";
				var mission = _data.GetFirstMission();
				if (mission != null && mission.IsWin())
				{
					//2. круглый объект в комплит - #00ff00
					pointSprite = "pointComplete";
				}
			}
			SpriteManager.SetSprite(_point.GetComponent<tk2dSprite>(), pointSprite, "point");
			GOManager.SetActive(_hightLight, false);
			SetSelect(false);
		}

		public void CheckSelect(PointData point)
		{
			// A box is selected only when it has data whose Id equals the given point's Id; a null
			// on either side deselects it.
			bool value = _data != null && point != null && _data.Id == point.Id;
			SetSelect(value);
		}

		public void SetSelect(bool value)
		{
			// анимация круга
			// если "за кадром" - ничего не делаем
			if (_hightLight == null)
			{
				return;
			}

			GOManager.SetActive(_hightLight, value);
			if (value)
			{
				// Spins the highlight 100 degrees per second. Incremental loops make each pass
				// start where the last one ended, and the spin runs until Kill in the else branch
				// stops it.
				HOTween.To(_hightLight.transform, 1f, new TweenParms().Prop("rotation", new Vector3(0f, 0f, _hightLight.transform.eulerAngles.z + 100)).Loops(-1, LoopType.Incremental).Ease(EaseType.Linear));
			}
			else
			{
				HOTween.Kill(_hightLight.transform);
			}
		}


		public void UpdateInfoMark()
		{
			if (_infoMark == null)
			{
				return;
			}

			if (_data == null)
			{
				return;
			}

			var icon = SpaceInfoMark.IconType.Swords;

			var lastOpen = LocationController.GetLastOpenPoint();
			var listQuests = QuestController.GetVisibleQuest();

			// The mark is hidden first and shown again only if one of the two cases below matches.
			_infoMark.gameObject.SetActive(false);

			// Мечики 
			if (lastOpen.Id == _data.Id)
			{
				// The last open point gets the animated swords mark, and clicking it scrolls the
				// map to this point's system.
				_infoMark.gameObject.SetActive(true);
				SpriteManager.SetAnimationClip(_infoMark, "SwordMark");
				_isInfoSwords = true;
				icon = SpaceInfoMark.IconType.Swords;

				var swords = _infoMark.GetComponent<SpaceInfoMark>();
				if (swords != null)
				{
					swords.Init(MoveScrollToPoint, icon);
				}
			}
			else
			{
				// !
				foreach (var quest in listQuests)
				{
					if (quest.IsComplete())
						continue;

					foreach (var task in quest.TaskList)
					{
						if (task.IsComplete())
							continue;

						// Otherwise the info mark appears for an unfinished task of a visible,
						// unfinished quest whose trigger value equals the text of one of this
						// point's mission ids. For example, TriggerValue "12" matches a mission
						// with Id 12.
						if (task.TriggerType == "pass_campaign_mission")
						{
							foreach (var mission in _data.MissionList)
							{
								if (task.TriggerValue == mission.Id.ToString())
								{
									_infoMark.gameObject.SetActive(true);
									SpriteManager.SetAnimationClip(_infoMark, "InfoMark");
									icon = SpaceInfoMark.IconType.Info;

									var swords = _infoMark.GetComponent<SpaceInfoMark>();
									if (swords != null)
									{
										swords.Init(MoveScrollToPoint, icon);
									}
								}
							}
						}
					}
				}
			}

			// While this point holds the swords mark, the Title child is tinted green and emits
			// particles; otherwise it is white and its particles are stopped.
			if (_pointEmmiter != null && _point != null)
			{
				if (_isInfoSwords)
				{
					_pointEmmiter.PlayEmitter();
					SpriteManager.SetColor(_point, new Color32(0, 255, 0, 255));
				}
				else
				{
					_pointEmmiter.StopEmitter();
					SpriteManager.SetColor(_point, new Color32(255, 255, 255, 255));
				}
			}

		}

		public void MoveScrollToPoint(object obj = null)
		{
			var scrn = Gui.NewSpaceScrn;
			// Scrolls by the system number, not by the point's own number.
			scrn.MoveScrollToLocation(_systemNumber);			
		}

		/// <summary>
		/// Возвращает ссылку на данные Point в модели данных
		/// </summary>
		/// <returns></returns>
		public PointData GetData()
		{
			return _data;
		}

		/// <summary>
		/// These listeners get every swipe event before the click check, so the screen can drag the
		/// map while the box still detects taps.
		/// </summary>
		public void SetListeners(Action<GestureEvent> onStart, Action<GestureEvent> onFinish, Action<GestureEvent> onMove)
		{
			_onStart = onStart;
			_onFinish = onFinish;
			_onMove = onMove;
		}

		public void Destruct()
		{
			// Deselecting first kills the highlight tween while _hightLight is still set.
			SetSelect(false);

			_content = null;

			_point = null;

			_data = null;
			_lock = null;
			_location = null;

			_onSelectPoint = null;

			_pointEmmiter = null;

			_title.Destruct();
			_title = null;

			// Only boxes built with data registered a gesture.
			if (_swipeGesture != null)
			{
				Gestures.Remove(_swipeGesture);
				_swipeGesture.Destruct();
				_swipeGesture = null;
			}
			_alpha.Destruct();
			_alpha = null;
			_titlePoint = null;

			_hightLight = null;
			_way.Destruct();
			_way = null;
		}

		//------------------------------------------------
		//
		// EVENT HANDLERS
		//
		//------------------------------------------------
		/// <summary>
		/// Обработчик старта свайпа
		/// </summary>
		/// <param name="evt"></param>
		private void OnStart(GestureEvent evt)
		{
			if (_onStart != null)
			{
				_onStart(evt);
			}
			_isMove = false;
		}

		/// <summary>
		/// Заверешение свайпа
		/// </summary>
		/// <param name="evt"></param>
		private void OnFinish(GestureEvent evt)
		{
			if (_onFinish != null)
			{
				_onFinish(evt);
			}
			if (!_isMove)
			{
				OnClick();
			}
			_isMove = false;
		}

		/// <summary>
		/// Свайп
		/// </summary>
		/// <param name="evt"></param>
		private void OnMove(GestureEvent evt)
		{
			if (_onMove != null)
			{
				_onMove(evt);
			}
			_isMove = true;
		}

		/// <summary>
		/// Свайп отменен
		/// </summary>
		/// <param name="evt"></param>
		private void OnCancel(GestureEvent evt)
		{
			// Unlike OnFinish, the click runs before the finish listener here; both paths reset
			// _isMove.
			if (!_isMove)
			{
				OnClick();
			}
			if (_onFinish != null)
			{
				_onFinish(evt);
			}
			_isMove = false;
		}
		private void OnClick()
		{
			// ПРОВЕРКА НА ИССЛЕДОВАНИЕ
			var isEnableLab = LaboratoryController.IsEnabledInGame();
			var research = ResearchController.GetResearchById(_location.GetOpenResearchId());
			// With Config.OpenAllMissions on, neither the research check nor the lock check stops
			// the selection.
			if (research != null && !research.IsComplete() && Config.OpenAllMissions == false)
			{
				ShowMessage.NeedResearch(research);
				return;
			}

			// Without OpenAllMissions, any research reaching this line is absent or complete, so
			// this test mostly depends on the location's Open flag.
			var openLock = _location.Open && (research == null || research.IsComplete());
			// СООБЩЕНИЕ О НЕВОЗМОЖНОСТИ ОТКРЫТИЯ
			if (!openLock && Config.OpenAllMissions == false)
			{
				// A closed location shows the first mission's requirement text, or a general
				// message when there is no data or no mission.
				var firstMission = _data != null ? _data.GetFirstMission() : null;
				if (firstMission != null)
				{
					ShowMessage.Text(firstMission.ReqDescription);
				}
				else
				{
					ShowMessage.Text("You have to complete all missions on previous planets");
				}
				return;
			}

			if (_onSelectPoint != null)
			{
				_onSelectPoint(_data);
			}
		}


		public void SetVisible(bool value)
		{
			if (value)
			{
				// Fades the title object; the emitter resumes only on the point that has the
				// swords mark.
				_alpha.FadeIn(1, 10, false, 0);
				if (_isInfoSwords && _pointEmmiter != null)
				{
					_pointEmmiter.PlayEmitter();
				}
			}
			else
			{
				_alpha.FadeOut(0, 10, 0);
				if (_pointEmmiter != null)
				{
					_pointEmmiter.StopEmitter();
				}
			}
		}
	}
}
