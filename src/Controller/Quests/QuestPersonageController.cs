/*
 * Looks up a quest personage by PersTid in AppData.PersonageList. It returns the first match or,
 * when none matches, a new default QuestPersonageData rather than null.
 */
namespace App.Controller.Quests
{
    public class QuestPersonageController
    {
        #region Static methods

        public static QuestPersonageData GetPersonageByTid(int id)
        {
            var pers = new QuestPersonageData();
            foreach (var personif in Data.AppData.PersonageList)
            {
                if (id != personif.PersTid) continue;
                pers = personif;
                break;
            }
            return pers;
        }

        #endregion
    }
}
