/*
 * Builds and drives one slot of the recharge screen: a character card parented under the given
 * clip, a recharge button and a tap gesture on the card. UpdateWholeItem fills the slot from
 * character data, or hides it when the data is null. UpdateButton enables the button only while
 * the character's energy is below maximum and the recharge screen reports items left. Pressing the
 * button uses an item, recharges the character and blocks gestures until a task queued on
 * TaskExecutor refreshes the energy bar. Tapping the card opens the inventory screen for that
 * character.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using App.Controller.Characters;
using App.Controller.Items;
using App.Core.ButtonsManager;
using App.Core.GameObjectManager;
using App.Core.InputManager;
using App.Core.TaskManager;

namespace App.View.Screens.Recharge
{
    public class RechargeItem
    {
        public bool Active = false;
        public GameObject Clip;
        public GameObject Card;

        private CardUpdate _updateScriptComponent;
        private SimpleButton rechargeButton;
        private TapGesture _gesture = null;
        public CharacterCard CardObj;
        public TaskExecutor TaskExecutor;

        private bool _isFaceLoaded;

        /// <summary>
        /// The card is created with empty data and kept inactive until UpdateWholeItem supplies
        /// real data. Its CardUpdate component is where every other method reads the character data
        /// from.
        /// </summary>
        public RechargeItem(GameObject clip)
        {
            this.Clip = clip;

            this.TaskExecutor = new TaskExecutor();     
            CardObj = new CharacterCard(new CharacterData(), true, false, false, false);
            CardObj.ShowBottomInfo(true, false);
            this.Card = CardObj.Clip;
            CardObj.ShowInstalationTime(true);
             
            this.Card.SetActive(false);
            this.Active = false;
            _isFaceLoaded = false;
        

            _updateScriptComponent = this.Card.GetComponent<CardUpdate>();
            this.Card.transform.localScale = new Vector3(1,1,1);

            GOManager.SetParent(this.Clip, this.Card, true);

            var buttonContainer = GOManager.GetChildByName(this.Clip, "RechargeButton");
            rechargeButton = Buttons.Add(buttonContainer, StartRechargeTask);
            rechargeButton.SetEnable(true);
            rechargeButton.SetVisible(true);

            if (_gesture != null) _gesture.Destruct();
            // The gesture targets the card object, so a tap on the card calls EndTouch.
            _gesture = new TapGesture();
            _gesture.Target = this.Card;
            _gesture.OnFinish = EndTouch;

            Gestures.Add(_gesture);
        }

        public CharacterData GetCharData()
        {
            return _updateScriptComponent.GetData();
        }


        public void BlockRechargeTimeApear()
        {
            if (_updateScriptComponent != null)
            {
                _updateScriptComponent.BlockRechargeTimeFadein(true);
            }
        }


        public void EndTouch(GestureEvent evt)
        {
             Gui.InventoryScrn.SetCharacter(_updateScriptComponent.GetData());
             Gui.ShowScreen(Gui.ScreenType.Inventory);
        }


        private void UpdateEnergybar()
        {
            _updateScriptComponent.UpdateCharData(_updateScriptComponent.GetData());
            Gui.GestureBlock.Hide();
        }

        /// <summary>
        /// Gestures stay blocked from the start of this method until UpdateEnergybar hides the
        /// block, which happens only after the executor's Pause(10) step.
        /// </summary>
        private void StartRechargeTask(object obj = null)
        {
            Gui.GestureBlock.Show();
            _updateScriptComponent.PlayNotFilled();
            // The item is used with a fixed type id and a count of 1 before the character is
            // recharged and the screen's panel energy is decreased.
            ItemController.UseItem(new ItemData { Tid = 10007 }, 1);
            CharactersController.RechargeEnergy(_updateScriptComponent.GetData());
            
            Gui.RechargeTeamScrn.DecreasePanelEnergy();
            TaskExecutor.Pause(10);
            // The refresh is queued behind the pause rather than run directly, so the card's data
            // is read back only when the executor reaches this task.
            TaskExecutor.AddInstantTask(new TaskAction(UpdateEnergybar), false);
        }

        public void UpdateItemRedBars(float energyNeed)
        {
            if (_updateScriptComponent != null)
            {
                _updateScriptComponent.ShowRedBars(energyNeed);
            }
        }

        public void UpdateWholeItem(CharacterData data)
        {
            if (data != null)
            {
                // The first load passes playEnergy false, and every later update passes true, so
                // only updates after the first fill request the energy effect.
                if (_isFaceLoaded == false)
                {
                    CardObj.UpdateFace(data, showCountBox: false, skipFaceUpdate: false, playEnergy: false);
                    _isFaceLoaded = true;
                }
                else
                {
                    CardObj.UpdateFace(data, showCountBox: false, skipFaceUpdate: false, playEnergy: true);                       
                }

                Card.SetActive(true);
                Active = true;
                UpdateButton();
                // Runs after UpdateButton, which always makes the button visible, so this line
                // hides it again for ally NPC characters.
                rechargeButton.SetVisible(!data.IsAllyNpc);
            }
            else
            {
                // Null data empties the slot: the card and the button are hidden and Active is
                // cleared.
                Card.SetActive(false);
                rechargeButton.SetVisible(false);
                Active = false;
            }
        }
        

        public void UpdateButton()
        {
            if (_updateScriptComponent.GetData() != null)
            {
                // Example: energy 40 of a max of 100 with 3 items left enables the button; at 100
                // of 100, or with 0 items left, the button stays visible but disabled.
                var energyIsNeed = CardObj.Data.GetEnergy() < CardObj.Data.MaxEnergy.Value;
                var energyItemIsEnough = Gui.RechargeTeamScrn.GetEnergyItemsLeft() > 0;
                rechargeButton.SetVisible(true);
                rechargeButton.SetEnable(energyIsNeed && energyItemIsEnough);
            }
        }      

        /// <summary>
        /// Each reference is released behind a null check and then cleared, so repeated calls do no
        /// further work. The button and the gesture are unregistered from their managers before
        /// being destroyed.
        /// </summary>
        public void Destruct()
        {
            if (TaskExecutor != null)
            {
                TaskExecutor.Destruct();
            }
            TaskExecutor = null;

            if (Card != null)
            {
                UnityEngine.Object.Destroy(Card);
            }
            Card = null;

            if (rechargeButton != null)
            {
                Buttons.Remove(rechargeButton);
                rechargeButton.Destruct();
                rechargeButton = null;
            }

            _updateScriptComponent = null;

            if (_gesture != null)
            {
                Gestures.Remove(_gesture);
                _gesture.Destruct();
                _gesture = null;
            }
        }
    }
}
