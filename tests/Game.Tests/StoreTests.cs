/*
 * Exercises the prop store and paid EP packs through the MainMenu screens. It checks the EP and
 * prop counts stored under DataDictionary.gameKey. The store can be reached both from the hero
 * selection and from Story. A paid pack goes through UIStory's PayForEP and PayResult, and its
 * report is queued while the network is unreachable.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StoreTests
    {
        private static int Saved(string name)
        {
            return PlayerPrefs.GetInt(DataDictionary.gameKey + name);
        }

        [Fact]
        public void APropIsBoughtInTheStoreOpenedFromTheHeroSelection()
        {
            Play.Start("MainMenu", "ko");
            PlayerPrefs.SetInt(DataDictionary.gameKey + "_EP", 3100);
            Play.Run("tap [-MainMenu_Back][+Level]", "wait 1", "tap [-Level][+Ready]", "tap .ReadyHero:1", "tap Cmd_Store");
            // While the store is open over the hero selection, the Achievement command is
            // disabled.
            Assert.False(Host.Commands.Find("+Achievement").Enabled);
            Play.Run("tap BuyProp:2");
            // Prop 2 costs 150 EP (3100 to 2950), and one purchase leaves a count of 2.
            Assert.Equal(2950, Saved("_EP"));
            Assert.Equal(2, Saved("_Prop2"));

            Play.Run("tap Cmd_Back");
            // Going back keeps hero 1 as the only chosen hero.
            Assert.Equal(new[] { 1 }, Play.Find<UIReady>().readyHeros);
            Play.Run("tap [-Ready][+Level]", "tap Cmd_PayMap");
            // Paying for a map from Level opens the PayFailed panel.
            Assert.NotNull(Host.Commands.Find("[-PayFailed]"));
            Play.Run("tap [-PayFailed]", "tap [-Level][+MainMenu_Back]", "wait 1", "tap [-MainMenu_Back][+Story]", "wait 1", "tap Cmd_Back");
            Assert.NotNull(Host.Commands.Find("+Options"));
        }

        [Fact]
        public void ShortEpAndNinetyNinePropsAreRefused()
        {
            Play.Start("MainMenu", "ko");
            PlayerPrefs.SetInt(DataDictionary.gameKey + "_EP", 150);
            PlayerPrefs.SetInt(DataDictionary.gameKey + "_Prop1", 99);
            Play.Run("tap [-MainMenu_Back][+Story]", "wait 1", "tap BuyProp:1", "tap BuyProp:3");
            Assert.Equal(150, Saved("_EP"));
            // With 150 EP and 99 of prop 1, the purchase of prop 1 leaves both values unchanged.
            // Prop 3 ends at 1 and the EP stays at 150.
            Assert.Equal(99, Saved("_Prop1"));
            Assert.Equal(1, Saved("_Prop3"));
        }

        [Fact]
        public void APaidPackAddsItsEpAndQueuesTheReport()
        {
            Play.Start("MainMenu");
            Application.internetReachability = NetworkReachability.NotReachable;
            PlayerPrefs.SetInt(DataDictionary.gameKey + "_EP", 100);
            Play.Run("wait 0.2", "tap [-Options]", "tap [-MainMenu_Back][+Story]", "wait 1", "tap ChangeEPSelect:2");
            UIStory story = Play.Find<UIStory>();
            // Payment is started and its result "1" is handed in directly, then one frame runs.
            story.PayForEP();
            story.PayResult("1");
            Player.Step();
            Assert.Equal("CallPayment ep2200", Player.androidCalls.Last());
            // Pack 2 adds 2200 EP: 100 becomes 2300. Because the network is unreachable, its
            // "2.0_ep2200" report waits in the queue under saveStr.
            Assert.Equal(2300, Saved("_EP"));
            Assert.Contains("2.0_ep2200", PlayerPrefs.GetString(CysatoMessage.saveStr));
            Assert.True(MainMenu.isRun);
        }
    }
}
