// Stands in for the games-services part of the Android native plug-in (Google Play Games): one account
// of its own that signs in at once; achievements and their screen are printed.
using System;

public class GooglePlayerTemplate
{
    public string playerId;
    public string name;
}

public class GooglePlayManager : EventDispatcher
{
    private static GooglePlayManager _instance;
    public GooglePlayerTemplate player;

    public static GooglePlayManager instance
    {
        get { return Single(ref _instance); }
    }

    public void connect()
    {
        player = new GooglePlayerTemplate { playerId = "g01234567890", name = "Pilot" };
        Console.WriteLine("[Play Games] signed in as " + player.name);
        dispatch("player_connected", null);
    }

    public void disconnect()
    {
        player = null;
        Console.WriteLine("[Play Games] signed out");
    }

    public void loadAchievements()
    {
        dispatch("achievements_loaded", null);
    }

    public void reportAchievementById(string achievementId)
    {
        Console.WriteLine("[Play Games] achievement unlocked: " + achievementId);
    }

    public void showAchievementsUI()
    {
        Console.WriteLine("[Play Games] achievements shown");
    }

    public void resetAllAchievements()
    {
        Console.WriteLine("[Play Games] achievements reset");
    }
}
