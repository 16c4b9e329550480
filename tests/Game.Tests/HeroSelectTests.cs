/*
 * Taps through the main, level and Ready screens and checks the team that is built there. The
 * ready list keeps the picking order after a hero is removed, shows each map's monsters, survives
 * a visit to the store, holds at most five heroes and refills a freed slot, and the final team
 * reaches MainGame through the loading screen.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class HeroSelectTests
    {
        [Fact]
        public void TheChosenTeamGoesIntoTheBattleThroughTheLoadingScreen()
        {
            Play.Start("MainMenu", "ko");
            // Picks 1 and 2, removes slot 0, which holds hero 1, then picks 1 again, so the team
            // becomes 2 and then 1.
            Play.Run("tap [-MainMenu_Back][+Level]", "wait 1", "tap [-Level][+Ready]", "tap .ReadyHero:1", "tap .ReadyHero:2",
                "tap UnReadyHero:0", "tap .ReadyHero:1", "tap SendGameParams");
            Assert.True(Play.Logged("[Loading]:当前跳转场景目标MainGame"));
            Assert.Equal("MainGame", Application.loadedLevelName);
            Assert.Equal(new[] { 2, 1 }, GameInit.heros);
        }

        [Fact]
        public void EachOpeningShowsTheChosenMapsMonstersAndKeepsTheTeamAcrossTheStore()
        {
            Play.Start("MainMenu", "ko");
            // A saved level index of 3 opens maps up to 3, so map 3 can be chosen.
            PlayerPrefs.SetInt(DataDictionary.gameKey + "_LevelIndex", 3);
            MonsterControl.GeneralLevel gl = new MonsterControl.GeneralLevel();
            foreach (int map in new[] { 1, 3 })
            {
                Play.Run("tap [-MainMenu_Back][+Level]", "wait 1", "tap Cmd_Level:" + map + "}", "tap [-Level][+Ready]");
                // Counts the monster icons whose width is not 50; that count must match the map's
                // monster list.
                Assert.Equal(gl.GetMonsterByMapIndex(map).Length, Play.Find<UIReady>().monsters.Count(m => m.obj.Width != 50));
                Play.Run("tap [-Ready][+Level]", "tap [-Level][+MainMenu_Back]", "wait 1");
            }
            Play.Run("tap [-MainMenu_Back][+Level]", "wait 1", "tap [-Level][+Ready]", "tap .ReadyHero:2", "tap Cmd_Store", "tap Cmd_Back");
            Assert.Equal(new[] { 2 }, Play.Find<UIReady>().readyHeros);
        }

        [Fact]
        public void FiveHeroesAtMostAndAFreedSlotIsReused()
        {
            Play.Start("MainMenu", "ko");
            PlayerPrefs.SetString(DataDictionary.gameKey + "_Heros", "1|2|3|4|5|6");
            Play.Run("tap [-MainMenu_Back][+Level]", "wait 1", "tap [-Level][+Ready]");
            UIReady ready = Play.Find<UIReady>();
            // Six heroes are owned but only five slots exist, so the sixth pick is refused and the
            // sixth hero's wait button is tagged MainMenu.
            for (int i = 1; i <= 6; i++) ready.ReadyHero(i);
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, ready.readyHeros);
            Assert.Equal("MainMenu", ready.waitButtons[5].tag);

            ready.UnReadyHero(2);
            // Hero 6 fills the freed slot 2 instead of going to the end of the list.
            ready.ReadyHero(6);
            Assert.Equal(6, ready.menuHeros[2]);
            Assert.True(ready.startButton.Visible);

            // Emptying all five slots clears the list and hides the start button.
            foreach (int slot in Enumerable.Range(0, 5)) ready.UnReadyHero(slot);
            Assert.Empty(ready.readyHeros);
            Assert.False(ready.startButton.Visible);
        }
    }
}
