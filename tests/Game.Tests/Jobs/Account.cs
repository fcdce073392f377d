using System.Net.Http;
using System.Text;
using UnityEngine;

namespace Game.Tests.Jobs
{
    /// <summary>
    /// Starts the game server stand-in in this process and brings the device's account forward
    /// through the server's own actions, as the player's earlier sessions would have (the tutorial
    /// done, today's reward claimed, ...), for the jobs that only a player past the tutorial reaches.
    /// </summary>
    public static class Account
    {
        public static GameServer.Server Start(params string[] actions)
        {
            GameServer.Server server = new GameServer.Server();
            server.Start(GameServer.Server.DefaultPort);
            using (HttpClient http = new HttpClient())
            {
                foreach (string action in actions)
                {
                    string form = "udid=" + SystemInfo.deviceUniqueIdentifier + "&method=" + action;
                    http.PostAsync("http://127.0.0.1:" + GameServer.Server.DefaultPort + "/", new StringContent(form, Encoding.UTF8, "application/x-www-form-urlencoded")).Result.EnsureSuccessStatusCode();
                }
            }
            return server;
        }

        /// <summary>
        /// Runs the Player with the script against an account brought forward by the actions.
        /// </summary>
        public static string RunPlayer(string script, params string[] actions)
        {
            GameServer.Server server = Start(actions);
            try
            {
                return LaunchTests.RunPlayer(script);
            }
            finally
            {
                server.Stop();
            }
        }
    }
}
