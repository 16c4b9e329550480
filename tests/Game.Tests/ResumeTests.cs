/*
 * Quits and reloads battles through the MainMenu Continue button and checks that the save brings
 * back the same game. The first test writes the prefs to a temporary file so that Quit stores them
 * and a reset player reads them back. The other tests write a save straight into PlayerPrefs under
 * DataDictionary.gameKey + "_Normal". They then compare a new game chosen from the hero selection
 * with a continued one, and read back saved monster records and spawn lists.
 */
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ResumeTests
    {
        private static int HeroOn(int spot)
        {
            TouchBuild tb = GameObject.Find("Spot" + spot).GetComponent<TouchBuild>();
            // Gives the ID of the hero standing on the numbered spot, or 0 when the spot is empty.
            return tb.heroStandOn == null ? 0 : tb.heroStandOn.heroPro.heroID;
        }

        [Fact]
        public void QuitBattleIsSavedAndTheContinueButtonResumesIt()
        {
            GameRef gr = Battles.Start(2, 1, 2);
            Player.prefsFile = Path.GetTempFileName();
            Play.Run("drag Hero1 Spot1", "drag Hero2 Spot2", "wait 30");
            int[] state = { GameControl.mapIndex, gr.gameCtr.nowLevel, gr.gameCtr.totalMoney, gr.gameCtr.nowLife };
            // Keeps the positions of the live, walking monsters so the resumed ones can be matched
            // to them later.
            Vector3[] walking = gr.monstersAI.Where(m => m && m.isGo).Select(m => m.transform.position).ToArray();
            Assert.NotEmpty(walking);
            Player.Quit();

            // After the quit the player is reset and the map index is set to 1, so the match below
            // can only come from the save.
            Player.Reset();
            GameControl.mapIndex = 1;
            Player.LoadScene("MainMenu");
            Player.Step();
            Play.Run("tap {Cmd_Continue}");
            Player.Step();
            gr = Play.Find<GameRef>();
            // The temporary prefs file is deleted once the save has been loaded.
            File.Delete(Player.prefsFile);
            Assert.Equal(state, new[] { GameControl.mapIndex, gr.gameCtr.nowLevel, gr.gameCtr.totalMoney, gr.gameCtr.nowLife });
            Assert.Equal(new[] { 1, 2 }, new[] { HeroOn(1), HeroOn(2) });
            Player.Step();
            Vector3[] resumed = gr.monstersAI.Where(m => m && m.isGo).Select(m => m.transform.position).ToArray();
            Assert.NotEmpty(resumed);
            // Each resumed walker must lie within 0.5 units of some position recorded before the
            // quit.
            Assert.All(resumed, r => Assert.Contains(walking, w => (w - r).magnitude < 0.5f));

            // Quit while the ended battle waits for its results: nothing is left to continue.
            gr.gameCtr.StartCoroutine(gr.gameCtr.GameOver(true));
            Play.Run("wait 1");
            Player.Quit();
            // Quitting one second after GameOver(true), while the results are pending, removes the
            // continue flag.
            Assert.False(PlayerPrefs.HasKey(DataDictionary.gameKey + "_Normal_HasSave"));
        }

        [Fact]
        public void TheHeroSelectionPlaysTheChosenMapAndHeroesWhileContinueResumesTheSave()
        {
            Play.Start("MainMenu", "ko");
            string key = DataDictionary.gameKey + "_Normal";
            PlayerPrefs.SetInt(key + "_HasSave", 1);
            PlayerPrefs.SetString(key + "_GameData", "250|2|7|2|1|0");
            PlayerPrefs.SetString(key + "_PickHeros", "1|");
            // A new game through Level, Ready and hero 2 ignores the save: it starts map 1 with
            // 300 money and hero 2 on the second hero button.
            Play.Run("tap [-MainMenu_Back][+Level]", "wait 1", "tap [-Level][+Ready]", "tap .ReadyHero:2", "tap SendGameParams", "wait 0.1");
            GameRef gr = Play.Find<GameRef>();
            Assert.Equal(new[] { 1, 300, 2 }, new[] { GameControl.mapIndex, gr.gameCtr.totalMoney, ((TouchBuild)gr.s_heroBtnObjs[1]).heroId });

            Player.LoadScene("MainMenu");
            Play.Run("wait 0.1", "tap {Cmd_Continue}", "wait 0.1");
            // Continue instead takes map 2 and money 250 from the saved game data.
            Assert.Equal(new[] { 2, 250 }, new[] { GameControl.mapIndex, Play.Find<GameRef>().gameCtr.totalMoney });
        }

        [Fact]
        public void SavedMonsterRecordsReadBackWithOrWithoutPathAndAnEmptyListResumesTheSpawn()
        {
            Play.Start("MainMenu");
            string key = DataDictionary.gameKey + "_Normal";
            PlayerPrefs.SetInt(key + "_HasSave", 1);
            PlayerPrefs.SetString(key + "_GameData", "250|2|7|1|1|0");
            PlayerPrefs.SetString(key + "_PickHeros", "1|");
            // Two monster records are separated by ';' and their fields by '|'. The first record
            // has one more field than the second; both are read, with 40 and 30 hp.
            PlayerPrefs.SetString(key + "_Monsters", "-4,0,-1|2|40|0|0|0|0|0|0|0|0|0|1|2|0,0,0|0;-1,0,3|2|30|0|0|0|0|0|0|0|0|0|2|3|0,0,0;");
            PlayerPrefs.SetString(key + "_Spawn", "1;2;3");
            GameControl.isResumed = true;
            Player.LoadScene("MainGame");
            Player.Step(3);
            GameRef gr = Play.Find<GameRef>();
            Assert.Equal(new[] { 40, 30 }, new[] { gr.monstersAI[1].mp.hp, gr.monstersAI[2].mp.hp });
            Assert.True((gr.monstersAI[2].transform.position - new Vector3(-1, 0, 3)).magnitude < 0.5f);
            Play.Run("wait 1");
            // After one second the spawn list "1;2;3" has brought the monster count to 3.
            Assert.Equal(3, gr.gameCtr.monsterCount);

            // With an empty monster list only the spawn list is resumed: the count becomes 2 and
            // slot 0 stays empty.
            PlayerPrefs.SetString(key + "_Monsters", string.Empty);
            PlayerPrefs.SetString(key + "_Spawn", "2;2;1");
            Player.LoadScene("MainGame");
            Play.Run("wait 1");
            gr = Play.Find<GameRef>();
            Assert.Equal(2, gr.gameCtr.monsterCount);
            Assert.Null(gr.monstersAI[0]);
        }
    }
}
