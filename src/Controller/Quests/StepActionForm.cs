/*
 * Captures an action type and value at construction and passes both to QuestController.InitAction
 * when LaunchAction is called, so the action runs later than the form is built.
 */
namespace App.Controller.Quests
{
    public class StepActionForm
    {
        #region Fields

        private string _actionType = string.Empty;
        private string _actionValue = string.Empty;

        #endregion

        public StepActionForm(string actionType, string actionValue)
        {
            _actionType = actionType;
            _actionValue = actionValue;
        }

        public void LaunchAction()
        {
            QuestController.InitAction(_actionType, _actionValue);
        }
    }
}
