using App.Core.GameObjectManager;
using App.Core.TaskManager;
using UnityEngine;

namespace App.Core.Effects
{
    /// <summary>
    /// Shows a clip by fading it in from an optional offset after a pause. Hides it by fading out.
    /// </summary>
    public class ShowIn
    {
		// Обьект-клип
		private GameObject _clip;

		// Флаг инициализированности
		private bool _isInit;

		// Обьект отвечающий за эффект прозрачности
		private Alpha _alpha;

		// Позиция клипа в начале эффекта
		private Vector3 _startPosition = new Vector3();

		// Смещение по X при показе
		private int _deltaX;

		// Смещение по Y при показе
		private int _deltaY;

		// TaskExecutor 
		private TaskExecutor _taskExecutor = new TaskExecutor();


		/// <summary>
		/// A null clip leaves _isInit false, which makes Show and Destruct do nothing.
		/// </summary>
		public ShowIn(GameObject clip)
		{
			// Добавление клипа
			_clip = clip;

			// Если клип не существует
			if (_clip == null)
				return;

			// Запоминание стартовой позиции клипа
			_startPosition = _clip.transform.localPosition;

			// Установка флага в подлинный
			_isInit = true;

			// The clip stays hidden from here until Show. The start position is the local one read
			// before this.
			SetUnactive();

			// Создание обьекта, отвечающего за эффект прозрачности
			_alpha = new Alpha(_clip);
		}

		// Показать
		public void Show(int pause, int frames, int deltaX = 0, int deltaY = 0)
		{
			if (!_isInit)
				return;

			// Активирование объекта
			GOManager.SetActive(_clip, true);

			// Установка абсолютно прозрачного цвета
			_alpha.SetAlpha(0);

			// Заморозка дельты
			_deltaX = deltaX;
			// The position below is built from x and y only, so local z becomes 0. Activation,
			// zero alpha and the offset all happen before the pause, so the clip waits invisible.
			_deltaY = deltaY;

			// Установка позиции с учетом переданных дельт
			_clip.transform.localPosition = new Vector3(_startPosition.x + _deltaX, _startPosition.y + _deltaY);

			// Заполнение TaskExecutor задачами
			_taskExecutor.Clean();
			// Clean above cancels a pending Show or Hide. The fade starts only after the pause.
			_taskExecutor.Pause(pause);
			_taskExecutor.AddInstantTask(new TaskAction(FadeIn, frames));
		}

		// Скрыть
		public void Hide(int pause, int frames)
		{
			// Replaces any pending fade. The alpha stays as it is until the pause ends.
			_taskExecutor.Clean();
			_taskExecutor.Pause(pause);
			_taskExecutor.AddInstantTask(new TaskAction(FadeOut, frames));
		}

		// Показ с помощью эффекта прозрачности
		private void FadeIn(int frames)
		{
			_alpha.FadeIn(1, frames, true);
		}

		// Скрытие с помощью эффекта прозрачности
		private void FadeOut(int frames)
		{
			_alpha.FadeOut(0, frames);
		}

		private void SetUnactive()
		{
			GOManager.SetActive(_clip, false);
		}

		// Уничтожение
		public void Destruct()
		{
			if (!_isInit)
				return;

			// Уничтожение Alpha
			_alpha.Destruct();
			// The start position is restored before the clip reference is dropped.
			_alpha = null;

			// Установка стартовой позиции обратно
			_clip.transform.localPosition = _startPosition;

			// Уничтожение ссылки на клип
			_clip = null;

			// Обнуление начального положения
			_startPosition = new Vector3();

			// Уничтожение TaskExecutor
			_taskExecutor.Clean();
			_taskExecutor.Destruct();
			_taskExecutor = null;
		}
	}
}
