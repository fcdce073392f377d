/*
 * Pairs a perk type string with an integer value. PerkType gathers the known type strings as
 * constants, so code can compare Type against them instead of repeating literals.
 */
using System;

namespace App.Controller.Skills
{
    /// <summary>
    /// Умение
    /// </summary>
    public class PerkData
    {
        /// <summary>
        /// Тип/действие умения
        /// </summary>
        public string Type = string.Empty;

        public int Value;

        #region public methods

        /// <summary>
        /// Конструктор
        /// </summary>
        public PerkData(string type, int value)
        {
            Type = type;
            Value = value;
        }

        #endregion public methods
    }

    /// <summary>
    /// Перечень типов умений
    /// </summary>
    public class PerkType
    {
        /// <summary>
        /// Undefined equals the empty string used as Type's field initializer, although the
        /// constructor always overwrites Type.
        /// </summary>
        public const string Undefined = "";
        public const string Active = "active";
        public const string Random = "random";
        public const string Vitality = "vitality";
        public const string EnemyVitality = "en_vitality";
        public const string PassiveDemag = "p_demag";
        public const string PassiveVitality = "p_vitality";
        public const string PassiveDefense = "p_defense";
        public const string PassiveCrit = "p_crit";
    }
}
