/*
 * Uses the mine and bomb props on battles from BattleTests and checks the kill logs and the prop
 * counts stored under the "1_" prefix.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class WeaponTests
    {
        [Fact]
        public void MineAndBombKillWalkingMonsters()
        {
            GameRef gr = BattleTests.Battle(1, 1, 2);
            PlayerPrefs.SetInt("1_Prop1", 1);
            PlayerPrefs.SetInt("1_Prop2", 1);
            Play.Run("drag Mine MineSpot1", "wait 6.5");
            Assert.True(Play.Logged("地雷爆炸于 MineSpot1") && Play.Logged("怪物1 被击杀"));
            Assert.True(GameObject.Find("MineSpot1").collider.enabled);

            Vector3 p = gr.monstersAI[3].transform.position;
            // The bomb is dragged to the monster's screen point, at 40 pixels per world unit
            // around (427,240). For example, x = -2 and z = 1 give "347,280".
            string road = (427 + 40 * p.x) + "," + (240 + 40 * p.z);
            Play.Run("drag Bomb " + road, "wait 1.2");
            Assert.True(Play.Logged("怪物3 被击杀"));
            // The bomb sprite shows animation 1, and both props drop from 1 to 0.
            Assert.Equal(1, GameObject.Find("BombSprite").GetComponent<PackedSprite>().curAnimIndex);
            Assert.Equal(0, PlayerPrefs.GetInt("1_Prop1"));
            Assert.Equal(0, PlayerPrefs.GetInt("1_Prop2"));
            Play.Run("drag Bomb " + road);
            // With no bombs left, a second drag sets off nothing: only one bomb log line exists.
            Assert.Single(Player.log, l => l.Contains("炸弹爆炸"));
        }

        [Fact]
        public void OnlyLandMonstersSetOffAMine()
        {
            GameRef gr = BattleTests.Battle(1);
            MineRef spot = GameObject.Find("MineSpot2").GetComponent<MineRef>();
            gr.skillCtr.PlaceMine(spot);
            // A monster made with 5 does not set the mine off, while one made with 0 at the same
            // spot does.
            BattleTests.Monster(gr, 10, 5, spot.transform.position);
            Play.Run("wait 0.1");
            Assert.False(Play.Logged("地雷爆炸"));
            BattleTests.Monster(gr, 11, 0, spot.transform.position);
            Play.Run("wait 0.1");
            Assert.True(Play.Logged("地雷爆炸于 MineSpot2"));
        }
    }
}
