// Stand-in for the game's server: reads the client's form. See README.md.
using System.Net;
using System.Text.Json.Nodes;

namespace GameServer
{
    /// <summary>
    /// Turns an url-encoded form into a JSON object of strings; a field named a[b][c] becomes
    /// the nested object {"a":{"b":{"c":value}}}.
    /// </summary>
    public static class Form
    {
        public static JsonObject Parse(string body)
        {
            JsonObject form = new JsonObject();
            foreach (string pair in body.Split('&', System.StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string name = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
                string value = eq < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(eq + 1));
                string[] keys = name.Replace("]", string.Empty).Split('[');
                JsonObject node = form;
                for (int i = 0; i < keys.Length - 1; i++)
                {
                    JsonObject child = node[keys[i]] as JsonObject;
                    if (child == null)
                    {
                        child = new JsonObject();
                        node[keys[i]] = child;
                    }
                    node = child;
                }
                node[keys[keys.Length - 1]] = value;
            }
            return form;
        }
    }
}
