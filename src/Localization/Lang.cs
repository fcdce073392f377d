using System.Collections.Generic;

namespace App.Localization
{
    /// <summary>
    /// Translates a key through the dictionary LangDictLoader loaded; a key the dictionary lacks
    /// is its own text. Format arguments fill {0}, {1}... of the text.
    /// </summary>
    public static class Lang
    {
        static Dictionary<string, string> _dict = new Dictionary<string, string>();

        public static void SetDictionary(Dictionary<string, string> dict)
        {
            _dict = dict;
        }

        public static string Transl(string key, params object[] args)
        {
            string text;
            if (key == null || !_dict.TryGetValue(key, out text))
            {
                text = key;
            }
            return args.Length == 0 ? text : string.Format(text, args);
        }

        /// <summary>
        /// hours is the total hour count (TextUtils.SecondsToTime): 90061 seconds, passed as 1,
        /// 25, 1, 1, gives "1d 01:01:01"; under a day "hh:mm:ss".
        /// </summary>
        public static string TimeFormat(int days, int hours, int mins, int secs)
        {
            if (days > 0)
            {
                return Transl("{0}d {1:D2}:{2:D2}:{3:D2}", days, hours - days * 24, mins, secs);
            }
            return string.Format("{0:D2}:{1:D2}:{2:D2}", hours, mins, secs);
        }
    }
}
