using App.Controller.Items;

namespace App.Controller.DailyReward
{
    /// <summary>
    /// The reward for the Number-th day of logging in.
    /// </summary>
    public class DailyRewardData
    {
        public int Number = 0;
        public AwardData Reward = new AwardData();
    }
}
