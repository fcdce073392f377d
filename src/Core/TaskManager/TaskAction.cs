using System;

namespace App.Core.TaskManager
{
    /// <summary>
    /// A task that runs its action once, when the executor reaches it.
    /// </summary>
    public class TaskAction : ITask
    {
        private Action _action;

        public TaskAction(Action action)
        {
            _action = action;
        }

        public TaskAction(Action<int> action, int value) : this(() => action(value))
        {
        }

        public TaskAction(Action<double> action, double value) : this(() => action(value))
        {
        }

        public TaskAction(Action<string> action, string value) : this(() => action(value))
        {
        }

        public TaskAction(Action<bool> action, bool value) : this(() => action(value))
        {
        }

        public TaskAction(Action<object> action, object value) : this(() => action(value))
        {
        }

        public void Invoke()
        {
            _action();
        }

        // An action is done as soon as it has run.
        public bool InvokeWait()
        {
            Invoke();
            return true;
        }
    }

    /// <summary>
    /// A task that runs its action once with the value given here.
    /// </summary>
    public class TaskAction<T> : TaskAction
    {
        public TaskAction(Action<T> action, T value) : base(() => action(value))
        {
        }
    }
}
