/*
 * Saves a level index, an EP amount and flags, opens the level map, and checks which levels are
 * open. The next level after a win costs 500 EP, is paid only from its own open pay menu and only
 * once, and levels past 3 need the map pack.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LevelMapTests
    {
        private static void Open(int levelIndex, int ep, params string[] keys)
        {
            Play.Start("MainMenu", "ko");
            PlayerPrefs.SetInt(DataDictionary.gameKey + "_LevelIndex", levelIndex);
            PlayerPrefs.SetInt(DataDictionary.gameKey + "_EP", ep);
            // Each extra key, such as _PayMap or _Level5Result, is saved as 1 under the game key.
            foreach (string key in keys) PlayerPrefs.SetInt(DataDictionary.gameKey + key, 1);
            Play.Run("tap [-MainMenu_Back][+Level]", "wait 1");
        }

        private static string Tag(int level)
        {
            // Finds a level button by its command text and returns its tag, which the tests
            // compare with MainMenu for an open level and Untagged for a locked one.
            return Host.Commands.Find("{Cmd_Level:" + level + "}").tag;
        }

        [Fact]
        public void TheLevelAfterAWinIsBoughtForFiveHundredEp()
        {
            Open(5, 600, "_PayMap", "_Level5Result");
            Play.Run("tap Cmd_Level:6", "tap Cmd_Pay");
            // 600 minus 500 leaves 100 EP, and level 6 becomes the saved index, with its lock
            // removed.
            Assert.Equal(100, PlayerPrefs.GetInt(DataDictionary.gameKey + "_EP"));
            Assert.Equal(6, PlayerPrefs.GetInt(DataDictionary.gameKey + "_LevelIndex"));
            Assert.Null(Host.Commands.Find("Lock6"));
        }

        [Fact]
        public void AConfirmPaysOnlyForItsOpenPayMenuAndOnlyOnce()
        {
            Open(5, 1100, "_PayMap", "_Level5Result");
            // From 1100 EP only one payment of 500 goes through, leaving 600, and a later direct
            // Cmd_Pay call takes nothing more.
            Play.Run("tap Cmd_Level:6", "tap Cmd_PayMap", "tap [-Level][+Ready]", "tap Cmd_Pay", "tap Cmd_Level:6");
            Assert.Equal(600, PlayerPrefs.GetInt(DataDictionary.gameKey + "_EP"));
            Assert.Null(Host.Commands.Find("{Cmd_Pay}"));
            Play.Find<MainMenu>().Cmd_Pay();
            Assert.Equal(600, PlayerPrefs.GetInt(DataDictionary.gameKey + "_EP"));

            // With 300 EP and no _PayMap flag, the pay menu shows PayFailed, and a Cmd_Pay call
            // after it changes nothing.
            Open(5, 300, "_Level5Result");
            Play.Run("tap Cmd_PayMap");
            Assert.NotNull(Host.Commands.Find("[-PayFailed]"));
            Play.Run("tap [-PayFailed]");
            Play.Find<MainMenu>().Cmd_Pay();
            Assert.Equal(300, PlayerPrefs.GetInt(DataDictionary.gameKey + "_EP"));
        }

        [Fact]
        public void LevelsPastThreeNeedTheMapPackAndAWinOpensTheNext()
        {
            Open(5, 0, "_Level3Result");
            Assert.Equal("MainMenu", Tag(3));
            Assert.Equal("Untagged", Tag(4));
            Assert.NotNull(Host.Commands.Find("Lock4"));
            // Opening the map also records a DialogShow call on the Android side.
            Assert.Contains("DialogShow", Player.androidCalls);

            // With index 2 and a win on level 2, level 3 opens, level 4 stays locked, and the map
            // index moves to 3.
            Open(2, 0, "_Level2Result");
            Assert.Equal("MainMenu", Tag(3));
            Assert.Equal("Untagged", Tag(4));
            Assert.Equal(3, GameControl.mapIndex);
        }
    }
}
