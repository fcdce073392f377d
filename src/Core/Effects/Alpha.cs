using App.Core.GameObjectManager;
using App.Core.TaskManager;
using App.Lib;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace App.Core.Effects
{
	/// <summary>
	/// Fans one alpha out to every tk2d sprite and text mesh under a clip, keeping their colours;
	/// the alpha twin of Overlay. Fades run one step per executor task.
	/// </summary>
	public class Alpha
	{
		// Обьект-клип
		private GameObject _clip;

		// Список спрайтов
		private List<tk2dBaseSprite> _spriteList = new List<tk2dBaseSprite>();

		// Список текстовых полей
		private List<tk2dTextMesh> _textList = new List<tk2dTextMesh>();

		// Текущая прозрачность
		private float _alpha = 1;

		// Task посылки
		private TaskExecutor _taskExecutor = new TaskExecutor();

		// Действия по окончанию эффектов, читаются в момент окончания
		public Action OnFadeIn;
		public Action OnFadeOut;

		/// <summary>
		/// A null clip leaves the lists empty, so alpha calls then change nothing. UpdateChilds
		/// must not be called in that case.
		/// </summary>
		public Alpha(GameObject clip)
		{
			_clip = clip;

			if (_clip == null)
				return;

			InitLists(_clip, true);
		}

		// Реинициализация: the lists are rebuilt from the clip (added children are dropped) and
		// given the stored alpha.
		public void UpdateChilds()
		{
			_spriteList = new List<tk2dBaseSprite>();
			_textList = new List<tk2dTextMesh>();
			InitLists(_clip, true);
			SetAlpha(_alpha);
		}

		// Добавление обьекта со всеми потомками, without applying the current alpha
		public void AddChild(GameObject child)
		{
			InitLists(child, true);
		}

		// Исключение обьекта со всеми потомками
		public void RemoveChild(GameObject child)
		{
			InitLists(child, false);
		}

		private void InitLists(GameObject parent, bool add)
		{
			tk2dBaseSprite sprite = parent.GetComponent<tk2dBaseSprite>();
			tk2dTextMesh textMesh = parent.GetComponent<tk2dTextMesh>();

			if (sprite != null)
			{
				if (add)
					_spriteList.Add(sprite);
				else
					_spriteList.Remove(sprite);
			}

			if (textMesh != null)
			{
				if (add)
					_textList.Add(textMesh);
				else
					_textList.Remove(textMesh);
			}

			foreach (Transform childTransform in parent.transform)
			{
				InitLists(childTransform.gameObject, add);
			}
		}

		// Установка прозрачности
		public void SetAlpha(double alpha)
		{
			_alpha = (float)alpha;

			foreach (tk2dBaseSprite sprite in _spriteList)
				sprite.SetAlpha(_alpha);

			foreach (tk2dTextMesh textMesh in _textList)
				textMesh.SetAlpha(_alpha);
		}

		public float GetCurrAlpha()
		{
			return _alpha;
		}

		// Появление: with fromZero the alpha drops to 0 first, otherwise the fade starts from the
		// current alpha. OnFadeIn follows the last step.
		public void FadeIn(double to = 1, int frames = 10, bool fromZero = false, int delay = 0)
		{
			if (fromZero)
				SetAlpha(0);

			Fade((float)to, frames, delay, FadeInComplete);
		}

		// Исчезновение. OnFadeOut follows the last step.
		public void FadeOut(double to = 0, int frames = 10, int delay = 0)
		{
			Fade((float)to, frames, delay, FadeOutComplete);
		}

		// Steps are offset back from the end alpha, so the last one lands on it. Example: 1 to 0
		// over 4 frames gives 0.75, 0.5, 0.25, 0. Clean drops the steps of an earlier fade.
		private void Fade(float to, int frames, int delay, Action onComplete)
		{
			float delta = (to - _alpha) / frames;

			_taskExecutor.Clean();
			_taskExecutor.Pause(delay);
			for (int i = 1; i <= frames; i++)
			{
				float alpha = to - delta * (frames - i);
				_taskExecutor.AddInstantTask(new TaskAction(() => SetAlpha(alpha)), false);
			}

			_taskExecutor.AddInstantTask(new TaskAction(onComplete), false);
		}

		private void FadeInComplete()
		{
			if (OnFadeIn != null)
				OnFadeIn();
		}

		private void FadeOutComplete()
		{
			if (OnFadeOut != null)
				OnFadeOut();
		}

		public void SetActive(bool value)
		{
			GOManager.SetActive(_clip, value);
		}

		// Уничтожение. The alpha stays as it is; no fade may be started afterwards.
		public void Destruct()
		{
			_clip = null;

			_taskExecutor.Destruct();
			_taskExecutor = null;
		}
	}
}
