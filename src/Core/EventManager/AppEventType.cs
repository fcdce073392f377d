namespace App.Core.EventManager
{
    /// <summary>
    /// Представляет перечень типов событий.
    /// </summary>
    public enum AppEventType
    {
        /// <summary>
        /// Представляет событие "Не определено".
        /// </summary>
        None,
        /// <summary>
        /// Values are implicit and follow declaration order from None at 0, so GameChangeEnergy is
        /// 1. Inserting a member renumbers every later one.
        /// </summary>
        GameChangeEnergy,
        HideShadow,
        DressItem,
        ChangeCharacterStats,
        ChangeSetting,
        /// <summary>
        /// Представляет событие "Сервер: Обновит информацию о предметах".
        /// </summary>
        ServerItems,
        /// <summary>
        /// Представляет событие "Сервер: Обновит информацию о персонажах".
        /// </summary>
        ServerCharacters,
        /// <summary>
        /// Представляет событие "Сервер: Обновит информацию о бое".
        /// </summary>
        ServerCombat,
        /// <summary>
        /// Представляет событие "Сервер: Обновит информацию о сообщениях".
        /// </summary>
        ServerMessages,
        /// <summary>
        /// Представляет событие "Сервер: Обновит информацию о пользователе".
        /// </summary>
        ServerUser,
        /// <summary>
        /// Представляет событие "Сервер: Обновит информацию о пользовательских квестах".
        /// </summary>
        ServerQuests,
        /// <summary>
        /// Представляет событие "Сервер: Завершить бой".
        /// </summary>
        ServerFinishCombat,
        /// <summary>
        /// Представляет событие "Сервер: Обновит информацию о боссе".
        /// </summary>
        ServerBossCombatStatus,
        /// <summary>
        /// Представляет событие "Сервер: Обновит информацию о статусе боя".
        /// </summary>
        ServerCombatStatus,
        /// <summary>
        /// Представляет событие "Сервер: Обновит информацию о запросах на бой".
        /// </summary>
        ServerCombatRequest,
        /// <summary>
        /// Представляет событие "Сервер: Обновит информацию об результате боя".
        /// </summary>
        ServerCombatResult,
        /// <summary>
        /// Представляет событие "Сервер: Обновит информацию о чатах".
        /// </summary>
        ServerChat,
        /// <summary>
        /// Представляет событие "Сервер: Обновит информацию о исследованиях".
        /// </summary>
        ServerResearch,
        /// <summary>
        /// Представляет событие "Обновит информацию о персонаже".
        /// </summary>
        ChangeStaff,
        SelectCombatItem,
        /// <summary>
        /// Представляет событие "Завершить исследование".
        /// </summary>
        UpdateResearch,
        /// <summary>
        /// Представляет событие "Сервер: Обновит информацию о достиженнях".
        /// </summary>
        ServerAchiv,
        ServerNewCharacter,
        /// <summary>
        /// Представляет событие "Сервер: Завершить исследования".
        /// </summary>
        ServerResearchComplete,
        /// <summary>
        /// Представляет событие "Сервер: Завершить покупку".
        /// </summary>
        ServerConsumePurchase,
        /// <summary>
        /// Представляет событие "Сервер: Обновить специальное предложение".
        /// </summary>
        ServerSpecialProposition,
        /// <summary>
        /// Представляет событие "Завершилась неудачей покупка".
        /// </summary>
        PurchaseFailed,
        /// <summary>
        /// Представляет событие "Завершилась успехом покупка".
        /// </summary>
        PurchaseSucceeded,
        /// <summary>
        /// Add new events after the last member so the values of existing ones stay fixed.
        /// </summary>
        SocialRequests,
        ServerUnexpectedFinishCombat,
        ServerTournament,
        ServerBossCombatUsers,
        Ginger,
    }
}
