namespace App.View
{
    /// <summary>
    /// The zIndex default of 0 on Init applies to calls through this interface, whatever default an
    /// implementing class declares.
    /// </summary>
    public interface IVisualComponent
    {
        #region Public Methods and Operators

        /// <summary>
        /// Метод выполняет инициализацию компонента визуальгого представления.
        /// </summary>
        void Init(int zIndex = 0);
        
        /// <summary>
        /// Метод выполняет отображение компонента визуальгого представления.
        /// </summary>
        void Show();

        /// <summary>
        /// Метод выполняет скрытие компонента визуальгого представления.
        /// </summary>
        void Hide();

        /// <summary>
        /// Метод выполняет уничтожение компонента визуальгого представления.
        /// </summary>
        void Destruct();

        void SetActive(bool value);

        bool IsInit();

        #endregion
    }
}
