/*
 * Builds and drives one side of a combat scene: three fighter slots taken from the container's
 * "Character1".."Character3" children, filled from the side's team data, and linked to an opponent
 * Team through Init. The constructor picks the team data, lays the characters into slots and gives
 * each filled slot a vertical band that the drag-to-select code later matches pointer positions
 * against. During a step, the controller sets a current fighter, and AttackFighter or
 * AutoAttackFighter checks and redirects its target before telling that fighter to attack. Most
 * other methods fan one call out to every slot, and empty slots (no character data) are skipped or
 * darkened. Destruct releases everything, so no other member may be called after it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using App.Core.GameObjectManager;
using App.Core.DisplayManager;
using App.Controller.Characters;
using App.Data;
using App.View.Combat.Effects;
using App.Controller.Skills;
using App.Controller.Combat;
using App.Core.TaskManager;

namespace App.View.Combat
{
    public class Team
    {
        /// <summary>
        /// Scene root whose named children give the fighter slots and the mass-attack pointers.
        /// </summary>
        private GameObject _container;
        private GameObject _massAttackPointer;
        private GameObject _superMassAttackPointer;
        private Team _opponent;
        private TeamControll _teamContoll;
        private CharTeamData _teamData;
        private bool _isEnemy;
        private bool _autoAttack = false;

        private List<Fighter> _fighters;
        /// <summary>
        /// Fighter that AttackFighter and AutoAttackFighter act for. SetCurrentFighter or the item
        /// branch of AttackFighter must set it first.
        /// </summary>
        private Fighter _currFighter;
        private bool _isAttackOnThisStap = false;
        /// <summary>
        /// Result of the last MoveSelectLine. It is not cleared when no band matches, so an earlier
        /// pick can carry over until the fallback replaces it.
        /// </summary>
        private Fighter _currentSelectFighter = null;

        /// <summary>
        /// Runs the staggered per-fighter Load calls.
        /// </summary>
        private TaskExecutor _taskExecutor = new TaskExecutor();

        public Team(GameObject container, bool isEnemy, TeamControll teamContoll)
        {
            this._container = container;
            this._massAttackPointer = GOManager.GetChildByName(_container, "MassAttackPointer");
            this._superMassAttackPointer = GOManager.GetChildByName(_container, "SuperMassAttackPointer");
            this._isEnemy = isEnemy;
            this._teamContoll = teamContoll;

            // Must run before the character list is read, because it sets _teamData.
            CreateTeam();

            this._fighters = new List<Fighter>();
            List<GameObject> personages = new List<GameObject>();

            // Always three slots, so every _fighters index below exists whatever the character
            // count.
            for (int i = 0; i < 3; i++)
                personages.Add(GOManager.GetChildByName(_container, "Character" + (i + 1)));

            List<CharacterData> characters = new List<CharacterData>();
            // Null entries are dropped, so the count below is of real characters only.
            foreach (CharacterData cd in this._teamData.GetCharList())
                if (cd != null)
                    characters.Add(cd);

            // Margins at the display edges, zero here, so the outer bands reach exactly to MinY
            // and MaxY.
            int yUp = 0;
            int yDown = 0;
            // A lone character goes into the third slot with index 0. The two empty slots get
            // index -1, and its band spans the whole display height.
            if (characters.Count == 1)
            {
                Fighter fighter2 = new Fighter(personages[0], null, this._isEnemy, -1, this);
                Fighter fighter1 = new Fighter(personages[1], null, this._isEnemy, -1, this);
                Fighter fighter = new Fighter(personages[2], characters[0], this._isEnemy, 0, this);
                _fighters.Add(fighter2);
                _fighters.Add(fighter1);
                _fighters.Add(fighter);
                fighter.SetSelectPosition(DisplayController.MinY + yDown, DisplayController.MaxY - yUp);
            }
            else if (characters.Count == 2)
            {
                Fighter fighter1 = new Fighter(personages[0], characters[0], this._isEnemy, 0, this);
                Fighter fighter2 = new Fighter(personages[1], characters[1], this._isEnemy, 1, this);
                Fighter fighter3 = new Fighter(personages[2], null, this._isEnemy, -1, this);
                _fighters.Add(fighter1);
                _fighters.Add(fighter2);
                _fighters.Add(fighter3);
                // Slot 0's floored y splits the screen: slot 0 takes from there up to MaxY and
                // slot 1 everything below. For example, y = 1.7 gives a split at 1.
                Vector3 pos1 = personages[0].transform.position;
                Vector3 pos2 = personages[1].transform.position;
                int pos3 = Mathf.FloorToInt(pos1.y);

                fighter1.SetSelectPosition(pos3, DisplayController.MaxY - yUp);
                fighter2.SetSelectPosition(DisplayController.MinY + yDown, pos3);
            }
            else if (characters.Count == 3)
            {
                Fighter fighter1 = new Fighter(personages[0], characters[0], this._isEnemy, 0, this);
                Fighter fighter2 = new Fighter(personages[1], characters[1], this._isEnemy, 1, this);
                Fighter fighter3 = new Fighter(personages[2], characters[2], this._isEnemy, 2, this);
                _fighters.Add(fighter1);
                _fighters.Add(fighter2);
                _fighters.Add(fighter3);
                Vector3 pos1 = personages[0].transform.position;
                Vector3 pos2 = personages[1].transform.position;
                Vector3 pos3 = personages[2].transform.position;
                int p1 = Mathf.FloorToInt(pos1.y);
                int p3 = Mathf.FloorToInt(pos3.y);
                fighter1.SetSelectPosition(p1, DisplayController.MaxY - yUp);
                fighter3.SetSelectPosition(p3, p1);
                fighter2.SetSelectPosition(DisplayController.MinY + yDown, p3);
            }
        }

        private void CreateTeam()
        {
            // Starts from the stored user or enemy team.
            _teamData = _isEnemy ? AppData.EnemyTeam : AppData.UserTeam;

            bool isReturn = AppData.Combat.IsReturn;
            // When returning to a combat, the user side is rebuilt from the saved combat status,
            // ordered by Number, instead of the stored user team. The enemy side always uses the
            // stored team.
            if (isReturn && !_isEnemy)
            {
                var lst = AppData.CombatStatus.UserCharacters.OrderBy(x => x.Number);
                CharTeamData data = new CharTeamData();
                foreach (CombatCharacterData ccd in lst)
                    data.AddCharacter(CharactersController.GetCharById(ccd.Id));
                _teamData = data;
            }
        }

        public void UpdateCombatStatus(bool isBoss)
        {
            bool isReturn = AppData.Combat.IsReturn;

            // Every fighter is passed every status entry of its side, so matching an entry to its
            // own character is left to Fighter.SetCombatData.
            List<CombatCharacterData> status = _isEnemy ? AppData.CombatStatus.EnemyCharacters : AppData.CombatStatus.UserCharacters;

            foreach (Fighter ft in _fighters)
            {
                foreach (CombatCharacterData  ccd in status)
                {
                    ft.SetCombatData(isReturn, isBoss, ccd);
                }
            }
        }

        public void Load(int step)
        {
            foreach(Fighter ft in _fighters)
            {
                // One instant task per slot, with a pause of 10 queued after each, so slots load
                // one after another rather than all at once.
                _taskExecutor.AddInstantTask(new TaskAction(new Action<int>(ft.Load), step), false);
                _taskExecutor.Pause(10);
            }
        }

        /// <summary>
        /// Fighters are destructed before the list is dropped. Afterwards _fighters and
        /// _taskExecutor are null, so any method that loops over them would throw.
        /// </summary>
        public void Destruct()
        {
            _container = null;
            _opponent = null;
            _massAttackPointer = null;
            _superMassAttackPointer = null;
            _teamContoll = null;
            foreach (Fighter ft in _fighters)
            {
                ft.Destruct();
            }
            _fighters = null;
            _taskExecutor.Destruct();
            _taskExecutor = null;
            _currFighter = null;
        }

        /// <summary>
        /// Must be called before any method that reads _opponent: GetOpponentForAttack and
        /// GetRandomTarget with type 2 or 3.
        /// </summary>
        public void Init(Team opponent, TeamControll teamContoll)
        {
            this._opponent = opponent;
            this._teamContoll = teamContoll;
            this._fighters.ForEach(e => e.Init());
        }

        /// <summary>
        /// Returns only the filled slots. The order is slot order, not screen order.
        /// </summary>
        public List<Fighter> GetFighters()
        {
            List<Fighter> fs = new List<Fighter>();
            foreach (Fighter ft in _fighters)
            {
                if (ft.IsCharData())
                    fs.Add(ft);
            }
            return fs;
        }

        public List<Fighter> GetFightersNotDie()
        {
            List<Fighter> fs = new List<Fighter>();
            foreach (Fighter ft in _fighters)
            {
                if (ft.IsCharData() && !ft.GetCharacterData().IsDie())
                    fs.Add(ft);
            }
            return fs;
        }

        /// <summary>
        /// Returns true when no filled slot holds a living character. This includes a team with no
        /// characters at all.
        /// </summary>
        public bool IsDie()
        {
            foreach (Fighter ft  in _fighters)
            {
                if (ft.GetCharacterData() != null && !ft.GetCharacterData().IsDie())
                    return false;
            }
            return true;
        }

        public void SetStartCondition()
        {
            foreach (Fighter ft in _fighters)
                ft.SetStartCondition();
        }

        public void SetAutoAttack()
        {
            _autoAttack = true;
            _fighters.ForEach(e => e.SetAutoAttack());
        }

        public Team GetOpponentTeam()
        {
            return _opponent;
        }

        public CharTeamData GetTeamData()
        {
            return this._teamData;
        }

        public TeamControll GetTeamControll()
        {
            return _teamContoll;
        }

        /// <summary>
        /// True only when every slot reports its animation finished. The first one still busy ends
        /// the scan.
        /// </summary>
        public bool WaitAnimation()
        {
            foreach (Fighter ft in _fighters)
                if (ft.WaitAnimation() == false)
                    return false;
            return true;
        }

        public void OnFighterClick(Fighter fighter)
        {
            this._teamContoll.OnFighterClick(fighter);
        }

        /// <summary>
        /// Picks uniformly among living characters. Random.Range with ints excludes the upper
        /// bound, so the index stays in range. Returns null when none are alive.
        /// </summary>
        public Fighter GetAllyForAttack()
        {
            List<Fighter> lst = new List<Fighter>();
            foreach (Fighter ft in this._fighters)
            {
                if (ft.GetCharacterData() != null && !ft.GetCharacterData().IsDie())
                    lst.Add(ft);
            }
            if (lst.Count == 0)
                return null;
            return lst[UnityEngine.Random.Range(0, lst.Count)];
        }

        private Fighter GetOpponentForAttack()
        {
            List<Fighter> lst = new List<Fighter>();
            foreach (Fighter ft in this.GetOpponentTeam()._fighters)
            {
                if (ft.GetCharacterData() != null && !ft.GetCharacterData().IsDie())
                    lst.Add(ft);
            }
            if (lst.Count == 0)
                return null;
            return lst[UnityEngine.Random.Range(0, lst.Count)];
        }

        /// <summary>
        /// Needs _currFighter set. With IsAttackAlly active, enemy-targeting skills are aimed at a
        /// random ally instead. Target types not listed do nothing, and the result of AttackFighter
        /// is dropped.
        /// </summary>
        public void AutoAttackFighter(SkillData skill)
        {
            bool isAttackAlly = this._currFighter.GetCharacterData().EffectModificator.IsAttackAlly();
            if (skill.Target == SkillData.TargetType.Self)
                AttackFighter(skill, this._currFighter);
            else if (skill.Target == SkillData.TargetType.OneAlly || skill.Target == SkillData.TargetType.AllAllies)
                AttackFighter(skill, GetAllyForAttack());
            else if (skill.Target == SkillData.TargetType.OneEnemy || skill.Target == SkillData.TargetType.AllEnemies)
            {
                if (!isAttackAlly)
                    AttackFighter(skill, GetOpponentForAttack());
                else
                    AttackFighter(skill, GetAllyForAttack());
            }
        }

        public bool AttackFighter(SkillData skill, Fighter opponent)
        {
            // For an item skill, the loop overwrites _currFighter each time it finds a filled
            // slot, so the last filled slot uses the item whatever was set before.
            if (skill.ItemCreator != null)
                foreach (Fighter f in _fighters)
                    if (f.GetCharacterData() != null)
                        _currFighter = f;

            BaseEffect effect = _currFighter.PreUseSkill(skill);
            Fighter opp = opponent;
            // A positive value from the effect replaces the chosen target with a random living
            // fighter: 1 from this team, 2 from the opponent, 3 from both. If nobody qualifies,
            // the original target stays.
            int targetType = effect.GetRandomTarget();
            if (targetType > 0)
            {
                Fighter f = GetRandomTarget(targetType);
                if (f != null)
                    opp = f;
            }

            // A rejected target returns false before any item is spent or attack started.
            if (!IsEnableTarget(skill, _currFighter, opp))
                return false;

            // For single-enemy skills, a living fighter in the passed target's team that is marked
            // for this effect overrides the target. If several are marked, the last one in slot
            // order wins.
            if (skill.Target == SkillData.TargetType.OneEnemy)
            {
                List<Fighter> fights = opponent.GetTeam().GetFighters();
                foreach (Fighter f in fights)
                {
                    CharacterData cd = f.GetCharacterData();
                    if (cd != null && !cd.IsDie() && cd.EffectModificator.IsMarkTarget(effect))
                        opp = f;
                }
            }

            // One item is consumed only after the target has passed the checks.
            if (skill.ItemCreator != null)
                CombatController.UseItem(skill.ItemCreator, 1);

            this._currFighter.AttackOpponent(opp);
            return true;
        }

        /// <summary>
        /// Dead, empty or null targets always fail. Self skills need attacker == opponent, and ally
        /// skills need the same side. Enemy skills need the opposite side, unless IsAttackAlly is
        /// active, which flips that to the same side. For example, a user fighter using OneEnemy on
        /// an enemy passes normally but fails under IsAttackAlly.
        /// </summary>
        private bool IsEnableTarget(SkillData skill, Fighter attacker, Fighter opponent)
        {
            if (opponent == null || opponent.GetCharacterData() == null || opponent.GetCharacterData().IsDie())
                return false;

            bool isAttackAlly = attacker.GetCharacterData().EffectModificator.IsAttackAlly();

            if (skill.Target == SkillData.TargetType.Self && attacker == opponent)
                return true;

            if (skill.Target == SkillData.TargetType.OneAlly || skill.Target == SkillData.TargetType.AllAllies)
                if (attacker.IsEnemy() == opponent.IsEnemy())
                    return true;

            if (isAttackAlly)
            {
                if (skill.Target == SkillData.TargetType.OneEnemy || skill.Target == SkillData.TargetType.AllEnemies)
                    if (attacker.IsEnemy() == opponent.IsEnemy())
                        return true;
            }

            if (!isAttackAlly)
            {
                if (skill.Target == SkillData.TargetType.OneEnemy || skill.Target == SkillData.TargetType.AllEnemies)
                    if (attacker.IsEnemy() != opponent.IsEnemy())
                        return true;
            }
            return false;
        }

        /// <summary>
        /// A fighter from another team clears the current fighter rather than being accepted.
        /// </summary>
        public void SetCurrentFighter(Fighter fighter)
        {
            if (this._fighters.Contains(fighter))
                this._currFighter = fighter;
            else
                this._currFighter = null;
        }

        /// <summary>
        /// Maps character Id to the absolute damage value. Dictionary.Add throws if two slots share
        /// an Id.
        /// </summary>
        public Dictionary<int, int> GetDamage()
        {
            Dictionary<int, int> dict = new Dictionary<int, int>();
            foreach (Fighter ft in this._fighters)
            {
                CharacterData cd = ft.GetCharacterData();
                if (cd != null)
                    dict.Add(cd.Id, Math.Abs(cd.GetDamageValue));
            }
            return dict;
        }

        /// <summary>
        /// Resets the counters that GetDamage reads, so a later read starts again from zero.
        /// </summary>
        public void ZeroDamage()
        {
            foreach (Fighter ft in this._fighters)
            {
                CharacterData cd = ft.GetCharacterData();
                if (cd != null)
                    cd.GetDamageValue = 0;
            }
        }

        /// <summary>
        /// Returns the zero vector when the container has no such pointer child.
        /// </summary>
        public Vector3 GetPossitionToHitMass()
        {
            if (this._massAttackPointer == null)
                return new Vector3();

            return this._massAttackPointer.transform.position;
        }

        public Vector3 GetPossitionToHitSuperMass()
        {
            if (this._superMassAttackPointer == null)
                return new Vector3();

            return this._superMassAttackPointer.transform.position;
        }

        /// <summary>
        /// Positions left of CenterX cancel the selection and undarken everyone. Otherwise the
        /// fighter whose band contains the rounded-up y is picked, for example y = 2.3 is tested as
        /// 3. In mass mode a dead or empty slot may also be picked.
        /// </summary>
        public void MoveSelectLine(Vector3 position, bool isMass)
        {
            if (position.x < DisplayController.CenterX)
            {
                this._fighters.ForEach(e => e.SetDark(false));
                this._currentSelectFighter = null;
                return;
            }

            foreach (Fighter ft in this._fighters)
            {
                if (ft.IsSelect(Mathf.CeilToInt(position.y)))
                {
                    if ((ft.GetCharacterData() != null && !ft.GetCharacterData().IsDie()) || isMass)
                        this._currentSelectFighter = ft;
                }
            }

            // If the band pick is missing or not alive, the pick falls back to the living fighter
            // whose centre y is nearest the pointer.
            if (this._currentSelectFighter == null ||
                this._currentSelectFighter.GetCharacterData() == null ||
                this._currentSelectFighter.GetCharacterData().IsDie())
            {
                float minDiff = float.MaxValue;
                foreach (Fighter ft in this._fighters)
                {
                    if (ft != null && ft.GetCharacterData() != null && !ft.GetCharacterData().IsDie())
                    {
                        if (Mathf.Abs(ft.GetCenterY() - position.y) < minDiff)
                        {
                            minDiff = Mathf.Abs(ft.GetCenterY() - position.y);
                            this._currentSelectFighter = ft;
                        }
                    }
                }
                // No living fighter at all means nothing to highlight, so all darkening is
                // cleared.
                if (this._currentSelectFighter == null)
                {
                    foreach (Fighter ft in this._fighters)
                        ft.SetDark(false);
                    return;
                }
            }

            foreach (Fighter ft in _fighters)
            {
                // Mass mode darkens only dead or empty slots. Single mode also darkens every
                // living fighter except the selected one.
                if (isMass)
                {
                    if (ft.GetCharacterData() == null || ft.GetCharacterData().IsDie())
                        ft.SetDark(true);
                    else
                        ft.SetDark(false);
                }
                else
                {
                    if (ft.GetCharacterData() == null || ft.GetCharacterData().IsDie() || this._currentSelectFighter != ft)
                        ft.SetDark(true);
                    else
                        ft.SetDark(false);
                }
            }
        }

        /// <summary>
        /// Ends a drag. Darkening is always cleared, and releasing left of CenterX returns null
        /// instead of the last selection.
        /// </summary>
        public Fighter CompleteMoveSelectLine(Vector3 position)
        {
            _fighters.ForEach(e => e.SetDark(false));

            if (position.x < DisplayController.CenterX)
            {
                this._currentSelectFighter = null;
                return null;
            }

            return this._currentSelectFighter;
        }

        /// <summary>
        /// Returns int.MaxValue when no slot has a character.
        /// </summary>
        public int GetMinMoxie()
        {
            int min = int.MaxValue;
            foreach (Fighter ft in this._fighters)
            {
                if (ft != null)
                {
                    CharacterData cd = ft.GetCharacterData();
                    if (cd != null && cd.CurrentMoxie < min)
                        min = cd.CurrentMoxie;
                }
            }
            return min;
        }

        public void CleanAttackOnThisStep()
        {
            this._fighters.ForEach(e => e.CleanAttackOnThisStep());
        }

        public int CountAttackerOnThisStep()
        {
            int count = 0;
            foreach (Fighter ft in this._fighters)
                if (ft.CanAttackOnThis()) count++;
            return count;
        }

        /// <summary>
        /// Chooses the ready fighter with the lowest CurrentMoxie. The strict comparison keeps the
        /// earlier slot on ties, so moxie 5, 3, 3 picks the second slot. Returns null when nobody
        /// can attack.
        /// </summary>
        public Fighter GetNextFighter()
        {
            Fighter currFighter = null;
            foreach (Fighter ft in this._fighters)
            {
                if (ft.CanAttackOnThis())
                {
                    if (currFighter == null || currFighter.GetCharacterData().CurrentMoxie > ft.GetCharacterData().CurrentMoxie)
                        currFighter = ft;
                }
            }
            return currFighter;
        }

        public void StartManualAttack()
        {
            _fighters.ForEach(e => e.SetManualAttack(true));
            _currentSelectFighter = null;
        }

        public void EndManualAttack()
        {
            _fighters.ForEach(e => e.SetManualAttack(false));
        }

        public void ActiveItems(bool value)
        {
            _fighters.ForEach(e => e.SetActiveItems(value));
        }

        /// <summary>
        /// type 1 draws from this team, 2 from the opponent and 3 from both, using living
        /// characters only. Any other type returns null.
        /// </summary>
        private Fighter GetRandomTarget(int type)
        {
            List<Fighter> lst = new List<Fighter>();
            if (type == 1 || type == 3)
                foreach (Fighter f in _fighters)
                    if (f != null && f.GetCharacterData() != null && !f.GetCharacterData().IsDie())
                        lst.Add(f);

            if (type == 2 || type  == 3)
                foreach (Fighter f in _opponent._fighters)
                    if (f != null && f.GetCharacterData() != null && !f.GetCharacterData().IsDie())
                        lst.Add(f);

            if (lst.Count > 0)
                return lst[UnityEngine.Random.Range(0, lst.Count)];

            return null;
        }

        public void SetVisibleLevel(bool value)
        {
            foreach (Fighter ft in _fighters)
                ft.SetVisibleLevel(value);
        }

        public void StartNewStep()
        {
            foreach (Fighter ft in _fighters)
                ft.StartNewStep();
        }

        public void SetTargetNobody()
        {
            foreach (Fighter ft in _fighters)
                ft.ShowTarget(false);
        }

        public void SetTargetCanAttack()
        {
            foreach (Fighter ft in _fighters)
                ft.ShowTarget(ft.CanAttackOnThis());
        }

        /// <summary>
        /// For items the highlight depends only on the side flag: enemy-targeting items light
        /// living fighters whose IsEnemy() is true, others light living fighters whose IsEnemy() is
        /// false. For skills, each slot is lit if IsEnableTarget accepts it with ft as the
        /// attacker.
        /// </summary>
        public void CheckTargetCanAttack(Fighter ft, SkillData skill)
        {
            bool isEnemyTarget = skill.Target == SkillData.TargetType.AllEnemies || skill.Target == SkillData.TargetType.OneEnemy;
            if (skill.ItemCreator != null)
            {
                foreach (Fighter f in _fighters)
                {
                    bool subDie = f.GetCharacterData() == null || f.GetCharacterData().IsDie();
                    bool subType = isEnemyTarget == f.IsEnemy() && !subDie;
                    f.ShowTarget(subType);
                }
            }
            else
            {
                foreach (Fighter f in _fighters)
                    f.ShowTarget(this.IsEnableTarget(skill, ft, f));
            }
        }

        /// <summary>
        /// This flag is only stored and returned here. Other code decides what it means.
        /// </summary>
        public bool IsAttackOnThisStep()
        {
            return _isAttackOnThisStap;
        }

        public void SetAttackOnThisStep(bool value)
        {
            _isAttackOnThisStap = value;
        }

        /// <summary>
        /// Empty slots are skipped: it is true when all living fighters have used their attack.
        /// </summary>
        public bool AllFighterUsed()
        {
            // A team whose slots are all empty falls through the loop and reports true.
            Debug.Log("AllFighterUsed count=" + _fighters.Count);

            foreach (Fighter ft in _fighters)
            {
                CharacterData cd = ft.GetCharacterData();
                if (cd == null)
                    continue;

                Debug.Log("ft2: " + (!cd.IsDie()) + " | " + (!ft.IsUseAttack()));

                if (cd != null && !cd.IsDie() && !ft.IsUseAttack())
                    return false;
            }
            return true;
        }
    }
}
