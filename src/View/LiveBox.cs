/*
 * Displays a fighter's status: health and energy bars, a coloured number that fades in and out
 * when health changes, level info, and a row of clock, buff and debuff icons. Init records the
 * starting health. Each UpdateInfo compares current health to that recorded value, shows the
 * difference, then stores the new value. When built with a null character the box is hidden, and
 * Init and UpdateInfo do nothing. Icon flags are kept in fields, and every change re-lays out the
 * row through UpdateIconsPosition.
 */
using App.Controller.Characters;
using UnityEngine;
using App.Core.GameObjectManager;
using App.Core.Effects;
using App.Core.TaskManager;
using App.Core.DisplayManager;
using App.View.Combat;

namespace App.View
{
	public class LiveBox
	{
		private GameObject _container; 
		private GameObject _clock;
		private GameObject _arrowUp;
		private GameObject _arrowDown;
		private GameObject _iconsBox;

		private CharacterData _character;

		private TKText _healthText;
		private StatusBar _healthBar;
		private StatusBar _energyBar;
		/// <summary>
		/// Health at the last Init or UpdateInfo; the next change is measured against it.
		/// </summary>
		private int _curHealth;
		private GameObject _textContainer;
		private Alpha _alpha;

		private TaskExecutor _taskExecutor = new TaskExecutor();
		private bool _isInit;
		private bool _isClock;
		private bool _isBuff;
		private bool _isDebuff;
		private LevelBox _levelBox;

		private Color _minusLive = new Color(1f, 0f, 0f);
		private Color _plusLive = new Color(0f, 1f, 0f);

		public LiveBox(GameObject container, CharacterData character, bool isEnemy)
		{
			_container = container;
			_character = character;


			_levelBox = new LevelBox(_container.GetChildByName("LevelContainer"));
			_levelBox.UpdateInfo(_character);
			// _healthText and _textContainer wrap the same LivesText object, so the alpha fade
			// below acts on the health-change number.
			_healthText = new TKText(_container.GetChildByName("LivesText"), false);
			GameObject container2 = _container.GetChildByName("Icons");
			_iconsBox = container2.GetChildByName("Content");
			_clock = _iconsBox.GetChildByName("Clock");
			_arrowUp = _iconsBox.GetChildByName("ArrowUp");
			_arrowDown = _iconsBox.GetChildByName("ArrowDown");
			_healthBar = new StatusBar(_container.GetChildByName("RedProgress"), 130, 0);
			_energyBar = new StatusBar(_container.GetChildByName("BlueProgress"), 130, 0);
			_textContainer = _container.GetChildByName("LivesText");



			_alpha  = new Alpha(_textContainer);

			// The number starts invisible and inactive until a change fades it in.
			_alpha.SetAlpha(0.0);
			_textContainer.SetActive(false);

			_isInit = !(_character == null);
			_container.SetActive(true);
			_healthBar.SetActive(true);
			// Enemies show only the health bar.
			_energyBar.SetActive(!isEnemy);

			if (!_isInit)
			{
				_container.SetActive(false);
			}

			UpdateIconsPosition();
		}

		public void SetPosition(Vector3 position)
		{
			// Places the box 20 units above the given y.
			_container.SetY(position.y + 20, false);
		}

		public void Hide()
		{
			_container.SetActive(false);
		}

		public void HideProgress()
		{
			_healthBar.SetActive(false);
			_energyBar.SetActive(false);
			_isClock = false;
			_isBuff = false;
			_isDebuff = false;
			UpdateIconsPosition();
		}

		public void Init()
		{
			if (!_isInit)
			{
				return;
			}
			_curHealth = _character.Health.Value;
			UpdateProgressBar();
		}

		public void UpdateInfo()
		{
			if (!_isInit)
			{
				return;
			}
			// Example: health of 80 last time and 65 now gives a diff of -15, shown as a red 15; a
			// rise is shown in green. The fade in, a pause of 50 and the fade out are queued in
			// that order.
			int diff = _character.Health.Value - _curHealth;
			if (diff != 0)
			{
				_healthText.SetColor(diff > 0 ? _plusLive : _minusLive);
				_healthText.SetText(Mathf.Abs(diff).ToString());

				_taskExecutor.AddInstantTask(new TaskAction(FadeIn));
				_taskExecutor.Pause(50);
				_taskExecutor.AddInstantTask(new TaskAction(FadeOut));
			}

			_curHealth = _character.Health.Value;
			UpdateProgressBar();
			SetVisibleBuff(_character.EffectModificator.HasBuff(), _character.EffectModificator.HasDebuff());
		}

		public void SetVisibleClock(bool value)
		{
			_isClock = value;
			UpdateIconsPosition();
		}

		private void SetVisibleBuff (bool buff, bool debuff)
		{
			_isBuff = buff;
			_isDebuff = debuff;
			UpdateIconsPosition ();
		}

		private void FadeIn()
		{
			_alpha.FadeIn(1, 10);
			_textContainer.SetActive(true);
		}

		private void FadeOut()
		{
			// The text is deactivated only once the fade-out finishes.
			_alpha.OnFadeOut = delegate
			{
				_textContainer.SetActive(false);
			};
			_alpha.FadeOut(0, 10);
		}

		private void UpdateProgressBar()
		{
			_healthBar.SetPecent(_character.PercentHealth());
			_energyBar.SetPecent(_character.PercentCharge());
		}

		public void Destruct()
		{
			_container = null;
			_character = null;
			_textContainer = null;

			_healthBar.Destruct();
			_healthBar = null;

			_energyBar.Destruct();
			_energyBar = null;

			_healthText.Destruct();
			_healthText = null;

			_taskExecutor.Destruct();
			_taskExecutor = null;

			_alpha.Destruct();
			_alpha = null;

			_clock = null;
			_arrowUp = null;
			_arrowDown = null;
			_iconsBox = null;

			_levelBox.Destruct();
			_levelBox = null;
		}

		public void ShowChangeHealth (int value)
		{
			// Previews the bar at PercentHealth for the given value until HideChangeValues removes
			// the preview.
			_healthBar.ShowChangePecent(_character.PercentHealth(value));
		}

		public void ShowChangeEnergy(int value)
		{
			_energyBar.ShowChangePecent(_character.PercentCharge(value));
		}

		public void HideChangeValues()
		{
			_healthBar.HideChangePecent();
			_energyBar.HideChangePecent();
		}

		private void UpdateIconsPosition()
		{
			_clock.SetActive (_isClock);
			_arrowUp.SetActive(_isBuff);
			_arrowDown.SetActive(_isDebuff);

			// Visible icons are placed left to right in steps of 20, scaled by the display
			// multiplier, and hidden icons take no slot. Example: with the clock and debuff on and
			// the buff off, the clock sits at x 0 and the debuff arrow at 20.
			int centrIconMargin = DisplayController.Mult (20);
			int xIconsPos = 0;
			if (_isClock) {
				_clock.SetX(xIconsPos, true);
				xIconsPos += centrIconMargin;
			}
			if (_isBuff) {
				_arrowUp.SetX(xIconsPos, true);
				xIconsPos += centrIconMargin;
			}
			if (_isDebuff) {
				_arrowDown.SetX(xIconsPos, true);
				xIconsPos += centrIconMargin;
			}

			Vector2 size = _iconsBox.GetSize();

			// The icon box is then shifted left by half its measured width, rounded up.
			_iconsBox.SetX(-Mathf.CeilToInt(size.x / 2), true);
		}

		public void SetVisibleLevel (bool value)
		{
			_levelBox.SetVisible(value);
		}
	}
}
