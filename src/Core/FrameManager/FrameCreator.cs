using System;
using System.Collections.Generic;
using UnityEngine;

namespace App.Core.FrameManager
{
	/// <summary>
	/// Holds actions run every physics step, every frame and roughly once a second.
	/// FrameCreatorScript drives them from Unity.
	/// </summary>
	public class FrameCreator
    {
		// Синглтон
		private static readonly FrameCreator instance = new FrameCreator();

		public static FrameCreator Instance
		{
			get { return instance; }
		}

		// Флаг инициализированности
		private bool _isInit;

		// Название обьекта-родителя
		private string _parentName = "EnterPoint";

		// Название обьекта
		private string _objectName = "FrameCreator";

		// Собственный обьект на сцене
		private GameObject _object;

		// Обьект-родитель
		private GameObject _parent;

		// Листы с действиями
		private List<Action> _actionListFixed = new List<Action>(); // FixedUpdate
		private List<Action> _actionListPermanent = new List<Action>(); // Update
		private List<Action> _actionListEverySeconds = new List<Action>(); // OneSecondUpdate

		// Время, которое прошло с последнего EverySeconds
		private static float _timeLeft;

		// Конструктор
		private FrameCreator()
		{

		}

		// Статический конструктор
		static FrameCreator()
		{
			_timeLeft = 0;
		}

		// Инициализация 
		public static void Init()
        {
			// Нахождение родителя
			Instance._parent = GameObject.Find(Instance._parentName);

			// Создание собственного обьекта
			Instance._object = new GameObject(Instance._objectName);
			// Without an EnterPoint object, SetParent does nothing and the object stays at the
			// scene root.
			GameObjectManager.GOManager.SetParent(Instance._parent, Instance._object);

			// Если обьект удачно создан
			if (Instance._object != null)
            {
				// Додобавление скрипта FrameCreatorScript
				Instance._object.AddComponent<FrameCreatorScript>();

				// Until this is set, Add calls are ignored. Remove and Clean work at any time.
				Instance._isInit = true;
            }
		}

		#region Fixed

		// Вызов всех действий из листа _actionListFixed
		public static void CreateFixed()
		{
			// Actions run in insertion order, each list over a copy, as actions add and remove actions
			// (Buttons.Init and Gestures.Init run as tasks, LaboratoryButton's timer stops itself),
			// which List.ForEach on .NET refuses.
			new List<Action>(Instance._actionListFixed).ForEach((act => { act(); }));
		}

		// Добавление методов в _actionListFixed
		public static void AddFixed(Action act)
        {
			// Removing first keeps each action listed at most once. Adding it again moves it to
			// the end.
			if (!Instance._isInit)
				return;

			// Убрать ненужное
			RemoveFixed(act);

			// Добавление
			Instance._actionListFixed.Add(act);
		}
		
		// Удаление метода
		public static void RemoveFixed(Action act)
        {
			Instance._actionListFixed.Remove(act);
        }

		// Полная очистка листа _actionListFixed
		public static void CleanFixed()
        {
			Instance._actionListFixed.Clear();
        }
		#endregion

		#region Permamenent
		public static void CreatePermanent()
        {
			// Обычные
			new List<Action>(Instance._actionListPermanent).ForEach((act => { act(); }));

			// Задачи, подлежащие срабатыванию раз в секунду
			_timeLeft += Time.deltaTime;

			// Time.deltaTime is scaled, so a time scale of 0 stops these. The counter resets to 0
			// rather than dropping by 1, so overshoot is lost: with 0.3 s frames it reaches 1.2
			// and fires every 1.2 s.
			if (_timeLeft >= 1)
            {
				_timeLeft = 0;
				// Every-second actions run after the per-frame ones in the same Update.
				new List<Action>(Instance._actionListEverySeconds).ForEach((act => { act(); }));
			}
				
		}

		// Добавление методов в _actionListPermanent
		public static void AddPermanent(Action act)
        {
			if (!Instance._isInit)
				return;

			// Убрать ненужное
			RemovePermanent(act);

			// Добавление
			Instance._actionListPermanent.Add(act);
		}
		
		// Удаление метода
		public static void RemovePermanent(Action act)
        {
			Instance._actionListPermanent.Remove(act);
        }

		// Полная очистка листа _actionListPermanent
		public static void CleanPermanent()
        {
			Instance._actionListPermanent.Clear();
        }

		// Добавление задач, подлежащих выполнению каждую секунду
		public static void AddEverySeconds(Action act)
        {
			if (!Instance._isInit)
				return;

			// Удаление неактуального
			RemoveEverySeconds(act);

			// Добавление
			Instance._actionListEverySeconds.Add(act);
		}
		
		// Удаление задачи, подлежащей выполнению каждую секунду
		public static void RemoveEverySeconds(Action act)
        {
			Instance._actionListEverySeconds.Remove(act);
        }

		// Полная очистка листа _actionListEverySeconds
		public static void CleanEverySeconds()
        {
			Instance._actionListEverySeconds.Clear();
        }

		#endregion
	}
}
