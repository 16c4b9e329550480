/*
 * Checks what the end of a battle shows and what it writes to the save. Each test opens a battle
 * with Battles.Start. End then sets the game mode and the remaining life on the scene's
 * GameControl, starts its GameOver coroutine and moves past the end wait. Scores and achievements
 * are read back from PlayerPrefs under the current DataDictionary.gameKey.
 */
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ResultTests
    {
        /// <summary>Ends the scene's battle through its GameControl and runs past the end wait.</summary>
        private static void End(GameRef gr, bool win, GameControl.GameMode mode = GameControl.GameMode.easy, int life = 10)
        {
            GameControl.gameMode = mode;
            // Mode and life are set before GameOver starts because the stored score depends on
            // them: hard with 9 life stores 2, and hard with the default 10 stores 1.
            gr.gameCtr.nowLife = life;
            gr.gameCtr.StartCoroutine(gr.gameCtr.GameOver(win));
            // 3.5 seconds of scene time takes the battle past its end wait, so the result screens
            // can be checked next.
            Play.Run("wait 3.5");
        }

        private static int Prefs(string key)
        {
            return PlayerPrefs.GetInt(DataDictionary.gameKey + key);
        }

        [Fact]
        public void WinShowsTheNewHeroThenTheResultWithScoreAndAchievements()
        {
            GameRef gr = Battles.Start(1, 1, 2);
            // A save with heroes 1 and 2 and a set continue flag; the win appends hero 3 and
            // resets the flag to 0.
            PlayerPrefs.SetString(DataDictionary.gameKey + "_Heros", "1|2");
            PlayerPrefs.SetInt(DataDictionary.gameKey + "_Normal_HasSave", 1);
            End(gr, true);
            // The new-hero screen comes first, and the reward stays hidden until ShowGameOverMenu
            // is tapped.
            Assert.NotNull(Commands.Find("NewHero"));
            Assert.Null(Commands.Find("Reward"));
            Play.Run("tap ShowGameOverMenu", "wait 1");
            Assert.NotNull(Commands.Find("Reward"));
            Assert.NotNull(Commands.Find("Star"));
            Assert.Equal("1|2|3", PlayerPrefs.GetString(DataDictionary.gameKey + "_Heros"));
            // An easy win on map 1 with the full 10 life stores score 3 and sets achievements 1
            // and 2.
            Assert.Equal(new[] { 3, 1, 1, 0 }, new[] { Prefs("_Map1Score"), Prefs("_Achievement1"), Prefs("_Achievement2"), Prefs("_Normal_HasSave") });
            Play.Run("tap MainMenu_Back", "wait 1");
            Assert.Equal("MainMenu_Back", Application.loadedLevelName);
        }

        [Fact]
        public void ScoreKeepsTheBestRatingAndALossShowsNoRating()
        {
            GameRef gr = Battles.Start(1, 1);
            End(gr, true, GameControl.GameMode.hard, 9);
            Assert.Equal(new[] { 2, 1, 0 }, new[] { Prefs("_Map1Score"), Prefs("_Achievement4"), Prefs("_Achievement3") });
            Player.LoadScene("MainGame");
            End(Play.Find<GameRef>(), true);
            // A later easy win leaves the stored 2 in place.
            Assert.Equal(2, Prefs("_Map1Score"));
            Player.LoadScene("MainGame");
            End(Play.Find<GameRef>(), true, GameControl.GameMode.hard);
            // A hard win at full life lowers the stored score from 2 to 1.
            Assert.Equal(new[] { 1, 1, 1 }, new[] { Prefs("_Map1Score"), Prefs("_Achievement3"), Prefs("_Achievement5") });

            Player.LoadScene("MainGame");
            End(Play.Find<GameRef>(), false, GameControl.GameMode.hard, 0);
            // A loss shows no rating, moves the back button to (400,160) and leaves the stored
            // score at 1.
            Assert.Null(Commands.Find("Star"));
            Assert.Equal(new Vector2(400, 160), Commands.Find("{Cmd_Load:MainMenu_Back}").Location);
            Assert.Equal(1, Prefs("_Map1Score"));
        }

        [Fact]
        public void WinningMapTenGoesToTheGameOverSceneAndBackToTheMainMenu()
        {
            End(Battles.Start(10, 1), true);
            // Map 10 needs a second 3.5 s wait before the GameOver scene loads; a tap one second
            // in does not leave it.
            Play.Run("wait 3.5");
            Assert.Equal("GameOver", Application.loadedLevelName);
            Play.Run("tap 400,200", "wait 1");
            Assert.Equal("GameOver", Application.loadedLevelName);
            Play.Run("wait 5");
            Assert.Equal("MainMenu", Application.loadedLevelName);

            // A touch just before the timed exit: its fade goes on, the timed exit starts none.
            Player.LoadScene("GameOver");
            Play.Run("wait 4.7", "tap 400,200", "wait 0.4");
            Assert.True(Commands.Find("Cover").Tint.a > 0.6f);
        }
    }
}
