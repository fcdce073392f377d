using System;
using System.Collections.Generic;
using System.IO;
using App.Controller.Currency;
using App.Core.EventManager;
using App.Core.FrameManager;
using App.Core.PurchasesManager;
using App.Data;
using UnityEngine;
using Xunit;

namespace Game.Tests.Rules
{
    // InAppPurchases over GooglePlayPurchase and the Android billing stand-in, which answers at the
    // next frame and refuses every purchase.
    public class InAppPurchasesTests : IDisposable
    {
        private readonly StringWriter _log = new StringWriter();
        private readonly TextWriter _console = Console.Out;

        public InAppPurchasesTests()
        {
            Console.SetOut(_log);
            // The game makes one store; a test's earlier one leaves the billing plug-in's listeners.
            InAppPurchases.UnInitStore();
            if (GameObject.Find("FrameCreator") == null)
            {
                FrameCreator.Init();
            }
            AppData.BankList = new Dictionary<string, List<BankData>>
            {
                { "donate", new List<BankData> { new BankData { Sku = "crystals_50", GooglePlaySku = "crystals_50" } } }
            };
        }

        public void Dispose()
        {
            // The player answers the refusals' messages, which would otherwise cover later tests' input.
            while (GameObject.Find("AndroidMessage") != null)
            {
                PlayerInput.PressKey(KeyCode.Escape);
                PlayerLoop.RunFrame();
            }
            Console.SetOut(_console);
        }

        private static int RunUntil(Func<bool> done, int frames)
        {
            int frame = 0;
            for (; frame < frames && !done(); frame++)
            {
                PlayerLoop.RunFrame();
            }
            return frame;
        }

        [Fact]
        public void OnePurchaseAtATimeUntilTheStoreAnswersOrTheBankOpens()
        {
            InAppPurchases.Init();
            RunUntil(InAppPurchases.IsInit, 10);
            int failed = 0;
            Action onFailed = () => failed++;
            AppEvents.AddListener(AppEventType.PurchaseFailed, onFailed);

            InAppPurchases.Purchase("crystals_50");
            InAppPurchases.Purchase("crystals_50");
            PlayerLoop.RunFrame();
            Assert.Equal(1, failed);

            InAppPurchases.Purchase("crystals_50");
            InAppPurchases.OpenBank();
            InAppPurchases.Purchase("crystals_50");
            PlayerLoop.RunFrame();
            AppEvents.RemoveListener(AppEventType.PurchaseFailed, onFailed);
            Assert.Equal(3, failed);
        }

        [Fact]
        public void WithoutTheStoreTryAgainComesAfter25SecondsAndStartsItAgain()
        {
            InAppPurchases.Init();
            // The billing service goes away before it answers.
            UnityEngine.Object.DestroyImmediate(GameObject.Find("AndroidInAppPurchaseManager"));

            int frames = RunUntil(() => _log.ToString().Contains("[Dialog] Connection error"), 30 * 60);
            // About 25 s of frames: FrameCreator counts whole seconds of 1/60 s frames.
            Assert.InRange(frames / 60f, 24f, 26f);
            Assert.False(InAppPurchases.IsInit());

            // The back key answers the message ("Try again"), which starts the store again, and this time it connects.
            PlayerInput.PressKey(KeyCode.Escape);
            RunUntil(InAppPurchases.IsInit, 10);
            Assert.True(InAppPurchases.IsInit());
        }
    }
}
