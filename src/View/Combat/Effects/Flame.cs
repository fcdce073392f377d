/*
 * After its own damage tick, moves the Flame effect found on the target to a random living
 * teammate of that target, using up one turn of duration per move.
 */
using System.Collections.Generic;
using App.Controller.Characters;
using App.Controller.Skills;
using UnityEngine;

namespace App.View.Combat.Effects
{
    public class Flame : BaseDot
    {
        public Flame()
            : base()
        {
        }

        public override void ActivateOnStartAttack()
        {
            base.ActivateOnStartAttack();

            var tmpTarget = new List<CharacterData>();
            var tt = _charTarget.CharTeam;
            if(tt != null)
                foreach (var ch in tt.GetCharList())
                {
                    if(ch != null && !ch.IsDie() && ch != _charTarget)
                        tmpTarget.Add(ch);
                }

            // With no other living teammate, the effect stays where it is and its duration is left
            // alone.
            if(tmpTarget.Count <= 0)
                return;

            var targetCharacterData = tmpTarget[Random.Range(0, tmpTarget.Count)];
            
            var bed = _charTarget.EffectModificator.GetEffectByClassName("Flame");
            if(bed != null)
            {
                _charTarget.EffectModificator.RemoveEffect(bed);
                // Decremented after removal: a duration of 3 becomes 2 and the effect moves on,
                // while 1 becomes 0 and the effect is gone.
                bed.DecrementDuration();
                if( bed.GetDuration() > 0)
                {
                    targetCharacterData.EffectModificator.MoveEffect(bed);
                    // Later hooks on this instance then act on the new holder.
                    _charTarget = targetCharacterData;
                }
            }
        }
    }
}
