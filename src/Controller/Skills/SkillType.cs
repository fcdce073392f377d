/*
 * Groups skill type names as string constants; the hit, heal, charge and no-op variants all share
 * the action prefix.
 */
namespace App.Controller.Skills
{
    public static class SkillType
    {
        public const string DEFAULT = "";
        public const string PASSIVE = "passive";
        /// <summary>
        /// The identifier differs from its value: ACTION_HIT holds the bare action tag that the
        /// other action constants extend.
        /// </summary>
        public const string ACTION_HIT = "action";
        public const string ACTION_HEALTH = "action_heal";
        public const string ACTION_CHARGE = "action_charge";
        public const string ACTION_NOTHING = "action_nothing";
        public const string ATTACK_BUFF = "attack_buff";
        public const string BUFF = "buff";
        public const string DEBUFF = "debuff";
    }
}
