using App.Controller.Laboratory;

namespace App.Controller.Workshop
{
    public static class WorkshopController
    {
        /// <summary>
        /// The workshop opens with the research tagged open_workshop.
        /// </summary>
        public static bool IsEnabledInGame()
        {
            return ResearchController.IsOpenWorkshop();
        }
    }
}
