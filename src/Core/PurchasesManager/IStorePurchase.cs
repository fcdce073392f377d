namespace App.Core.PurchasesManager
{
    #region Using Directives

    using System.Collections.Generic;

    using App.Controller.Currency;

    #endregion

    /// <summary>
    /// Представляет интерфейс описывающий поведение магазина.
    /// </summary>
    public interface IStorePurchase
    {
        #region Public Methods and Operators

        /// <summary>
        /// Метод проводит потребление товаров. 
        /// </summary>
        void ConsumeAllPurchases();

        /// <summary>
        /// Метод проводит завершение работы
        /// </summary>
        void Destruct();

        /// <summary>
        ///  Метод выполняет иннициализацию адаптера.
        /// </summary>
        /// <param name="list">
        /// Параметр содержит информацию о бандлах  
        /// </param>
        void Init(List<BankData> list);

        /// <summary>
        /// Выполняет покупку товара. 
        /// </summary>
        /// <param name="sku">
        /// Название товара  
        /// </param>
        void Purchase(string sku);

        /// <summary>
        /// Метод переводит магазин в состоние инициализации покупки.
        /// </summary>
        void UnsetBlock();

        #endregion
    }
}
