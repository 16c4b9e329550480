/*
 * Checks the effect controller in battle. Map 1 runs rain and shows water sprites that the water
 * manager holds, while map 2 stops the rain and plays at least five leaf animations. Effect pools
 * wrap around, and a slow halves a monster's speed, wears off and returns its sprite to the pool.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class EffectTests
    {
        [Fact]
        public void RainAndWaterOnMap1LeavesOnMap2()
        {
            EffectControl e = BattleTests.Battle(1).effectCtr;
            Assert.True(e.rainMgr.isRunning && !e.slowMgr.isRunning);
            Assert.All(e.waterParents[1].GetComponentsInChildren<PackedSprite>(), ps => Assert.True(!ps.hidden && e.waterMgr.sprites.Contains(ps)));

            e = BattleTests.Battle(2).effectCtr;
            Play.Run("wait 10");
            Assert.False(e.rainMgr.isRunning);
            Assert.True(e.leaveAnis.Count(a => a.playCount > 0) >= 5);
        }

        [Fact]
        public void PoolsGoRoundAndTheSlowRunsOut()
        {
            GameRef gr = BattleTests.Battle(1);
            EffectControl e = gr.effectCtr;
            Transform t;
            PackedSprite first = e.CreateEffect(out t);
            for (int i = 1; i < e.effectPool.Length; i++) e.CreateEffect(out t);
            // After as many creations as the pool has slots, the next creation reuses the first
            // sprite.
            Assert.Same(first, e.CreateEffect(out t));

            BattleTests.Build(1, 5);
            MonsterAI strong = BattleTests.Monster(gr, 10, 4, new Vector3(-6, 0, 1));
            Play.Run("wait 0.1");
            // Hero 5 slows what it hits, so the moving speed becomes half of the base speed.
            Assert.Equal(strong.mp.speed / 2, strong.af.speed);
            Assert.Same(strong.transform, e.slowDownPool[0].transform.parent);
            // Moved out of range so that no new slow lands; after 2.1 seconds the earlier slow has
            // run out.
            strong.transform.position = new Vector3(0, 0, 20);
            Play.Run("wait 2.1");
            Assert.Equal(strong.mp.speed, strong.af.speed);

            BattleTests.Monster(gr, 11, 0, new Vector3(-6, 0, 1));
            Play.Run("wait 2");
            Assert.True(Play.Logged("怪物11 被击杀"));
            // After the second monster dies, every slow sprite is hidden and back under the pool's
            // parent.
            Assert.All(e.slowDownPool, ps => Assert.True(ps && ps.hidden && ps.transform.parent == e.slowDownParent));
        }
    }
}
