using System.Collections.Generic;
using App.Core.FrameManager;

namespace App.Core.TaskManager
{
    /// <summary>
    /// A queue of tasks run in the order they were added, one task a frame on FrameCreator's
    /// per-frame list: an instant task runs and leaves the queue, a polled task (TaskFunction)
    /// stays at the head until it returns true, and Pause(n) holds the queue for n frames. Tasks
    /// added with priority go before every task still queued, the polled one included, in the
    /// order they were added.
    /// </summary>
    public class TaskExecutor
    {
        // Executors with queued tasks. One FrameCreator action drives them all, so tasks may add,
        // clean or destruct executors while the frame runs.
        private static List<TaskExecutor> _active = new List<TaskExecutor>();

        // Set once FrameCreator calls UpdateAll. Until then every Add tries to hook it, since
        // FrameCreator ignores additions before its Init.
        private static bool _isDriven;

        // An empty task: each one in the queue takes one frame.
        private static readonly TaskAction _idle = new TaskAction(() => { });

        private List<ITask> _tasks = new List<ITask>();
        private List<ITask> _priorityTasks = new List<ITask>();

        public void AddInstantTask(ITask task, bool priority = false)
        {
            Add(task, priority);
        }

        public void AddTask(ITask task, bool priority = false)
        {
            Add(task, priority);
        }

        public void Pause(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                Add(_idle, false);
            }
        }

        public void Clean()
        {
            _tasks.Clear();
            _priorityTasks.Clear();
        }

        public bool IsClean()
        {
            return _tasks.Count == 0 && _priorityTasks.Count == 0;
        }

        public void Destruct()
        {
            Clean();
            _active.Remove(this);
        }

        private void Add(ITask task, bool priority)
        {
            (priority ? _priorityTasks : _tasks).Add(task);

            if (!_active.Contains(this))
            {
                _active.Add(this);
            }

            if (!_isDriven)
            {
                FrameCreator.AddPermanent(UpdateAll);
            }
        }

        private static void UpdateAll()
        {
            _isDriven = true;

            // Executors that get their first task during this frame start on the next one.
            foreach (TaskExecutor executor in _active.ToArray())
            {
                executor.Update();
            }
        }

        private void Update()
        {
            List<ITask> tasks = _priorityTasks.Count > 0 ? _priorityTasks : _tasks;

            if (tasks.Count == 0)
            {
                _active.Remove(this);
                return;
            }

            ITask task = tasks[0];

            // The task may have cleaned or refilled the queue while it ran; it leaves the queue
            // only if it is still there.
            if (task.InvokeWait())
            {
                tasks.Remove(task);
            }
        }
    }
}
