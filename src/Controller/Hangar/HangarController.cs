using App.Controller.Laboratory;

namespace App.Controller.Hangar
{
    public static class HangarController
    {
        /// <summary>
        /// The hangar shows with the laboratory; entering it needs the research tagged open_hangar
        /// (HangarContainer checks that).
        /// </summary>
        public static bool IsEnabledInGame()
        {
            return LaboratoryController.IsEnabledInGame();
        }
    }
}
