/*
 * Drives a battle with back and menu key presses and checks the quit dialog: it opens only once,
 * stops time, and closing it brings back the game speed. The English battle instead saves progress
 * and asks Android for its close window.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class BackKeyTests
    {
        [Fact]
        public void TheQuitDialogOpensOnceStopsTheBattleAndLeavesItAsItWas()
        {
            Play.Start("MainGame", "ko");
            Play.Run("wait 1", "key Escape", "key Menu");
            // Escape and then Menu both arrive while the dialog is up, so a single open in the log
            // shows that the second key did not open it again.
            Assert.Single(Player.log, l => l.Contains("QuitBg[+Quit]"));
            Assert.Equal(0f, Time.timeScale);
            Play.Run("tap Cmd_CloseQuit");
            Assert.False(UIQuit.enabled);
            Assert.Null(Host.Commands.Find("Cmd_CloseQuit"));
            Assert.Equal(GameControl.gameSpeed, Time.timeScale);

            // The battle is paused with Run before the dialog opens, so closing the dialog must
            // leave timeScale at 0 rather than set the game speed.
            Play.Run("tap Run", "key Escape", "tap Cmd_CloseQuit");
            Assert.Equal(0f, Time.timeScale);
        }

        [Fact]
        public void TheEnglishBattleSavesAndAsksForTheCloseWindow()
        {
            Play.Start("MainGame");
            Play.Run("wait 1", "key Escape");
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(1, PlayerPrefs.GetInt(DataDictionary.gameKey + "_Normal_HasSave"));
            Assert.Equal("ShowCloseWindow", Player.androidCalls.Last());
        }
    }
}
