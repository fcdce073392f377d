/*
 * Checks that KongReciever passes the user info string to its GetUserInfo callback and runs its
 * LoginAttempt callback exactly once each, even when the loaded and signed-in messages each arrive
 * twice.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests.Rules
{
    public class KongRecieverTests
    {
        [Fact]
        public void CallsTheUserInfoAndLoginCallbacksOnlyOnce()
        {
            var reciever = new GameObject("KongReciever").AddComponent<KongReciever>();
            int infos = 0, logins = 0;
            string info = null;
            reciever.GetUserInfo(s => { infos++; info = s; });
            reciever.LoginAttempt(() => logins++);

            // The info callback should get this first payload; the repeated "again" must be
            // ignored.
            reciever.OnKongregateAPILoaded("42|guest");
            reciever.OnKongregateAPILoaded("again");
            reciever.OnKongregateUserSignedIn("42|guest|token");
            reciever.OnKongregateUserSignedIn("42|guest|token");

            Assert.Equal(1, infos);
            Assert.Equal("42|guest", info);
            Assert.Equal(1, logins);
        }
    }
}
