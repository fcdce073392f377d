/*
 * Drives the live parts of a character card: the energy bars, a countdown to the next energy bar,
 * and an upgrade panel with two rotating gears. UpdateCharData binds a CharacterData and registers
 * EnterFrame with FrameCreator's every-second callback, and each tick refreshes energy and upgrade
 * time from that data. Child objects are looked up lazily, because every public entry point except
 * PlayNotFilled and EnterFrame calls Init on first use. The owning CharacterCard must be supplied
 * through UpdateCharacterCard before the upgrade panel toggles, since that path calls back into
 * it. OnDestroy unregisters the tick and releases the tweens and fade helpers.
 */
using System;
using System.Collections.Generic;
using App.Controller.Combat;
using App.Core;
using App.Core.Effects;
using App.Core.EventManager;
using App.Core.FrameManager;
using App.Core.GameObjectManager;
using App.Localization;
using Holoville.HOTween;
using UnityEngine;

namespace App.Controller.Characters
{
	public class CardUpdate : MonoBehaviour
	{
		private List<CardEnergyBar> _barsList = new List<CardEnergyBar>();

		private bool _isInit;

		/// <summary>
		/// Upgrade time seen on the previous tick. Comparing against it limits panel changes and
		/// gear restarts to ticks where the value changed; zero or less means no upgrade was
		/// showing.
		/// </summary>
		private int _lastInstalationTime;

		private CharacterData _data;

		private GameObject _instalationPanel;

		private GameObject _gearSmall;

		private GameObject _gearLarge;

		private tk2dTextMesh _instalationTime;

		private tk2dTextMesh _nextBarTimeText;

		private Alpha _instalationAlpha;

		private Alpha _chargeTimeAlpha;

		private Sequence _gearsSeq;

		private CharacterCard _cardData;

		/// <summary>
		/// Level-up panel state that is restored on the card once a finished upgrade has faded out.
		/// </summary>
		public bool ShowLevelUpCache;

		/// <summary>
		/// Records whether the countdown text has been faded in, so fades start only on transitions
		/// and not on every tick.
		/// </summary>
		private bool _isShowingChargeTime;

		/// <summary>
		/// When set, UpdateEnergy takes the fade-out branch for the countdown even if the character
		/// is still charging.
		/// </summary>
		private bool _blockRechargeTimeFadein;

		private void Init()
		{
			_barsList.Clear();
            GameObject containter = GOManager.GetChildByName(gameObject, "CardInfoContainer");
            if (containter != null)
            {
                GameObject textContainer = GOManager.GetChildByName(containter, "EnergyContainer");
                // Bars are found by name, Energy1 to EnergyN, one per child of the container. Each
                // bar keeps its 1-based number, which UpdateCharData compares with max energy.
                for (int i = 1; i < textContainer.transform.childCount + 1; i++)
                {
                    var energyObj = GOManager.GetChildByName(textContainer, "Energy" + (i.ToString()));
                    CardEnergyBar energyBar = new CardEnergyBar(energyObj, i);
                    _barsList.Add(energyBar);
                }
            }
			_nextBarTimeText = GOManager.GetChildByName(containter, "TimeToNext").GetComponent<tk2dTextMesh>();
			_instalationPanel = GOManager.GetChildByName(gameObject, "BorderWork");
			_instalationTime = GOManager.GetChildByName(_instalationPanel, "Label").GetComponent<tk2dTextMesh>();
			_gearSmall = GOManager.GetChildByName(_instalationPanel, "GearSmall");
			_gearLarge = GOManager.GetChildByName(_instalationPanel, "GearLarge");
			InitTweenGears();
			// The upgrade panel starts fully visible and the countdown text fully hidden;
			// UpdateEnergy fades the countdown in when needed.
			_instalationAlpha = new Alpha(_instalationPanel);
			_instalationAlpha.SetAlpha(1.0);
			_chargeTimeAlpha = new Alpha(_nextBarTimeText.gameObject);
			_chargeTimeAlpha.SetAlpha(0.0);
			_isInit = true;
		}

		public CharacterData GetData()
		{
			return _data;
		}

		public void BlockRechargeTimeFadein(bool block)
		{
			_blockRechargeTimeFadein = block;
		}

		public void UpdateCharacterCard(CharacterCard cardData)
		{
			_cardData = cardData;
		}

		public void UpdateEnergy()
		{
			if (!_isInit)
			{
				Init();
			}
			// Does nothing while no data is bound or the bound data has an empty Name.
			if (_data != null && _data.Name != String.Empty)
			{
				float cardEnergyF = _data.GetCardEnergyF();
				// Every bar receives the same fractional energy value and works out its own fill
				// from its number.
				_barsList.ForEach(delegate(CardEnergyBar e)
				{
					e.UpdateToEnergy(cardEnergyF);
				});
				// While charging, the countdown text is refreshed every tick, with fractional
				// seconds truncated. Ally NPC cards get the text but never the fade-in.
				if (!_data.IsCharged() && !_blockRechargeTimeFadein)
				{
					_nextBarTimeText.text = TextUtils.SecondsToTime((int)_data.GetTimeToNextBar(), true);
					if (!_isShowingChargeTime && !_data.IsAllyNpc)
					{
						_chargeTimeAlpha.FadeIn(1.0, 10, true, 0);
						_isShowingChargeTime = true;
					}
				}
				else if (_isShowingChargeTime)
				{
					_chargeTimeAlpha.FadeOut(0.0, 10, 0);
					_isShowingChargeTime = false;
				}
			}
		}

		public void ShowRedBars(float energyCost)
		{
			if (!_isInit)
			{
				Init();
			}
			if (_data != null)
			{
				_barsList.ForEach(delegate(CardEnergyBar e)
				{
					// The cost is rounded up before it reaches each bar, so 2.3 is passed as 3.
					e.UpdateRedBar(Mathf.Ceil(energyCost));
				});
			}
		}

		public void ResetBars()
		{
			if (!_isInit)
			{
				Init();
			}
			_barsList.ForEach(delegate(CardEnergyBar e)
			{
				e.ResetEnergyBars();
			});
		}

		/// <summary>
		/// Resets both gears to zero rotation, then plays a one-second linear sequence that turns
		/// the large gear to +45 degrees and the small gear to -45 degrees together. Any earlier
		/// sequence is killed first, so only one sequence drives the gears.
		/// </summary>
		private void InitTweenGears()
		{
			_gearLarge.transform.eulerAngles = Vector3.zero;
			_gearSmall.transform.eulerAngles = Vector3.zero;
			if (_gearsSeq != null)
			{
				_gearsSeq.Kill();
			}
			_gearsSeq = new Sequence();
			_gearsSeq.Insert(0f, HOTween.To(_gearLarge.transform, 1f, new TweenParms().Prop("eulerAngles", new Vector3(0f, 0f, 45f)).Ease(EaseType.Linear)));
			_gearsSeq.Insert(0f, HOTween.To(_gearSmall.transform, 1f, new TweenParms().Prop("eulerAngles", new Vector3(0f, 0f, -45f)).Ease(EaseType.Linear)));
			_gearsSeq.Play();
		}

		public void UpdgradeInstalationTime()
		{
			if (!_isInit)
			{
				Init();
			}
			// Acts only on ticks where the upgrade time differs from the last recorded value.
			if (_data != null && _lastInstalationTime != _data.UpgradeTime() && _instalationPanel != null)
			{
				_instalationTime.text = TextUtils.SecondsToTime(_data.UpgradeTime(), true);
				// When the upgrade reaches zero, the panel fades out and ResetInstalationAlpha
				// runs afterwards to hide it and restore its state.
				if (_instalationPanel.activeInHierarchy && _data.UpgradeTime() <= 0)
				{
					_instalationAlpha.OnFadeOut = ResetInstalationAlpha;
					_instalationAlpha.FadeOut(0.0, 14, 0);
				}
				// Going from no upgrade to a running one shows the panel at full alpha and hides
				// the card's level-up panel.
				if (_lastInstalationTime <= 0 && _data.UpgradeTime() > 0)
				{
					_instalationAlpha.SetAlpha(1.0);
					_cardData.ShowLevelUpPanel(false, null);
					_instalationPanel.SetActive(true);
				}
				if (_lastInstalationTime != _data.UpgradeTime())
				{
					// Storing the value makes later ticks skip until it changes, and restarting
					// the gears plays one turn per change.
					_lastInstalationTime = _data.UpgradeTime();
					InitTweenGears();
				}
			}
		}

		/// <summary>
		/// Fade-out completion handler. It hides the panel but resets alpha to 1 so the next show
		/// starts visible, stops the gear tweens, restores the cached level-up state, and has the
		/// team panel recheck its buttons when that screen exists.
		/// </summary>
		private void ResetInstalationAlpha()
		{
			_instalationPanel.SetActive(false);

			_instalationAlpha.SetAlpha(1.0);
			HOTween.Rewind(_gearLarge);
			HOTween.Rewind(_gearSmall);
			App.Core.SpriteManager.TweenManager.StopChildsTweens(_gearLarge);
			App.Core.SpriteManager.TweenManager.StopChildsTweens(_gearSmall);
			_cardData.ShowLevelUpPanel(ShowLevelUpCache, null);
			if (App.View.Gui.TeamSelectionScrn != null && App.View.Gui.TeamSelectionScrn.TeamPanelScript != null)
			{
				App.View.Gui.TeamSelectionScrn.TeamPanelScript.CheckButtons();
			}
		}

		public void UpdateCharData(CharacterData character)
		{
			if (!_isInit)
			{
				Init();
			}
			_data = character;
			if (character != null)
			{
				// Setting this to 0 makes the next tick treat an upgrade that is already running
				// as a new one and show the panel.
				_lastInstalationTime = 0;

				// The tick is removed here and added again below, then EnterFrame runs once so the
				// card is current without waiting a second.
				FrameCreator.RemoveEverySeconds(EnterFrame);

				UpdateEnergy();
			}
			if (character != null)
			{
				foreach (CardEnergyBar current in _barsList)
				{
					// A bar is visible when its number is at most MaxEnergy / 10. For example, max
					// energy 35 gives 3.5, so bars 1 to 3 show and bar 4 hides.
					current.SetVisible(!((float)current.Num > character.MaxEnergy.Value / 10f));
				}
			}
			_chargeTimeAlpha.SetAlpha(0.0);
			_isShowingChargeTime = false;

			FrameCreator.AddEverySeconds(EnterFrame);

			EnterFrame();
		}

		public void PlayCustomEnergy(CharacterData character, int energyUseCnt)
		{
			if (!_isInit)
			{
				Init();
			}
			if (character == null)
			{
				return;
			}
			// Animates the bars to the energy left after the spend. For example, 4.5 energy with 2
			// used plays to 2.5.
			float cardEnergyF = character.GetCardEnergyF() - (float)energyUseCnt;
			_barsList.ForEach(delegate(CardEnergyBar e)
			{
				e.PlayToEnergy(cardEnergyF);
			});
		}

		public void PlayNotFilled()
		{
			foreach (CardEnergyBar current in _barsList)
			{
				// A clip height below 1 is taken to mean the bar is not full, and only those bars
				// animate up to full.
				if (current.EnergyBarClip.ClipRect.height < 1f)
				{
					current.PlayToFullUp();
				}
			}
		}

		public void EnterFrame()
		{
			// Called each second by FrameCreator; does nothing until data is bound and the
			// children have been found.
			if (_data != null && _isInit)
			{
				UpdateEnergy();
				UpdgradeInstalationTime();
			}
		}

		private void OnDestroy()
		{
			// The tick is unregistered first so that no callback touches the fields cleared below.
			FrameCreator.RemoveEverySeconds(EnterFrame);
			_isInit = false;
			if (_gearsSeq != null)
			{
				_gearsSeq.Clear(null);
				_gearsSeq.Kill();
			}
			_barsList.Clear();
			_barsList = null;
			_instalationPanel = null;
			_instalationTime = null;
			_gearSmall = null;
			_gearLarge = null;
			if (_instalationAlpha != null)
			{
				_instalationAlpha.Destruct();
				_instalationAlpha = null;
			}
			if (_chargeTimeAlpha != null)
			{
				_chargeTimeAlpha.Destruct();
				_chargeTimeAlpha = null;
			}
		}
	}
}
