/*
 * Tests two per-frame executors: Overlay stepping a sprite's colour toward a target, and
 * TaskExecutor running queued tasks in order. The constructor makes sure FrameCreator exists,
 * because both advance only through its per-frame actions during PlayerLoop.RunFrame. Frames runs
 * the given number of engine frames.
 */
using System.Collections.Generic;
using App.Core.Effects;
using App.Core.FrameManager;
using App.Core.TaskManager;
using UnityEngine;
using Xunit;

namespace Game.Tests.Rules
{
    // Executors advance on FrameCreator's per-frame actions, one frame of the engine's loop each.
    public class TaskExecutorTests
    {
        public TaskExecutorTests()
        {
            if (GameObject.Find("FrameCreator") == null)
            {
                FrameCreator.Init();
            }
        }

        private static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                PlayerLoop.RunFrame();
            }
        }

        [Fact]
        public void OverlayTakesOneColourStepAFrameAndANewFadeDropsTheRestOfTheOld()
        {
            GameObject clip = new GameObject("Tinted");
            tk2dSprite sprite = clip.AddComponent<tk2dSprite>();
            Overlay overlay = new Overlay(clip);
            int completed = 0;
            overlay.OnComplete = () => completed++;

            // Alpha goes from 1 to 0 in 4 steps, 0.25 a frame, so two frames leave 0.5.
            overlay.ColorTo(new Color(1, 1, 1, 0), 4);
            Frames(1);
            Assert.Equal(0.75f, sprite.color.a);
            Frames(1);
            Assert.Equal(0.5f, sprite.color.a);

            // The new fade starts from the current 0.5 and covers 0.5 in 2 steps of 0.25.
            // OnComplete fires once in all, because the first fade was dropped before it ended.
            overlay.ColorTo(new Color(1, 1, 1, 1), 2);
            Frames(1);
            Assert.Equal(0.75f, sprite.color.a);
            Frames(1);
            Assert.Equal(1f, sprite.color.a);
            Frames(3);
            Assert.Equal(1f, sprite.color.a);
            Assert.Equal(1, completed);
        }

        [Fact]
        public void PolledTaskHoldsTheQueuePriorityTasksGoFirstAndATaskMayRefillItsQueue()
        {
            TaskExecutor executor = new TaskExecutor();
            List<string> log = new List<string>();
            bool ready = false;

            executor.AddInstantTask(new TaskAction<string>(log.Add, "first"));
            // The polled task returns false until ready is set and holds back every task queued
            // after it. Tasks added with true for priority still run ahead of it.
            executor.AddTask(new TaskFunction(() => ready));
            executor.Pause(2);
            executor.AddInstantTask(new TaskAction<string>(log.Add, "last"));
            Frames(3);
            executor.AddInstantTask(new TaskAction<string>(log.Add, "priority 1"), true);
            executor.AddInstantTask(new TaskAction<string>(log.Add, "priority 2"), true);
            Frames(4);
            Assert.Equal(new[] { "first", "priority 1", "priority 2" }, log);

            ready = true;
            // After ready turns true, the polled task and the two-frame pause take three frames;
            // last runs on the fourth.
            Frames(3);
            Assert.Equal(3, log.Count);
            Frames(1);
            Assert.Equal("last", log[3]);
            Assert.True(executor.IsClean());

            // As TeamControll.CheckTeamIsDie does: a task cleans its own queue and queues anew.
            executor.AddInstantTask(new TaskAction(() =>
            {
                // Clean drops "cleaned", which is still queued behind this task, yet the task
                // added right after it runs. A running task can therefore reset and refill its own
                // queue.
                executor.Clean();
                executor.AddInstantTask(new TaskAction<string>(log.Add, "queued by the task"));
            }));
            executor.AddInstantTask(new TaskAction<string>(log.Add, "cleaned"));
            Frames(3);
            Assert.Equal(new[] { "first", "priority 1", "priority 2", "last", "queued by the task" }, log);
        }
    }
}
