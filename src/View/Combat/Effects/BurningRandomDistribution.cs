/*
 * When cast on its own creator, gives fresh Burning effects to up to two distinct living enemies
 * picked at random.
 */
using System.Collections.Generic;
using App.Controller.Characters;
using App.Controller.Skills;
using UnityEngine;

namespace App.View.Combat.Effects
{
    public class BurningRandomDistribution : BaseEffect
    {
        public BurningRandomDistribution()
            : base()
        {

        }

        public override void OnActivate()
        {
            base.OnActivate();
            
            // Activations on any other target stop here, after base.OnActivate has run.
            if(_charTarget != _charCreator) return;
            
            List<CharacterData> eTmpTarget = new List<CharacterData>();
            
            var et = _charCreator.EnemyTeam;

            if(et != null)
                foreach (var ch in et.GetCharList())
                {
                    if(ch != null && !ch.IsDie())
                        eTmpTarget.Add(ch);
                }
            
            
            // Each pick is removed from the list, so no enemy is chosen twice; one living enemy
            // means one pass, and none means no pass.
            for(var i = 0; eTmpTarget.Count > 0 && i < 2; i++)
            {
                var targetCharacterData = eTmpTarget[Random.Range(0, eTmpTarget.Count)];
                eTmpTarget.Remove(targetCharacterData);
                
                // A new Burning effect is fetched for each pick, activated from the creator, then
                // recorded on that enemy.
                var bse = SkillController.GetEffectBySkill(_charCreator, "Burning");
                if(bse != null)
                {
                    Debug.Log("add to char: "+ targetCharacterData.Name);
                    bse.Activate(_charCreator, targetCharacterData, null);
                    targetCharacterData.AddActivateSkill(bse.Skill);
                }
            }
        }

    }
}
