/*
 * Declares an empty QuestDialogData class with no members.
 */
namespace App.View.Windows.Quests
{
    public class QuestDialogData
    {
    }
}
