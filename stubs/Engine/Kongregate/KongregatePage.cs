// Stands in for the Kongregate page that hosts the web build, where Application.ExternalEval/ExternalCall
// run their script. No script engine: the page knows the calls by name. kongregateUnitySupport.initAPI
// answers at the next frame by sending its signed-in account's "id|name|token" to the object's method
// (GameObject.SendMessage); what waits on a person at the page (the registration box, the login listener)
// and any other script prints what it would do. The Kongregate API stand-in (stubs/GameServer/Kongregate.cs)
// serves this account's user info.
using System;
using System.Text.RegularExpressions;
using UnityEngine;

public static class KongregatePage
{
    public const int UserId = 2001;
    public const string Username = "Pilot";
    public const string GameAuthToken = "token2001";

    internal static void Run(string script)
    {
        Match init = Regex.Match(script, @"initAPI\('([^']*)', *'([^']*)'\)");
        Match login = Regex.Match(script, @"addEventListener\('login'.*SendMessage\('([^']*)', *'([^']*)'");
        if (init.Success)
        {
            GameObject receiver = GameObject.Find(init.Groups[1].Value);
            Console.WriteLine("[Kongregate] signed in as " + Username);
            PlayerLoop.AtNextFrame(() => receiver.SendMessage(init.Groups[2].Value, UserId + "|" + Username + "|" + GameAuthToken));
        }
        else if (login.Success)
        {
            Console.WriteLine("[Kongregate] on login, sends \"id|name|token\" to " + login.Groups[1].Value + "." + login.Groups[2].Value);
        }
        else if (script.Contains("showRegistrationBox"))
        {
            Console.WriteLine("[Kongregate] shows the registration box");
        }
        else
        {
            Console.WriteLine("[Kongregate] " + script);
        }
    }
}
