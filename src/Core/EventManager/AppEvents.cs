using System.Linq;
using System.Collections.Generic;
using System;
using UnityEngine;

namespace App.Core.EventManager
{
	/// <summary>
	/// Process-wide listener list, dispatched in registration order. Ginger events and null
	/// listeners are never stored. A repeat add with the same type and delegate is ignored and
	/// keeps the first single flag. Removal collects matches first, because removing while the
	/// Where query enumerates the list would throw.
	/// </summary>
	public class AppEvents
    {
		// Синглтон
		private static readonly AppEvents instance = new AppEvents();
		/// <summary>
		/// The explicit static constructor ties creation of the instance to first use of the type.
		/// </summary>
		public static AppEvents Instance
		{
			get { return instance; }
		}

		// Массив объектов типа СимплИвент
		private List<SimpleEvent> _eventList = new List<SimpleEvent>();

		// Закрытый конструктор
		private AppEvents()
		{

		}

		// Пустой статический конструктор
		static AppEvents()
		{

		}

		// Инициализация
		public static void Init()
		{

		}

		// Добавление прослушивателя
		public static void AddListener(AppEventType type, Action listener, bool single = false)
		{
			// Если тип имбирь или подготовка листенера не удалась
			if (type == AppEventType.Ginger || listener == null)
				return;

			// Если прослушивание такого события еще не добавлено
			if (!HasEventListener(type, listener))
			{
				// То добавить СимпИвент в массив
				Instance._eventList.Add(new SimpleEvent(type, listener, single));
			}
		}

		// Удаление обработчика событий
		public static void RemoveListener(AppEventType type, Action listener)
		{
			// Лист, в который будут записаны объекты типа СимпИвент
			List<SimpleEvent> removingSimpleEventList = new List<SimpleEvent>();

			// Проходка по объектам, принадлежащим данному типу
			foreach (SimpleEvent evt in Instance._eventList.Where(evt => evt.Equals(type, listener)))
			{
				// Добавление в лист на удаление
				removingSimpleEventList.Add(evt);
			}

			// Удаление всех добавленных 
			foreach (SimpleEvent evt in removingSimpleEventList)
				Instance._eventList.Remove(evt);

			// Очистка вспомогательного листа
			removingSimpleEventList.Clear();
		}

		// Проходка по объектам и запуск кастомного метода
		public static void Dispatch(AppEventType type)
		{
			// Лист со всем объектами
			List<SimpleEvent> eventList = new List<SimpleEvent>();
			// Dispatch runs over a copy, so listeners may add or remove listeners meanwhile.
			// Entries added now wait for the next dispatch, and entries removed now still run this
			// time. Single entries go only after all have run. An exception in a listener stops
			// the rest and keeps them.
			eventList.AddRange(Instance._eventList);

			// Лист на удаление
			List<SimpleEvent> removingSimpleEventList = new List<SimpleEvent>();

			// Проходка по объект, принадлежаших данному типу
			foreach (SimpleEvent evt in eventList.Where(evt => evt.EqualsType(type)))
            {
				// Вызов метода
				evt.Dispatch();

				// Если объект помечен как single, он подлежит удалению
				if (evt.IsSingle())
					removingSimpleEventList.Add(evt);
			}

			// Удаление объектов типа СимпИвент
			foreach (SimpleEvent evt in removingSimpleEventList)
				Instance._eventList.Remove(evt);

			// Очистка вспомогательных листов
			eventList.Clear();
			removingSimpleEventList.Clear();
		}

		// Удаление всех прослушивателей из списка
		public static void RemoveAllListeners()
		{
			Instance._eventList.Clear();
		}

		// Проверка на присутствие прослушивания события
		public static bool HasEventListener(AppEventType type, Action listener)
        {
			// Проходка по объект типа СимплИвент
			foreach (SimpleEvent evt in Instance._eventList)
            {
				// Если найден требуемый слушатель
				if (evt.Equals(type, listener))
					return true;
            }

			// Не найдено
			return false;
        }
	}
}
