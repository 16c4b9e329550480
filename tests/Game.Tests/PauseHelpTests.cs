/*
 * Battles.Start reaches MainGame from the main menu with a chosen map and team, and
 * MonsterPositions takes a snapshot of where the live monsters are. The tests check that help
 * shows four pages in turn with time stopped and then brings back the game speed. They also check
 * that Run freezes and resumes movement, and that coming back to the app leaves the battle paused.
 */
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>A battle started from the main menu's game key with the given heroes.</summary>
    public static class Battles
    {
        public static GameRef Start(int map, params int[] heros)
        {
            Play.Start("MainMenu");
            GameControl.mapIndex = map;
            GameInit.heros = new List<int>(heros);
            Player.LoadScene("MainGame");
            Player.Step();
            return Play.Find<GameRef>();
        }

        public static Vector3[] MonsterPositions(GameRef gr)
        {
            // Skips empty entries and destroyed monsters, which Unity objects report as false.
            return gr.monstersAI.Where(m => m != null && m).Select(m => m.transform.position).ToArray();
        }
    }

    public class PauseHelpTests
    {
        [Fact]
        public void HelpShowsFourPagesOneAtATimeThenRestoresTime()
        {
            Battles.Start(1, 1);
            Play.Run("tap InitHelp");
            for (int page = 1; page <= 4; page++)
            {
                Assert.Equal(new[] { "-Help" + page + "Page" }, Commands.Quads().Select(q => q.name).Where(n => n.StartsWith("-Help")));
                Assert.Equal(0, Time.timeScale);
                // A tap anywhere on the screen turns to the next page.
                Play.Run("tap 400,200");
            }
            Assert.DoesNotContain(Commands.Quads(), q => q.name.StartsWith("-Help"));
            Assert.Equal(GameControl.gameSpeed, Time.timeScale);
            Assert.False(Play.Find<UIHelp>().helpMesh.enabled);
        }

        [Fact]
        public void PauseButtonStopsTheBattleAndComingBackToTheAppPausesIt()
        {
            GameRef gr = Battles.Start(1, 1);
            Play.Run("wait 5", "tap Run");
            Vector3[] paused = Battles.MonsterPositions(gr);
            Assert.NotEmpty(paused);
            Play.Run("wait 3");
            // Three more seconds while paused leave every monster where it was.
            Assert.Equal(paused, Battles.MonsterPositions(gr));
            Play.Run("tap Run", "wait 1");
            Assert.Equal(GameControl.gameSpeed, Time.timeScale);
            Assert.NotEqual(paused, Battles.MonsterPositions(gr));
            // Going to the background and back leaves timeScale at 0 rather than the game speed.
            Play.Run("pause", "resume");
            Assert.Equal(0, Time.timeScale);
        }
    }
}
