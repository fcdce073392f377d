/*
 * Checks TextUtils.SecondsToTime with an empty dictionary, where the format key itself is used,
 * and with a dictionary that maps that key to a translated format.
 */
using System.Collections.Generic;
using App.Localization;
using Xunit;

namespace Game.Tests.Rules
{
    public class LangTests
    {
        [Fact]
        public void TimeFormatFallsBackToItsKeyOrTakesTheTranslatedFormat()
        {
            // TextUtils passes the total hours; a day or more shows the hours left over.
            Lang.SetDictionary(new Dictionary<string, string>());
            // 90061 s is 1 day, 1 hour, 1 minute and 1 second.
            Assert.Equal("1d 01:01:01", TextUtils.SecondsToTime(90061));
            Assert.Equal("23:59:59", TextUtils.SecondsToTime(86399));
            Assert.Equal("00:00:00", TextUtils.SecondsToTime(-5));

            Lang.SetDictionary(new Dictionary<string, string> { { "{0}d {1:D2}:{2:D2}:{3:D2}", "{0}д {1:D2}:{2:D2}:{3:D2}" } });
            Assert.Equal("2д 00:00:00", TextUtils.SecondsToTime(172800));
        }
    }
}
