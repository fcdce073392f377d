using App.Controller.Skills;

namespace App.Controller.Characters
{
    /// <summary>
    /// Effects info data.
    /// </summary>
    public class EffectInfoData
    {
        /// <summary>
        /// The crit chance.
        /// </summary>
        public int CritChance;

        /// <summary>
        /// The miss chance.
        /// </summary>
        public int MissChance;

        /// <summary>
        /// The minimum damage.
        /// </summary>
        public int MinDamage;

        /// <summary>
        /// The max damage.
        /// </summary>
        public int MaxDamage;

        /// <summary>
        /// The cool down.
        /// </summary>
        public int CoolDown;
        
        /// <summary>
        /// The skill.
        /// </summary>
        private SkillData _skill;

        /// <summary>
        /// The target.
        /// </summary>
        public string Target = string.Empty;
        
        /// <summary>
        /// Color library
        /// </summary>
        private static readonly string TK_WHITE = "^CFFFFFFFF";
        /// <summary>
        /// Color tags are prefixed to each text block. The left column is white labels and the
        /// right column is green values.
        /// </summary>
        private static readonly string TK_GREEN = "^C3BFF00FF";
        private static readonly string TK_YELLOW = "^CFFFF0FFF";

        /// <summary>
        /// Initializes a new instance of the <see cref="EffectInfoData"/> class.
        /// </summary>
        /// <param name="skill">The skill.</param>
        public EffectInfoData(SkillData skill)
        {
            this._skill = skill;
        }

        /// <summary>
        /// Sets the damage.
        /// </summary>
        /// <param name="minDamage">The minimum damage.</param>
        /// <param name="maxDamage">The max damage.</param>
        public void SetDamage(int minDamage, int maxDamage)
        {
            this.MinDamage = minDamage;
            this.MaxDamage = maxDamage;
        }

        /// <summary>
        /// Gets the information left part.
        /// </summary>
        /// <returns>The information left part<see cref="string"/></returns>
        public string GetInfoLeftPart()
        {
            var result = TK_WHITE;
            result += Localization.Lang.Transl("Target");
            // The damage row appears only when a damage range is set. Its presence must match in
            // GetInfoRightPart so the rows of both columns line up.
            if (this.MinDamage > 0 || this.MaxDamage > 0)
            {
                result += "\n" + Localization.Lang.Transl("Damage");
            }

            result += "\n" + Localization.Lang.Transl("Chance") + "/" + Localization.Lang.Transl("Crit");
            // A cooldown of 1 or less is hidden. This condition must also stay the same in both
            // parts.
            if (this._skill.CoolDown > 1)
                result += "\n" + Localization.Lang.Transl("Cooldown");
            
            return result;
        }

        /// <summary>
        /// Gets the information right part.
        /// </summary>
        /// <returns>The information right part<see cref="string"/></returns>
        public string GetInfoRightPart()
        {
            var result = TK_GREEN;
            // _skill must be set here, so calling this after Destruct throws.
            result += Localization.Lang.Transl(this._skill.GetTarget());
            if (this.MinDamage > 0 || this.MaxDamage > 0)
            {
                // Min 10 and max 15 display as "10-15".
                result += "\n" + this.MinDamage + "-" + this.MaxDamage;
            }

            result += "\n" + this._skill.HitChance + "/" + this._skill.CritChanse;
            if (this._skill.CoolDown > 1)
                result += "\n" + this._skill.CoolDown;

            return result;
        }

        /// <summary>
        /// Destructs this instance.
        /// </summary>
        public void Destruct()
        {
            // Releases the skill reference. After this, both info methods fail.
            this._skill = null;
        }
    }
}
