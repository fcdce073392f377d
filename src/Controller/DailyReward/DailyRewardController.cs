using System.Collections.Generic;
using App.Data;
using App.Server;

namespace App.Controller.DailyReward
{
    /// <summary>
    /// The reward for the days of logging in a row: the server tells the day (User.DailyRewardDay)
    /// and whether today's reward is still to claim (User.AvailableDailyReward).
    /// </summary>
    public static class DailyRewardController
    {
        public static bool NeedShowReward()
        {
            return AppData.User.AvailableDailyReward && GetCurrentReward() != null;
        }

        public static int GetCurrentDay()
        {
            return AppData.User.DailyRewardDay;
        }

        public static DailyRewardData GetCurrentReward()
        {
            foreach (DailyRewardData data in AppData.DailyRewardList)
            {
                if (data.Number == GetCurrentDay())
                {
                    return data;
                }
            }

            return null;
        }

        public static List<DailyRewardData> GetRewardList()
        {
            return AppData.DailyRewardList;
        }

        public static bool UserClaimedReward()
        {
            return !AppData.User.AvailableDailyReward;
        }

        /// <summary>
        /// Marked claimed at once; the server gives the reward and answers with user and items.
        /// </summary>
        public static void ClaimDailyReward()
        {
            AppData.User.AvailableDailyReward = false;
            ServerRequest.ClaimDailyReward();
        }
    }
}
