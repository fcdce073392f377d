using System;
using System.IO;
using System.Threading;
using App.Core.FrameManager;
using App.Core.GameObjectManager;
using App.Data;
using App.Server;
using UnityEngine;
using Xunit;

namespace Game.Tests.Server
{
    /// <summary>
    /// The request rules of ServerRequest and TurnRequest against the game server stand-in on
    /// loopback, run frame by frame as the Player runs them.
    /// </summary>
    [Collection("GameServer")]
    public class ServerRequestTests : IDisposable
    {
        const string Address = "http://127.0.0.1:18765/";

        readonly GameServer.Server _server = new GameServer.Server();
        readonly StringWriter _log = new StringWriter();
        readonly TextWriter _console = Console.Out;

        public ServerRequestTests()
        {
            _server.Start(GameServer.Server.DefaultPort);
            Console.SetOut(_log);
            if (GameObject.Find("EnterPoint") == null)
            {
                new GameObject("EnterPoint");
            }
            GOManager.Init();
            if (GameObject.Find("FrameCreator") == null)
            {
                FrameCreator.Init();
            }
            App.Config.ApplicationServer = Address;
            App.Config.TemplatesPath = Address + "templates.xml";
            App.Errors.Error.Init();
        }

        public void Dispose()
        {
            Console.SetOut(_console);
            _server.Stop();
            // The error messages stay out of the tests after.
            ((System.Collections.IList)typeof(App.View.Messages.AppMessages).GetField("_turnMessages", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(App.View.Gui.Messages)).Clear();
        }

        /// <summary>
        /// Runs frames until done, at most the given number; gives the frames run.
        /// </summary>
        static int RunUntil(Func<bool> done, int frames = 3000)
        {
            int frame = 0;
            for (; frame < frames && !done(); frame++)
            {
                PlayerLoop.RunFrame();
                if (PlayerLoop.WaitingForIO)
                {
                    Thread.Sleep(2);
                }
            }
            return frame;
        }

        [Fact]
        public void LoginTemplatesAndFirstLoadFillAppData()
        {
            ServerRequest.Init("device-start", true);
            // A first start: no uid yet.
            ServerRequest.InitUser(string.Empty, "session_id");
            ServerRequest.Login();
            RunUntil(() => ServerRequest.CompleteLogin);
            Assert.NotEqual(string.Empty, AppData.User.Uid);

            ServerRequest.InitUser(AppData.User.Uid, AppData.User.SessionId);
            ServerRequest.GetTemplates();
            RunUntil(() => ServerRequest.CompleteLoadTemplates);
            ServerRequest.FirstRequest();
            RunUntil(() => ServerRequest.CompleteFirstRequest);

            Assert.True(ServerRequest.CompleteLoadData);
            Assert.Equal(3, AppData.CharacterList.Count);
            Assert.Equal(3, AppData.UserTeam.GetCharList().Count);
            // The user's points come after the templates' locations, so the first one is open.
            Assert.True(AppData.LocationList[1].Open);
            Assert.Equal("Energy cell", AppData.GetItemByTid(10007).Title);
        }

        [Fact]
        public void AReplySignedForAnotherUserRaises105AndTheRequestIsDropped()
        {
            ServerRequest.Init("device-signature", true);
            // The stand-in signs with this device's account; the client checks with another uid.
            ServerRequest.InitUser("1", "sid1");
            ServerRequest.CompleteTutorial();
            RunUntil(() => _log.ToString().Contains("Error 105"));

            Assert.Contains("Error 105", _log.ToString());
            Assert.DoesNotContain("AddRequestWithError completeTutorial", _log.ToString());
            Assert.True(App.Errors.Error.IsFatal());
        }

        [Fact]
        public void FiveFailedSendsRaise108()
        {
            App.Config.ApplicationServer = "http://127.0.0.1:18764/";
            ServerRequest.Init("device-offline", true);
            ServerRequest.Login();
            int frames = RunUntil(() => _log.ToString().Contains("Error 108"), 1000);

            Assert.Contains("Error 108", _log.ToString());
            // One send every 60 fixed frames: the fifth failure comes after 300 frames.
            Assert.True(frames >= 300, "108 after " + frames + " frames");
            Assert.False(ServerRequest.CompleteLogin);
        }
    }
}
