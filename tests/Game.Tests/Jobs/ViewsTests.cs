/*
 * Loads the Engine, Game and Player assemblies into a private load context and starts the game
 * through the Player's non-public StartGame. It then opens every screen and message by reflection
 * and checks each one with the Player's dump command. All console output goes to a StringWriter,
 * and Run returns only the text a single command added. The test starts a game server unless the
 * port is already taken. Its finally block restores the console and the PlayerPrefs variable, and
 * stops the server only if the test started it.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

namespace Game.Tests.Jobs
{
    /// <summary>
    /// Every screen of the main scene and every message is opened in turn (Gui.ShowScreen,
    /// ShowMessage) in a started game, and the Player's dump shows it without an error from a missing child.
    /// The game runs in its own load context, so its static world starts fresh beside the other tests; the
    /// Player's own StartGame and commands drive it.
    /// </summary>
    public class ViewsTests
    {
        /// <summary>
        /// Loads only Engine, Game and Player from the output folder into this context. Returning
        /// null for any other name lets the default context supply it, so framework types are
        /// shared with the test.
        /// </summary>
        private sealed class GameContext : AssemblyLoadContext
        {
            protected override Assembly Load(AssemblyName name)
            {
                if (name.Name == "Engine" || name.Name == "Game" || name.Name == "Player")
                {
                    return LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"));
                }
                return null;
            }
        }

        /// <summary>
        /// _game and _player are set when the context loads the assemblies; every helper below
        /// depends on them.
        /// </summary>
        private Assembly _game;
        private Type _player;
        /// <summary>
        /// Collects all console output of the test, including the Player's dumps.
        /// </summary>
        private StringWriter _output = new StringWriter();

        private string Run(string command)
        {
            // The writer's length before the command marks where that command's output begins, so
            // only its text is returned.
            int start = _output.GetStringBuilder().Length;
            // Execute is non-public and static and takes one command line, in the same form as a
            // line of a Player script.
            _player.GetMethod("Execute", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { command });
            return _output.ToString().Substring(start);
        }

        private object Call(string type, string method, params object[] args)
        {
            // Binds by name against the runtime types of the arguments, so the values passed must
            // fit a public static signature in type and count.
            return _game.GetType(type).InvokeMember(method, BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Static, null, null, args);
        }

        private object Get(string type, string field)
        {
            return _game.GetType(type).GetField(field).GetValue(null);
        }

        private object First(object list)
        {
            // Used only on lists that are expected to be non-empty; an empty list throws here.
            return ((IList)list)[0];
        }

        private void OpenScreen(string type, string field, object data)
        {
            // ScreenType is nested in Gui, so its reflection name uses the + separator.
            object screenType = Enum.Parse(_game.GetType("App.View.Gui+ScreenType"), type);
            Call("App.View.Gui", "ShowScreen", screenType, data, true, false, false);
            Run("wait 90");
            object screen = Get("App.View.Gui", field);
            // The container's name is what the dump command looks up. A dump that doesn't start
            // with that name, such as a not-found reply, fails the check below.
            object clip = screen.GetType().GetMethod("GetContainer").Invoke(screen, null);
            string name = (string)clip.GetType().GetProperty("name").GetValue(clip);
            string dump = Run("dump " + name);
            Assert.StartsWith(name, dump);
        }

        private void OpenMessage(string content, string method, params object[] args)
        {
            // The ShowMessage methods are static, and the method name need not match the container
            // checked: NoGold opens NoMoney.
            Call("App.View.Messages.ShowMessage", method, args);
            Run("wait 40");
            string dump = Run("dump MessageContainer(Clone)");
            Assert.StartsWith("MessageContainer(Clone)", dump);
            Assert.Contains(content + "(Clone)", dump);
            Assert.Contains("CloseButton [tap]", dump);
            // The story dialog of a fresh start stands in front of the messages, so the back key closes them.
            Run("back");
            Run("wait 40");
            // Once back and a wait have run, the container must be gone, so the next message opens
            // with none on screen.
            Assert.Contains("not found", Run("dump MessageContainer(Clone)"));
        }

        [Fact]
        public void EveryScreenAndMessageOpensWithItsNamedParts()
        {
            // The console and the prefs variable are saved first so finally can restore them even
            // if the test fails.
            TextWriter console = Console.Out;
            string prefs = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
            // As the Player does: a game server already serving on the port is used as it is.
            GameServer.Server server = new GameServer.Server();
            try
            {
                // An HttpListenerException means the port is already in use; server becomes null
                // so that finally leaves the running server alone.
                server.Start(GameServer.Server.DefaultPort);
            }
            catch (System.Net.HttpListenerException)
            {
                server = null;
            }
            try
            {
                Console.SetOut(_output);
                // A new temporary prefs file keeps this run's saved settings apart from other
                // runs.
                Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.GetTempFileName());
                GameContext context = new GameContext();
                _game = context.LoadFromAssemblyName(new AssemblyName("Game"));
                _player = context.LoadFromAssemblyName(new AssemblyName("Player")).GetType("Player.Program");
                // StartGame must run before anything else; the until command then waits for the
                // main interface.
                _player.GetMethod("StartGame", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
                Assert.Contains("ok", Run("until MainInterface"));
                Run("wait 120");

                // Mission 1 and the point of mission 5 are the data for the screens that need a
                // mission or a boss point.
                object mission = Call("App.Controller.Locations.LocationController", "GetMissionById", 1);
                object bossPoint = Call("App.Controller.Locations.LocationController", "GetPoint", Call("App.Controller.Locations.LocationController", "GetMissionById", 5));
                object characters = Call("App.Controller.Characters.CharactersController", "GetAllCard");
                object researches = Get("App.Data.AppData", "ResearchList");
                object inventory = Get("App.View.Gui", "InventoryScrn");
                // The inventory screen gets the first card here because it is later opened with
                // null data.
                inventory.GetType().GetMethod("SetCharacter").Invoke(inventory, new object[] { First(characters), true, false });

                OpenScreen("ItemShop", "ItemShopScrn", 1);
                OpenScreen("ShowCard", "CardScrn", characters);
                OpenScreen("Research", "ResearchScrn", researches);
                OpenScreen("CardShopTypes", "CardShopTypesScrn", null);
                OpenScreen("CardShop", "CardShopScrn", 1);
                OpenScreen("Inventory", "InventoryScrn", null);
                OpenScreen("Bank", "BankScrn", null);
                OpenScreen("Quests", "QuestScrn", null);
                OpenScreen("MyCollection", "MyCollectionScrn", null);
                OpenScreen("TeamSelection", "TeamSelectionScrn", mission);
                OpenScreen("RechargeTeam", "RechargeTeamScrn", mission);
                OpenScreen("Energy", "EnergyScrn", null);
                OpenScreen("Settings", "SettingsScrn", null);
                OpenScreen("BossRequest", "BossRequestScrn", null);
                // Tournament takes a value of the nested ShowType enum as its data, parsed the
                // same way as ScreenType.
                OpenScreen("Tournament", "TournamentScrn", Enum.Parse(_game.GetType("App.View.Screens.Tournament.TournamentScreen+ShowType"), "Tournament"));
                OpenScreen("NewSpace", "NewSpaceScrn", mission);
                OpenScreen("Workshop", "WorkshopScrn", null);
                OpenScreen("Laboratory", "LaboratoryScrn", null);
                OpenScreen("Hangar", "HangarScrn", null);
                OpenScreen("Letter", "LetterScrn", null);
                OpenScreen("SpecialProposition", "SpecialPropositionScrn", null);
                OpenScreen("DailyReward", "DailyRewardScrn", null);
                OpenScreen("BossCombat", "BossCombatScrn", bossPoint);
                OpenScreen("CombatChat", "CombatChatScrn", null);
                OpenScreen("BossComplete", "BossCompleteScrn", null);
                OpenScreen("Interface", "Interface", null);

                object research = First(researches);
                object currency = Activator.CreateInstance(_game.GetType("App.Controller.Currency.CurrencyData"), 1, 10);
                OpenMessage("TextMessage", "Text", "Hello");
                OpenMessage("ConfirmAction", "ConfirmAction", "Sure?", null);
                OpenMessage("ConfirmBuyAction", "ConfirmBuyAction", "Buy?", currency, null, false);
                OpenMessage("NoMoney", "NoGold");
                OpenMessage("BuyItem", "BuyItem", First(Call("App.Controller.Shop.ShopController", "GetGoldItems")));
                OpenMessage("ChangeQuality", "ChangeQuality");
                OpenMessage("ChangeLanguage", "ChangeLanguage");
                OpenMessage("InviteFriends", "InviteFriends");
                // The research is first shown with no needed items; adding item 11001 to its
                // NeedItems list makes the same research open the Research message that lists
                // items.
                OpenMessage("ResearchWithoutItems", "Research", research);
                ((IList)research.GetType().GetField("NeedItems").GetValue(research)).Add(Call("App.Controller.Items.ItemController", "CreateItemByTid", 11001));
                OpenMessage("Research", "Research", research);
                OpenMessage("ResearchAccelerate", "AccelerateResearch", research);
                OpenMessage("ResearchInfo", "ResearchInfo", research);
                OpenMessage("AddStaff", "AddStaff", First(Get("App.Data.AppData", "LaboratoryList")));
                OpenMessage("SelectCombatItem", "SelectCombatItem", 0);
                OpenMessage("ResearchNeed", "NeedResearch", research, true);
                OpenMessage("LoadContent", "LoadContent", 1);

                // An error message cannot be closed, so it comes last.
                Call("App.View.Messages.ShowMessage", "ShowError", "Connection lost");
                Run("wait 40");
                Assert.Contains("ErrorMessage(Clone)", Run("dump MessageContainer(Clone)"));
                // The check covers the output of the whole test, so an error raised by any screen
                // or message above fails it.
                Assert.DoesNotContain("Error:", _output.ToString());
            }
            finally
            {
                // Restores the console and the environment variable before the server is stopped.
                Console.SetOut(console);
                Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefs);
                if (server != null)
                {
                    server.Stop();
                }
            }
        }
    }
}
