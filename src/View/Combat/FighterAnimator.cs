/*
 * Runs one fighter's side of a skill use in combat. A caller first picks the skill with
 * PreUseSkill, which fetches its effect, then UseSkill sets the opponent and starts the effect.
 * The effect calls CompleteActivationSkill back, and that method applies damage and triggered
 * buffs to each target, spends energy and charge, refreshes both teams and clears the per-attack
 * state. _skill, _opponent and _initiatorEffect carry the attack between these steps, so
 * PreUseSkill must come before UseSkill. Passive skills skip this path and go through
 * SetPassiveSkill instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App.Controller.Characters;
using App.Controller.Skills;
using App.Controller.Quests;
using App.View.Combat.Effects;
using App.Core.TaskManager;

namespace App.View.Combat
{
	public class FighterAnimator
	{
		private Fighter _fighter;
		private SkillData _skill;
		private Fighter _opponent;
		private BaseEffect _initiatorEffect;
		private TaskExecutor _taskExecutor = new TaskExecutor();

		public FighterAnimator(Fighter fighter)
		{
			_fighter = fighter;
		}

		/// <summary>
		/// Applies a passive skill at once, without charge, when the skill's target type matches
		/// the given opponent. Nothing happens for a null skill, a skill with no effect, or a
		/// target that does not match.
		/// </summary>
		public void SetPassiveSkill(SkillData skill, Fighter opponent)
		{
			BaseEffect effect = null;
			if (skill != null)
			{
				effect = SkillController.GetEffect(skill);
				if (effect != null && IsEnabledTarget(skill, opponent))
				{
					effect.Activate(_fighter.GetCharacterData(), opponent.GetCharacterData());
					effect.OnSetPassiveAction();
				}
			}
		}

		private bool IsEnabledTarget(SkillData skill, Fighter opponent)
		{
			// Self matches only the same Fighter instance, AllAllies matches the same side and
			// AllEnemies the other side. Every other target type yields false.
			if (skill.Target == SkillData.TargetType.Self && _fighter == opponent)
			{
				return true;
			}

			if (skill.Target == SkillData.TargetType.AllAllies && _fighter.IsEnemy() == opponent.IsEnemy())
			{
				return true;
			}

			if (skill.Target == SkillData.TargetType.AllEnemies && _fighter.IsEnemy() != opponent.IsEnemy())
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Stores the skill and its effect for the coming UseSkill and returns the effect. It
		/// returns null when the skill is null or has no effect.
		/// </summary>
		public BaseEffect PreUseSkill(SkillData skill)
		{
			_skill = skill;
			_initiatorEffect = null;
			if (_skill != null)
			{
				_initiatorEffect = SkillController.GetEffect(_skill);
			}
			return _initiatorEffect;
		}

		public BaseEffect GetCurrentEffect ()
		{
			return _initiatorEffect;
		}

		public void UseSkill(Fighter opponent)
		{
			_opponent = opponent;
			ActivationSkill();
			_fighter.SetActiveAttack(false);
		}


		private void ActivationSkill()
		{
			if (_skill == null)
			{
				return;
			}

			// Skills whose damage types include Counter skip the counter-attack check below.
			bool isBatActionAttac = _skill.DamageTypes.Contains(SkillData.DemageType.Counter);

			// The skill acts only if CanUseCharge passes. The charge itself is deducted later in
			// CompleteActivationSkill, and only for the player's side.
			if (_skill.CanUseCharge())
			{
				_skill.Use();
				if (_initiatorEffect != null)
				{
					_initiatorEffect.Activate(_fighter.GetCharacterData(), _opponent.GetCharacterData());

					// The callback is set before OnUseAction hands control to the effect, so
					// CompleteActivationSkill runs whenever the effect invokes it.
					_initiatorEffect.OnCompleteActivation = CompleteActivationSkill;
					_initiatorEffect.OnUseAction();

					_initiatorEffect.Tpl = 50;

					TriggerController.Add("use_skill", _skill.Tid.ToString());
					TriggerController.Add("use_skill_type", _skill.Type);
					if (_skill.ItemCreator != null)
					{
						TriggerController.Add("use_item", _skill.ItemCreator.Tid.ToString());
					}

					// Only non-positive action skills move the fighter to the opponent's hit
					// position for this skill.
					if (_skill.IsPossitive() == false && _skill.IsActionType() == true)
					{
						if (_fighter.IsEnemy() == false)
						{
							TriggerController.Add("attack_enemy", _skill.Tid.ToString());
						}
						_fighter.SetPositionInTurn(_opponent.GetPositionToHit(_skill));
					}
					_fighter.ParseAnimations(_initiatorEffect.GetAnimations());

					_fighter.SetStartPositionInTurn();

					if (!isBatActionAttac)
					{
						// Handed to the fighter as a task action rather than run immediately.
						_fighter.AddTaskAction(CheckCounterAttack);
					}
					
				}
			}
		}

		private void CheckCounterAttack()
		{
			CharacterData initiator = _fighter.GetCharacterData();
			CharacterData target = _opponent.GetCharacterData();
			// Both fighters must be alive. Either the initiator's modifier, checked as attacker,
			// or the target's modifier can approve the counter. The target then uses its general
			// CounterAttackSingleEnemy skill back on this fighter, and its activated skill list is
			// cleared afterwards.
			if (!initiator.IsDie() && !target.IsDie())
			{
				bool check1 = initiator.EffectModificator.IsContrAttack(_fighter.GetLastUseEffect(), true);
				bool check2 = target.EffectModificator.IsContrAttack(_fighter.GetLastUseEffect(), false);
				if (check1 || check2)
				{
					SkillData contrSkill = SkillController.GetGeneralSkill(target, "CounterAttackSingleEnemy");
					if (contrSkill != null)
					{
						_opponent.PreUseSkill(contrSkill);
						_opponent.AttackOpponent(_fighter);
						_opponent.DisplayEffect(contrSkill);
						target.CleanActivatedSkills();
					}
				}
			}
		}

		/// <summary>
		/// Applies the initiator's attack-buff skills tied to the current skill. It is called once
		/// with isSelf true, then once per target. On the self call only Self-target buffs land on
		/// the initiator. On a target call, Self-target buffs are activated against that target and
		/// OneAlly or OneEnemy buffs land on it. Self buffs need CanBuff to pass; the single-target
		/// ones do not. numberFighter is the target's 1-based index.
		/// </summary>
		private void AddAttackBuf(bool isSelf, Fighter opponent = null, int numberFighter = 0)
		{
			if (_skill == null)
			{
				return;
			}
			
			CharacterData character = _fighter.GetCharacterData();

			CharacterData opponentC = null;
			if (opponent != null)
			{
				opponentC = opponent.GetCharacterData();
			}
			List<SkillData> atckeffects = character.GetAttackBufSkill(_skill);
			
			bool canBytton = character.EffectModificator.CanBuff( GetCurrentEffect(), true);
			
			foreach (SkillData attackeffect in atckeffects)
			{
				BaseEffect effect = SkillController.GetEffect(attackeffect);
				if (effect != null)
				{
					effect.NumberFighterBuff = numberFighter;
					// Relies on _initiatorEffect being set, which holds when this is reached
					// through that effect's completion callback.
					_initiatorEffect.Tpl = -30;
					if (canBytton && isSelf && attackeffect.Target == SkillData.TargetType.Self)
					{
						effect.Activate (character, character,  _initiatorEffect);
					}
					if (canBytton && !isSelf  && attackeffect.Target == SkillData.TargetType.Self)
					{
						effect.Activate (character, opponentC,  _initiatorEffect);
					}

					if (!isSelf && opponent != null)
					{
						if (attackeffect.Target == SkillData.TargetType.OneAlly || attackeffect.Target == SkillData.TargetType.OneEnemy)
						{
							effect.Activate (character, opponentC,  _initiatorEffect);
						}
					}
				}
			}
		}

		private void CompleteActivationSkill()
		{
			// Self-side buffs and triggered effects are applied before any target is hit.
			AddAttackBuf(true);
			AddSkillEfftcts(_skill, _fighter, _fighter, true);

			if (_skill == null)
			{
				return;
			}

			List<Fighter> opponents = new List<Fighter>();
			// Mass skills hit every living fighter on the opponent's team; other skills hit only
			// the chosen opponent.
			if (_skill.IsMass())
			{
				opponents = _opponent.GetTeam().GetFightersNotDie();
			}
			else
			{
				opponents.Add(_opponent);
			}

			// Every participant sees the initiating effect as current while energy and damage are
			// resolved. It is cleared again near the end.
			_fighter.GetCharacterData().EffectModificator.SetCurrentActiveEffect(_initiatorEffect);
			foreach (Fighter opponent in opponents)
			{
				opponent.GetCharacterData().EffectModificator.SetCurrentActiveEffect(_initiatorEffect);
			}
			
			bool resultUseEnergy1 = _fighter.GetCharacterData().EffectModificator.UseEnergy();
			bool resultUseEnergy2 = true;
			// Targets pay energy only for single-target skills; for a mass skill resultUseEnergy2
			// stays true. With one target, it holds that target's result.
			if (!_skill.IsMass())
			{
				foreach (Fighter opponent in opponents)
				{
					resultUseEnergy2 = opponent.GetCharacterData().EffectModificator.UseEnergy();
				}
			}
			bool resultUseEnergy = resultUseEnergy1 && resultUseEnergy2;
			int i = 1;

			foreach (Fighter opponent in opponents)
			{
				// An effect is fetched per target. Example: a mass skill against three living
				// fighters fetches three effects, and their attack buffs get indexes 1, 2 and 3.
				BaseEffect effectDamage = SkillController.GetEffect(_skill);

				effectDamage.Tpl = 70;

				AddAttackBuf(false, opponent, i);
				i++;

				if (effectDamage != null)
				{
					effectDamage.Activate(_fighter.GetCharacterData(), opponent.GetCharacterData());

					bool isDamage = effectDamage.OnDamageAction();
					// Triggered effects on the target, and removal of the initiator's on-hit
					// skills for action skills, happen only when OnDamageAction reports damage.
					if (isDamage)
					{
						AddSkillEfftcts(_skill, _fighter, opponent, false);
						if (_skill.IsActionType())
						{
							_fighter.GetCharacterData().EffectModificator.RemoveOnHitSkills();
						}
					}

					opponent.ParseAnimations(effectDamage.GetAnimations());

					if (opponent.IsEnemy())
					{
						TriggerController.Add("health_enemy_percent", opponent.GetCharacterData().PercentHealth(0).ToString());
						TriggerController.Add("charge_enemy_percent", opponent.GetCharacterData().PercentCharge(0).ToString());
					} else {
						TriggerController.Add("health_percent", opponent.GetCharacterData().PercentHealth(0).ToString());
						TriggerController.Add("charge_percent", opponent.GetCharacterData().PercentCharge(0).ToString());
					}
				}

				opponent.GetCharacterData().EffectModificator.OnCompleteActivationEffect(effectDamage, false);
			}
			
			// Charge is spent only by the player's fighters, and only when the energy uses above
			// all returned true.
			if (!_fighter.IsEnemy() && resultUseEnergy)
			{
				_skill.UseCharge();
			}
			_fighter.CheckUseStep();
			_fighter.GetCharacterData().EffectModificator.OnCompleteActivationEffect(_initiatorEffect, true);

			_fighter.GetCharacterData().EffectModificator.RemoveAttackBuf();
			foreach (Fighter opponent in opponents)
			{
				opponent.GetCharacterData().EffectModificator.RemoveAttackBuf();
			}

			// Refreshes every fighter on both teams, not only the participants.
			foreach (Fighter f in _fighter.GetTeam().GetFighters())
			{
				f.UpdateStatus(false);
			}
			foreach (Fighter f in _fighter.GetTeam().GetOpponentTeam().GetFighters())
			{
				f.UpdateStatus(false);
			}

			_fighter.GetCharacterData().EffectModificator.SetCurrentActiveEffect(null);
			foreach (Fighter opponent in opponents)
			{
				opponent.GetCharacterData().EffectModificator.SetCurrentActiveEffect(null);
			}
			// Item-created skills add a CheckTeamIsDie action to the initiator's animations.
			if (_skill.ItemCreator != null)
			{
				List<AnimateAction> actions = new List<AnimateAction>();
				AnimateAction action = new AnimateAction(AnimateType.CheckTeamIsDie);
				actions.Add(action);
				_fighter.ParseAnimations(actions);
			}
		}

		/// <summary>
		/// Applies the creator's buff and debuff skills whose TriggerSkill equals the used skill's
		/// Tid, once CanAddEffect approves them (it is told whether both fighters are on the same
		/// side). On the self pass only Self-target ones apply, recorded on the creator. On a
		/// target pass, AllAllies ones apply to same-side targets and are recorded on the creator,
		/// while OneEnemy and OneAlly ones apply to the target and are recorded on it. Example: a
		/// buff with TriggerSkill 12 and Target Self fires on the self pass after skill 12.
		/// </summary>
		private void AddSkillEfftcts(SkillData skill, Fighter creator, Fighter target, bool self)
		{
			CharacterData creatorChar = creator.GetCharacterData();
			CharacterData targetChar = target.GetCharacterData();
			foreach (SkillData skillT in creatorChar.GetEnabledEffectSkill())
			{
				if (skillT.Type == "buff" || skillT.Type == "debuff")
				{
					if (skillT.TriggerSkill == skill.Tid)
					{
						BaseEffect effect = SkillController.GetEffect(skillT);
						bool check = false;
						if (effect != null)
						{
							check = effect.CanAddEffect(creatorChar, targetChar, (creator.IsEnemy() == target.IsEnemy()), self);
						}
						if (check)
						{
							if (skillT.Target == SkillData.TargetType.Self && self)
							{
								effect.Activate (creatorChar, creatorChar,  _initiatorEffect);
								creatorChar.AddActivateSkill(skillT);
							}
							else if (skillT.Target == SkillData.TargetType.AllAllies && creator.IsEnemy() == target.IsEnemy() && !self)
							{
								effect.Activate (creatorChar, targetChar,  _initiatorEffect);
								creatorChar.AddActivateSkill(skillT);
							}
							else if (skillT.Target == SkillData.TargetType.OneEnemy && !self)
							{
								effect.Activate (creatorChar, targetChar, _initiatorEffect);
								targetChar.AddActivateSkill(skillT);
							}
							else if (skillT.Target == SkillData.TargetType.OneAlly && !self )
							{
								effect.Activate (creatorChar, targetChar, _initiatorEffect);
								targetChar.AddActivateSkill(skillT);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Clears queued tasks before destroying the executor.
		/// </summary>
		public void Destruct()
		{
			CleanData();
			_fighter = null;
			_taskExecutor.Clean();
			_taskExecutor.Destruct();
			_taskExecutor = null;
		}

		private void CleanData()
		{
			_skill = null;
			_opponent = null;
		}
	}
}
