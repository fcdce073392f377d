/*
 * Holds one item's catalogue and inventory fields, along with small helpers derived from them.
 * Clone makes a fresh item with an empty Count. InstallTime gives a value only for armor and
 * scales with the square of RequiredLevel. GetGrade turns the numeric grade into the name that
 * ItemFace lowercases to find a grade overlay sprite. GetHintInfo builds tooltip data from the
 * title, the info text and, if asked, the count.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace App.Controller.Items
{
    public class ItemData
    {
        public int Id = 0;
        public int Tid = 0;

        public string Title = string.Empty;
        public string Info = string.Empty;
        public string Face = string.Empty;
        public string Tag = string.Empty;

        public float Value = 0.0f;

        public SecretInt SellPrice = new SecretInt(0);
        public SecretInt RequiredLevel = new SecretInt(0);
        public SecretInt Count = new SecretInt(0);

        public int Type = 0;
        public int SubType = 0;
        public int Grade = 0;
        public int Stack = 0;

        public tk2dSpriteCollectionData Textr = null;

        public string SkillClass = string.Empty;

        public ItemData()
        {
        }

        /// <summary>
        /// Copies every field except two: Count is reset to a new SecretInt(0), so the copy holds
        /// none of the source's stock, and Textr is not assigned, so it stays null on the copy.
        /// </summary>
        public ItemData Clone()
        {
            return new ItemData()
            {
                Id = this.Id,
                Tid = this.Tid,

                Title = this.Title,
                Info = this.Info,
                Face = this.Face,
                Tag = this.Tag,

                Value = this.Value,

                SellPrice = this.SellPrice,
                RequiredLevel = this.RequiredLevel,
                Count = new SecretInt(0),

                Type = this.Type,
                SubType = this.SubType,
                Grade = this.Grade,
                Stack = this.Stack,

                SkillClass = this.SkillClass,
            };
        }

        /// <summary>
        /// Applies only to armor and is RequiredLevel squared times 100. For example, RequiredLevel
        /// 3 gives 3 * 3 * 100 = 900. Any item that is not armor gives 0.
        /// </summary>
        public int InstallTime
        {
            get
            {
                if (this.IsArmor())
                {
                    return this.RequiredLevel.Value * this.RequiredLevel.Value * 100;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Grades 1 to 5 map to fixed English names, and any other value, including 0, gives an
        /// empty string. ItemFace.GetSprite(ItemData, float) lowercases the result as a sprite
        /// name, so Grade 3 becomes "rare".
        /// </summary>
        public string GetGrade()
        {
            if (this.Grade == 1)
            {
                return "Poor";
            }
            else if (this.Grade == 2)
            {
                return "Uncommon";
            }
            else if (this.Grade == 3)
            {
                return "Rare";
            }
            else if (this.Grade == 4)
            {
                return "Artefact";
            }
            else if (this.Grade == 5)
            {
                return "Legend";
            }
            else
            {
                return string.Empty;
            }
        }

        public bool IsArmor()
        {
            return this.Type == 120;
        }

        public bool IsCombat()
        {
            return this.Type == 20;
        }

        /// <summary>
        /// Copies Title and Info into a new hint. With showCount true, it also adds a row with the
        /// localized "Count" label and Count.Value formatted by TextUtils.CurrencyFormat.
        /// </summary>
        public App.Core.HintManager.HintData GetHintInfo(bool showCount = false)
        {
            App.Core.HintManager.HintData hint = new App.Core.HintManager.HintData();
            hint.Title = this.Title;
            hint.Info = this.Info;
            if (showCount)
            {
                hint.AddMoreInfo(App.Localization.Lang.Transl("Count"), TextUtils.CurrencyFormat(this.Count.Value));
            }
            return hint;
        }
    }
}
