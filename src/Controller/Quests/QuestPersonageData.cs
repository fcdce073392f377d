/*
 * Describes a dialog personage and converts a relation string into the RelationE value it also
 * stores.
 */
namespace App.Controller.Quests
{
    public class QuestPersonageData
    {
        public enum RelationE
        {
             Ally,
             Rival,
             Neutral,
             /// <summary>
             /// Friend is an alias with Ally's underlying value, so the two compare equal.
             /// </summary>
             Friend = Ally
        }

        #region Переменные

        public string BgType = string.Empty;
        public string Face = string.Empty;
        public string Name = string.Empty;
        public string PersRelation = string.Empty;
        public int PersTid;
        public RelationE Relation;

        #endregion

        /// <summary>
        /// Stores the result in Relation as well as returning it. Matching is case-sensitive, so
        /// "Ally", unknown strings and null all give Neutral.
        /// </summary>
        public RelationE GetRElation(string relation)
        {
            Relation = RelationE.Neutral;
            if(relation == "ally")
            {
                Relation = RelationE.Ally;
            }
            else if(relation == "rival")
            {
                Relation = RelationE.Rival;
            }else if(relation == "neutral")
            {
                Relation = RelationE.Neutral;
            }
            return Relation;
        }
    }
}
