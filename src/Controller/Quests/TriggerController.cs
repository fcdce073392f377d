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
        /// A skippable step of this trigger first passes the dialog on screen, then the step is
        /// chosen and shown; then the quest tasks and the achievements count the trigger.
        /// </summary>
        public static void Add(string trigger, string value, int count = 1)
        {
            QuestController.PassDialog(trigger, value, count);
            QuestController.CheckStep(trigger, value, count);
            QuestController.CheckTrigger(trigger, value, count);
            AchivController.CheckTrigger(trigger, value, count);
        }
    }
}
