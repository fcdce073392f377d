using System;

namespace App.Core.EventManager
{
    /// <summary>
    /// One AppEvents entry. Equals here is an overload, not object.Equals, so List.Remove matches
    /// entries by reference.
    /// </summary>
    public class SimpleEvent
    {
		private AppEventType _type; // Тип
		private Action _listener;  // Действие
		private bool _single;	  // Удаляется ли объект после первого вызова

		// Конструктор
		public SimpleEvent(AppEventType type, Action listener, bool single = false)
		{
			_type = type;  // тип
			_listener = listener; // слушатель
			_single = single; // Переменная для вызова и дальнейшего удаления объекта из 
			// вызИвелист - 1 раз
		}

		// Сравнение по типу
		public bool EqualsType(AppEventType type)
        {
			return type == _type;
        }

		// Сравнение по типу и слушателю
		public bool Equals(AppEventType type, Action listener)
		{
			// Delegates compare with ==, so the same method on the same target counts as one
			// listener.
			return type == _type && listener == _listener;
		}
		
		// Single или нет
		public bool IsSingle()
        {
			return _single;
        }
		
		// Вызов слушателя
		public void Dispatch()
        {
            if (_listener != null)
				_listener();
        }
	}
}
