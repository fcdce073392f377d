using System;
using System.Collections.Generic;
using System.Threading;
using App.Controller.Currency;
using App.Controller.Purchases;
using App.Core.FrameManager;
using App.Core.GameObjectManager;
using App.Core.PurchasesManager;
using App.Data;
using App.Server;
using UnityEngine;
using Xunit;

namespace Game.Tests.Server
{
    /// <summary>
    /// A bank purchase through PurchasesController, the Android billing stand-in and the game server
    /// stand-in on loopback.
    /// </summary>
    [Collection("GameServer")]
    public class StorePurchaseTests : IDisposable
    {
        const string Address = "http://127.0.0.1:18765/";

        readonly GameServer.Server _server = new GameServer.Server();

        public StorePurchaseTests()
        {
            _server.Start(GameServer.Server.DefaultPort);
            // One of each for the whole run: a second FrameCreator would run every frame's actions twice.
            if (GameObject.Find("EnterPoint") == null)
            {
                new GameObject("EnterPoint");
            }
            if (GameObject.Find("GOManager") == null)
            {
                GOManager.Init();
            }
            if (GameObject.Find("FrameCreator") == null)
            {
                FrameCreator.Init();
            }
            App.Config.ApplicationServer = Address;
            App.Config.TemplatesPath = Address + "templates.xml";
            App.Errors.Error.Init();
            InAppPurchases.UnInitStore();
        }

        public void Dispose()
        {
            _server.Stop();
        }

        static void RunUntil(Func<bool> done, int frames = 3000)
        {
            for (int frame = 0; frame < frames && !done(); frame++)
            {
                PlayerLoop.RunFrame();
                if (PlayerLoop.WaitingForIO)
                {
                    Thread.Sleep(2);
                }
            }
        }

        [Fact]
        public void ARefusedPurchaseLeavesTheCurrencyAndOnlyAPaidOneAddsIt()
        {
            ServerRequest.Init("device-purchase", true);
            ServerRequest.InitUser(string.Empty, "sid");
            ServerRequest.Login();
            RunUntil(() => ServerRequest.CompleteLogin);
            // The bank offer as the templates give it; the server knows it by its Google Play id.
            BankData crystals = new BankData { Sku = "crystals_50", GooglePlaySku = "crystals_50", Count = 50 };
            AppData.BankList = new Dictionary<string, List<BankData>> { { "donate", new List<BankData> { crystals } } };
            InAppPurchases.Init();
            RunUntil(InAppPurchases.IsInit);
            int donate = AppData.User.Donate.Value;

            PurchasesController.Purchase(crystals);
            // Long enough for a few sends of the request queue.
            RunUntil(() => false, 240);
            Assert.Equal(donate, AppData.User.Donate.Value);
            // The player closes the refusal's message.
            PlayerInput.PressKey(KeyCode.Escape);

            StorePayment.PayNextPurchase();
            PurchasesController.Purchase(crystals);
            RunUntil(() => AppData.User.Donate.Value != donate);
            Assert.Equal(donate + crystals.Count, AppData.User.Donate.Value);
        }
    }
}
