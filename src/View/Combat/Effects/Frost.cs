/*
 * After the usual tick, uses up target charge equal to StatMod2 rounded up (1.2 gives 2), whether
 * or not the tick dealt damage.
 */
using App.Controller.Characters;
using UnityEngine;

namespace App.View.Combat.Effects
{
    public class Frost : BaseDot
    {
        public Frost()
            : base()
        {
            
        }

        protected override void SetDamage()
        {
            base.SetDamage();
            _charTarget.UseCharge(Mathf.CeilToInt(Skill.StatMod2));
        }
    }
}
