/*
 * Runs Player scripts on an account whose tutorial is finished and checks the card shop, robot
 * reveal, collection, workshop, item shop and bank through dumps in the output. Every script
 * starts at the hub after the daily reward is claimed. Run appends quit and puts completeTutorial
 * ahead of any extra server actions, and rejects output containing errors or timeouts. After cuts
 * the output at the last occurrence of a marker, so a check sees the latest dump of a screen that
 * was dumped more than once. Where the first dump is wanted, the tests use IndexOf instead.
 */
using System;
using System.Linq;
using Xunit;

namespace Game.Tests.Jobs
{
    /// <summary>
    /// The card shop, the new robot reveal, the collection, the workshop, the item shop and the
    /// bank, played through the Player from the hub of an account whose tutorial is finished.
    /// </summary>
    public class StoreJobsTests
    {
        /// <summary>
        /// Hub waits for the daily reward and claims it, so the rest of every script starts on a
        /// settled main interface.
        /// </summary>
        const string Hub = "until DailyReward\ntap ClaimButton\nuntil MainInterface\nwait 60\n";

        /// <summary>
        /// BuyPack taps the buy button of the first pack type and confirms it, leaving the script
        /// at the reveal's FinishMessage.
        /// </summary>
        const string BuyPack = "tap MainMenu/Buttons/Button3\nwait 60\ntap CardShopTypes/Items/Item0/BuyButton\nwait 60\ntap OkButton\nuntil FinishMessage\n";

        // Research 1 opens the workshop (and the hub's Armor button); its reveal is passed at the start.
        static readonly string[] OpenWorkshop = { "startResearch&research_id=1", "instantCompleteResearch&research_id=1" };

        /// <summary>
        /// Paired with OpenWorkshop: the research reveal shown at start has to be dismissed before
        /// the hub's buttons take taps.
        /// </summary>
        const string PassResearch = "until NewResearchWindow\nwait 400\ntap Title\nuntil MainInterface\nwait 60\n";

        /// <summary>
        /// Runs the Player on the account brought forward by completeTutorial and the given actions.
        /// </summary>
        static string Run(string script, params string[] actions)
        {
            // completeTutorial always comes first, then the given actions in order, so a test that
            // passes Win twice has it applied twice.
            string output = Account.RunPlayer(script + "quit\n", new[] { "completeTutorial" }.Concat(actions).ToArray());
            // Every run must report a game server that is already running, so these tests need the
            // server up before the Player starts.
            Assert.Contains("Game server already running", output);
            Assert.DoesNotContain("Error:", output);
            Assert.DoesNotContain("timeout", output);
            return output;
        }

        static string After(string output, string mark)
        {
            // LastIndexOf returns -1 when the mark is absent, and Substring(-1) then throws, so a
            // missing dump fails the test instead of matching the whole output.
            return output.Substring(output.LastIndexOf(mark, StringComparison.Ordinal));
        }

        [Fact]
        public void CardShopListsThePackAndItsRobotsAndBuysThePackForGoldUntilTheGoldRunsOut()
        {
            string output = Run(Hub + "tap MainMenu/Buttons/Button3\nwait 60\ntap CardShopTypes/Items/Item0\nwait 60\ndump CardShop\n"
                + "tap CardShop/Items/Item1\nwait 60\ndump CharacterBoxWithHideArmor\ntap BackButton\nwait 60\ntap BackButton\nwait 60\ntap CardShopTypes/Items/Item0/BuyButton\nwait 60\ndump Messages\ntap OkButton\nuntil FinishMessage\nwait 400\ntap FinishMessage\nwait 120\n"
                + "dump TopPanel\ntap CardShopTypes/Items/Item0/BuyButton\nwait 60\ndump Messages\n");

            // CardShop(Clone) is dumped once, after the first pack type opens, and all three
            // robots of that pack must be listed.
            string pack = After(output, "CardShop(Clone)");
            Assert.Contains("CharNameText \"Striker\"", pack);
            Assert.Contains("CharNameText \"Guardian\"", pack);
            Assert.Contains("CharNameText \"Medic\"", pack);
            // A single robot of the pack opens its character sheet.
            Assert.Contains("CharNameText \"Guardian\"", After(output, "CharacterBoxWithHideArmor"));
            Assert.Contains("InfoText \"Do you want to buy a random robot from this pack?\"", output);
            Assert.Contains("PriceText \"1,000\"", output);
            // With one pack bought at 1,000, the gold reads 100, so the second buy attempt must
            // show the no-gold message that offers the Bank.
            Assert.Contains("GoldText \"100\"", After(output, "\nTopPanel"));
            string noMoney = After(output, "\nMessages");
            Assert.Contains("InfoText \"You have no gold!\"", noMoney);
            Assert.Contains("Label \"Bank\"", noMoney);
        }

        [Fact]
        public void NewRobotRevealTakesATapOnlyOnceTheCardIsShownThenReturnsToTheShop()
        {
            // The first FinishMessage tap comes before the card is shown, so the reveal must still
            // be up in the NewCardWindow dump; only the second tap, made after the card appears,
            // closes it.
            string output = Run(Hub + BuyPack + "wait 200\ntap FinishMessage\nwait 30\ndump NewCardWindow\nwait 200\ntap FinishMessage\nwait 120\ndump ScreenContainer\n");

            Assert.Contains("NewCharacterTid: 10", output);
            string reveal = After(output, "NewCardWindow(Clone)");
            Assert.Contains("FinishMessage \"Tap to continue\"", reveal);
            // The name is searched only up to the ScreenContainer dump, so the robot found belongs
            // to the reveal and not to the shop behind it.
            Assert.Matches("CharNameText \"(Striker|Guardian|Medic)\"", reveal.Substring(0, reveal.IndexOf("ScreenContainer", StringComparison.Ordinal)));
            string after = After(output, "ScreenContainer(Clone)");
            Assert.DoesNotContain("NewCardWindow", after);
            Assert.Contains("CardShopTypes(Clone)", after);
        }

        [Fact]
        public void CharacterSheetLearnsAndResetsSkillsAndTheCollectionFusesTheDuplicateOfABoughtRobot()
        {
            // Two won fights of mission 1 take the Guardian (robot 101) to level 2: one skill point.
            const string Win = "finishNPCCombat&mission_id=1&victory=1&character_damage_array[101]=1";
            const string Learn = "tap SkillsPanel/Items/Item2\nwait 60\ntap Hint/Button\nwait 60\n";
            string output = Run(Hub + "tap MainMenu/Buttons/Button2\nwait 120\ntap MyCollection/Items/Item1\nwait 120\ndump SkillsPanel\n" + Learn + "dump SkillsPanel\n"
                + "tap ReloadButton\nwait 60\ndump Messages\ntap OkButton\nwait 120\ndump SkillsPanel\n" + Learn + "tap HomeButton\nwait 120\n"
                + BuyPack + "wait 400\ntap FinishMessage\nwait 120\ntap HomeButton\nwait 120\ntap MainMenu/Buttons/Button2\nwait 120\ndump MyCollection\ntap LevelUpPanel\nwait 120\ndump MyCollection\n", Win, Win);

            // Each SkillsPanel dump is cut at HintTitle, so the Item2 checks see only that dump's
            // skill list. The three dumps come before learning, after learning and after the
            // reset.
            string[] sheets = output.Split("\nSkillsPanel\n").Skip(1).Select(e => e.Substring(0, e.IndexOf("HintTitle", StringComparison.Ordinal))).ToArray();
            Assert.Equal(3, sheets.Length);
            // [^I]* stops at the next capital I, such as the following Item, which keeps the Label
            // match inside Item2's own entry.
            Assert.Matches("Item2 \\[tap\\][^I]*Label \"0\"", sheets[0]);
            Assert.Matches("Item2 \\[tap\\][^I]*Label \"1/3\"", sheets[1]);
            Assert.Matches("Item2 \\[tap\\][^I]*Label \"0\"", sheets[2]);
            // The skill points read 1, then 0 after learning, then 1 again after the reset; only
            // the first character after the opening quote is taken.
            Assert.Equal(new[] { "1", "0", "1" }, output.Split("Label \"Skill points:\"\n").Skip(1).Select(e => e.Substring(e.IndexOf('"') + 1, 1)).ToArray());
            Assert.Contains("InfoText \"Reset skills?\"", output);
            // The first collection dump lies between the two MyCollection markers and must offer
            // the fuse for the pack's duplicate. After the LevelUpPanel tap, the panel is gone and
            // the card shows grade 2.
            int first = output.IndexOf("MyCollection(Clone)", StringComparison.Ordinal);
            int second = output.LastIndexOf("MyCollection(Clone)", StringComparison.Ordinal);
            Assert.Contains("Label \"Tap to fuse!\"", output.Substring(first, second - first));
            Assert.DoesNotContain("LevelUpPanel", output.Substring(second));
            Assert.Contains("CardGrade sprite=CardGrade2", output.Substring(second));
        }

        [Fact]
        public void WorkshopBuysArmorForTheSlotInstallsItOnTheRobotAndFinishesTheInstallForCrystals()
        {
            // The script views the locked second slot and cancels it, buys armor in the shop and
            // installs it, cancels that install and installs again. It then opens the robot from
            // the collection and finishes the install with crystals.
            string output = Run(Hub + PassResearch + "tap WorkshopContainer\nwait 120\ntap Workshop/Content/Items/Item1\nwait 120\ntap DressItemsBox/Item1\nwait 60\ndump ResearchNeed\ntap CancelButton\nwait 60\n"
                + "tap InstallPanel/Items/Item0\nwait 120\n"
                + "tap ShopPanel/Items/Item0\nwait 120\ntap OkButton\nwait 120\ntap DressItemsBox/Item0\nwait 60\ntap InstallPanel/Items/Item1\nwait 60\ntap InstallButton\nwait 120\n"
                + "tap CancelButton\nwait 60\ntap OkButton\nwait 120\ndump InstallPanel\ntap InstallPanel/Items/Item1\nwait 60\ntap InstallButton\nwait 120\n"
                + "tap HomeButton\nwait 120\ntap MainMenu/Buttons/Button2\nwait 120\ntap MyCollection/Items/Item1\nwait 120\ndump Workshop\n"
                + "tap AccelerateButton\nwait 120\ndump Workshop\ndump TopPanel\n", OpenWorkshop);

            // The second slot waits for the research "Armor slots".
            Assert.Contains("TitleText \"Armor slots\"", output);
            Assert.Contains("InfoText \"You need research\"", output);
            // A cancelled install gives the armor back to the owned list at once.
            Assert.Contains("TitleText \"Plasma blade\"", After(output, "\nInstallPanel"));
            // The collection opens the Workshop on the robot being upgraded.
            string installing = output.Substring(output.IndexOf("Workshop(Clone)", StringComparison.Ordinal));
            Assert.Contains("CharNameText \"Striker\"", installing);
            Assert.Contains("itemitem_12001", installing.Substring(installing.IndexOf("DressItemsBox", StringComparison.Ordinal)));
            Assert.Contains("Label \"Finish now\"", installing);
            // The last Workshop dump follows the accelerate tap, so there is no wait panel or
            // install flag, and the blade no longer sits in the owned list.
            string done = After(output, "Workshop(Clone)");
            Assert.DoesNotContain("WaitPanel", done);
            Assert.DoesNotContain("FlagInstall", done);
            Assert.Contains("Label \"Install\"", done);
            Assert.DoesNotContain("Plasma blade", done);
            string top = After(output, "\nTopPanel");
            // The top panel is dumped last, so it reflects both the armor purchase and the payment
            // to finish now.
            Assert.Contains("GoldText \"900\"", top);
            Assert.Contains("DonateText \"44\"", top);
        }

        [Fact]
        public void ItemShopSellsArmorUpToWhatTheCrystalsPayAndThenSendsToTheBank()
        {
            // Module opens the buy dialog of the shop's second item; it is used twice, before and
            // after the first purchase.
            const string Module = "tap ItemShop/Content/Items/Item1/Bottom\nwait 60\n";
            // Five UpButton taps ask for more modules than the crystals can pay for, so the count
            // stops at what they cover.
            string output = Run(Hub + PassResearch + "tap MainMenu/Buttons/Button4\nwait 120\ndump ItemShop\n" + Module + "tap UpButton\ntap UpButton\ntap UpButton\ntap UpButton\ntap UpButton\nwait 10\n"
                + "dump BuyItem\ntap OkButton\nwait 120\n" + Module + "dump BuyItem\ndump OkCancelContainer\ntap OkButton\nwait 120\ndump TopPanel\n", OpenWorkshop);

            string shop = output.Substring(output.IndexOf("ItemShop(Clone)", StringComparison.Ordinal));
            Assert.Contains("TitleText \"Plasma blade\"", shop);
            Assert.Contains("TitleText \"Targeting module\"", shop);
            Assert.Contains("LevelText \"Required level: 3\"", shop);
            // 49 crystals pay for four modules at 10.
            string dialog = output.Substring(output.IndexOf("BuyItem(Clone)", StringComparison.Ordinal));
            // The first dialog holds at four modules for 40 crystals, which leaves 9, less than
            // the 10 one more module costs.
            Assert.Contains("CountText \"4\"", dialog);
            Assert.Contains("PriceText \"40\"", dialog);
            // The last BuyItem dump is the second attempt, where 9 crystals can't pay 10, so it
            // offers the Bank.
            string broke = After(output, "BuyItem(Clone)");
            Assert.Contains("NoCurrencyText \"You haven't enough money!\"", broke);
            Assert.Contains("Label \"Bank\"", broke);
            // Confirming the no-money dialog opened the Bank, and its top panel shows the 9
            // crystals left.
            string bank = After(output, "\nTopPanel");
            Assert.Contains("TitleText \"Bank\"", bank);
            Assert.Contains("DonateText \"9\"", bank);
        }

        [Fact]
        public void BankRefusesTheMoneyPurchaseLeavingTheCurrencyAndSellsGoldForCrystals()
        {
            // Item0 is a real-money product that the store reports as not paid; the Android
            // message is dismissed before Item5 trades crystals for gold inside the game.
            string output = Run(Hub + "tap MainMenu/Buttons/Button3\nwait 60\ntap BankButton\nwait 120\ndump Bank\ntap Bank/Content/ItemContainer/Item0\nwait 200\ndump TopPanel\ntap AndroidMessage/Ok\nwait 10\n"
                + "tap Bank/Content/ItemContainer/Item5\nwait 60\ntap OkButton\nwait 120\ndump TopPanel\n");

            string bank = output.Substring(output.IndexOf("Bank(Clone)", StringComparison.Ordinal));
            Assert.Contains("PriceText \"$0.99\"", bank);
            Assert.Contains("[Store] purchase crystals_50: not paid", output);
            Assert.Contains("[Dialog] Product purchase failed: not paid", output);
            // The first TopPanel dump is cut to 120 characters so the check can't reach the later
            // dump; the refused purchase leaves both the gold and the crystals unchanged.
            string refused = output.Substring(output.IndexOf("\nTopPanel", StringComparison.Ordinal), 120);
            Assert.Contains("GoldText \"1,100\"", refused);
            Assert.Contains("DonateText \"50\"", refused);
            // Gold is bought with crystals in the game.
            string gold = After(output, "\nTopPanel");
            // Ten crystals bought 500 gold: the gold goes from 1,100 to 1,600 and the crystals
            // from 50 to 40.
            Assert.Contains("GoldText \"1,600\"", gold);
            Assert.Contains("DonateText \"40\"", gold);
        }
    }
}
