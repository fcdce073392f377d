/*
 * Finds the player's battle ship in AppData.BattleShipList by matching AppData.User.ShipId, and
 * checks whether the items a ship lists are all held according to ItemController. Ship ids act as
 * grades. The next ship has id ShipId + 1, a ship counts as open when its id is at most the
 * current ship's id, and a ShipId of 0 or less means no ship is open. Creation and upgrades are
 * sent through ServerRequest.UpgradeBattleShip, and TriggerCanUpgrade adds a quest trigger when
 * the next grade's items are all held.
 */
using System.Collections.Generic;
using App.Controller.Currency;
using App.Controller.Items;
using App.Controller.Quests;
using App.Data;
using App.Core.EventManager;
using App.View;
using UnityEngine;


namespace App.Controller.Locations
{
    public class BattleShipArmorData
    {
        public int Frame = 0;
        public int ParticleAccelerator = 0;
        public int Engine = 0;
        public int Reaktor = 0;
        public int Weapon = 0;
        public int Pc = 0;
        public int Zond = 0;
        public int Fuel = 0;
        public int Radar = 0;
        public int Stabilizer = 0;

        public BattleShipArmorData()
        {

        }
    }

    public static class BattleShipController
    {
        public static BattleShipData GetCurrentShip()
        {
            foreach (BattleShipData tempShip in AppData.BattleShipList)
            {
                if (tempShip.Id == AppData.User.ShipId)
                {
                    return tempShip;
                }
            }

            return null;
        }

        /// <summary>
        /// Looks for the id exactly one above the current ship's id, so a gap in the ids returns
        /// null.
        /// </summary>
        public static BattleShipData GetNextGradeShip()
        {
            foreach (BattleShipData tempShip in AppData.BattleShipList)
            {
                if (tempShip.Id == (AppData.User.ShipId + 1))
                {
                    return tempShip;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns 0 or 1, for use as a count of available upgrades.
        /// </summary>
        public static int CountUpgradeShip()
        {
            if (!IsOpenShip()) return 0;

            var currentShip = GetCurrentShip();
            if (CanUpgrade(currentShip)) return 1;
            return 0;
        }

        /// <summary>
        /// Fails on the first item whose held count is below the required count. A ship with an
        /// empty Items list passes.
        /// </summary>
        public static bool CanUpgrade(BattleShipData ship)
        {
            if (ship == null) return false;

            foreach (var data in ship.Items)
            {
                if (ItemController.CountItems(data.Tid) < data.Count.Value)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Negative ids are ignored. Otherwise the local ShipId is updated before the server
        /// request is sent.
        /// </summary>
        public static void CreateShip(int id)
        {
            if (id < 0)
            {
                return;
            }

            AppData.User.ShipId = id;
            Server.ServerRequest.UpgradeBattleShip(id);
        }

        /// <summary>
        /// Shows the server shadow and registers HideServerShadow on the next ServerUser event.
        /// </summary>
        public static void UpgradeShip()
        {
            var battleShip = GetCurrentShip();
            if (battleShip == null || !CanUpgrade(battleShip)) return;
            Server.ServerRequest.UpgradeBattleShip(battleShip.Id);
            Gui.Shadow.ShowServerShadow();
            AppEvents.AddListener(AppEventType.ServerUser, Gui.Shadow.HideServerShadow, true);
        }

        public static List<BattleShipData> GetShipList()
        {
            return AppData.BattleShipList;
        }

        /// <summary>
        /// False when either ship is missing. Otherwise, for example, a current id of 3 opens ships
        /// 1 to 3.
        /// </summary>
        public static bool IsOpen(BattleShipData ship)
        {
            BattleShipData currentShip = GetCurrentShip();
            if (currentShip == null || ship == null) return false;

            return currentShip.Id >= ship.Id;
        }

        public static bool IsOpenShip()
        {
            return AppData.User.ShipId > 0;
        }

        /// <summary>
        /// Checks the next ship's items, not the current ship's, before adding the trigger.
        /// </summary>
        public static void TriggerCanUpgrade()
        {
            var nextShip = GetNextGradeShip();
            if (nextShip == null) return;

            if (CanUpgrade(nextShip))
            {
                TriggerController.Add("can_upgrade_ship", nextShip.Id.ToString(), 1);
            }
        }
    }

    public class BattleShipData
    {
        public int Id;
        public string Title = string.Empty;
        public string Description = string.Empty;
        public string FaceActive = string.Empty;
        public string FacePassive = string.Empty;
        public CurrencyData GoldPrice;
        public CurrencyData DonatePrice;
        public List<ItemData> Items = new List<ItemData>();
    }
}
