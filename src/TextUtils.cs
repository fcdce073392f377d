/*
 * Static text helpers for thousands separators, time and day labels, and snake_case conversion,
 * plus a counter of matched substrings. The time and day helpers build their text through Lang, so
 * the wording comes from the localization layer.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using App.Localization;

public static class TextUtils
{
    public static string CurrencyFormat(int val)
    {
        string valS = val.ToString();

        string valSFormat = string.Empty;

        int counter = 1;
        // Walks digits from the right and puts a comma before every third one unless it is the
        // first character. For example, 1234567 gives "1,234,567".
        for (int i = valS.Length - 1; i >= 0; i--)
        {
            valSFormat = valS[i] + valSFormat;

            if (counter >= 3 && i != 0)
            {
                valSFormat = "," + valSFormat;
                counter = 0;
            }

            counter++;
        }

        return valSFormat;
    }

    public static string SecondsToTime(int seconds, bool showHours = true)
    {
        if (seconds < 0)
        {
            seconds = 0;
        }
        int days = (int)System.Math.Floor(seconds / 86400.0);
        // Hours are the total hours, not hours within a day, and days are worked out separately.
        // For example, 3725 gives days 0, hours 1, mins 2 and secs 5.
        int hours = (int)System.Math.Floor(seconds / 3600.0);
        int mins = (int)System.Math.Floor((seconds - hours * 3600) / 60.0);
        int secs = seconds - (hours * 3600 + mins * 60);
        return Lang.TimeFormat(days, hours, mins, secs);
    }

    public static string SecondsToTimeAutoHours(int seconds)
    {
        return string.Format("{0:D2}:{1:D2}", 0, 0);
    }

    public static string Camel2Lower(this string str)
    {
        string pattern = "(?x)( [A-Z][a-z,0-9]+ | [A-Z]+(?![a-z]) )";

        // For example, "PlayerHUDView" gives "player_hud_view". The second alternative takes an
        // uppercase run such as "HUD" that is not followed by lowercase.
        StringBuilder str_builder = new StringBuilder(Regex.Replace(str, pattern, "_$0").ToLower());
        if (str_builder.Length > 0 && str_builder[0] == '_') str_builder.Remove(0, 1);

        return str_builder.ToString();
    }

    public static int CountDays(int getTimeLeft)
    {
        return Mathf.FloorToInt(getTimeLeft / 86400f);
    }

    public static string CountDaysTitle(int countDays)
    {
        string day = "day";
        // Zero or negative counts use the "day" key and any positive count uses "days".
        if (countDays > 0)
        {
            day = "days";
        }
        return Lang.Transl(day);
    }

    public static string Clean2Plain(string str)
    {
        return str;
    }

    public static int CountSubString(string s1, string s2)
    {
        int index = 0;
        int count = -1;
        int j = -1;
        while (index != -1)
        {
            // The search restarts one character after the previous match start, so overlapping
            // matches count. For example, "aaa" and "aa" give 2.
            index = s1.IndexOf(s2, j + 1);
            j = index;
            count++;
        }
        return count;
    }
}
