using App.Core.TaskManager;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace App.Core.Effects
{
    /// <summary>
    /// Fans one colour out to every tk2d sprite and text mesh under a clip. Colour animations run
    /// one step per executor task.
    /// </summary>
    public class Overlay
    {
	     	// Обьект-клипа
		    private GameObject _clip;

	    	// Список спрайтов
		    private List<tk2dSprite> _spriteList = new List<tk2dSprite>();

    		// Список тестовых полей
		    private List<tk2dTextMesh> _textList = new List<tk2dTextMesh>();

		    // Список растягиваемых 9пл+ спрайтов
		    private List<tk2dSlicedSprite> _slicedList = new List<tk2dSlicedSprite>();

		    // Список спрайтов с изменяемыми границами
		    private List<tk2dClippedSprite> _clippedList = new List<tk2dClippedSprite>();

		    // Список тайловых спрайтов
		    private List<tk2dTiledSprite> _tiledList = new List<tk2dTiledSprite>();

		    // Цвет клипа
		    private Color _color = new Color(1, 1, 1, 1);

		// Task посылки
		private TaskExecutor _taskExecutor = new TaskExecutor();

		// Действие по окончанию эффекта
		public Action OnComplete;

		/// <summary>
		/// A null clip leaves every list empty, so colour calls then change nothing. UpdateChilds
		/// must not be called in that case.
		/// </summary>
		public Overlay (GameObject clip)
        {
			// Добавление клипа
			_clip = clip;

			// Если такой клип не существует
			if (_clip == null)
				return;

			// Рекурсивное добавление потомков клипа
			InitLists(_clip);
		}

		// Реинициализация
		public void UpdateChilds()
        {
			// Реинициализация списков дочерних элементов
			_spriteList = new List<tk2dSprite>();
			// Fresh lists drop objects that have left the clip. SetColor below then gives the
			// rebuilt set the stored colour.
			_textList = new List<tk2dTextMesh>();
			_tiledList = new List<tk2dTiledSprite>();
			_clippedList = new List<tk2dClippedSprite>();
			_slicedList = new List<tk2dSlicedSprite>();

			// Повторная инициализация списков
			InitLists(_clip);

			// Установка цвета
			SetColor(_color);
		}

		// Добавление нового компонента в существующий список
		public void AddChild(GameObject child)
        {
			// Appends without clearing and without applying the current colour. Adding the same
			// child twice lists it twice.
			InitLists(child);
		}

        private void InitLists(GameObject parent)
        {
            tk2dSprite sprite = parent.GetComponent<tk2dSprite>();
            tk2dTextMesh textMesh = parent.GetComponent<tk2dTextMesh>();
            tk2dSlicedSprite slicedSprite = parent.GetComponent<tk2dSlicedSprite>();
            tk2dClippedSprite clippedSprite = parent.GetComponent<tk2dClippedSprite>();
            tk2dTiledSprite tiledSprite = parent.GetComponent<tk2dTiledSprite>();


            // The else-if chain files each object under the first matching type only, in this
            // order. Its children are still visited.
            if (sprite != null)
                _spriteList.Add(sprite);
      
            else if (textMesh != null)
                _textList.Add(textMesh);
          
            else if (slicedSprite != null)
                _slicedList.Add(slicedSprite);
          
            else if (clippedSprite != null)
                _clippedList.Add(clippedSprite);
         
            else if (tiledSprite != null)
                _tiledList.Add(tiledSprite);
            
            // Цикл по дочерним объектам
            foreach (Transform childTransform in parent.transform)
            {
                // Recurses through every descendant, so one call covers the whole subtree.
                InitLists(childTransform.gameObject);
            }
        }

		// Установка цвета
		public void SetColor(object color)
		{
			// Anything that is not a boxed Color becomes new Color(), with all channels at zero.
			SetColor(color is Color ? (Color)color : new Color());
		}

		// Установка цвета
		public void SetColor(Color color)
        {
			// Сохранение цвета
			_color = color;

			// Спрайты
			foreach (tk2dSprite sprite in _spriteList)
				sprite.color = color;

			// Спрайты с изменяемыми границами
			foreach (tk2dClippedSprite clippedSprite in _clippedList)
				clippedSprite.color = color;

			// Тайловые спрайты
			foreach (tk2dTiledSprite tiledSprite in _tiledList)
				tiledSprite.color = color;

			// 9пл+ спрайты
			foreach (tk2dSlicedSprite slicedSprite in _slicedList)
				slicedSprite.color = color;

			// Тест полей
			foreach (tk2dTextMesh textMesh in _textList)
            {
				// Commit makes the text mesh rebuild with the new colour.
				textMesh.color = color;
				textMesh.Commit();
            }
		}

		// Анимация перехода на указанный цвет
		public void ColorTo(Color finishColor, int frames, bool zero = false)
        {
			// Если необходимо установить стандартный цвет перед анимацией
			if (zero)
				SetColor(new Color(1, 1, 1, 1));

			// Если текущй цвет равен конечному
			if (_color == finishColor)
				return;

			// Добавление цветовой дельты
			float deltaR = (finishColor.r - _color.r) / frames;
			// Deltas come from the colour at call time, which is white when zero is set. The early
			// return above skips OnComplete. With frames 0 no colour step is queued, only
			// OnComplete.
			float deltaG = (finishColor.g - _color.g) / frames;
			float deltaB = (finishColor.b - _color.b) / frames;
			float deltaA = (finishColor.a - _color.a) / frames;

			// Заполнение задачами на изменение цвета
			_taskExecutor.Clean();
			// Each step is offset from the start colour, so the last one lands on finishColor.
			// Example: alpha 1 to 0 over 4 frames gives 0.75, 0.5, 0.25, 0. Clean above drops
			// steps left from an earlier call.
			for (int i = 1; i <= frames; i++)
            {
				Color addedColor = new Color(_color.r + (deltaR * i), _color.g + (deltaG * i), _color.b + (deltaB * i), _color.a + (deltaA * i));
				_taskExecutor.AddInstantTask(new TaskAction(SetColor, addedColor), false);
            }

			// Действие по окончанию
			if (OnComplete != null)
				_taskExecutor.AddInstantTask(new TaskAction(OnComplete), false);
		}

		// Вернуться к стандартному цвету
		public void ToDefaultColor(int frames)
        {
			ColorTo(new Color(1, 1, 1, 1), frames);
		}

		// Уничтожение
		public void Destruct()
        {
			// Установка стандартного цвета
			SetColor(new Color(1, 1, 1, 1));

			// Уничтожение данных
			_clip = null;

			// Остановка собственных задач
			_taskExecutor.Destruct();
			// After Destruct the executor is null, so no colour animation may be started on this
			// object.
			_taskExecutor = null;
        }
	}
}
