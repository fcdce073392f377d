/*
 * Keeps static caps and unlock flags derived from the user's completed research, and carries out
 * research actions. Init subscribes UpdateResearchAssets to the ServerResearch event. That handler
 * keeps the highest completed level for each Tid, resets every cap and flag to its default,
 * applies each research by its Tag, and pushes a copy of the collected stat modifier to every
 * character. StartResearch and AccelerateResearch change the research object, send a server
 * request and dispatch UpdateResearch. CanResearch returns a numeric code that GetErrorText turns
 * into a localized message.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

namespace App.Controller.Laboratory
{
    public static class ResearchController
    {
        /// <summary>
        /// The default caps and flags here match the reset values in UpdateResearchAssets. They are
        /// what the getters return until the first ServerResearch event is handled.
        /// </summary>
        private static int _maxCountResearch = 1;
        private static int _maxCountCombatItems = 2;
        private static int _maxCountInstallArmor = 1;

        private static float _multCountCombatItems = 1.0f;

        private static bool _isOpenHangar = false;
        private static bool _isOpenWorkshop = false;
        private static bool _isOpenTournament = false;

        private static App.Controller.Characters.StatModData _researchModificator = new Characters.StatModData();

        /// <summary>
        /// Must be called before ServerResearch events arrive. Without it, the caps, flags and
        /// character modifiers never change from their defaults.
        /// </summary>
        public static void Init()
        {
            Core.EventManager.AppEvents.AddListener(Core.EventManager.AppEventType.ServerResearch, UpdateResearchAssets, false);
        }

        /// <summary>
        /// Rebuilds all state from scratch each time, so the result depends only on what is
        /// currently complete. Caps are floored from float values; for example, a
        /// max_count_research value of 2.7 gives 2. If several kept entries share a cap tag, the
        /// last one in the list wins.
        /// </summary>
        private static void UpdateResearchAssets()
        {
            List<ResearchData> rList = GetMaxLevelOpenResearch();

            _researchModificator = new Characters.StatModData();

            _isOpenHangar = false;
            _isOpenTournament = false;
            _isOpenWorkshop =  false;

            _maxCountResearch = 1;
            _maxCountCombatItems = 2;
            _maxCountInstallArmor = 1;

            _multCountCombatItems = 1.0f;

            foreach (ResearchData res in rList)
            {
                if (res.Tag == ResearchTag.OpenHangar)
                {
                    _isOpenHangar = true;
                }
                else if (res.Tag == ResearchTag.OpenTournament)
                {
                    _isOpenTournament = true;
                }
                else if (res.Tag == ResearchTag.OpenWorkshop)
                {
                    _isOpenWorkshop = true;
                }
                else if (res.Tag == ResearchTag.MaxCountResearch)
                {
                    _maxCountResearch = Mathf.FloorToInt(res.Value);
                }
                else if (res.Tag == ResearchTag.MaxCountCombatItem)
                {
                    _maxCountCombatItems = Mathf.FloorToInt(res.Value);
                }
                else if (res.Tag == ResearchTag.MultCountCombatItem)
                {
                    _multCountCombatItems = res.Value;
                }
                else if (res.Tag == ResearchTag.MaxCountInstallArmor)
                {
                    _maxCountInstallArmor = Mathf.FloorToInt(res.Value);
                }
                else
                {
                    // Every tag not listed above, such as attack, def or hp, is added to the stat
                    // modifier instead of setting a cap or flag.
                    _researchModificator.Add(res.Tag, res.Value);
                }
            }

            UpdateCharactersResearchStats();
        }

        /// <summary>
        /// Each character is given the result of its own Clone call on the shared modifier, rather
        /// than the shared object itself.
        /// </summary>
        public static void UpdateCharactersResearchStats()
        {
            foreach(var c in App.Data.AppData.CharacterList)
            {
                c.ResearchModificator = _researchModificator.Clone();
            }
        }

        /// <summary>
        /// Scans the catalogue (ResearchList), not the user's list. It keeps entries marked for the
        /// new-research display that are complete and not yet marked as shown.
        /// </summary>
        public static List<ResearchData> GetNewResearches()
        {
            List<ResearchData> newRes = new List<ResearchData>();

            foreach (var res in App.Data.AppData.ResearchList)
            {
                if (res.ShowInNewResearch && res.IsComplete() && !res.IsShowedInNewReserch)
                {
                    newRes.Add(res);
                }
            }

            return newRes;
        }

        /// <summary>
        /// Marks each matching entry as shown and sends its LetterId to the server. Because the
        /// condition requires the entry not yet shown, a second call with the same id sends
        /// nothing.
        /// </summary>
        public static void CheckShowedResearch(int id)
        {
            foreach (var res in App.Data.AppData.ResearchList)
            {
                if (res.Id == id && res.ShowInNewResearch && res.IsComplete() && !res.IsShowedInNewReserch)
                {
                    res.IsShowedInNewReserch = true;

                    Server.ServerRequest.CheckShowedResearch(res.LetterId);
                }
            }
        }

        public static int CountActiveResearch()
        {
            return (from res in App.Data.AppData.UserResearchList
                    where res.IsResearch()
                    select res).Count();
        }

        /// <summary>
        /// Keeps one entry per Tid among completed user research, the one with the highest Level.
        /// For example, with Tid 7 completed at levels 1, 3 and 2, level 3 is kept. When levels are
        /// equal, the entry seen first stays.
        /// </summary>
        private static List<ResearchData> GetMaxLevelOpenResearch()
        {
            List<ResearchData> mList = new List<ResearchData>();

            foreach (var res in App.Data.AppData.UserResearchList)
            {
                if (res.IsComplete())
                {
                    bool isAdd = false;
                    for(int i = 0; i < mList.Count; i++)
                    {
                        if (res.Tid == mList[i].Tid)
                        {
                            isAdd = true;

                            if (res.Level > mList[i].Level)
                            {
                                mList[i] = res;
                            }
                        }
                    }

                    if (!isAdd)
                    {
                        mList.Add(res);
                    }
                }
            }

            return mList;
        }

        public static ResearchData GetResearchById(int id)
        {
            foreach (ResearchData res in App.Data.AppData.ResearchList)
            {
                if (res.Id == id)
                {
                    return res;
                }
            }

            return null;
        }

        /// <summary>
        /// Matches on Tag and on exact float equality of Value. Returns the first match, or null.
        /// </summary>
        public static ResearchData GetResearch(string tag, float value)
        {
            foreach (ResearchData res in App.Data.AppData.ResearchList)
            {
                if (res.Tag == tag && res.Value == value)
                {
                    return res;
                }
            }

            return null;
        }

        /// <summary>
        /// First looks in the user's list for the entry with this Number and the highest Level. If
        /// there is none, it falls back to the catalogue entry with this Number and the lowest
        /// Level. Returns null if neither list has the number, and keeps the first entry seen on
        /// ties.
        /// </summary>
        public static ResearchData GetResearchByNum(int num)
        {
            ResearchData lastCompliteRes = null;
            foreach (ResearchData res in App.Data.AppData.UserResearchList)
            {
                if (res.Number == num)
                {
                    if (lastCompliteRes == null || res.Level > lastCompliteRes.Level)
                    {
                        lastCompliteRes = res;
                    }
                }
            }

            if (lastCompliteRes != null)
            {
                return lastCompliteRes;
            }

            lastCompliteRes = null;
            foreach (ResearchData res in App.Data.AppData.ResearchList)
            {
                if (res.Number == num)
                {
                    if (lastCompliteRes == null || res.Level < lastCompliteRes.Level)
                    {
                        lastCompliteRes = res;
                    }
                }
            }

            return lastCompliteRes;
        }

        /// <summary>
        /// Looks at every user research entry whether or not it is complete, so research still in
        /// progress also counts. With the default needLevel of 0, any entry carrying the tag gives
        /// true.
        /// </summary>
        public static bool IsOpen(string tag, int needLevel = 0)
        {
            foreach (ResearchData res in App.Data.AppData.UserResearchList)
            {
                if (res.Tag == tag && res.Level >= needLevel)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A research that is not complete returns itself. A complete one returns the catalogue
        /// entry with the same Tid and Level plus one, or null when no such level exists.
        /// </summary>
        public static ResearchData GetNextLevel(ResearchData research)
        {
            if (research == null)
            {
                return null;
            }

            if (!research.IsComplete())
            {
                return research;
            }

            foreach (ResearchData res in App.Data.AppData.ResearchList)
            {
                if (res.Tid == research.Tid && res.Level == research.Level + 1)
                {
                    return res;
                }
            }

            return null;
        }

        /// <summary>
        /// Gathers the Ids of completed user research and requires every positive value in PrevTids
        /// to appear among them. Values of zero or below are skipped, so an empty PrevTids or one
        /// holding only 0 gives true.
        /// </summary>
        public static bool EnableResearch(ResearchData research)
        {
            if (research == null)
            {
                return false;
            }

            List<int> completeResIds = new List<int>();
            foreach (ResearchData res in App.Data.AppData.UserResearchList)
            {
                if (res.IsComplete())
                {
                    completeResIds.Add(res.Id);
                }
            }

            foreach (int tid in research.PrevTids)
            {
                if (tid > 0 && !completeResIds.Contains(tid))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Checks only items and currency. Prerequisites, laboratory level and the limit on
        /// concurrent research are checked in CanResearch. Both checks pass before anything is
        /// spent. The catalogue object itself is then given a CompleteTime of server time plus
        /// Duration, added to UserResearchList, reported to the server, announced with
        /// UpdateResearch, and sent as a "research_start" trigger carrying its id.
        /// </summary>
        public static void StartResearch(ResearchData research)
        {
            if (research == null)
            {
                return;
            }

            if
            (
                Items.ItemController.CanUseItems(research.NeedItems) &&
                Currency.CurrencyController.CanBuy(research.Currency)
            )
            {
                Currency.CurrencyController.Buy(research.Currency);
                Items.ItemController.UseItems(research.NeedItems);
                research.CompleteTime = research.GetServerTime() + research.Duration;
                research.UserResearchId = int.MaxValue;
                App.Data.AppData.UserResearchList.Add(research);

                Server.ServerRequest.StartResearch(research.Id);
                Core.EventManager.AppEvents.Dispatch(Core.EventManager.AppEventType.UpdateResearch);

                Quests.TriggerController.Add("research_start", research.Id.ToString());
            }
        }

        /// <summary>
        /// The crystal price comes from the seconds remaining. If the user cannot pay, a no-donate
        /// message is shown and nothing else happens. Otherwise CompleteTime becomes the current
        /// server time, so ResearchTimeLeft is 0 and IsComplete reports true as long as that time
        /// is positive.
        /// </summary>
        public static void AccelerateResearch(ResearchData research)
        {
            if (research == null)
            {
                return;
            }

            int remainedTime = research.ResearchTimeLeft();

            bool isEnoughCristals = Currency.CurrencyController.CanBuyDonate(Currency.CurrencyController.GetAcceleratePrice(remainedTime));

            if (!isEnoughCristals)
            {
                View.Messages.ShowMessage.NoDonate();
                return;
            }

            research.CompleteTime = research.GetServerTime();

            Server.ServerRequest.AccelerateResearch(research.Id);

            Core.EventManager.AppEvents.Dispatch(Core.EventManager.AppEventType.UpdateResearch);
        }

        /// <summary>
        /// Checks run in this order and only the first failure is reported: 1 for prerequisites, 3
        /// for laboratory level, 2 for items, 4 for currency, 5 for the concurrent research limit,
        /// and 0 when all pass. For example, with laboratory level 2, NeedLabLevel 3 and items
        /// missing, the result is 3. A null research gives 1.
        /// </summary>
        public static int CanResearch(ResearchData research)
        {
            if (!EnableResearch(research))
            {
                return 1;
            }
            else if (research.NeedLabLevel > Laboratory.LaboratoryController.GetLevel())
            {
                return 3;
            }
            else if (!Items.ItemController.CanUseItems(research.NeedItems))
            {
                return 2;
            }
            else if (!Currency.CurrencyController.CanBuy(research.Currency))
            {
                return 4;
            }
            else if (MaxCountResearch() <= CountActiveResearch())
            {
                return 5;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Code 3 looks up the laboratory whose Id equals NeedLabLevel and shows its Level, with a
        /// generic text if there is no such laboratory. Code 4 chooses between crystal and gold
        /// text by the currency type. Any other code, including 0, gives an empty string.
        /// </summary>
        public static string GetErrorText(int code, ResearchData research)
        {
            if (code == 1)
            {
                return App.Localization.Lang.Transl("You need previous research");
            }
            else if (code == 2)
            {
                return App.Localization.Lang.Transl("You need more items");
            }
            else if (code == 3)
            {
                LaboratoryData lab = LaboratoryController.GetLaboratoryById(research.NeedLabLevel);
                if (lab == null)
                {
                    return App.Localization.Lang.Transl("Need next labolatory level");
                }
                else
                {
                    return App.Localization.Lang.Transl("Need labolatory level: {0}", lab.Level);
                }
            }
            else if (code == 4)
            {
                if (research.Currency.IsDonate())
                {
                    return App.Localization.Lang.Transl("You need more Cristals");
                }
                else
                {
                    return App.Localization.Lang.Transl("You need more Gold");
                }
            }
            else if (code == 5)
            {
                return App.Localization.Lang.Transl("Another research in progress...");
            }

            return string.Empty;
        }

        public static List<ResearchData> GetResearchInProgress()
        {
            List<ResearchData> rList = new List<ResearchData>();

            foreach (var res in App.Data.AppData.UserResearchList)
            {
                if (res.IsResearch())
                {
                    rList.Add(res);
                }
            }

            return rList;
        }

        public static int MaxCountCombatItems()
        {
            return _maxCountCombatItems;
        }

        /// <summary>
        /// Scales the base stack by the research multiplier and floors the result. For example, a
        /// base of 5 with a multiplier of 1.5 gives 7.5, floored to 7.
        /// </summary>
        public static int MaxCountItemInCombatStack(int baseStack)
        {
            return Mathf.FloorToInt(baseStack * _multCountCombatItems);
        }

        public static int MaxCountResearch()
        {
            return _maxCountResearch;
        }

        public static int MaxCountInstallArmor()
        {
            return _maxCountInstallArmor;
        }

        public static bool IsOpenHangar()
        {
            return _isOpenHangar;
        }

        public static bool IsOpenWorkshop()
        {
            return _isOpenWorkshop;
        }

        public static bool IsOpenTournament()
        {
            return _isOpenTournament;
        }
    }
}
