// Stand-in for Kongregate's REST API (Config.KongApiPath: api/ on the game server stand-in's port):
// user_info.json?username=NAME&friends=true answers for the account signed in at the page stand-in
// (stubs/Engine/Kongregate), with its friends' ids when asked; no other user is found.
using System;
using System.Collections.Specialized;
using System.Text.Json.Nodes;

namespace GameServer
{
    static class Kongregate
    {
        /// <summary>
        /// The API's reply to the path, or null when it has none.
        /// </summary>
        public static string Answer(string path, NameValueCollection query)
        {
            if (path != "api/user_info.json" || query["username"] != KongregatePage.Username)
            {
                return null;
            }
            JsonObject user = new JsonObject
            {
                ["success"] = true,
                ["user_id"] = KongregatePage.UserId,
                ["username"] = KongregatePage.Username,
                ["user_vars"] = new JsonObject { ["username"] = KongregatePage.Username, ["level"] = 3, ["points"] = 120 }
            };
            if (string.Equals(query["friends"], "true", StringComparison.OrdinalIgnoreCase))
            {
                user["friend_ids"] = new JsonArray(2002, 2003);
            }
            return user.ToJsonString();
        }
    }
}
