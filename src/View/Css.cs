using System;
using UnityEngine;

namespace App.View
{
    /// <summary>
    /// Text colours: the tk2d inline colour tags ("^C" + RRGGBBAA) and the same colours as Color.
    /// </summary>
    public static class Css
    {
        const string Gold = "FFD200FF";
        const string White = "FFFFFFFF";
        const string Green = "3BFF00FF";
        const string Grey = "9D9D9DFF";
        const string Red = "FF0000FF";

        public const string GOLD_TEXT = "^C" + Gold;
        public const string WHITE_TEXT = "^C" + White;
        public const string GREEN_TEXT = "^C" + Green;
        public const string GREEY_TEXT = "^C" + Grey;

        public static readonly Color GOLD_COLOR = ToColor(Gold);
        public static readonly Color WHITE_COLOR = ToColor(White);
        /// <summary>
        /// A price the player can pay, and one he cannot.
        /// </summary>
        public static readonly Color GOLD = ToColor(Gold);
        public static readonly Color NO_GOLD = ToColor(Red);
        public static readonly Color DONATE = ToColor(Green);
        public static readonly Color NO_DONATE = ToColor(Red);
        /// <summary>
        /// A requirement that is met, and one that is not.
        /// </summary>
        public static readonly Color YES_LEVEL = ToColor(Green);
        public static readonly Color NO_LEVEL = ToColor(Red);

        /// <summary>
        /// grade is ItemData.GetGrade(): Poor, Uncommon, Rare, Artefact, Legend; others are white.
        /// </summary>
        public static Color GetColorByItemGrade(string grade)
        {
            return ToColor(GetGradeColor(grade));
        }

        public static string GetFontByItemGrade(string grade)
        {
            return "^C" + GetGradeColor(grade);
        }

        static string GetGradeColor(string grade)
        {
            switch (grade)
            {
                case "Poor": return Grey;
                case "Uncommon": return Green;
                case "Rare": return "0070DDFF";
                case "Artefact": return "A335EEFF";
                case "Legend": return "FF8000FF";
                default: return White;
            }
        }

        static Color ToColor(string rgba)
        {
            uint value = Convert.ToUInt32(rgba, 16);
            return new Color((value >> 24) / 255f, (value >> 16 & 0xFF) / 255f, (value >> 8 & 0xFF) / 255f, (value & 0xFF) / 255f);
        }
    }
}
