/*
 * Builds a request dictionary through MiniJSON whose data field is itself a JSON string. It checks
 * that SocialRequestData.GenerateItem reads item and type from that inner string and takes names
 * and ids from the from and to objects. An unrecognised type should come out as None.
 */
using System.Collections.Generic;
using Assets.Scripts.Social;
using Xunit;

namespace Game.Tests.Rules
{
    public class SocialRequestDataTests
    {
        private static Dictionary<string, object> Request(string data)
        {
            var json = "{\"id\":\"r1\",\"application\":{\"id\":\"a\",\"name\":\"n\",\"namespace\":\"ns\"},"
                + "\"to\":{\"id\":\"u2\",\"name\":\"Bob\"},\"from\":{\"id\":\"u1\",\"name\":\"Ann\"},"
                + "\"data\":" + System.Text.Json.JsonSerializer.Serialize(data) + ",\"message\":\"m\",\"created_time\":\"t\"}";
            return (Dictionary<string, object>)MiniJSON.Json.Deserialize(json);
        }

        [Fact]
        public void ReadsItemAndTypeFromTheNestedJsonAndLeavesAnUnknownTypeNone()
        {
            var ask = SocialRequestData.GenerateItem(Request("{\"item\":7,\"type\":\"ask\"}"));
            Assert.Equal(7, ask.ItemId);
            Assert.Equal(SocialRequestData.RequestType.Ask, ask.Type);
            Assert.Equal("Ann", ask.FromUserName);
            Assert.Equal("u2", ask.ToUserId);

            var gift = SocialRequestData.GenerateItem(Request("{\"item\":3,\"type\":\"gift\"}"));
            Assert.Equal(SocialRequestData.RequestType.None, gift.Type);
        }
    }
}
