using App.Controller.Laboratory;

namespace App.Controller.Friends
{
    public static class FriendsController
    {
        /// <summary>
        /// Friends show with the laboratory.
        /// </summary>
        public static bool IsEnabledInGame()
        {
            return LaboratoryController.IsEnabledInGame();
        }
    }
}
