/*
 * Picks one entry at random from AppData.AdviceList, returning null when the list is empty.
 */
using System;
using UnityEngine;

namespace App.Controller.Advice
{
    public class AdviceCobtroller
    {
        public const int MAX_ADVICE_BG = 15;

        public AdviceData GetAdvice()
        {
            if(App.Data.AppData.AdviceList.Count == 0)
                return null;

            int adviceId = Mathf.FloorToInt(App.Data.AppData.AdviceList.Count*UnityEngine.Random.value);
            // UnityEngine.Random.value can return exactly 1.0, which would give Count itself; e.g.
            // Count 4 gives 4, clamped to the last index 3.
            adviceId = Mathf.Min(adviceId, App.Data.AppData.AdviceList.Count - 1);
            return App.Data.AppData.AdviceList[adviceId];
        }
    }

    public class AdviceData
    {
        public int Id = 0;

        public string Face = string.Empty;
        public string Type = string.Empty;
        public string Text = string.Empty;

        public AdviceData()
        {
        }
    }
}
