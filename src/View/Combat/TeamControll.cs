/*
 * Runs one battle between the player's team and an enemy team as a chain of queued tasks. The
 * owner builds both sides with CreateTeam, links them with Init, and then calls Start(1) and
 * Start(2). The side whose lowest moxie is smaller opens each round. On each turn NextTeam picks
 * the side and NextStep queues the turn: enemy fighters are drawn automatically, while the
 * player's turn waits for a target click through OnFighterClick. UpdateAttakerAction queues the
 * attack and then NextTeam and NextStep again, until CheckTeamIsDie or Surrender ends the battle
 * through the finish callback.
 */
using App.Controller.Characters;
using App.Controller.Combat;
using App.Controller.Locations;
using App.Controller.Quests;
using App.Controller.Skills;
using App.Core.TaskManager;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace App.View.Combat
{
    /// <summary>
    /// Owns the single task queue and all turn state. Every turn step goes through the queue so
    /// that waits, pauses and death checks run in order.
    /// </summary>
    public class TeamControll
    {
        /// <summary>
        /// Side that opens every round. SelectFirstAttackTeam sets it once, and NextTeam returns to
        /// it whenever both sides have run out of attackers.
        /// </summary>
        private Team _startAttackTeam;
        /// <summary>
        /// Side whose turn it is. It stays null until the first NextTeam call, which is why
        /// NextTeam treats null as the start of a round.
        /// </summary>
        private Team _currentAttackTeam;

        private Team _userTeam;
        private Team _enemyTeam;

        private CombatPanel _panel;
        private Action<bool> _onFinishAction;

        private List<Fighter> _fighters;
        private List<Fighter> _fightersSort;

        /// <summary>
        /// Fighter acting this turn. On enemy turns it comes from GetNextFighter, and on player
        /// turns from SelectFighter. The attack pipeline sets it back to null at its end.
        /// </summary>
        private Fighter _attacker;

        /// <summary>
        /// The one queue that sequences the whole battle. Clean drops whatever is pending, which is
        /// how deaths and the finish cut a turn short.
        /// </summary>
        private TaskExecutor _taskManager = new TaskExecutor();

        /// <summary>
        /// Latches once a side dies or the player surrenders, so the finish callback is queued or
        /// called only once.
        /// </summary>
        private bool _isFinish;

		private bool _isSelectWeapoon;
		private bool _isSelectFighter;

        /// <summary>
        /// Condition read by WaitManualAttack. NextStep resets it to false at the start of each
        /// turn.
        /// </summary>
        private bool _isManualAttack;

        private bool _isBlocedClick;

        private SkillData _selectSkill;

        private MissionData _missionData;

        /// <summary>
        /// Level badges are shown only during the player's first manual turn. EndManualAttack sets
        /// this so later turns skip them.
        /// </summary>
        private bool _isFirstManualAttackComplete;

        public TeamControll(MissionData missionData, CombatPanel panel, Action<bool> onFinishAction)
        {
            this._missionData = missionData;

            this._panel = panel;
            this._onFinishAction = onFinishAction;

            this._isFirstManualAttackComplete = false;
        }

        /// <summary>
        /// Needs both teams from CreateTeam. The enemy team is switched to auto attack, and each
        /// team receives the other as its opponent.
        /// </summary>
        public void Init()
        {
            this._enemyTeam.SetAutoAttack();

            this._enemyTeam.Init(this._userTeam, this);
            this._userTeam.Init(this._enemyTeam, this);

            this._isFinish = false;

        }

        /// <summary>
        /// Refreshes both teams' combat status, then checks whether the fight is already decided.
        /// It does nothing when no mission data was given.
        /// </summary>
        public void UpdateCombatStatus()
        {
            if (this._missionData == null)
            {
                return;
            }

            this._userTeam.UpdateCombatStatus(false);
            this._enemyTeam.UpdateCombatStatus(false);

            CheckTeamIsDie();
        }


        /// <summary>
        /// Builds the player or enemy team inside that side's panel container. Both teams must
        /// exist before Init, Load, Start and most other calls.
        /// </summary>
        public void CreateTeam(bool isEnemy)
        {
            if (isEnemy)
            {
                this._enemyTeam = new Team(this._panel.GetTeamContainer(isEnemy), isEnemy, this);
            }
            else
            {
                this._userTeam = new Team(this._panel.GetTeamContainer(isEnemy), isEnemy, this);
            }
        }

        public void SetStartCondition()
        {
            this._enemyTeam.SetStartCondition();
            this._userTeam.SetStartCondition();
        }

        public void Load(int step)
        {
            this._enemyTeam.Load(step);
            this._userTeam.Load(step);
        }

        public CombatPanel GetPanel()
        {
            return this._panel;
        }

        /// <summary>
        /// Two-phase start: step 1 gathers fighters and picks the opening side, and step 2 queues
        /// the first turn. Any other step value does nothing.
        /// </summary>
        public void Start(int step)
        {
            if (step == 1)
            {
                this._panel.SetTeams(this);

                this._fighters = new List<Fighter>();
                this._fightersSort = new List<Fighter>();

                // User fighters come first in _fighters, followed by enemy fighters. The highlight
                // and preview loops below walk this list.
                this._fighters.AddRange(this._userTeam.GetFighters());
                this._fighters.AddRange(this._enemyTeam.GetFighters());

                this._fighters.ForEach(e =>
                {
                   e.SetStartMoxie();
                });

                this._panel.UpdateCharTurn(this._fightersSort);

                SelectFirstAttackTeam();
            }

            if (step == 2)
            {
                Debug.Log("Start step=" + step);

				// When the enemy opens, a quest trigger is raised and the queue waits on
				// CompleteShowDialog, so a dialog can play before the first turn.
				if (this._startAttackTeam == this._enemyTeam)
				{
					TriggerController.Add("enemy_attack_first", "1", 1);

					this._taskManager.AddTask(new TaskFunction(QuestController.CompleteShowDialog));
				}
                
                // NextTeam sees a null current side here, so it starts the round with the opening
                // side chosen in step 1.
                NextTeam();
                NextStep();

                this._panel.ResetOnDeffault();
            }
        }

        /// <summary>
        /// Lower minimum moxie moves first, and ties go to the player. Example: enemy minimum 3 and
        /// user minimum 5 gives the enemy the opening, while 4 and 4 gives the user.
        /// </summary>
        void SelectFirstAttackTeam()
        {
            int startMoxieEnemy = this._enemyTeam.GetMinMoxie();
            int startMoxieUser = this._userTeam.GetMinMoxie();

            this._startAttackTeam = startMoxieEnemy < startMoxieUser ? this._enemyTeam : this._userTeam;

        }

        /// <summary>
        /// Queues one turn for the current side. Every line here only adds tasks, so nothing runs
        /// until the executor reaches them. UpdateAttakerAction is queued last and continues the
        /// loop.
        /// </summary>
        void NextStep()
        {
            Debug.Log("NextStep");

            this._isManualAttack = false;
			bool isEnemyStep = false;

			if (this._currentAttackTeam == this._enemyTeam)
			{
				isEnemyStep = true;

				this._attacker = this._enemyTeam.GetNextFighter();
				this._enemyTeam.SetCurrentFighter(this._attacker);

                Debug.Log("NextStep = " + this._attacker);

                // With no enemy fighter left, the turn passes on and nothing more is queued for
                // this call.
                if (this._attacker == null)
                {
                    this._taskManager.Clean();
                    NextTeam();
                    NextStep();
                    return;
                }
			}

			this._taskManager.AddInstantTask(new TaskAction(StartNewStep));

			// After the new step starts, the queue pauses, waits for any dialog, checks for a
			// finished fight and calls ZeroDamage on the enemy team, all before the turn's input
			// phase.
			this._taskManager.Pause(10);
            this._taskManager.AddTask(new TaskFunction(QuestController.CompleteShowDialog));
            this._taskManager.AddInstantTask(new TaskAction(CheckTeamIsDie));
            this._taskManager.AddInstantTask(new TaskAction(this._enemyTeam.ZeroDamage));

            // Player turn: StartManualAttack opens input, the queue waits on WaitManualAttack, and
            // EndManualAttack closes input once the wait is over.
            if (!isEnemyStep)
			{
                Debug.Log("NextStep isEnemyStep [1]=" + isEnemyStep);
				this._taskManager.AddInstantTask(new TaskAction(StartManualAttack));
                this._taskManager.AddTask(new TaskFunction(WaitManualAttack));
				this._taskManager.AddInstantTask(new TaskAction(EndManualAttack));
			}
			else
			{
				// Enemy turn: the panel's manual-attack controls are closed and hidden instead of
				// opened.
				Debug.Log("NextStep isEnemyStep [2]=" + isEnemyStep);
				this._taskManager.AddInstantTask(new TaskAction(this._panel.EndManualAttack));
				this._taskManager.AddInstantTask(new TaskAction(this._panel.HideAll));
			}

			this._taskManager.AddInstantTask(new TaskAction(UpdateAttakerAction));
        }

        /// <summary>
        /// Runs as a queued task after the input phase, so the tasks it adds go after everything
        /// already queued. With no attacker, it only passes the turn on.
        /// </summary>
        void UpdateAttakerAction()
        {
            if (this._attacker != null)
            {
				this._taskManager.AddInstantTask(new TaskAction(this._attacker.ActivateEffectOnStartAttack));
                this._taskManager.AddTask(new TaskFunction(WaitAnimation));

                this._taskManager.AddInstantTask(new TaskAction(CheckTeamIsDie));
				// Attack pipeline: start effects, death checks, the attack itself, finish effects
				// and a save, each followed by a wait so animations and dialogs complete in order.
				// If CheckAttakerDie finds the attacker dead, it cleans the queue and the rest of
				// this chain is dropped.
				this._taskManager.AddInstantTask(new TaskAction(CheckAttakerDie));

				this._taskManager.AddInstantTask(new TaskAction(this._attacker.StartAttack));

				// CanAttack is read now, while the chain is being built, not when the StartAttack
				// task later runs.
				if (this._attacker.CanAttack())
				{
                    // An AutoAttack call is queued only for auto-attacking fighters. For others,
                    // only the animation wait and CompleteAttack follow.
                    if (this._attacker.IsAutoAttack())
                    {
                        this._taskManager.AddInstantTask(new TaskAction(this._attacker.AutoAttack));
						this._taskManager.Pause(2);
                    }

					this._taskManager.AddTask(new TaskFunction(WaitAnimation));
					this._taskManager.AddInstantTask(new TaskAction(this._attacker.CompleteAttack));
				}
				else
				{
					this._taskManager.AddInstantTask(new TaskAction(this._attacker.Stunned));
				}
				
                this._taskManager.Pause(5);
                this._taskManager.AddTask(new TaskFunction(WaitAnimation));
                this._taskManager.AddInstantTask(new TaskAction(CheckAttakerDie));
                this._taskManager.AddTask(new TaskFunction(QuestController.CompleteShowDialog));
				this._taskManager.AddInstantTask(new TaskAction(CheckTeamIsDie));

				this._taskManager.AddInstantTask(new TaskAction(this._attacker.ActivateEffectOnFinishAttack));
				this._taskManager.AddTask(new TaskFunction(WaitAnimation));
				this._taskManager.AddTask(new TaskFunction(QuestController.CompleteShowDialog));
				this._taskManager.AddInstantTask(new TaskAction(CheckTeamIsDie));
				this._taskManager.AddInstantTask(new TaskAction(SaveCombatStatus));
				// Clearing the attacker at the end keeps the next NextStep from reusing it.
				this._taskManager.AddInstantTask(new TaskAction(()=>
				{
					this._attacker = null;
				}));
			}

			// Queued after the pipeline so the next turn begins only once this one has fully
			// played out.
			this._taskManager.AddInstantTask(new TaskAction(NextTeam));
			this._taskManager.AddInstantTask(new TaskAction(NextStep));
        }

		/// <summary>
		/// Wait condition for the player's input phase. It turns true once OnFighterClick lands a
		/// weapon attack, or once StartManualAttack finds every user fighter already used.
		/// </summary>
		bool WaitManualAttack()
		{
			return this._isManualAttack;
		}

		/// <summary>
		/// Saves both teams and the enemy team's damage through CombatController. Skipped when
		/// there is no mission data.
		/// </summary>
		void SaveCombatStatus()
		{
			if (this._missionData == null)
			{
				return;
			}

			CombatController.SaveCombatStatus(this._userTeam, this._enemyTeam, this._enemyTeam.GetDamage());
		}

        /// <summary>
        /// Called from inside the pipeline. If the attacker died, the pending chain is dropped, the
        /// fighter is deactivated, the state is saved, and the turn passes on at once.
        /// </summary>
        void CheckAttakerDie()
        {
            if (this._attacker.GetCharacterData().IsDie())
            {
                this._taskManager.Clean();
                this._attacker.SetUnactive();
                SaveCombatStatus();
                NextTeam();
                NextStep();
            }
        }

        /// <summary>
        /// True only when both teams report true from WaitAnimation. OnFighterClick likewise
        /// refuses clicks unless both are true.
        /// </summary>
        bool WaitAnimation()
        {
			return this._userTeam.WaitAnimation() && this._enemyTeam.WaitAnimation();
        }

		/// <summary>
		/// Picks the side for the next turn. A null current side, or no attackers left on either
		/// side, starts a new round with the opening side and clears each team's per-round attack
		/// flags. Otherwise play switches only when the current side has attacked and the other
		/// side still has attackers. Example: the user attacked and the enemy has 2 left, so the
		/// enemy goes; with the enemy at 0 and the user at 1, the user keeps the turn.
		/// </summary>
		void NextTeam()
		{
			// Returns without doing anything after Destruct has cleared the teams.
			if (this._enemyTeam == null || this._userTeam == null)
			{
				return;
			}

			int countEnemyAttacker = this._enemyTeam.CountAttackerOnThisStep();
			int countUserAttacker = this._userTeam.CountAttackerOnThisStep();

			if (this._currentAttackTeam == null || (countEnemyAttacker == 0 && countUserAttacker == 0))
			{
				this._currentAttackTeam = this._startAttackTeam;

				this._enemyTeam.CleanAttackOnThisStep();
				this._userTeam.CleanAttackOnThisStep();

			}
			else
			{
				if (this._currentAttackTeam.IsAttackOnThisStep() && this._currentAttackTeam == this._userTeam && countEnemyAttacker > 0)
				{
					this._currentAttackTeam = this._enemyTeam;
					this._currentAttackTeam.SetAttackOnThisStep(false);
				}
				else if (this._currentAttackTeam.IsAttackOnThisStep() && this._currentAttackTeam == this._enemyTeam && countUserAttacker > 0)
				{
					this._currentAttackTeam = this._userTeam;
					this._currentAttackTeam.SetAttackOnThisStep(false);
				}
			}
		}

        /// <summary>
        /// Ignored while clicks are blocked or while either team's WaitAnimation is false. With no
        /// weapon selected, the click only selects the fighter in the panel.
        /// </summary>
        public void OnFighterClick(Fighter fighter)
        {
            if (this._isBlocedClick || !this._userTeam.WaitAnimation() || !this._enemyTeam.WaitAnimation())
            {
                return;
            }

            if (this._isSelectWeapoon)
            {
                bool isAttacked = this._userTeam.AttackFighter(this._selectSkill, fighter);

                // A skill without an ItemCreator ends the input phase on a successful attack. A
                // failed attack just hides the panel so the player can choose again.
                if (this._selectSkill.ItemCreator == null)
                {
                    if (isAttacked)
                    {
                        this._isManualAttack = true;
                    }
                    else
                    {
                        this._panel.HideAll();
                    }
                }
                else
                {
                    // A skill with an ItemCreator leaves the input phase open and shows the item
                    // list, after queuing a death check, a save and an animation wait, each with
                    // the extra true argument.
                    this._taskManager.AddInstantTask(new TaskAction(CheckTeamIsDie), true);
                    this._taskManager.AddInstantTask(new TaskAction(SaveCombatStatus), true);
                    this._taskManager.AddTask(new TaskFunction(WaitAnimation), true);
                    this._panel.ShowItems();
                }
            }
            else
            {
				this._panel.SelectFighter(fighter);
            }
        }

        void SetActiveAll()
        {
            this._fighters.ForEach(e =>
            {
                e.SetActive(true);
            });
        }

        void SetActiveOnlyOne(Fighter fighter)
        {
            foreach (Fighter f in this._fighters)
            {
                f.SetActive(f == fighter);
            }
        }

        /// <summary>
        /// Makes living enemies targetable, plus the attacker itself when the skill has no
        /// ItemCreator. Fighters without character data stay inactive.
        /// </summary>
        void SetActiveEnemies(Fighter fighter)
        {
            foreach (Fighter f in this._fighters)
            {
                f.SetActive((f.IsEnemy() || (fighter == f && this._selectSkill.ItemCreator == null)) && f.GetCharacterData() != null && !f.GetCharacterData().IsDie());
            }
        }

		void SetActiveAllies(Fighter fighter)
		{
			foreach (Fighter f in this._fighters)
			{
                // An ally can be a target if it is alive. The liveness test applies to every
                // candidate.
                f.SetActive((!f.IsEnemy() || (fighter == f && this._selectSkill.ItemCreator == null)) && f.GetCharacterData() != null && !f.GetCharacterData().IsDie());
			}
		}

        /// <summary>
        /// Highlights valid targets for the skill's target type, then previews the change. Any
        /// other target type leaves activation as it was.
        /// </summary>
        public void SelectWeapoon(SkillData skill)
        {
            this._isSelectWeapoon = true;
            this._selectSkill = skill;

            if (skill.Target == SkillData.TargetType.Self)
            {
                SetActiveOnlyOne(this._attacker);
            }
            else if (skill.Target == SkillData.TargetType.OneEnemy || skill.Target == SkillData.TargetType.AllEnemies)
            {
                SetActiveEnemies(this._attacker);
            }
            else if (skill.Target == SkillData.TargetType.OneAlly || skill.Target == SkillData.TargetType.AllAllies)
            {
                SetActiveAllies(this._attacker);
            }

            ShowChange();
        }

        /// <summary>
        /// Undoes SelectWeapoon: every fighter becomes active again and all previews are hidden.
        /// </summary>
        public void UnSelectWeapoon()
        {
            this._isSelectWeapoon = false;
            this._selectSkill = null;
            SetActiveAll();
            HideChange();
        }

        /// <summary>
        /// The fighter chosen here becomes the attacker that UpdateAttakerAction uses on the
        /// player's turn.
        /// </summary>
        public void SelectFighter(Fighter fighter)
        {
            this._isSelectFighter = true;
            this._attacker = fighter;
            this._userTeam.SetCurrentFighter(fighter);
        }

        public void UnSelectFighter()
        {
            if (!this._isSelectFighter)
            {
                return;
            }
            this._isSelectFighter = false;
            this._userTeam.SetCurrentFighter(null);
        }

        public void ShowUseSkill(SkillData skill)
        {
            this._panel.ShowUseSkill(skill);
        }

        /// <summary>
        /// Ends the battle only once. If either team is dead, pending tasks are dropped and, after
        /// a short pause, the finish callback runs. It gets true when the enemy team died (also
        /// when both died) and false when only the player's team died.
        /// </summary>
        public void CheckTeamIsDie()
        {
            if (this._isFinish)
            {
                return;
            }

            bool isDeathUserTeam = this._userTeam.IsDie();
            bool isDeathEnemyTeam = this._enemyTeam.IsDie();

            if (isDeathUserTeam || isDeathEnemyTeam)
            {
                this._taskManager.Clean();
                this._taskManager.Pause(2);

                if (this._onFinishAction != null)
                {
                    this._taskManager.AddInstantTask(new TaskAction(this._onFinishAction, isDeathEnemyTeam));
                }

                this._isFinish = true;
            }
        }

        /// <summary>
        /// Unlike CheckTeamIsDie, this calls the callback at once with false instead of through the
        /// queue. Setting _isFinish first stops a later death check from calling it again.
        /// </summary>
        public void Surrender()
        {
            this._isFinish = true;

            CombatScreen.IsSurrender = true;

            if (this._onFinishAction != null)
            {
                this._onFinishAction.Invoke(false);
            }
        }

        /// <summary>
        /// Releases both teams, the fighter list, the panel and the mission data. NextTeam checks
        /// for the null teams and returns.
        /// </summary>
        public void Destruct()
        {
            this._userTeam.Destruct();
            this._userTeam = null;

            this._enemyTeam.Destruct();
            this._enemyTeam = null;

            this._fighters.Clear();
            this._fighters = null;

            this._panel = null;
            this._missionData = null;
        }

        /// <summary>
        /// Needs a selected skill. The drag line runs over the enemy team and spans all enemies
        /// when the skill targets AllEnemies.
        /// </summary>
        public void MoveSelectLine(Vector3 position)
        {
            this._enemyTeam.MoveSelectLine(position, this._selectSkill.Target == SkillData.TargetType.AllEnemies);
        }

        /// <summary>
        /// A fighter found where the drag ends goes through OnFighterClick, so the same click and
        /// animation guards apply.
        /// </summary>
        public void CompleteMoveSelectLine(Vector3 position)
        {
            Fighter fighter = this._enemyTeam.CompleteMoveSelectLine(position);

            if (fighter == null)
            {
                return;
            }

            OnFighterClick(fighter);
        }

        public bool IsActiveUserTeam()
        {
            return this._currentAttackTeam == this._userTeam;
        }

        /// <summary>
        /// Opens the player's input phase. When every user fighter is already used, the wait
        /// condition is set right away and the turn passes without input.
        /// </summary>
        private void StartManualAttack()
        {
            Debug.Log("StartManualAttack");

            this._panel.StartManualAttack();
            this._panel.ResetOnDeffault();

            this._userTeam.StartManualAttack();

            if (!this._isFirstManualAttackComplete)
            {
                this._userTeam.SetVisibleLevel(true);
                this._enemyTeam.SetVisibleLevel(true);
            }

            bool isAllUsed = this._userTeam.AllFighterUsed();

            Debug.Log("_userTeam.AllFighterUsed(): " + isAllUsed);

            if (isAllUsed)
            {
                this._isManualAttack = true;
            }
        }

        /// <summary>
        /// Closes input. Level badges are hidden at the end of the first manual turn, and later
        /// turns never show them again.
        /// </summary>
        private void EndManualAttack()
        {
            this._panel.EndManualAttack();
            this._panel.HideAll();

            this._userTeam.EndManualAttack();

            if (!this._isFirstManualAttackComplete)
            {
                this._userTeam.SetVisibleLevel(false);
                this._enemyTeam.SetVisibleLevel(false);
            }

            this._isFirstManualAttackComplete = true;
        }

        public void ActiveItems(bool value)
        {
            this._userTeam.ActiveItems(value);
        }

        /// <summary>
        /// Previews the selected skill on each fighter. For damage, a skill dealing 30 against
        /// defense 10 gives -20, shown on active enemies; defense is ignored for item-created
        /// skills, and a result of zero or more shows nothing. Heal and charge values come from
        /// each fighter's maximums and show on active allies.
        /// </summary>
        void ShowChange()
        {
            if (this._selectSkill == null)
            {
                HideChange();
                return;
            }

            foreach (Fighter f in this._fighters)
            {
                CharacterData charData = f.GetCharacterData();

                int attack = 0;
                int heal = 0;
                int charge = 0;

                if (charData != null)
                {
                    if (this._selectSkill.Type == "action" && this._selectSkill.GetDamage(false) > 0)
                    {
                        attack = -this._selectSkill.GetDamage(false);

                        if (!this._selectSkill.IsItemCreate())
                        {
                            attack +=  charData.GetDefense();
                        }

                        if (attack < 0 && f.IsEnemy() && f.IsActive())
                        {
                            f.ShowChangeHealth(attack);
                        }
                    }

                    if (this._selectSkill.Type == "action_heal")
                    {
						heal = this._selectSkill.GetHealValue(charData.GetMaxHealth());

						if (!f.IsEnemy() && f.IsActive())
                        {
							f.ShowChangeHealth(heal);
						}
                    }

                    if (this._selectSkill.Type == "action_charge")
                    {
						charge = this._selectSkill.GetChargeValue(charData.GetMaxCharge());

						if (!f.IsEnemy() && f.IsActive())
						{
							f.ShowChangeEnergy(charge);
						}
                    }

                    else if(f == this._attacker)
                    {
						charge = -this._selectSkill.Energy;
						f.ShowChangeEnergy(charge);
                    }
                }
            }
        }

        void HideChange()
        {
           foreach(Fighter f in this._fighters)
            {
                f.HideChangeValues();
            }
        }

        void StartNewStep()
        {
            this._userTeam.StartNewStep();
            this._enemyTeam.StartNewStep();
        }

        public void SetTargetNobody()
        {
            this._userTeam.SetTargetNobody();
            this._enemyTeam.SetTargetNobody();
        }

        public void SetTargetUserTeam()
        {
            this._userTeam.SetTargetCanAttack();
            this._enemyTeam.SetTargetNobody();
        }

        public void SetTargetEnemyTeam(Fighter fighter, SkillData skill)
        {
            this._userTeam.CheckTargetCanAttack(fighter, skill);
            this._enemyTeam.CheckTargetCanAttack(fighter, skill);
        }

    }

    /// <summary>
    /// Plain data holder with public fields and no behaviour.
    /// </summary>
    public class TurnFigter
    {
        public Fighter Ft;
        public int Moxie;
        public int TurnNumber;
        public bool IsSorted;
    }
}
