using System;

namespace App.Core.TaskManager
{
    /// <summary>
    /// A task that the executor polls once a frame until its function returns true.
    /// </summary>
    public class TaskFunction : ITask
    {
        private Func<bool> _function;

        public TaskFunction(Func<bool> function)
        {
            _function = function;
        }

        public void Invoke()
        {
            _function();
        }

        public bool InvokeWait()
        {
            return _function();
        }
    }

    /// <summary>
    /// A polled task whose function gets the value given here.
    /// </summary>
    public class TaskFunction<T> : TaskFunction
    {
        public TaskFunction(Func<T, bool> function, T value) : base(() => function(value))
        {
        }
    }
}
