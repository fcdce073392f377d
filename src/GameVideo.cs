/*
 * Plays the configured loading or trailer movie full screen on a black background with no
 * on-screen controls, and skips playback when that setting is an empty string.
 */
using UnityEngine;

using App;

public static class GameVideo
{
    public static void PlayLoadVideo()
    {
        if (Config.LoadVideo != string.Empty)
        {
            Handheld.PlayFullScreenMovie(Config.LoadVideo, Color.black, FullScreenMovieControlMode.Hidden);
        }
    }

    public static void PlayTrailerVideo()
    {
        if (Config.TrailerVideo != string.Empty)
        {
            Handheld.PlayFullScreenMovie(Config.TrailerVideo, Color.black, FullScreenMovieControlMode.Hidden);
        }
    }
}
