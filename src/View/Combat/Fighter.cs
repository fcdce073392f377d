/*
 * Represents one combatant in the battle view. It links a CharacterData to its scene objects
 * (character box, health bar, target and defect markers, two effect boxes, two overlays) and to
 * its Team. The constructor wires child objects and a tap gesture. Load(1) and Load(2) then create
 * the character and effect boxes, which most later methods use without null checks. Visual changes
 * are queued on a private TaskExecutor in call order, and ParseAnimations turns effect results
 * into that queue. The step flags record whether this fighter has acted in the current step, and
 * AttackOnThisStep mirrors that to the team and the clock icon.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using App.Controller.Characters;
using App.Controller.Skills;
using App.Core.TaskManager;
using App.Core.GameObjectManager;
using App.Core.DisplayManager;
using App.Core.Effects;
using App.Core.InputManager;
using App.View.Combat.Effects;
using App.Controller.Combat;

namespace App.View.Combat {

	/// <summary>
	/// Combat fighter; _number feeds both the turn order in SetStartMoxie and the hit pause length
	/// in ParseAnimations.
	/// </summary>
	public class Fighter {
		GameObject _container;
		GameObject _characterContainer;
		CharacterData _character;
		bool _isEnemy;
		int _number;
		int _turnNumber;
		CharacterBox _characterBox;
		LiveBox _liveBox;
		TargetBox _targetBox;
		DefectBox _defectBox;
		Team _team;
		TapGesture _tapGesture;
		/// <summary>
		/// One queue per fighter for deferred visual work; ParseAnimations, SetDied, Stunned and
		/// the InTurn position methods all add to it, and Destruct cleans it.
		/// </summary>
		TaskExecutor _taskExecutor = new TaskExecutor();

		/// <summary>
		/// Position at construction, written back in Destruct so the container is left where it was
		/// found.
		/// </summary>
		Vector3 _initPostion = new Vector3();
	
		/// <summary>
		/// Base for the hit offsets in GetPositionToHit and the target of SetStartPosition.
		/// </summary>
		Vector3 _startPostion = new Vector3();

		bool _isActive = true;
		bool _isActiveItems = true;
		bool _isSelect;
		/// <summary>
		/// True from the first to the last task of each ParseAnimations batch; WaitAnimation
		/// reports the inverse.
		/// </summary>
		bool _isAnimatte;
		/// <summary>
		/// _useStep says the step is spent; _needUseStep holds the effect modificator's verdict,
		/// which CompleteAttack copies into _useStep.
		/// </summary>
		bool _useStep = true;
		bool _needUseStep = true;
		bool _autoAttack;
		bool _isActiveAttack;
		FighterAnimator _fighterAnimator;
		
		EffectBox _effectBox;
		EffectBox _statusEffectBox;

		SkillData _lastAutoSkill;
		BaseEffect _lastUseEffect;

		int _stepCount;
		Overlay _overlay;
		Overlay _overlayCharacter;

		bool _isInitCombatData;
		bool _isDied;

		/// <summary>
		/// Vertical selection band, half-open: IsSelect accepts min and rejects max.
		/// </summary>
		int _maxSelectY;
		int _minSelectY;
		bool _isAttackOnThisStep;

		bool _isManualAttack;

		bool _isTarget;

		bool _debug;
		int _debugCount;

		public Fighter(GameObject container, CharacterData character, bool isEnemy, int number, Team team) {
			_container = container;
			_character = character;
			_isEnemy = isEnemy;
			_number = number;
			_team = team;	
			// Children are found by name, so the container must already hold them.
			_characterContainer = _container.GetChildByName("CharacterContainer");
			_liveBox = new LiveBox(_container.GetChildByName("ProgressContainer"), _character, _isEnemy);
			_targetBox = new TargetBox(_container.GetChildByName("Target"), isEnemy);
			_defectBox = new DefectBox(_container.GetChildByName("Defect"), isEnemy);
			_overlay = new Overlay(_container);
			_overlayCharacter = new Overlay(_characterContainer);
			_tapGesture = new TapGesture();
			_tapGesture.Target = _characterContainer;
			_tapGesture.OnFinish = OnTapEvent;
			Gestures.Add(_tapGesture);
			_fighterAnimator = new FighterAnimator(this);

			_initPostion = _container.transform.position;
			_startPostion = _container.transform.position;
		}

		public bool IsCharData() {
			return ((this._character == null) ? false : true);
		}

		/// <summary>
		/// Resets the character to full charge and health, clears cooldowns and damage, and
		/// reapplies passives. The health bar is placed above the character only after Load(1) has
		/// created the character box.
		/// </summary>
		public void SetStartCondition() {
			if (_character == null) {
				return;
			}
			_character.SetMaxCharge();
			_character.SetMaxHealth();
			_character.ResetSkillCoolDown();
			_character.EffectModificator.SetStartCondition();
			if (_characterBox != null) {
				_liveBox.SetPosition(this._characterBox.GetTopPosition());
			}
			SetPassiveSkill();
			_character.SetDamageValue = 0;
			_character.CleanActivatedSkills();
			this.CleanAttackOnThisStep();
		}

		public Vector3 GetCenter() {
			return _container.transform.position;
		}

		/// <summary>
		/// The health bar is re-initialised even when the data is null or belongs to another
		/// character.
		/// </summary>
		public void SetCombatData(bool isReturn, bool isBoss, CombatCharacterData data) {
			_liveBox.Init();
		
			if (data == null || _character == null || _character.Id != data.Id) {
				return;
			}

			// The data is applied only when this is true: a returning fight, an enemy in a boss
			// fight, or an allied NPC.
			var ignore = isReturn || (isBoss && _isEnemy) || _character.IsAllyNpc;

			if (!ignore) {
				return;
			}
			// The first call restores the whole saved state. Later calls change only enemies, and
			// only to lower their health. Example: health 80 with data 50 gives 50; with data 90
			// it stays 80.
			if (!_isInitCombatData) {
				this._isInitCombatData = true;
				_character.SetHealth(data.Health);
				// A negative saved charge means start at full charge.
				if (data.Charge < 0) {
					_character.SetCharge(_character.GetMaxCharge());
				} else {
					_character.SetCharge(data.Charge);
				}
				// A zero or negative saved moxie falls back to the per-step AddMoxie amount.
				if (data.Moxie <= 0) {
					_character.SetMoxie(_character.AddMoxie);
				} else {
					_character.SetMoxie(data.Moxie);
				}
				if (data.MaxHealth > 0) {
					_character.SetMaxHealthValue(data.MaxHealth);
				}
				_liveBox.Init();
				if (_character.IsDie()) {
					// The first load shows a dead fighter already dead, with no death animation.
					SetDied(false);
				}
			} else if (_isEnemy) {
				if (_character.Health.Value > data.Health) {
					_character.SetHealth(data.Health);
				}
				if (_character.IsDie()) {
					SetDied(true);
				}
			}
		}

		public void SetUnactive() {
			_liveBox.Hide();
		}

		public void SetStartMoxie() {
			// Allies get even turn numbers and enemies odd ones, so the sides interleave: ally 1
			// gets 2, enemy 1 gets 3.
			this._turnNumber = 2 * _number + (_isEnemy ? 1 : 0);
			if (_character.CurrentMoxie < 0) {
				_character.CurrentMoxie = _character.AddMoxie;
			}
		}

		/// <summary>
		/// Projects moxie step turns ahead. Example: current 5, AddMoxie 3, step 2 gives 11.
		/// </summary>
		public int GetMoxie(int step = 0) {
			return _character.CurrentMoxie + step * _character.AddMoxie;
		}

		public int GetTurnNumber() {
			return _turnNumber;
		}

		/// <summary>
		/// Step 1 builds the character box and step 2 the effect boxes; other step values do
		/// nothing.
		/// </summary>
		public void Load(int step) {
			if (step == 1) {
				_characterBox = new CharacterBox(_characterContainer, _character, _isEnemy); 
				_characterBox.SetNumber(_number);
				if (_team != null) {
					_characterBox.AddListeners(_team.GetTeamControll().GetPanel().SetLightColor, _team.GetTeamControll().GetPanel().GetEmmiter());
				}
				_overlayCharacter.UpdateChilds();
			} else if (step == 2) {
				_effectBox = new EffectBox(_container.GetChildByName("EffectContainer"), _isEnemy);
				_effectBox.Init("Characters/CombatEffects");
				_statusEffectBox = new EffectBox(_container.GetChildByName("StatusEffectContainer"), _isEnemy);
				_statusEffectBox.Init("Characters/StatusCombatEffects");
			}
		}

		public void Init() {
			if (_character == null) {
				return;
			}
			// Needs _team and its opponent to be set, which the constructor does.
			_character.CharTeam = this._team.GetTeamData();
			_character.EnemyTeam = this._team.GetOpponentTeam().GetTeamData();
		}

		public bool WaitManualAttack() {
			return !_isActiveAttack;
		}

		public void SetActiveAttack(bool value) {
			_isActiveAttack = value;
		}

		void OnTapEvent(GestureEvent gesture) {
			// Each tap flips the selection; the team decides what the click means.
			_isSelect = !_isSelect;
			_team.OnFighterClick(this);
		}

		public void StartAttack() {
			SetActiveAttack(true);
			// Every skill gets Restore(1) at the start of each attack.
			_character.Skills.ForEach(delegate(SkillData skill) {  
				skill.Restore(1);
			});
		}

		public void CompleteAttack() {
			// Commits the pending step decision, then publishes it through AttackOnThisStep.
			_useStep = _needUseStep;
			this.AttackOnThisStep();
		}

		public void ActivateEffectOnStartAttack() {
			// Animations are cleared before and after, so only those raised by this activation are
			// parsed.
			_character.EffectModificator.CleanEffectAnimations();
			var animations = _character.EffectModificator.ActivateOnStartAttack();
			this.ParseAnimations(animations);
			_character.EffectModificator.CleanEffectAnimations();
		}

		public void ActivateEffectOnFinishAttack() {
			var animations = _character.EffectModificator.ActivateOnFinishAttack();
			this.ParseAnimations(animations);
			_character.EffectModificator.CleanEffectAnimations();
		}

		public void Destruct() {
			if (_character != null) {
				_character.CharTeam = null;
				_character.EnemyTeam = null;
			}
			// The boxes are destroyed without null checks, so both Load steps must have run first.
			_characterBox.Destruct();
			_characterBox = null;
			_overlay.Destruct();
			_overlay = null;
			_overlayCharacter.Destruct();
			_overlayCharacter = null;
			_liveBox.Destruct();
			_liveBox = null;
			_targetBox.Destruct();
			_targetBox = null;
			_defectBox.Destruct();
			_defectBox = null;
			// The position is restored before the container reference is dropped.
			_container.transform.position = _initPostion;
			_container = null;
			_character = null;
			_team = null;
			Gestures.Remove(_tapGesture);
			_tapGesture.Destruct();
			_tapGesture = null;
			_fighterAnimator.Destruct();
			_fighterAnimator = null;
			_statusEffectBox.StopAll();
			_statusEffectBox.Destruct();
			_statusEffectBox = null;
			_effectBox.StopAll();
			_effectBox.Destruct();
			_effectBox = null;
			_lastUseEffect = null;
			_taskExecutor.Clean();
		}

		public void SetAutoAttack() { 
			_autoAttack = true;
		}

		public bool IsAutoAttack() {
			// Auto attack is on if it was set here or if an active effect forces it.
			return _autoAttack || _character.EffectModificator.IsAutoAttack();
		}

		public bool IsEnemy() {
			return _isEnemy;
		}

		public bool WaitAnimation() {
			return !_isAnimatte;
		}

		void SetAnimate(bool value) {
			_isAnimatte = value;
		}

		/// <summary>
		/// A stun effect blocks attacking.
		/// </summary>
		public bool CanAttack() {
			return !_character.EffectModificator.IsStun();
		}

		public BaseEffect PreUseSkill(SkillData skill) {
			// The effect is kept for GetLastUseEffect.
			_lastUseEffect = _fighterAnimator.PreUseSkill(skill);
			return _lastUseEffect;
		}

		public BaseEffect GetLastUseEffect() {
			return _lastUseEffect;
		}

		public void AttackOpponent(Fighter opponent) {
			_fighterAnimator.UseSkill(opponent);
		}

		/// <summary>
		/// Applies every enabled passive skill to every living fighter on both teams. Example: 2
		/// passives and 6 living fighters give 12 SetPassiveSkill calls.
		/// </summary>
		void SetPassiveSkill() {
			List<Fighter> toFighters = new List<Fighter>();
			toFighters.AddRange(_team.GetFightersNotDie());
			toFighters.AddRange(_team.GetOpponentTeam().GetFightersNotDie());
			List<SkillData> passiveSkills = _character.GetEnabledPassiveSkill();
			foreach(SkillData skill in passiveSkills) { 
				foreach(Fighter fighter in toFighters) { 
					_fighterAnimator.SetPassiveSkill(skill, fighter);
				}
			}
		}

		/// <summary>
		/// A counterattack runs the same pre-use and use sequence but does not overwrite
		/// _lastUseEffect.
		/// </summary>
		public void ContrAttackFighter(SkillData skill, Fighter opponent) {
			_fighterAnimator.PreUseSkill(skill);
			_fighterAnimator.UseSkill(opponent);
		}

		/// <summary>
		/// Picks one usable skill at random after removing blocked ones, then hands it to the team.
		/// </summary>
		public void AutoAttack() {
			List<SkillData> skills = _character.GetCanUseSkill();
			List<SkillData.DemageType> blockedTypes = _character.EffectModificator.GetBlockedSkillTypes();
			List<SkillData> canSkills = new List<SkillData>();
			bool attackAlly = _character.EffectModificator.IsAttackAlly();
			bool check = false;
			// A skill is dropped when any of its damage types matches a blocked type.
			foreach(SkillData skill in skills) {
				check = false;
				foreach(SkillData.DemageType blockedType in blockedTypes) {
					foreach(SkillData.DemageType type in skill.DamageTypes) {
						if (blockedType == type) {
							check = true;
							break;
						}
					}
				}
				// Above 70 percent charge, Recharge skills are dropped. Example: at 75 percent a
				// Recharge skill is excluded; at 70 it stays.
				if (_character.PercentCharge(0) > 70) {
					if (skill.Class.Equals("Recharge")) {
						check = true;
					}
				}
				// Under an attack-ally effect, only skills aimed at one enemy or all enemies are
				// kept.
				if (attackAlly) {
					if (skill.Target != SkillData.TargetType.OneEnemy && skill.Target != SkillData.TargetType.AllEnemies ) {
						check = true;
					}
				}
				if (!check) {
					canSkills.Add(skill);
				}
			}
			skills = canSkills;
			if (skills.Count > 0) {
				// The upper bound of Random.Range with ints is exclusive, so any index from 0 to
				// Count-1 can be picked.
				int num = UnityEngine.Random.Range(0, skills.Count);
				_lastAutoSkill = skills[num];
				BaseEffect effect = SkillController.GetEffect(_lastAutoSkill);
				// If the chosen skill has no effect, nothing is triggered, but _lastAutoSkill
				// still holds it.
				if (effect != null) {
					_team.AutoAttackFighter(_lastAutoSkill);
					_team.GetTeamControll().ShowUseSkill(_lastAutoSkill);
				}
			}
		}

		public Team GetTeam() {
			return _team;
		}

		public CharacterData GetCharacterData() {
			return _character;
		}

		public void ParseAnimations(List<AnimateAction> animations) {
			TaskExecutor executor = _taskExecutor;
			Fighter fighter = this;
			
			// The batch starts by raising the animating flag and ends by clearing it, so callers
			// can wait for the whole batch.
			executor.AddInstantTask(new TaskAction(SetAnimate, true), false);
			
			foreach(AnimateAction animation in animations) {
				if (animation.Type == AnimateType.Attack) {
					executor.AddInstantTask(new TaskAction(fighter._characterBox.AnimationAttack, animation.Value), false);
				} else if(animation.Type == AnimateType.WaitAnimate) {
					executor.AddTask(new TaskFunction(WaitAnimate), false);
				} else if(animation.Type == AnimateType.Hit) {
					executor.AddInstantTask(new TaskAction(fighter._characterBox.AnimationHit, animation.Value), false);
				} else if(animation.Type == AnimateType.Block) {
					executor.AddInstantTask(new TaskAction(fighter._characterBox.AnimationBlock), false);
				} else if (animation.Type == AnimateType.Die) {
					// Death is handled at once, not queued: SetDied queues the death animation and
					// UpdateStatus runs immediately.
					this.SetDied(true);
					UpdateStatus();
				} else if (animation.Type == AnimateType.ToFinish) {
					executor.AddInstantTask(new TaskAction(fighter._characterBox.AnimationFinish), false);
				} else if(animation.Type == AnimateType.Fire) {
					executor.AddInstantTask(new TaskAction(fighter._characterBox.Shot, animation.Value), false);
				} else if(animation.Type == AnimateType.WaitAnimateShot) {
					executor.AddTask(new TaskFunction(fighter._characterBox.IsAnimateShot), false);
				} else if(animation.Type == AnimateType.WaitAnimateHit) {
					executor.AddTask(new TaskFunction(fighter._characterBox.IsAnimateDamage), false);
				} else if(animation.Type == AnimateType.Action) {
					if (animation.TaskAction != null) {
						executor.AddInstantTask(new TaskAction(animation.TaskAction), false);
					}
				} else if (animation.Type == AnimateType.PauseHit) {
					// Only fighters numbered 1 and 2 pause on a hit, for 5 and 10 respectively;
					// others get no pause.
					if (_number == 1) {
						executor.Pause(5);
					} else if (_number == 2) {
						executor.Pause(10);
					}
				} else if (animation.Type == AnimateType.LightWhite) {
					executor.AddInstantTask(new TaskAction(_team.GetTeamControll().GetPanel().ShowWhiteLight), false);
				} else if (animation.Type == AnimateType.Effect) {
					executor.AddInstantTask(new TaskAction(_effectBox.Play, animation.EffectAnim), false);
				} else if (animation.Type == AnimateType.DisplaySkill) {
					// The values are copied into locals so each queued lambda keeps its own
					// animation's data.
					SkillData __skill = animation.Skill;
					executor.AddInstantTask(new TaskAction(() => {
						DisplayEffect(__skill);
					}), false);
				} else if (animation.Type == AnimateType.CheckTeamIsDie) {
					executor.AddInstantTask(new TaskAction(_team.GetTeamControll().CheckTeamIsDie), false);
				} else if (animation.Type == AnimateType.UpdateStatus) {
					executor.AddInstantTask(new TaskAction(() => {
						this.UpdateStatus(true);
					}), false);
				} else if (animation.Type == AnimateType.UpdateStatus2) {
					executor.AddInstantTask(new TaskAction(UpdateStatus2), false);
				} else if (animation.Type == AnimateType.SetDebug) {
					var anim1 = animation;
					executor.AddInstantTask(new TaskAction(() => {
						SetDebug(anim1.Value == 1);
					}), false);
				}
			}

			executor.AddInstantTask(new TaskAction(SetAnimate, false), false);
		}

		bool WaitAnimate() {
			// This condition is the wait task used after animate actions and after SetDie.
			return _characterBox.IsAnimate() && !_effectBox.IsPlay();
		}

		void SetDebug(bool value) {
			UnityEngine.Debug.Log("SetDebug");
			_debug = value;
			if (_debug) {
				_debugCount = 0;
			}
		}

		/// <summary>
		/// Finds where an attacker stands to hit this fighter. Melee always uses type 5. Types 1, 3
		/// and 5 offset from the start position, mirrored for enemies. Types 2 and 4 come from the
		/// team. Any other type gives Vector3.zero, which SetPosition ignores. Example: type 1,
		/// scale 1, enemy gives x = start.x - Mult(240).
		/// </summary>
		public Vector3 GetPositionToHit(SkillData skill) {
			Vector3 position = new Vector3(0, 0, 0);

			int dellType = skill.DistanceType;
			float z = -4.1f;

			if (skill.DamageTypes.Contains(SkillData.DemageType.Melee)) {
				dellType = 5;
			}

			float scaleRatio = 1;

			if (skill.Character != null) {
				scaleRatio = skill.Character.ScaleRatio;
			}

			if (dellType == 1) {
				int x = DisplayController.Mult(240 * scaleRatio) * (_isEnemy ? -1 : 1);
				position = new Vector3(_startPostion.x + x, _startPostion.y, _startPostion.z + z);
			} else if (dellType == 2) {
				position = _team.GetPossitionToHitMass();
			} else if (dellType == 3) {
				int x = DisplayController.Mult(650 * scaleRatio) * (_isEnemy ? -1 : 1);
				int y = DisplayController.Mult(26);
				position = new Vector3(_startPostion.x + x, _startPostion.y + y, _startPostion.z + z);
			} else if (dellType == 4) {
				position = _team.GetPossitionToHitSuperMass();
			} else if (dellType == 5) {
				int x = DisplayController.Mult(380 * scaleRatio) * (_isEnemy ? -1 : 1);
				position = new Vector3(_startPostion.x + x, _startPostion.y, _startPostion.z + z);
			}
		
			return position;
		}

		public void SetPosition(Vector3 position) {
			// Vector3.zero means stay put.
			if (position == Vector3.zero) return;
			// The move is a 0.1 second quadratic ease.
			HOTween.To(_container.transform, 0.1f, new TweenParms().Prop("position", position).Ease(EaseType.EaseInOutQuad));
		}

		public void SetStartPosition() {
			_container.transform.position = _startPostion;
		}

		public void SetPositionInTurn(object position) {
			_taskExecutor.AddInstantTask(new TaskAction(() => {
				// Any argument that is not a Vector3 becomes zero, so no move happens.
				SetPosition(position is Vector3 ?(Vector3)position : new Vector3());
			}), false);
		}

		public void SetStartPositionInTurn() {
			_taskExecutor.AddInstantTask(new TaskAction(SetStartPosition), false);
		}

		public void AddTaskAction(Action action) {
			if (action != null) {
				_taskExecutor.AddInstantTask(new TaskAction(action), false);
			}
		}

		public bool GetUseStep() {
			return _useStep;
		}

		/// <summary>
		/// A fighter counts as having attacked if its step is spent or it acted in this step.
		/// </summary>
		public bool IsUseAttack() {
			return _useStep || _isAttackOnThisStep;
		}

		/// <summary>
		/// A stunned fighter plays the stun effect and gives up its step.
		/// </summary>
		public void Stunned() {
			_taskExecutor.AddInstantTask(new TaskAction(_effectBox.Play, "Stun"), false);
			CompleteAttack();
		}

		/// <summary>
		/// Runs only once per fighter. With animation it plays the death animation; without it, it
		/// sets the dead pose and waits.
		/// </summary>
		void SetDied(bool animation) {
			if (_isDied) {
				return;
			}
			
			_isDied = true;
		
			if (animation) {
				_taskExecutor.AddInstantTask(new TaskAction(_characterBox.AnimationDie), false);
			} else {
				_taskExecutor.AddInstantTask(new TaskAction(_characterBox.SetDie), false);
				_taskExecutor.AddTask(new TaskFunction(WaitAnimate), false);
			}
		}

		public void SetSelectPosition(int minY, int maxY) {
			_minSelectY = minY;
			_maxSelectY = maxY;
		}

		/// <summary>
		/// Example: a band of 100 to 200 selects 100 but not 200.
		/// </summary>
		public bool IsSelect(int currY) {
			return currY >= _minSelectY && currY < _maxSelectY;
		}

		/// <summary>
		/// Returns half the band height, not its midpoint: 100 to 200 gives 50.
		/// </summary>
		public float GetCenterY() {
			return (_maxSelectY - _minSelectY) / 2f;
		}

		/// <summary>
		/// Copies _useStep into the per-step flag, the team state and the clock icon, which is
		/// hidden for dead fighters.
		/// </summary>
		public void AttackOnThisStep() {
			var value = _useStep;
			_isAttackOnThisStep = value;
			_liveBox.SetVisibleClock(value && !_character.IsDie());
			_team.SetAttackOnThisStep(value);
		}

		public void CheckUseStep() {
			if (_character == null) {
				return;
			}
			// Both flags take the effect modificator's value.
			_needUseStep = _character.EffectModificator.IsUseStep();
			_useStep = _needUseStep;
		}

		public void CleanAttackOnThisStep() {
			var value = false;
			_isAttackOnThisStep = value;
			_liveBox.SetVisibleClock(value);
		}

		public bool CanAttackOnThis() {
			if (_character == null) {
				return false;
			}
			// A living fighter that has not acted yet this step can still act.
			return !_isAttackOnThisStep && !_character.IsDie();
		}

		public void ShowTarget(bool value) {
			// The target marker is shown only when this slot has a character.
			if (value && _character != null) {
				_targetBox.Show();
			} else {
				_targetBox.Hide();
			}
		}

		/// <summary>
		/// Each of these setters redraws the overlay only when its value changes.
		/// </summary>
		public void SetManualAttack(bool value) {
			if (_isManualAttack == value) return;
			_isManualAttack = value;
			DrawOverlay();
		}

		public void SetDark(bool value) {
			if (_isTarget == value) return;
			_isTarget = value;
			DrawOverlay();
		}

		public void SetActive(bool value) {
			if (_isActive == value) return;
			_isActive = value;
			DrawOverlay();
		}

		public bool IsActive() {
			return _isActive;
		}

		public void SetActiveItems(bool value) {
			if (_isActiveItems == value) return;
			_isActiveItems = value;
			DrawOverlay();
		}

		/// <summary>
		/// Inactive fighters are darkened and disabled. Active ones are disabled when they are
		/// targeted enemies, dimmed to 0.5 when they are allies in manual attack that have acted
		/// with items off, and enabled otherwise.
		/// </summary>
		void DrawOverlay() {
			if (_isActive) {
				if (IsEnemy() && _isTarget) {
					_characterBox.SetEnable(false);
				} else if (!IsEnemy() && _isManualAttack && _isAttackOnThisStep && !_isActiveItems) {
					_characterBox.SetEnable(false, 0.5f);
				} else {
					_characterBox.SetEnable(true);
				}
				_overlayCharacter.ColorTo(new Color(1, 1, 1, 1), 10, false);
			} else {
				_overlayCharacter.ColorTo(new Color(0.1f, 0.1f, 0.1f, 1), 10, false);
				_characterBox.SetEnable(false);
			}
		}

		//view
		public void ShowChangeHealth(int value) {
			_liveBox.ShowChangeHealth(value);
		}

		public void ShowChangeEnergy(int value) {
			_liveBox.ShowChangeEnergy(value);
		}

		public void HideChangeValues() {
			_liveBox.HideChangeValues();
		}

		public void SetVisibleLevel(bool value) {
			_liveBox.SetVisibleLevel(value);
		}

		public void StartNewStep() {
		    if (_character == null) {
		        return;
		    }

		    // Whether this fighter acted in the last step decides whether it starts this step
		    // already spent.
		    _useStep = _isAttackOnThisStep;

				// A stunned, living ally that has not acted runs its start and finish effects,
				// spends the step and shows the stun effect.
				if (!_isEnemy && _character.EffectModificator.IsStun(false) && !_isAttackOnThisStep && !_character.IsDie()) {
		        this.ActivateEffectOnStartAttack();
		        this.ActivateEffectOnFinishAttack();
		        _useStep = true;
						AttackOnThisStep();

						_taskExecutor.AddInstantTask(new TaskAction(_effectBox.Play, "Stun"), false);
		    }
		    UpdateStatus();
		}

		/// <summary>
		/// A lighter refresh that updates the health bar and, for a dead fighter, hides progress
		/// and spends the step.
		/// </summary>
		public void UpdateStatus2() {
			if (_character == null) {
				return;
			}
			 _liveBox.UpdateInfo();

			if (_character.IsDie()) {
				_liveBox.HideProgress();
				_useStep = true;
				this.AttackOnThisStep();
			}	
		}

		/// <summary>
		/// Refreshes status effects, low-health effects and skill popups. For a dead fighter it
		/// spends the step, shows the defect marker and leaves only the MechDead effect playing.
		/// </summary>
		public void UpdateStatus(bool v = false) {
			if (_character == null) {
				return;
			}
			this.CheckStatusEffects();
			this.CheckEffects();
			this.ShowActivatedSkills();
			_liveBox.UpdateInfo();

			if (_character.IsDie()) {
				_useStep = true;
				this.AttackOnThisStep();
				_defectBox.Show();
				_liveBox.HideProgress();
				_effectBox.StopAll();
				_effectBox.Play("MechDead");
				_statusEffectBox.StopAll();
			}
		}

		void CheckEffects() {
			if (_character == null) {
				return;
			}
			var percentHealth = _character.PercentHealth();
			// The damaged effect plays only between 0 and 20 percent health. Example: 15 percent
			// plays it; 0 or 20 stops it.
			if (percentHealth < 20 && percentHealth > 0) {
				_effectBox.Play("MechDamaged");
			} else {
				_effectBox.Stop("MechDamaged");
			}
		}

		void CheckStatusEffects() {
			if (_character == null || _character.IsDie()) {
				_statusEffectBox.StopAll();
				return;
			}
			// Only the currently active status effects play.
			_statusEffectBox.PlayOnly(_character.EffectModificator.ActiveStatusEffects());
		}

		void ShowActivatedSkills() {
			if (_character == null) {
				return;
			}
			foreach(var skill in _character.ActivatedSkills) {
				this.DisplayEffect(skill);
			}
			// Activated skills are cleared after display, so each one is shown once.
			_character.CleanActivatedSkills();
		}

		public void DisplayEffect(SkillData data) {
			// Dead fighters or empty slots show no effect popups.
			if (_character == null || _character.IsDie()) {
				return;
			}
			_team.GetTeamControll().GetPanel().DisplayEffect(_character.Id, data, _container.transform.position, this.IsEnemy());
		}

	}
}
