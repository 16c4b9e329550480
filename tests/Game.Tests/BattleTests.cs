/*
 * Starts MainGame with a chosen map and team, puts heroes on build spots and spawns monsters
 * directly, then runs frames and checks money, damage, targeting, saves and how the battle ends.
 * Build and Monster skip the drag and wave paths, so each test controls exactly which hero faces
 * which monster.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using G;
using Xunit;

namespace Game.Tests
{
    public class BattleTests
    {
        /// <summary>MainGame on the map with the heroes the Ready screen sent, from empty prefs.</summary>
        public static GameRef Battle(int map, params int[] heroes)
        {
            // The game key is the prefix of every pref key these tests read, such as 1_Heros and
            // 1_LevelIndex.
            DataDictionary.gameKey = "1";
            GameInit.heros = new List<int>(heroes);
            Play.Start("MainGame");
            // Play.Start always opens map 1, so another map needs the index set, the scene loaded
            // again and one step run.
            if (map != 1)
            {
                GameControl.mapIndex = map;
                Player.LoadScene("MainGame");
                Player.Step();
            }
            return Play.Find<GameRef>();
        }

        public static HeroAI Build(int spot, int hero)
        {
            BuildRef b = GameObject.Find("Spot" + spot).GetComponent<BuildRef>();
            b.ResumeHeroBuild(hero);
            // The hero is read from the spot's tower, thisTB, rather than from the hero
            // controller's list.
            return b.thisTB.heroStandOn;
        }

        /// <summary>A monster standing at the point, as MonsterControl makes it (air ones on layer 27).</summary>
        public static MonsterAI Monster(GameRef gr, int slot, int id, Vector3 at)
        {
            MonsterAI m = gr.monsterCtr.SpawnMonsterFromData(id, at, slot, Vector3.zero);
            if (m.mp.monType == MonsterProperty.MonType.air) m.gameObject.layer = 27;
            return m;
        }

        [Fact]
        public void HeroesOnSpotsWinMap1()
        {
            GameRef gr = Battle(1, 1, 2);
            PlayerPrefs.SetString("1_Heros", "1|2");
            Play.Run("drag Hero1 Spot1", "drag Hero2 Spot2");
            // 300 starting money minus 100 for hero 1 and 120 for hero 2 leaves 80.
            Assert.Equal(300 - 100 - 120, gr.gameCtr.totalMoney);
            Play.Run("wait 800");
            Assert.True(Play.Logged("被击杀") && Play.Logged("Win"));
            Assert.Equal(GameStatus.End, GameControl.gameStatus);
            // Winning map 1 raises the saved level index to 2 and adds hero 3 to the saved team
            // list.
            Assert.Equal(2, PlayerPrefs.GetInt("1_LevelIndex"));
            Assert.Equal("1|2|3", PlayerPrefs.GetString("1_Heros"));
        }

        [Fact]
        public void NoLifeLeftOnTheLastWaveIsALoss()
        {
            GameRef gr = Battle(1, 1, 2);
            // Puts the battle on its last wave with no monsters left and no life, so the end check
            // must count a loss and not a win.
            gr.gameCtr.nowLevel = gr.gameCtr.totalLevel;
            gr.gameCtr.monsterCount = 0;
            gr.gameCtr.nowLife = 0;
            gr.gameCtr.isDuringLevel = true;
            Play.Run("wait 45");
            Assert.False(Play.Logged("Win") || GameControl.isWin);
            Assert.True(Play.Logged("跑了") && !Play.Logged("Error"));
            Assert.Equal(0, gr.gameCtr.nowLife);
            Assert.Equal(GameStatus.End, GameControl.gameStatus);
            // A loss saves no level progress, so the key is still absent.
            Assert.False(PlayerPrefs.HasKey("1_LevelIndex"));
        }

        [Fact]
        public void ShortMoneyBuildsNothing()
        {
            GameRef gr = Battle(1, 1, 2);
            // 90 is short of hero 1's cost of 100, so the drag places no hero and takes no money.
            gr.gameCtr.totalMoney = 90;
            Play.Run("drag Hero1 Spot1");
            Assert.Empty(gr.heroCtr.heros);
            Assert.Equal(90, gr.gameCtr.totalMoney);
        }

        [Fact]
        public void SplashHitsTheOthersOncePerAttack()
        {
            GameRef gr = Battle(1);
            Build(1, 3);
            MonsterAI[] ms = { Monster(gr, 10, 4, new Vector3(-6, 0, 1)), Monster(gr, 11, 4, new Vector3(-6, 0, 1.5f)) };
            Play.Run("wait 0.2");
            // Monster 4 starts with 100 hp: the monster that is hit takes 25 and the other, half a
            // unit away, takes 12 as splash, giving 75 and 88 in sorted order after a single
            // attack.
            Assert.Equal(new[] { 100 - 25, 100 - 12 }, ms.Select(m => m.mp.hp).OrderBy(h => h));
        }

        [Fact]
        public void RingsTargetByKindAndDistance()
        {
            GameRef gr = Battle(1);
            HeroAI landOnly = Build(1, 1), ringed = Build(2, 4);
            Collider air = Monster(gr, 10, 5, new Vector3(0, 0, 20)).collider, land = Monster(gr, 11, 0, new Vector3(0, 0, 20)).collider;
            // Hero 1 ignores an air monster entering its ring but targets a land one.
            landOnly.ring.OnTriggerEnter(air);
            Assert.Null(landOnly.tarMonster);
            landOnly.ring.OnTriggerEnter(land);
            Assert.Same(land, landOnly.tarMonster);

            // Hero 4's ring has an inner second collider: a monster inside it stops being the
            // target, leaving it makes the monster the target again, and leaving the outer ring
            // clears the target.
            RingCollision outer = (RingCollision)ringed.ring, inner = outer.secondCol;
            outer.OnTriggerEnter(land);
            Assert.Same(land, ringed.tarMonster);
            inner.OnTriggerEnter(land);
            Assert.Null(ringed.tarMonster);
            inner.OnTriggerExit(land);
            Assert.Same(land, ringed.tarMonster);
            outer.OnTriggerExit(land);
            Assert.Null(ringed.tarMonster);
        }
    }
}
