using App.Controller.Currency;
using App.Controller.Items;
using App.Controller.Laboratory;
using App.Core.EventManager;
using App.Data;
using App.Localization;
using App.Server;
using App.View.Messages;
using System.Collections.Generic;
using System.Linq;

namespace App.Controller.Characters
{
    /// <summary>
    /// Static entry point for the player's character roster, both local state and server requests.
    /// Init must run once before the item stat caches and MaxCharacterLevel are kept current.
    /// </summary>
    public static class CharactersController
    {
        /// <summary>
        /// Cached by UpdateUserCharactersItemStats. It stays 0 until the first ServerCharacters
        /// event and while the roster is empty.
        /// </summary>
        private static int _maxCharacterLevel = 0;
        
        /// <summary>
        /// Define the maxCharacterLevel property
        /// </summary>
        public static int MaxCharacterLevel
        {
            get
            {
                return CharactersController._maxCharacterLevel;
            }
        }
        
        /// <summary>
        /// Inits this instance.
        /// </summary>
        public static void Init()
        {
            // Both listeners are persistent (last argument false), so calling Init twice registers
            // each handler twice.
            AppEvents.AddListener(AppEventType.ServerCharacters, new System.Action(UpdateUserCharactersItemStats), false);
            AppEvents.AddListener(AppEventType.ServerCombat, new System.Action(UpdateCombatCharactersItemStats), false);
        }

        /// <summary>
        /// Updates the user characters item stats.
        /// The method updates user characters info
        /// </summary>
        private static void UpdateUserCharactersItemStats()
        {
            UpdateCharactersItemStats(AppData.CharacterList);
            // Research stats update after the armour modifiers have been rebuilt, and the level
            // cache updates last.
            ResearchController.UpdateCharactersResearchStats();

            _maxCharacterLevel = GetMaxCharLevel();
        }

        /// <summary>
        /// Updates the combat characters item stats.
        /// The method updates enemy characters info in combat
        /// </summary>
        private static void UpdateCombatCharactersItemStats()
        {
            UpdateCharactersItemStats(AppData.Combat.EnemyCharacters);
        }

        /// <summary>
        /// Updates the characters item stats.
        /// The method simple updates user the foreach
        /// </summary>
        /// <param name="characterList">The character list.</param>
        private static void UpdateCharactersItemStats(IEnumerable<CharacterData> characterList)
        {
            foreach (CharacterData character in characterList)
            {
                // A fresh modifier each pass, so stats from removed items never carry over into
                // the new totals.
                character.ArmorModificator = new StatModData();

                // Null slots are empty armour slots. Items with the same tag are combined by
                // StatModData.Add.
                foreach (ItemData item in character.Armor)
                    if (item != null)
                        character.ArmorModificator.Add(item.Tag, item.Value);
            }
        }

        /// <summary>
        /// Return chatacter card by id
        /// </summary>
        /// <param name="id">Id - identificator characters</param>
        /// <returns>Character</returns>
        public static CharacterData GetCharById(int id)
        {
            // Linear scan with first match winning. Returns null when no owned character has this
            // id.
            foreach (CharacterData character in AppData.CharacterList)
            {
                if (character.Id == id)
                {
                    return character;
                }
            }

            return null;
        }

        /// <summary>
        /// Return character by tid
        /// </summary>
        /// <param name="tid">Tid - constant for game balance</param>
        /// <returns>Character</returns>
        public static CharacterData GetCharByTid(int tid)
        {
            foreach (CharacterData character in AppData.CharacterList)
            {
                // Tid is a balance template id, so several owned characters can share it. Only the
                // first in list order is returned.
                if (character.Tid.Value == tid)
                {
                    return character;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the max character lvl.
        /// </summary>
        /// <returns>Container with max heros lvl or zero if no one hero</returns>
        public static int GetMaxCharLevel()
        {
            int maxLvl = 0;
            foreach (CharacterData character in AppData.CharacterList)
            {
                if (character.Level.Value > maxLvl)
                {
                    maxLvl = character.Level.Value;
                }
            }

            return maxLvl;
        }

        /// <summary>
        ///  buy character and request new character from server
        /// </summary>
        /// <param name="data">user card</param>
        public static void BuyCharacter(CharacterData data)
        {
            if (data == null)
            { 
                return;
            }

            CurrencyData price = data.GetPrice();
            // Donate price is checked before gold. The server request only runs when the currency
            // deduction succeeds, and it is deferred until the card screen shows. The second
            // argument 2 goes with the donate branch and 1 with the gold branch.
            if (price.IsDonate() && CurrencyController.Buy(data.DonateCurrency))
            {
                // A null character opens the card screen empty, and the bought card is filled in
                // by the server response.
                ShowCard(null,
                    delegate
                    {
                        ServerRequest.BuyNewCharacter(data.Tid.Value, 2);
                    });
            }
            else if (price.IsGold() && CurrencyController.Buy(data.GoldCurrency))
            {
                ShowCard(null,
                    delegate
                    {
                        ServerRequest.BuyNewCharacter(data.Tid.Value, 1);
                    });
            }
        }

        /// <summary>
        /// Creates the character data by tid.
        /// </summary>
        /// <param name="tid">The tid.</param>
        /// <returns><see cref="CharacterData"/></returns>
        public static CharacterData CreateCharacterDataByTid(int tid)
        {
            return AppData.GetCharacterDataByTid(tid);
        }

        /// <summary>
        /// Creates the char by tid.
        /// </summary>
        /// <param name="tid">The tid.</param>
        public static void CreateCharByTid(int tid)
        {
            ShowCard(null,
                delegate
                {
                    ServerRequest.CreateCharacter(tid);
                });
        }

        /// <summary>
        ///  Open Winning Xard screen. If screen is opened then will be need to call close method
        /// </summary>
        /// <param name="character">character to show</param>
        /// <param name="action">callback action</param>
        private static void ShowCard(CharacterData character, System.Action action = null)
        {
            // A null character results in passing a null list instead of a list holding one null
            // entry.
            var addToList = new List<CharacterData>();
            addToList.Add(character);

            if (character == null)
            {
                addToList = null;
            }
            if (action != null)
            {
                // The action is queued on the card screen and runs when that screen is shown, not
                // here.
                App.View.Gui.CardScrn.AddOnShowAction(action);
            }

            App.View.Gui.ShowScreen(App.View.Gui.ScreenType.ShowCard, addToList, true, false, false);
        }

        /// <summary>
        /// save team to server and memory
        /// </summary>
        /// <param name="num1">character id 0</param>
        /// <param name="num2">character id 1</param>
        /// <param name="num3">character id 2</param>
        public static void SaveTeam(int num1, int num2, int num3)
        {
            // The server gets slot indices "0".."2" as keys, with character ids as string values.
            var persUpd = new Dictionary<string, string>();
            persUpd.Add("0", num1.ToString());
            persUpd.Add("1", num2.ToString());
            persUpd.Add("2", num3.ToString());

            ServerRequest.SaveTeam(persUpd);

            // Local team state is written right after the request, without waiting for the server
            // reply. CharList needs at least 3 entries.
            AppData.User.CharList[0] = num1;
            AppData.User.CharList[1] = num2;
            AppData.User.CharList[2] = num3;
            AppData.UpdateCharacterInTeam();
        }

        /// <summary>
        /// Get list of cards in screen BuyHeroLayout
        /// </summary>
        /// <param name="grade">card grade</param>
        /// <returns>list of card</returns>
        public static List<CharacterData> GetCardInShop(GradeTypes grade)
        {
            var availableCharacters= new List<CharacterData>();

            foreach (CharacterData card in AppData.FirstChoiceList)
            {
                if (!card.IsPack)
                {
                    // default(GradeTypes) is treated the same as Common, both for the requested
                    // grade and for the card grade. Gold and Elite are grouped together. Any other
                    // requested grade returns an empty list.
                    if (grade == default(GradeTypes) || grade == GradeTypes.Common)
                    {
                        if (card.Grade == default(GradeTypes) || card.Grade == GradeTypes.Common)
                        {
                            availableCharacters.Add(card);
                        }
                    }
                    else if (grade == GradeTypes.Silver)
                    {
                        if (card.Grade == GradeTypes.Silver)
                        {
                            availableCharacters.Add(card);
                        }
                    }
                    else if (grade == GradeTypes.Gold || grade == GradeTypes.Elite)
                    {
                        if (card.Grade == GradeTypes.Gold || card.Grade == GradeTypes.Elite)
                        {
                            availableCharacters.Add(card);
                        }
                    }
                }
            }

            return availableCharacters.OrderBy(x => x.SortNum).ToList();
        }

        /// <summary>
        /// Gets the card in pack.
        /// </summary>
        /// <param name="packNum">The character pack num.</param>
        /// <returns>Character List</returns>
        public static List<CharacterData> GetCardInShop(int packNum)
        {
            var availableCharacters= new List<CharacterData>();

            List<int> characterTids = new List<int>();
            // An unknown pack number leaves the tid list empty, so the result is an empty list,
            // not an error.
            if (AppData.CharacterPack.ContainsKey(packNum))
            {
                characterTids = AppData.CharacterPack[packNum];
            }

            foreach (CharacterData card in AppData.FirstChoiceList)
            {
                foreach (int tid in characterTids)
                {
                    // A card matching several tids in the pack is added once per match.
                    if (!card.IsPack && card.Tid.Value == tid)
                    {
                        availableCharacters.Add(card);
                    }
                }
            }

            return availableCharacters.OrderBy(x => x.SortNum).ToList();
        }

        /// <summary>
        /// Get list cards pack in screen BuyCardLayout
        /// </summary>
        /// <returns></returns>
        public static List<CharacterData> GetCardsPack()
        {
            var availableCharacters= new List<CharacterData>();

            foreach (CharacterData card in AppData.FirstChoiceList)
            {
                if (card.IsPack)
                {
                    availableCharacters.Add(card);
                }
            }

            return availableCharacters.OrderBy(x => x.SortNum).ToList();
        }

        /// <summary>
        /// Get characters in team
        /// </summary>
        /// <returns>list of 3 cards</returns>
        public static List<CharacterData> GetCardInTeam()
        {
            var font = new List<CharacterData>(); 
            // Order is Elite, Gold, Silver, Common, Base, each sorted by level descending.
            // Characters of any other grade are left out.
            var first = AppData.CharacterList.FindAll(e => e.Grade == GradeTypes.Elite).OrderByDescending(e => e.Level.Value).ToList();
            var second = AppData.CharacterList.FindAll(e => e.Grade == GradeTypes.Gold).OrderByDescending(e => e.Level.Value).ToList();
            var third = AppData.CharacterList.FindAll(e => e.Grade == GradeTypes.Silver).OrderByDescending(e => e.Level.Value).ToList();
            var fourth = AppData.CharacterList.FindAll(e => e.Grade == GradeTypes.Common).OrderByDescending(e => e.Level.Value).ToList();
            var last = AppData.CharacterList.FindAll(e => e.Grade == GradeTypes.Base).OrderByDescending(e => e.Level.Value).ToList();
            font.AddRange(first);
            font.AddRange(second);
            font.AddRange(third);
            font.AddRange(fourth);
            font.AddRange(last);

            return font;
        }

        /// <summary>
        /// Resets the skill.
        /// </summary>
        /// <param name="data">The data.</param>
        public static void ResetSkill(CharacterData data)
        {
            // The server shadow blocks input until the next ServerCharacters event. That one-shot
            // listener (true) hides the shadow.
            ServerRequest.ResetSkills(data.Id);
            App.View.Gui.Shadow.ShowServerShadow();

            Core.EventManager.AppEvents.AddListener(Core.EventManager.AppEventType.ServerCharacters,
                App.View.Gui.Shadow.HideServerShadow,true);
        }

        /// <summary>
        /// Recharge the energy.
        /// </summary>
        /// <param name="character">The character.</param>
        public static void RechargeEnergy(CharacterData character)
        {
            if (character == null)
                return;
            
            // A full character sends no request. Energy is set to max locally at once, without
            // waiting for the server.
            if (character.GetEnergy() < character.GetMaxEnergy())
            {
                ServerRequest.RechargeEnergy(character.Id);
                character.Energy.Value = character.GetMaxEnergy();
            }
        }

        /// <summary>
        /// Counts the can upgrade characters.
        /// </summary>
        /// <returns>count, characters, that has been upgrade.</returns>
        public static int CountCanUpgradeCharacters()
        {
            return AppData.CharacterList.Count(character => character.CanUpgrade());
        }
        
        /// <summary>
        /// Installs the armor.
        /// </summary>
        /// <param name="character">The character.</param>
        /// <param name="waitTime">The wait time.</param>
        public static void InstallArmor(CharacterData character, int waitTime)
        {
            if (character == null)
                return;
            
            // Completion time is server time plus waitTime, so waitTime is in the same units as
            // GetServerTime.
            character.UpgradeCompleteTime = character.GetServerTime() + waitTime;
            
            var itemSlotTids = new Dictionary<string, string>();
            for (int i = 0; i < character.Armor.Count; i++)
            {
                // Only slots that were empty and now hold an item, or that changed tid, are sent
                // to the server and marked as installing. Removed items are not sent. ArmorBackUp
                // and InstallArmor need at least Armor.Count entries.
                if ((character.ArmorBackUp[i] == null && character.Armor[i] != null) ||
                    (character.ArmorBackUp[i] != null && character.Armor[i] != null && character.ArmorBackUp[i].Tid != character.Armor[i].Tid))
                {
                    // Slot keys are 1-based: index 0 goes to "slot_1".
                    itemSlotTids.Add("slot_"+(i+1), character.Armor[i].Tid.ToString());
                    character.InstallArmor[i] = character.Armor[i];
                }
            }
            
            ServerRequest.InstallCharacterArmor(character.Id, itemSlotTids);
            
            // The backup is refreshed after the diff so the next call compares against this state.
            character.BackUpArmor();
        }

        /// <summary>
        /// Performs the action of accelerate install armors.
        /// </summary>
        /// <param name="character">The character.</param>
        public static void AccelerateInstallArmor(CharacterData character)
        {
            if (character == null)
                return;
            
            int priceForInstantInstall = character.UpgradeTime();
            // The remaining upgrade time is turned into a donate price at multiplier 1. If it
            // cannot be afforded, a message is shown and nothing changes.
            bool canBuy = CurrencyController.CanBuyDonate(CurrencyController.GetAcceleratePrice(priceForInstantInstall, 1f));
            if (!canBuy)
            {
                ShowMessage.NoDonate();
                return;
            }

            for (int i = 0; i < character.InstallArmor.Count; i++)
            {
                character.InstallArmor[i] = null;
            }
            
            // Setting completion time to now ends the timer locally before the server confirms.
            character.UpgradeCompleteTime = character.GetServerTime();
            
            ServerRequest.InstantInstallCharacterArmor(character.Id);
        }
        
        /// <summary>
        /// Cancels the install armors.
        /// </summary>
        /// <param name="character">The character.</param>
        public static void CancelInstallArmor(CharacterData character)
        {
            if (character == null)
                return;
            
            for (int i = 0; i < character.Armor.Count; i++)
            {
                // Only slots still installing are cleared from Armor. Slots that already held
                // their item are kept.
                if (character.InstallArmor[i] != null)
                {
                    ItemController.AddBuyItem(character.InstallArmor[i], 1);
                    character.InstallArmor[i] = null;
                    character.Armor[i] = null;
                }
            }
            
            // The backup is taken after clearing, so later installs diff against the cancelled
            // state.
            character.BackUpArmor();

            character.UpgradeCompleteTime = character.GetServerTime();
            
            ServerRequest.CancelInstallCharacterArmor(character.Id);
        }
        
        /// <summary>
        /// Returns the live list, not a copy, so changes by callers affect AppData.CharacterList.
        /// </summary>
        public static List<CharacterData> GetAllCard()
        {
            return AppData.CharacterList;
        }
        /// <summary>
        /// Starts the buy action.
        /// </summary>
        /// <param name="character">The character.</param>
        public static void StartBuyCharacter(CharacterData character)
        {
            if(character == null) 
                return;
            
            string message = Lang.Transl("Do you want to buy a random robot from this pack?");
            ShowMessage.ConfirmBuyAction(message, character.GetPrice(), delegate() { BuyCharacter(character); }, true);
        }

        /// <summary>
        /// Fuses the character.
        /// </summary>
        /// <param name="character">The character.</param>
        public static void FuseCharacter(CharacterData character)
        {
            if(character == null) 
                return;
            
            // The fuse is applied locally before the server request is sent.
            character.UseFuse();

            ServerRequest.FuseCharacter(character.Id);
        }
    }
}
