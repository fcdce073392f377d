/*
 * Shakes a game object by queuing position changes on its own TaskExecutor and then one more task
 * that puts the object back where it was when the Quake was constructed. Show picks a jitter
 * method from the QuakeType, queues it `duration` times with `maxDelta` as its argument, and
 * queues the restore last. The jitter formula `max - 2 * Random.value * max` maps Random.value in
 * [0, 1] onto [-max, max]; with max 10 and a value of 0.3 it gives 10 - 6 = 4. The result is then
 * truncated to an int.
 */
using App.Core.TaskManager;
using System;
using UnityEngine;

namespace App.Core.Effects
{
	public class Quake
	{
		private GameObject _clip;

		private Vector3 _startPosition = new Vector3(0, 0, 0);

		private TaskExecutor _taskmanager = new TaskExecutor();

		public Quake (GameObject clip)
		{
			_clip = clip;
			// The world position is read here, so a null clip fails in the constructor. The
			// restore step and every jitter step work in world space, not local space.
			_startPosition = _clip.transform.position;
		}

		public void Show(QuakeType type, int duration, int maxDelta)
        {
			// Clean runs before the type is checked. An unknown type therefore returns with
			// nothing new queued, and no restore step is queued either.
			_taskmanager.Clean();
			Action<double> Action = null;

            switch (type)
            {
                case QuakeType.Random:
					Action = RandomPosition;
                    break;

                case QuakeType.LinearX:
					Action = RandomPositionX;
                    break;

                case QuakeType.LinearY:
					Action = RandomPositionY;
                    break;

                default:
                    break;
            }

			// Only the default branch leaves Action null.
			if (Action == null)
				return;

			// Добавление задач
			for (int i = 0; i < duration; i++)
				_taskmanager.AddInstantTask(new TaskAction(Action, maxDelta));

			// Возвращение на стартовую позицию
			_taskmanager.AddInstantTask(new TaskAction(SetStartPosition));
		}

		private void SetStartPosition()
		{
			_clip.transform.position = _startPosition;
		}

		private void RandomPosition(double maxPosition)
		{
			// Дельта - случайная
			int deltaX = (int)(maxPosition - 2 * UnityEngine.Random.value * maxPosition);
			int deltaY = (int)(maxPosition - 2 * UnityEngine.Random.value * maxPosition);

			SetPosition(deltaX, deltaY);
		}

		private void RandomPositionX(double maxPosition)
        {
			// Дельта - случайная
			int deltaX = (int)(maxPosition - 2 * UnityEngine.Random.value * maxPosition);
			// Only X jitters. Y is set to the start Y, truncated to an int.
			int deltaY = (int)(_startPosition.y);

			SetPosition(deltaX, deltaY);
		}

		private void RandomPositionY(double maxPosition)
        {
			// Дельта - случайная
			int deltaX = (int)(_startPosition.x);
			// Only Y jitters. X is set to the start X, truncated to an int.
			int deltaY = (int)(maxPosition - 2 * UnityEngine.Random.value * maxPosition);

			SetPosition(deltaX, deltaY);
		}

		private void SetPosition(int x, int y)
        {
			// Both coordinates arrive as ints. Z always comes from the start position, so depth
			// ordering never changes during a shake.
			_clip.transform.position = new Vector3(x, y, _startPosition.z);
		}

		public void Destruct()
        {
			// This does not move the clip back. Once start is zeroed, any later call on this
			// instance has no original position to return to.
			_taskmanager.Clean();
			_clip = null;
			_startPosition = new Vector3(0, 0, 0);
        }

		float easeInOutSine(float start, float end, float value)
		{
			value = value / 0.5f;
			end -= start;
			if (value < 1) return end * 0.5f * value * value * value + start;
			value -= 2;
			return end * 0.5f * (value * value * value + 2) + start;
		}
	}
}
