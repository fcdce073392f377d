/*
 * Drives the energy bar of one character card through clipped sprites. The bar's clip height shows
 * how much of its energy unit is filled, a highlight sprite flashes over the part that changes,
 * and a third sprite is switched on as a shortage marker. UpdateToEnergy sets the bar to quarter
 * steps and plays a short upward sweep when the bar refills. PlayToEnergy previews a spend by
 * flashing the part that will be lost, then shrinks the bar and blocks UpdateToEnergy until
 * ResetEnergyBars clears the block. Animations run through HOTween tweens and the Alpha fade
 * helper.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using App.Core.GameObjectManager;
using App.View;
using UnityEngine;
using App.Core.Effects;

namespace App.Controller.Characters
{
    /// <summary>
    /// ВЫссчет энергии для карты персонажа
    /// </summary>
    public class CardEnergyBar
    {
        /// <summary>
        /// здесь спрайт клипа энергетического бара. выше него отображается энергетич бар "дополнительных" единиц
        /// </summary>
        public tk2dClippedSprite EnergyBarClip;

        /// <summary>
        /// Эффект
        /// </summary>
        public tk2dClippedSprite EnrgyEff;

        /// <summary>
        /// Shortage marker. It is hidden on creation and on reset, UpdateRedBar shows it, and
        /// UpdateToEnergy hides it whenever the bar ends up full.
        /// </summary>
        public tk2dClippedSprite EnrgyLockedEff;

        private GameObject _clip;

        /// <summary>
        /// Fade helper for EnrgyEff. PlayToEnergy hooks its fade-in completion to
        /// UpdateToPotential.
        /// </summary>
        public Alpha EffAlpha;

        /// <summary>
        /// Position of this bar. It is full once the energy value reaches Num and empty at Num - 1
        /// or below.
        /// </summary>
        public int Num;

        /// <summary>
        /// Set by UpdateToPotential. While it is true, UpdateToEnergy does nothing, and only
        /// ResetEnergyBars clears it.
        /// </summary>
        private bool _lockEnergyUpdate;

        /// <summary>
        /// Видимость энергетического бара
        /// </summary>
        public void SetVisible(bool isVisible)
        {
            _clip.SetActive(isVisible);
        }

        /// <summary>
        /// Костли дополнительного требования энергии
        /// </summary>
        protected float EnrgyPotential = 1;

        public CardEnergyBar(GameObject clip, int num)
        {
            
            Num = num;
            _clip = clip;
            // Both effect sprites are found by name under the clip, so the prefab needs children
            // with exactly these names.
            EnrgyEff = GOManager.GetChildByName(clip, "enrgyEff").GetComponent<tk2dClippedSprite>();
            EnrgyLockedEff = GOManager.GetChildByName(clip, "enrgyEff_NE").GetComponent<tk2dClippedSprite>();
            EnrgyLockedEff.gameObject.SetActive(false);
            EnergyBarClip = clip.GetComponent<tk2dClippedSprite>();
            // Starts with the bar full, the highlight clipped out of view, the marker hidden and
            // no block.
            ResetEnergyBars();
            EffAlpha = new Alpha(EnrgyEff.gameObject);
        }

        /// <summary>
        /// полный сброс энергетических баров
        /// </summary>
        public void ResetEnergyBars()
        {
            // A y of -1 puts the highlight's clip window one full height below the sprite, so
            // nothing shows until a tween moves it up.
            EnrgyEff.ClipRect = new Rect(0, -1, 1, 1);
            EnrgyLockedEff.ClipRect = new Rect(0, 0, 1, 1);
            EnergyBarClip.ClipRect = new Rect(0, 0, 1, 1);
            EnrgyLockedEff.gameObject.SetActive(false);
            _lockEnergyUpdate = false;
        }
        /// <summary>
        /// Проигрывание эффекта а  так ке высчитывание сколько надо доп энергии
        /// </summary>
        /// <param name="energyTo"></param>
        public void PlayToEnergy(float energyTo)
        {
            if (HOTween.IsTweening(EnergyBarClip.ClipRect))
            {
                return;
            }
            float enrgyPotential;
           
            // Example: Num 3 with energyTo 2.5 gives 1 - 0.5 = 0.5, a half bar. An energyTo of Num
            // or more gives 1, and no lower clamp is applied.
            if (Num >= energyTo)
            {
                enrgyPotential = 1 - (Num - energyTo);                
            }
            else
            {
                enrgyPotential = 1 ;
            }
            EnrgyPotential = enrgyPotential;


            // The highlight covers the band between the new height and the current height.
            // Example: current height 1 and potential 0.5 give effHeight 0.5 and a rect starting
            // at 0.5, so the top half flashes.
            float effHeight = EnergyBarClip.ClipRect.height - enrgyPotential;
            EnrgyEff.ClipRect = new Rect(0, EnergyBarClip.ClipRect.height - effHeight, 1, effHeight);
            EffAlpha.SetAlpha(0);
            // The handler is set before FadeIn, so the new height is applied only once the fade-in
            // has finished.
            EffAlpha.OnFadeIn = UpdateToPotential;
            EffAlpha.FadeIn(1, 20, true, 0);
        }

        public void UpdateToPotential()
        {
            // The bar drops to the previewed height after the flash, and the block then stops
            // UpdateToEnergy from restoring the old level.
            EnergyBarClip.ClipRect = new Rect(0, 0, 1, EnrgyPotential);
            EffAlpha.FadeOut(0,20);
            _lockEnergyUpdate = true;
        }

        /// <summary>
        /// обновление энергетического бара
        /// </summary>
        public void UpdateToEnergy(float energy)
        {

            if (HOTween.IsTweening(EnrgyEff) || _lockEnergyUpdate)
                return; //необходимо еще доигрывания эффекта

            // Read before resizing so the refill sweep plays only on the change from partial to
            // full, not on each update of an already full bar.
            bool isOver = EnergyBarClip.ClipRect.height < 1;


            if (Num > energy)
            {
                // Rounded down to quarter steps. Num 3 with energy 2.6 gives 0.6, shown as 0.5,
                // and anything below 0.25, negatives included, shows empty. Because Num > energy
                // here, the value is always under 1.
                float energyPercent = 1 - (Num - energy);
                if (energyPercent < 0.25f)
                    energyPercent = 0;
                else if (energyPercent < 0.5f)
                    energyPercent = 0.25f;
                else if (energyPercent < 0.75f)
                    energyPercent = 0.5f;
                else  if (energyPercent < 1)
                    energyPercent = 0.75f;
                EnergyBarClip.ClipRect = new Rect(0, 0, 1, energyPercent);
            }
            else
            {
                EnergyBarClip.ClipRect = new Rect(0, 0, 1, 1);
            }

            if (EnergyBarClip.ClipRect.height >= 1)
            {
                EnrgyLockedEff.gameObject.SetActive(false);
                if (isOver)
                {

                    // The recharge panel's start button and contents are refreshed when a bar
                    // fills, but only while that screen is the current one.
                    if (Gui.IsCurrentScreen(Gui.RechargeTeamScrn) && Gui.RechargeTeamScrn != null &&
                        Gui.RechargeTeamScrn.RechargePanelScript != null)
                    {
                        Gui.RechargeTeamScrn.RechargePanelScript.UpdateStartButton();
                        Gui.RechargeTeamScrn.RechargePanelScript.UpdatePanel();
                    }
                    PlayToFullUp();
                }
            }
        }

        public void PlayToFullUp()
        {
            EnrgyEff.ClipRect = new Rect(0, -1, 1, 1);
            // First half of the sweep: the highlight window slides from below the sprite to cover
            // it in 0.1 s, and PlayToEmptyUp then carries it out past the top.
            HOTween.To(EnrgyEff, 0.1f, new TweenParms().Prop("ClipRect", new Rect(0, 0, 1, 1)).Ease(EaseType.Linear).OnComplete(PlayToEmptyUp));
        }

        public void PlayToEmptyUp()
        {
            // Forces the bar full and restarts the highlight fully visible before sliding it
            // upward out of view.
            EnergyBarClip.ClipRect = new Rect(0, 0, 1, 1);
            EnrgyEff.ClipRect = new Rect(0, 0, 1, 1);
            HOTween.To(EnrgyEff, 0.1f, new TweenParms().Prop("ClipRect", new Rect(0, 1, 1, 1)).Ease(EaseType.Linear));
        }


        /// <summary>
        /// Доп энергия если не хватает энергии
        /// </summary>
        /// <param name="energyNeed"></param>
        public void UpdateRedBar(float energyNeed)
        {
            // Shown when the needed energy is at or above this bar's number, for example Num 2
            // with energyNeed 2.
            EnrgyLockedEff.gameObject.SetActive((Num <= energyNeed));
        }

        public void Destruct()
        {
            // EffAlpha is destructed and nulled, so a second Destruct call skips it.
            if (EffAlpha != null)
            {
                EffAlpha.Destruct();
                EffAlpha = null;
            }
            EnergyBarClip = null;
            EnrgyLockedEff = null;
            EnrgyEff = null;
        }
    }
}
