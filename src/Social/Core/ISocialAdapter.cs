/*
 * Defines a social network adapter: initialization, login and info loading report completion
 * through callbacks, alongside login checks, photo paths, energy requests, request handling, item
 * sending and feed posts.
 */
using System;
using Assets.Scripts.Social;

namespace App.Social.Core
{
    public interface ISocialAdapter
    {
        void Init(Action onComplete);

        void Login(Action onComplete);

        void LogOut();

        void LoadInfo(Action onComplete);

        bool IsLogged();

        string GetPhotoPath(SocialUserData user, int width, int height);

        void AskEnergy(string to = "");

        void SendEnergy(string to = "");

        /// <summary>
        /// This overload sends energy to several users at once, while the other form takes one
        /// optional recipient.
        /// </summary>
        void SendEnergy(string[] toUser);

        void GetRequests();

        void DeleteRequest(SocialRequestData request);

        void SendStaff(string[] toUsers);

        void PostFeed(string caption, string description, string pictureUrl, string link, string linkAlias);

        void PostFeed(string message, UnityEngine.Texture2D img);

    }
}
