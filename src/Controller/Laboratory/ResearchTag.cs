/*
 * Tag strings carried by research entries. ResearchController.UpdateResearchAssets compares the
 * open and max/mult tags to set unlock flags and caps. Every other tag, such as the attack, def
 * and hp constants, is added to the characters' stat modifier.
 */
using UnityEngine;

namespace App.Controller.Laboratory
{
    public class ResearchTag
    {
        public const string Damage = "attack";
        public const string Defense = "def";
        public const string Stamina = "hp";

        public static string OpenHangar = "open_hangar";
        public static string OpenTournament = "open_tournament";
        public static string OpenWorkshop = "open_workshop";

        public static string MaxCountResearch = "max_count_research";
        public static string MaxCountCombatItem = "max_count_combat_item";
        public static string MultCountCombatItem = "mult_count_combat_item";
        public static string MaxCountInstallArmor = "max_count_install_armor";
    }
}
