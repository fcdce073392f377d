/*
 * Twitter adapter on a Unity object that implements ISocialAdapter, with most members empty. Its
 * only state is the authenticated flag: Init sets it without calling onComplete, LogOut clears it,
 * OnAuth sets it again, and IsLogged reports it. The remaining handlers only log, and
 * PostScreenshot captures the screen into a texture.
 */
using System;
using System.Collections;
using App.Social.Core;
using UnityEngine;

public class TwSocialAdapter : MonoBehaviour, ISocialAdapter
{
    private bool _isAuntifivated;

    #region ISocialAdapter implementation

    public void Init(Action onComplete)
    {
        InitEvents();

        _isAuntifivated = true;
    }

    public void Login(Action onComplete)
    {
    }

    public void LogOut()
    {
        _isAuntifivated = false;
    }

    public void LoadInfo(Action onComplete)
    {

    }

    public bool IsLogged()
    {
        return _isAuntifivated;
    }

    /// <summary>
    /// Returns an empty path, so no photo URL is offered for any user.
    /// </summary>
    public string GetPhotoPath(App.Social.SocialUserData user, int width, int height)
    {
        return String.Empty;
    }

    public void AskEnergy(String to = "")
    {
    }

    public void SendEnergy(String to = "")
    {
    }

    public void SendEnergy(string[] toUser)
    {
    }

    public void GetRequests()
    {
    }

    public void DeleteRequest(Assets.Scripts.Social.SocialRequestData request)
    {
    }

    public void SendStaff(string[] toUsers)
    {
    }

    public void PostFeed(String caption, String pictureUrl, String description = "", String link = "", String linkAlias = "")
    {
    }

    #endregion

    public void PostFeed(string message, Texture2D img)
    {
    }


    /// <summary>
    /// Must run as a coroutine. Waiting for the end of the frame lets rendering finish before
    /// ReadPixels copies the full screen into an RGB24 texture. After Apply, the texture is
    /// destroyed before the coroutine ends.
    /// </summary>
    IEnumerator PostScreenshot(string mes)
    {
        yield return new WaitForEndOfFrame();
        int width = Screen.width;
        int height = Screen.height;
        var tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();

        Destroy(tex);
    }

    private void InitEvents()
    {
    }

    private void OnInit()
    {
        Debug.Log("TWITTER_INITED");
    }

    private void OnAuth()
    {
        Debug.Log("AUTHENTICATION_SUCCEEDED");
        _isAuntifivated = true;
    }

    private void OnNotAuth()
    {
        Debug.Log("AUTHENTICATION_FAILED");
    }

    private void OnPost()
    {
        Debug.Log("POST_SUCCEEDED");
    }

    private void OnPostFailed()
    {
        Debug.Log("POST_FAILED");
    }

    private void OnUserDataLoadFailed()
    {
        Debug.Log("USER_DATA_FAILED_TO_LOAD");
    }

    private void OnUserDataLoaded()
    {
        Debug.Log("USER_DATA_LOADED");
    }
}
