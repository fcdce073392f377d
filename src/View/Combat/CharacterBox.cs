/*
 * Builds and drives the combat view of one character: it positions and scales a container, loads
 * the character's 2D animation assembly, dresses it in an armor set, attaches three weapon views
 * to hand targets and fits a box collider around the result. Nearly every public method returns
 * early unless _isInit was set, which happens only when InitChilds gets a main symbol. Animation
 * methods queue label tasks on the main symbol and register CheckTasks with a task executor, which
 * advances those tasks until none remain. The part mover is stopped while a sequence runs, and
 * some sequences restart it at their end.
 */
using System;
using System.Collections.Generic;
using App.Core.Effects;
using App.Core.GameObjectManager;
using App.Core.TaskManager;
using App.View.Animation;
using App.View.Combat;
using App.View.Combat.Weapon;
using Holoville.HOTween;
using UnityEngine;

namespace App.View.Combat
{
	public class CharacterBox
	{
		
		
		private TaskExecutor _taskExecutor = new TaskExecutor ();
		private GameObject _container;
		private bool _isEnemy;
		/// <summary>
		/// Part names matched between the armor symbol and the character symbol by Dress; _namesTop
		/// and _namesWeapoon are looked up under the armor's "top" child, _namesBottom under its
		/// "bottom" child.
		/// </summary>
		private System.String[] _namesTop = new System.String[]{"head", "hand_r2", "hand_l2", "chest", "hand_r1", "hand_l1"};
		private System.String[] _namesBottom = new System.String[]{"leg_r2", "leg_l2", "leg_r1", "leg_l1", "leg_r", "leg_l"};
		private System.String[] _namesWeapoon = new System.String[]{"hand_r", "hand_l", "hand_l_gun", "hand_gun"};
		private System.String[] _namesLight = new System.String[]{"shadow", "reflection_r", "reflection_l"};
		
		
		/// <summary>
		/// Weapon views for slot 1 (left), slot 2 (top) and slot 3 (right); InitChilds passes the
		/// same numbers to GetWeapoon, and Shot uses them too.
		/// </summary>
		private CharacterWeapon _weapoonLeft;
		private CharacterWeapon _weapoonTop;
		private CharacterWeapon _weapoonRight;
		
		/// <summary>
		/// Weapon most recently fired through Shot; while it is null, IsAnimateDamage and
		/// IsAnimateShot both report true.
		/// </summary>
		private CharacterWeapon _currentWeapoon;
		
		
		private App.View.Animation.Symbol2D _char;
		private App.View.Animation.Symbol2D _cloth;
		
		private App.View.Animation.Assembly2D _asmAnimation;
		private App.View.Animation.Assembly2D _asmCloth;
		
		private Overlay _overlay;
		private BoxCollider _boxCollider;
		private CharPartMover _partMover;
		
		
		private App.Controller.Characters.CharacterData _character;
		private Boolean _isEnable = true;
		private String _weapoonPath1 = string.Empty;
		private String _weapoonPath2 = string.Empty;
		private String _weapoonPath3 = string.Empty;
		/// <summary>
		/// Set only when the animation assembly yields a main symbol; it gates almost every public
		/// method and most of Destruct.
		/// </summary>
		private Boolean _isInit = false;
		private Boolean _isAnimate = false;
		/// <summary>
		/// Local position captured in the constructor so Destruct can undo the character's position
		/// offset.
		/// </summary>
		private Vector3 _startPosition = new Vector3(0, 0, 0);
		
		
		/// <summary>
		/// With a null container nothing else happens and _isInit stays false; with a null
		/// character the container is hidden and also left uninitialised. Otherwise the container
		/// is shifted by the character's offset, the visuals are built and the collider is fitted
		/// to the container's bounds.
		/// </summary>
		public CharacterBox (GameObject container, App.Controller.Characters.CharacterData character, Boolean isEnemy)
		{
			_character = character;
			
			_container = container; //Container with Animation
			
			_isEnemy = isEnemy;
			if (_container == null)
				return;
			_startPosition = _container.transform.localPosition;
			_container.transform.localScale = new Vector3(1,1,1);
			if (_character == null)
			{
				GOManager.SetActive(_container, false);
				return;
			}
			
			_container.transform.localPosition = _startPosition + character.GetDettaPosition(isEnemy);
			
			GOManager.SetActive(_container, true);
			InitChilds();
			_overlay = new Overlay(_container);
			_boxCollider = _container.GetComponent<BoxCollider>();
			if (_boxCollider != null)
			{
				_boxCollider.enabled = true;
				Vector3 pointMin = GOManager.GetMinPositionPoint(_container, false);
				// The minimum point takes the container's own y, so the collider height is
				// measured from the container origin rather than from the lowest child.
				pointMin = new Vector3(pointMin.x, _container.transform.position.y, pointMin.z);
				Vector3 pointMax = GOManager.GetMaxPositionPoint (_container, false);
				float widthCollider = pointMax.x - pointMin.x;
				// The collider keeps 70% of the visual width, so a 200-unit-wide character gets a
				// 140-unit collider. Adding the offset's y to the height and subtracting it from
				// the centre stretches the box down to the container's unshifted position.
				float heightCollider = pointMax.y - pointMin.y + character.GetDettaPosition(isEnemy).y;
				_boxCollider.size = new Vector3(widthCollider * 0.7f, heightCollider, 1);
				_boxCollider.center = new Vector3(0, heightCollider/2 - character.GetDettaPosition(isEnemy).y);
			}
		}
		
		/// <summary>
		/// Forwards the listener and emitter to each weapon that exists; when the constructor
		/// returned early, all three weapons are null and nothing happens.
		/// </summary>
		public void AddListeners(Action<Color> action, Zennerel_emitter emmiter)
		{
			if (_weapoonLeft != null)
			{
				_weapoonLeft.AddListeners(action);
				_weapoonLeft.AddEmmiter(emmiter);
			}
			if (_weapoonRight != null)
			{
				_weapoonRight.AddListeners(action);
				_weapoonRight.AddEmmiter(emmiter);
			}
			if (_weapoonTop != null)
			{
				_weapoonTop.AddListeners(action);
				_weapoonTop.AddEmmiter(emmiter);
			}
		}
		
		/// <summary>
		/// The scale is 0.7 times the character's ScaleRatio (1 with no character), passed through
		/// FloatMult; ScaleRatio 1.5 gives FloatMult(1.05). It requires a non-null container.
		/// </summary>
		public void SetNumber(int number)
		{
			float range = 1;
			
			if (_character != null)
			{
				range = _character.ScaleRatio;
			}
			
			float val = App.Core.DisplayManager.DisplayController.FloatMult(0.7f * range);
			
			
			_container.transform.localScale = new Vector3(val, val, 1);
			
		}
		
		/// <summary>
		/// Moves the main symbol into another container and resets its position and depth there.
		/// </summary>
		public void SetParent(GameObject characterBox)
		{
			if (!_isInit)
				return;
			_container = characterBox;
			if (_char != null)
			{
				_char.SetParent(_container);
				_char.SetPosition(0,0);
				_char.SetZIndex(0);
			}
		}
		
		/// <summary>
		/// A non-negative colorValue fades the overlay to that grey level, 0.5 giving (0.5, 0.5,
		/// 0.5), then sets the overlay colour and returns without applying the enabled or disabled
		/// tint. With the default -1, enabled characters fade to white and disabled ones to 0.1
		/// grey.
		/// </summary>
		public void SetEnable (Boolean value, float colorValue = -1)
		{
			if (!_isInit)
				return;
			_isEnable = value;
			if (colorValue >= 0)
			{
				_overlay.ColorTo(new Color(colorValue, colorValue, colorValue, 1), 10, false);
				_overlay.SetColor(new Color32(255,0,0,1));
				return;
			}
			
			if (_isEnable)
			{
				_overlay.ColorTo(new Color(1f,1f,1f,1), 10, false);
			}
			else
			{
				_overlay.ColorTo(new Color(0.1f,0.1f,0.1f,1), 10, false);
			}
		}
		
		//START Animations
		public Vector3 GetTopPosition()
		{
			return GOManager.GetMaxPositionPoint(_container, false);
		}
		
		/// <summary>
		/// Destroys the armor assembly and symbol created by Dress and clears both fields, so a
		/// second call does nothing.
		/// </summary>
		private void CleanCharacterChoth()
		{
		    if (_asmCloth != null)
		    {
				_asmCloth.Destruct();
				_asmCloth = null;
			}
			if (_cloth != null)
		    {
				_cloth.Destruct();
				_cloth = null;
			}
		}
		
		private void InitChilds()
		{
			string packageName = _character.Animation;
			
			// The package name is concatenated directly, so a package "p" loads "pinfo" and
			// "pcollection".
			_asmAnimation = new App.View.Animation.Assembly2D(packageName + "info", packageName + "collection");
		    _char = _asmAnimation.GetMainSymbol();
			// The part mover is created and played even without a main symbol; it is bound to the
			// symbol only when one exists.
			_partMover =  new CharPartMover(_character);
			if (_char != null && _char != null)
			{
				_char.InitFrameCreator();
				_char.SetParent(_container);
		    	_char.SetPosition(0,0);
		        _char.SetZIndex(0);
				_isInit = true;
				_partMover.SetContainer(_char.GetSymbol());
			}
			_partMover.Play();
			
			// Enemies are mirrored unless the character is already flipped: an enemy with IsFlip
			// true gives false, and an ally with IsFlip true gives true.
			bool isMirrored = _isEnemy ^ _character.IsFlip();
			
			// Dress runs before the weapons are built, so the "target" lookups below see the hand
			// children as replaced by the armor.
			Dress();
			
			
			if (_char != null)
			{
			
				// The left weapon prefers the "hand_l_gun" child and falls back to "hand_l"; a
				// weapon with no target is still created with null, so later calls always find
				// three weapon objects.
				Symbol2D hand = _char.GetChild("hand_l_gun");
				if (hand == null)
				{
					hand = _char.GetChild("hand_l");
				}
				if (hand != null && hand.GetChild("target") != null)
				{
					_weapoonLeft =  new CharacterWeapon(hand.GetChild("target").GetSymbol(), _isEnemy);
				}
				else
				{
					_weapoonLeft =  new CharacterWeapon(null, _isEnemy);
				}
				
				if (_char.GetChild("hand_r") != null && _char.GetChild("hand_r").GetChild("target") != null)
				{
					_weapoonRight = new CharacterWeapon(_char.GetChild("hand_r").GetChild("target").GetSymbol(), _isEnemy);
				}
				else
				{
					_weapoonRight = new CharacterWeapon(null, _isEnemy);
				}
				if (_char.GetChild("hand_gun") != null && _char.GetChild("hand_gun").GetChild("target") != null)
				{
					_weapoonTop = new CharacterWeapon(_char.GetChild("hand_gun").GetChild("target").GetSymbol(), _isEnemy);
				}
				else
				{
					_weapoonTop = new CharacterWeapon(null, _isEnemy);
				}
			}
			else
			{
				_weapoonLeft =  new CharacterWeapon(null, _isEnemy);
				_weapoonRight = new CharacterWeapon(null, _isEnemy);
				_weapoonTop = new CharacterWeapon(null, _isEnemy);
			}
			
			// Weapon id 0 means an empty slot and leaves that view unchanged; id 5 in slot 1 loads
			// "Characters/Weapoon/gun_5" for the left weapon.
			string path = "Characters/Weapoon/gun_";
			int leftGunId = _character.GetWeapoon(1);
			int rightGunId = _character.GetWeapoon(3);
			int topGunId = _character.GetWeapoon(2);
			if (leftGunId != 0)
			{
				_weapoonLeft.UpdateView(path + leftGunId);
			}
			if (rightGunId != 0)
			{
				_weapoonRight.UpdateView(path + rightGunId);
			}
			if (topGunId != 0)
			{
				_weapoonTop.UpdateView(path + topGunId);
			}
			// Mirroring is applied last, after dressing and weapon setup.
			if (isMirrored)
			{
				_char.FlipHorizontal();
			}
		}
		
		/// <summary>
		/// Dresses the character in armor set SetId, where 0 means none; set 4 loads
		/// "Characters/Armor/Set_4/info" and "Characters/Armor/Set_4/sc_armor_4". The armor symbol
		/// stays hidden and serves only as a source: for each named part its armor child is
		/// duplicated, the character part is emptied, the duplicate's children are moved into it
		/// and the duplicate is removed.
		/// </summary>
		private void Dress()
		{
			int setId = _character.SetId;
			
			if (setId != 0)
			{
				string className = "sc_armor_" + setId;
				_asmCloth = new App.View.Animation.Assembly2D("Characters/Armor/Set_" + setId + "/info", "Characters/Armor/Set_" + setId + "/" + className);
		 		_cloth = _asmCloth.GetMainSymbol();
				if (_cloth != null && _cloth != null)
		        {
				
					_cloth.SetParent(_container);
			    	_cloth.SetPosition(0,0);
			    	_cloth.SetVisible(false);
					
					Symbol2D symbol;
					
					for (int i = 0; i < _namesTop.Length; i++)
					{
						symbol = null;
						if (_cloth.GetChild("top").GetChild(_namesTop[i]) != null)
							symbol = _cloth.GetChild("top").GetChild(_namesTop[i]).Dublicate();
						Symbol2D sym = _char.GetChild(_namesTop[i]);
						if (sym != null)
							sym.RemoveAllChilds();
						if (symbol != null)
						{
							foreach (Symbol2D child in symbol.childs)
							{
								Symbol2D part = _char.GetChild(_namesTop[i]);
								if (part != null)
									part.AddChild(child);
							}
							symbol.InitFirstFrames();
							symbol.Remove();
						}
					}
					
					// A weapon hand is replaced only when both the armor and the character have
					// that child.
					for (int i = 0; i < _namesWeapoon.Length; i++)
					{
						if (_cloth.GetChild("top").GetChild(_namesWeapoon[i]) != null && _char.GetChild(_namesWeapoon[i]) != null)
						{
							symbol = _cloth.GetChild("top").GetChild(_namesWeapoon[i]).Dublicate();
							_char.GetChild(_namesWeapoon[i]).RemoveAllChilds();
							if (symbol != null)
							{
								symbol.childs.ForEach(delegate(Symbol2D ch){ _char.GetChild(_namesWeapoon[i]).AddChild(ch); });
								symbol.InitFirstFrames();
								symbol.Remove();
							}
						}
					}
					
					// Bottom parts are looked up without null checks, so every name in
					// _namesBottom must exist under the armor's "bottom" child and on the
					// character.
					for (int i = 0; i < _namesBottom.Length; i++)
					{
						symbol = _cloth.GetChild("bottom").GetChild(_namesBottom[i]).Dublicate();
						_char.GetChild(_namesBottom[i]).RemoveAllChilds();
						if (symbol != null)
						{
							symbol.childs.ForEach(delegate(Symbol2D ch){ _char.GetChild(_namesBottom[i]).AddChild(ch); });
							symbol.InitFirstFrames();
							symbol.Remove();
						}
					}
					
				}
			}
		}
		
		/// <summary>
		/// Fires the weapon for slot 1, 2 or 3 and remembers it for the damage and shot checks; any
		/// other value fires nothing and keeps the previous weapon.
		/// </summary>
		public void Shot(int type)
		{
			if (!_isInit)
				return;
			if (type == 1)
			{
				_weapoonLeft.Shot();
				_currentWeapoon = _weapoonLeft;
			}
			if (type == 3)
			{
				_weapoonRight.Shot();
				_currentWeapoon = _weapoonRight;
			}
			if (type == 2)
			{
				_weapoonTop.Shot();
				_currentWeapoon = _weapoonTop;
			}
		}
		
		/// <summary>
		/// Plays "attack" plus the type (2 gives "attack2", 0 or below gives "attack"), runs
		/// hitAction when the "demag" label is reached and stops at "end".
		/// </summary>
		public void AnimationAttackWithHit(int type, Action hitAction)
		{
			if (!_isInit)
				return;
			StartAnimation();
			string str = (type > 0)?type.ToString():string.Empty;
			_char.AddActionOnLabel("demag", hitAction);
			_char.AddTask(App.View.Animation.Symbol2DTaskTypes.GotoAndPlayLabel, "attack" + str);
			_char.AddTask(App.View.Animation.Symbol2DTaskTypes.WaitLabel, "end");
			_char.AddTask(App.View.Animation.Symbol2DTaskTypes.Stop, true);
		}
		
		/// <summary>
		/// Uses the same attack label, but the sequence stops at "demag" instead of "end" and no
		/// hit action is attached.
		/// </summary>
		public void AnimationAttack(int type)
		{
			if (!_isInit)
				return;
			StartAnimation();
			string str = (type > 0)?type.ToString():string.Empty;
			_char.AddTask(App.View.Animation.Symbol2DTaskTypes.GotoAndPlayLabel, "attack" + str);
			_char.AddTask(App.View.Animation.Symbol2DTaskTypes.WaitLabel, "demag");
			_char.AddTask(App.View.Animation.Symbol2DTaskTypes.Stop, true);
		}
		
		public void AnimationBlock()
		{
			if (!_isInit)
				return;
			StartAnimation();
			_char.AddTask(App.View.Animation.Symbol2DTaskTypes.GotoAndPlayLabel, "block");
			_char.AddTask(App.View.Animation.Symbol2DTaskTypes.WaitLabel, "end");
			_char.AddTask(App.View.Animation.Symbol2DTaskTypes.Stop, true);
			// The part mover is restarted only after the sequence stops, since StartAnimation
			// stopped it.
			_char.AddTask(App.View.Animation.Symbol2DTaskTypes.Action, new Action(_partMover.Play));
		}
		
		public void AnimationHit(int type)
		{
			if (!_isInit)
				return;
			StartAnimation();
			string str = (type > 0)?type.ToString():string.Empty;
			_char.AddTask(App.View.Animation.Symbol2DTaskTypes.GotoAndPlayLabel, "hit" + str);
			_char.AddTask(App.View.Animation.Symbol2DTaskTypes.WaitLabel, "end");
			_char.AddTask(App.View.Animation.Symbol2DTaskTypes.Stop, true);
			_char.AddTask(App.View.Animation.Symbol2DTaskTypes.Action, new Action(_partMover.Play));
		}
		
		/// <summary>
		/// Plays on from the current frame rather than jumping to a label, then rests on "stay" and
		/// restarts the part mover.
		/// </summary>
		public void AnimationFinish()
		{
			if (!_isInit)
				return;
			StartAnimation();
			_char.AddTask(App.View.Animation.Symbol2DTaskTypes.Play, true);
			_char.AddTask(App.View.Animation.Symbol2DTaskTypes.WaitLabel, "end");
			_char.AddTask(App.View.Animation.Symbol2DTaskTypes.Stop, true);
			_char.AddTask(App.View.Animation.Symbol2DTaskTypes.GotoAndStopLabel, "stay");
			_char.AddTask(App.View.Animation.Symbol2DTaskTypes.Action, new Action(_partMover.Play));
		}
		
		/// <summary>
		/// Same death sequence as SetDie, plus the broken-mech sound; disabling the collider stops
		/// the dead character from receiving clicks.
		/// </summary>
		public void AnimationDie()
		{
			if (!_isInit)
				return;
			StartAnimation();
			_char.AddTask(App.View.Animation.Symbol2DTaskTypes.GotoAndPlayLabel, "dead");
			_char.AddTask(App.View.Animation.Symbol2DTaskTypes.WaitLabel, "end");
			_char.AddTask(App.View.Animation.Symbol2DTaskTypes.Stop, true);
			App.Controller.Audio.AudioController.Instance.PlayAudio(App.Controller.Audio.AudioController.S_BROKEN_MECH, App.Controller.Audio.AudioController.ChannelTypeE.Effects, false, false);
			if (_boxCollider != null)
				_boxCollider.enabled = false;
		}
		
		public void SetDie()
		{
			if (!_isInit)
				return;
			StartAnimation();
			_char.AddTask(App.View.Animation.Symbol2DTaskTypes.GotoAndPlayLabel, "dead");
			_char.AddTask(App.View.Animation.Symbol2DTaskTypes.WaitLabel, "end");
			_char.AddTask(App.View.Animation.Symbol2DTaskTypes.Stop, true);
			
			if (_boxCollider != null)
				_boxCollider.enabled = false;
		}
		
		/// <summary>
		/// Does not call StartAnimation, so _isAnimate and the part mover are left as they are.
		/// </summary>
		public void AnimationNormal()
		{
			if (!_isInit)
				return;
			_char.AddTask(App.View.Animation.Symbol2DTaskTypes.GotoAndStopLabel, "stay");
		}
		
		/// <summary>
		/// Marks a sequence as running, registers CheckTasks with the executor and stops the part
		/// mover for the duration of the label sequence.
		/// </summary>
		private void StartAnimation()
		{
			_isAnimate = true;
			_taskExecutor.AddTask(new TaskFunction(CheckTasks), false);
			_partMover.Stop();
		}
	
		/// <summary>
		/// Advances the main symbol's queued tasks; it returns true and clears _isAnimate once the
		/// queue is empty, returns false while tasks remain, and returns true at once when nothing
		/// is animating.
		/// </summary>
		private Boolean CheckTasks()
		{
			if (!_isAnimate)
				return true;
			_char.CheckAllTasks();
			if (_char.NoTasks())
			{
				_isAnimate = false;
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Returns true when no animation sequence is running.
		/// </summary>
		public Boolean IsAnimate()
		{
			return !_isAnimate;
		}
		
		/// <summary>
		/// With no weapon fired yet, both this and IsAnimateShot report true; otherwise they defer
		/// to the current weapon.
		/// </summary>
		public Boolean IsAnimateDamage()
		{
			if (_currentWeapoon == null)
			{
				return true;
			}
			return _currentWeapoon.HitEnemy();
		}
		
		public Boolean IsAnimateShot()
		{
			if (_currentWeapoon == null)
			{
				return true;
			}
			return _currentWeapoon.EndAnimation();
		}
		
		
		private void DestructChilds()
		{
		}
		
		/// <summary>
		/// The container position is restored and the references dropped even when uninitialised;
		/// the objects built by the constructor, InitChilds and Dress are destroyed only when
		/// _isInit is true.
		/// </summary>
		public void Destruct()
		{
			if (_container != null)
				_container.transform.localPosition = _startPosition;
			_container = null;
			_character = null;
			if (!_isInit)
				return;
			DestructChilds();
			CleanCharacterChoth();
			_weapoonLeft.Destruct();
			_weapoonLeft = null;
			_weapoonTop.Destruct();
			_weapoonTop = null;
			_weapoonRight.Destruct();
			_weapoonRight = null;
			_asmAnimation.Destruct();
			_asmAnimation = null;
			_char.Destruct();
			_char = null;
			_taskExecutor.Destruct();
			_taskExecutor = null;
			
			_overlay.Destruct();
			_overlay = null;
			
			_partMover.Destruct();
			_partMover = null;
		}
	}
}
