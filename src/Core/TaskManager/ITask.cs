namespace App.Core.TaskManager
{
    public interface ITask
    {
        #region Public Methods and Operators

        /// <summary>
        /// Метод запускает выполнение задачи.
        /// </summary>
        bool InvokeWait();

        /// <summary>
        /// Метод запускает выполнение задачи.
        /// </summary>
        void Invoke();

        #endregion
    }
}
