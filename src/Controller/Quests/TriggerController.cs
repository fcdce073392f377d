using App.Controller.Achievement;

namespace App.Controller.Quests
{
    /// <summary>
    /// Game events (a trigger type, its value and how much it adds) that quest dialog steps, quest
    /// tasks and achievements wait for.
    /// </summary>
    public static class TriggerController
    {
        public const string T_SHOW_SCREEN = "show_screen";
        public const string T_SHOW_SCREEN_COMPLETE = "show_screen_complete";

        /// <summary>
        /// The dialog step goes first, so that a skippable one it shows is passed on at once; then
        /// the quest tasks and the achievements count the trigger.
        /// </summary>
        public static void Add(string trigger, string value, int count = 1)
        {
            QuestController.CheckStep(trigger, value, count);
            QuestController.PassDialog(trigger, value, count);
            QuestController.CheckTrigger(trigger, value, count);
            AchivController.CheckTrigger(trigger, value, count);
        }
    }
}
