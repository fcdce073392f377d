using System.IO;
using System.Net.Http;
using System.Text;
using UnityEngine;

namespace Game.Tests.Jobs
{
    /// <summary>
    /// Starts the game server stand-in in this process and brings the device's account forward
    /// through the server's own actions, as the player's earlier sessions would have (the tutorial
    /// done, today's reward claimed, ...), for the jobs that only a player past the tutorial reaches.
    /// The Player runs on the device of those sessions: its PlayerPrefs hold the finished tutorial.
    /// </summary>
    public static class Account
    {
        public static GameServer.Server Start(params string[] actions)
        {
            GameServer.Server server = new GameServer.Server();
            server.Start(GameServer.Server.DefaultPort);
            foreach (string action in actions)
            {
                Post(action);
            }
            return server;
        }

        /// <summary>
        /// Posts one of the server's actions for the device, as a session of the device would.
        /// </summary>
        public static void Post(string action)
        {
            using (HttpClient http = new HttpClient())
            {
                string form = "udid=" + SystemInfo.deviceUniqueIdentifier + "&method=" + action;
                http.PostAsync("http://127.0.0.1:" + GameServer.Server.DefaultPort + "/", new StringContent(form, Encoding.UTF8, "application/x-www-form-urlencoded")).Result.EnsureSuccessStatusCode();
            }
        }

        /// <summary>
        /// Runs the Player with the script against an account brought forward by the actions.
        /// </summary>
        public static string RunPlayer(string script, params string[] actions)
        {
            return RunOnDevice(null, script, actions);
        }

        /// <summary>
        /// As RunPlayer, with the device's PlayerPrefs kept in the given file (a new one if null).
        /// </summary>
        public static string RunOnDevice(string prefs, string script, params string[] actions)
        {
            GameServer.Server server = Start(actions);
            try
            {
                return Play(script, prefs);
            }
            finally
            {
                server.Stop();
            }
        }

        /// <summary>
        /// Runs the Player against the server already started, on the device of the earlier sessions.
        /// </summary>
        public static string Play(string script, string prefs = null)
        {
            string file = prefs ?? Prefs();
            try
            {
                return LaunchTests.RunPlayer(script, file);
            }
            finally
            {
                if (prefs == null)
                {
                    File.Delete(file);
                }
            }
        }

        /// <summary>
        /// A new PlayerPrefs file as the earlier sessions left it: the tutorial finished on this device.
        /// </summary>
        public static string Prefs()
        {
            string prefs = Path.GetTempFileName();
            File.WriteAllText(prefs, "{\"is_finish_tutorial\":\"1\"}");
            return prefs;
        }
    }
}
