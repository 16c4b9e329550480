/*
 * Runs a level's monster waves from fixed tables. For each wave, GeneralLevel picks one table row,
 * found from the wave number plus the map's offset in _monByMapIndex. The row gives monster ids,
 * counts and run lines per group. SpawnMonsters builds that plan, loads the group textures into
 * two shared materials and starts a coroutine that puts each monster in a numbered slot of
 * gr.monsters and gr.monstersAI, then releases the monsters one by one after per-id delays, either
 * from one loop or from one coroutine per line. DisposeMonsters sets isStop, which every release
 * loop checks before each release. Saving writes two PlayerPrefs strings: one record per released
 * living monster, and one with the unreleased counts, the ids and the next free slot.
 * ResumeMonsters reads and deletes both, rebuilds the wave without advancing nowLevel, spawns the
 * unreleased rest and recreates the saved monsters, so gl must hold a plan before SpawnToStr or
 * SpawnMonsterFromData is used.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using G;

public class MonsterControl : MonoBehaviour
{
    /// <summary>
    /// Shared scene hub: every spawn writes into its monsters and monstersAI arrays and reads
    /// prefabs, sprite managers, game controller state and path nodes from it.
    /// </summary>
    public GameRef gr;
    /// <summary>
    /// Grey tint applied to a material slot when a later group's texture is loaded into it; it has
    /// the same value that the reset loops write as a literal.
    /// </summary>
    public static Color cVsblMonMatColor = new Color(0.5f, 0.5f, 0.5f, 1.0f);
    /// <summary>
    /// Cumulative row boundaries per map: map m owns table rows _monByMapIndex[m]+1 through
    /// _monByMapIndex[m+1], so its wave count is the difference of neighbouring entries. Map 1 has
    /// rows 1 to 21 (21 waves) and map 2 has rows 22 to 47 (26 waves). Lookups that read m + 1 need
    /// m from 0 to 10, and map 0 has no waves.
    /// </summary>
    public static int[] _monByMapIndex = { 0, 0, 21, 47, 73, 104, 135, 166, 202, 238, 279, 332 };

    #region ---Level7043---

    /// <summary>
    /// Spawn plan for one wave. The constructors pick a row from monsterIDs, monsterCounts and
    /// monsterLines by id + monLevel and keep that row's ids, counts and lines side by side, one
    /// entry per group. Each instance builds its own copy of the tables through field initializers,
    /// so changing a row's arrays in place affects only that instance.
    /// </summary>
    public class GeneralLevel
    {
        /// <summary>
        /// Wave number; added to monLevel to select the table row.
        /// </summary>
        public int id;
        /// <summary>
        /// Row offset of the map, taken from _monByMapIndex, so row = id + monLevel; wave 1 of map
        /// 2 reads row 1 + 21 = 22.
        /// </summary>
        public int monLevel;
        /// <summary>
        /// Monster id per group; it also indexes GeneralLevel.spawnDuraByID and gr.monPrfb, so
        /// every id needs an entry in both.
        /// </summary>
        public int[] monsterID;
        /// <summary>
        /// Monsters to instantiate per group. The spawn coroutines count these down to zero, so
        /// once spawning is done this array no longer holds the row's counts.
        /// </summary>
        public int[] monsterCount;
        /// <summary>
        /// Monsters per group not yet released. It starts as a copy of monsterCount, goes down as
        /// each monster is released, and is the value SpawnToStr saves.
        /// </summary>
        public int[] resumeMCount;
        /// <summary>
        /// Sprite manager index per group, filled in by the material set-up in SpawnMonsters or
        /// SpawnMonstersFromData. A group whose texture went into material slot 0 gets 1, and one
        /// that went into slot 1 gets 2.
        /// </summary>
        public int[] manager;
        public float[] spawnDura;
        /// <summary>
        /// Release delay in seconds, indexed by monster id from 0 to 16, the highest id in the
        /// tables. Id 7 waits 2.5 s, ids 9 and 10 wait 2.0 s, and every other id waits 1.5 s.
        /// </summary>
        public static float[] spawnDuraByID = { 1.5f, 1.5f, 1.5f, 1.5f, 1.5f, 1.5f, 1.5f, 2.5f, 1.5f, 2.0f, 2.0f, 1.5f, 1.5f, 1.5f, 1.5f, 1.5f, 1.5f };
        /// <summary>
        /// Collects the distinct monster ids on a map's rows in first-seen order; for map 1, rows 1
        /// to 21 give {1, 2, 3, 4, 5, 8, 7, 11}. It reads this instance's own table, so a row that
        /// the second constructor rewrote shows its replaced ids. mapIndex must be 0 to 10, or
        /// reading mapIndex + 1 runs past the array.
        /// </summary>
        public int[] GetMonsterByMapIndex(int mapIndex)
        {
            List<int> monIDs = new List<int>();
            // Both bounds are shifted by one, which covers rows _monByMapIndex[m]+1 up to
            // _monByMapIndex[m+1] inclusive.
            for (int nowL = _monByMapIndex[mapIndex]+1; nowL < _monByMapIndex[mapIndex + 1]+1; nowL++)
            {
                int[] monByLevel = monsterIDs[nowL];
                for (int i = 0; i < monByLevel.Length; i++)
                {
                    // Contains keeps each id once and leaves the ids in first-seen order.
                    if (!monIDs.Contains(monsterIDs[nowL][i]))
                    {
                        monIDs.Add(monsterIDs[nowL][i]);
                    }
                }
            }
            return monIDs.ToArray();
        }
        /// <summary>
        /// Run line per group, passed to MonsterAI.SetMonsterRunLine in the per-line and resume
        /// spawn paths.
        /// </summary>
        public int[] monsterLine;
        /// <summary>
        /// Number of runs of equal adjacent values in monsterLine, counted in the constructors:
        /// {1,1,1} gives 1, {1,2,3} gives 3, {3,7} gives 2 and {1,2,3,2} gives 4. A value of 1
        /// selects the single-loop release path, and any other value selects the per-line one.
        /// </summary>
        public int mulLineSpawn; //in one monster, there have more than one spawn lines.

        /// <summary>
        /// Monster ids per group for each table row. Row 0 is never reached by a wave, because
        /// nowLevel is at least 1 when a row is read. The rows line up by index with monsterCounts
        /// and monsterLines, so adding or removing a row in one table shifts every later wave
        /// unless the other tables and _monByMapIndex change with it.
        /// </summary>
        private List<int[]> monsterIDs = new List<int[]>
        {
            new int[] {0},
            new int[] {1},
            new int[] {2},
            new int[] {3},
            new int[] {1, 4},
            new int[] {2, 3},
            new int[] {1, 3, 5},
            new int[] {1, 2, 3},
            new int[] {2, 3, 5},
            new int[] {3, 5, 8},
            new int[] {4, 5, 8},
            new int[] {1, 3, 7},
            new int[] {1, 2, 7},
            new int[] {2, 3, 5},
            new int[] {1, 3, 8},
            new int[] {3, 7, 8},
            new int[] {4, 5},
            new int[] {2, 4},
            new int[] {5, 7},
            new int[] {5, 8},
            new int[] {7, 8},
            new int[] {11},
            new int[] {1, 1, 8},
            new int[] {2, 2, 8},
            new int[] {1, 2, 8},
            new int[] {3, 1, 8},
            new int[] {2, 4},
            new int[] {3, 4},
            new int[] {2, 3, 5},
            new int[] {1, 2, 6},
            new int[] {3, 5, 8},
            new int[] {3, 6},
            new int[] {2, 8},
            new int[] {2, 5, 6},
            new int[] {1, 4, 8},
            new int[] {6, 7, 8},
            new int[] {1, 2, 8},
            new int[] {5, 6, 8},
            new int[] {4, 5},
            new int[] {2, 3, 7},
            new int[] {2, 5, 7},
            new int[] {2, 5, 7},
            new int[] {4, 5},
            new int[] {5, 6},
            new int[] {5, 8},
            new int[] {7, 8},
            new int[] {5, 7, 8},
            new int[] {12},
            new int[] {1, 3},
            new int[] {4, 8},
            new int[] {3, 1, 6},
            new int[] {2, 4, 1},
            new int[] {1, 2},
            new int[] {6, 1},
            new int[] {2, 5, 1},
            new int[] {1, 8},
            new int[] {2, 3, 1},
            new int[] {2, 3, 5},
            new int[] {2, 8},
            new int[] {4, 1, 8},
            new int[] {3, 6, 1},
            new int[] {2, 4, 5},
            new int[] {3, 5, 8},
            new int[] {2, 5, 1},
            new int[] {2, 8, 1},
            new int[] {2, 8, 1},
            new int[] {7, 8, 1},
            new int[] {3, 7, 1},
            new int[] {4, 5},
            new int[] {6, 7},
            new int[] {3, 5, 6},
            new int[] {6, 7, 8},
            new int[] {4, 7, 8},
            new int[] {13},
            new int[] {1, 3, 5},
            new int[] {2, 6, 8},
            new int[] {4, 8},
            new int[] {3, 6},
            new int[] {4, 6, 9},
            new int[] {4, 6, 9},
            new int[] {3, 7, 8},
            new int[] {2, 3, 5},
            new int[] {1, 2, 4},
            new int[] {3, 7, 8},
            new int[] {3, 5, 6},
            new int[] {3, 7, 8},
            new int[] {5, 6, 8},
            new int[] {4, 8},
            new int[] {2, 3, 8},
            new int[] {1, 4, 5},
            new int[] {1, 6, 9},
            new int[] {2, 3, 8},
            new int[] {4, 5},
            new int[] {1, 6, 7},
            new int[] {6, 8, 9},
            new int[] {5, 6, 8},
            new int[] {4, 7, 8},
            new int[] {5, 7, 9},
            new int[] {3, 5},
            new int[] {6, 7, 8},
            new int[] {5, 7, 9},
            new int[] {6, 8},
            new int[] {6, 8},
            new int[] {5, 7, 9},
            new int[] {11},
            new int[] {1, 3},
            new int[] {2, 8},
            new int[] {4, 7, 9},
            new int[] {4, 8, 9},
            new int[] {2, 5, 6},
            new int[] {3, 8},
            new int[] {4, 5, 8},
            new int[] {4, 10},
            new int[] {8, 10},
            new int[] {5, 6, 7},
            new int[] {2, 5, 9},
            new int[] {1, 3},
            new int[] {1, 3},
            new int[] {5, 6},
            new int[] {2, 7, 10},
            new int[] {3, 5, 8},
            new int[] {2, 3, 8},
            new int[] {4, 5, 6},
            new int[] {3, 6, 8},
            new int[] {5, 7, 9},
            new int[] {5, 10},
            new int[] {1, 5, 6},
            new int[] {3, 7, 8},
            new int[] {5, 6, 7},
            new int[] {3, 4, 7},
            new int[] {2, 9, 10},
            new int[] {5, 7, 8},
            new int[] {5, 6, 10},
            new int[] {3, 7, 9},
            new int[] {5, 7, 10},
            new int[] {12},
            new int[] {1, 3},
            new int[] {2, 6, 8},
            new int[] {3, 8},
            new int[] {2, 5, 6},
            new int[] {2, 3, 9},
            new int[] {6, 8},
            new int[] {1, 3, 5},
            new int[] {1, 9},
            new int[] {2, 6},
            new int[] {3, 5, 7},
            new int[] {1, 4, 8},
            new int[] {3, 5, 8},
            new int[] {1, 6},
            new int[] {2, 4, 8},
            new int[] {2, 7, 8},
            new int[] {2, 6, 8},
            new int[] {1, 9},
            new int[] {2, 5, 8},
            new int[] {4, 5},
            new int[] {3, 5, 8},
            new int[] {1, 7, 8},
            new int[] {4, 5, 9},
            new int[] {3, 7},
            new int[] {5, 7, 8},
            new int[] {5, 7},
            new int[] {2, 6},
            new int[] {5, 7, 9},
            new int[] {4, 7, 9},
            new int[] {5, 7, 8},
            new int[] {7, 8, 10},
            new int[] {13},
            new int[] {5, 8},
            new int[] {4, 9},
            new int[] {1, 2},
            new int[] {3, 5, 8},
            new int[] {8, 10},
            new int[] {2, 3, 7},
            new int[] {4, 8},
            new int[] {5, 9, 10},
            new int[] {2, 5, 8},
            new int[] {1, 7, 8},
            new int[] {3, 5},
            new int[] {5, 7, 8},
            new int[] {3, 7},
            new int[] {3, 7, 8},
            new int[] {7, 9, 10},
            new int[] {3},
            new int[] {5, 6, 7},
            new int[] {3, 6, 7},
            new int[] {6, 7},
            new int[] {6, 10},
            new int[] {3, 5},
            new int[] {10, 4, 8},
            new int[] {9, 5, 7},
            new int[] {5, 7, 8},
            new int[] {6, 7, 9},
            new int[] {1, 5, 8},
            new int[] {5, 10, 7},
            new int[] {3, 4, 8},
            new int[] {10},
            new int[] {3, 5, 10},
            new int[] {3, 5, 7},
            new int[] {5, 8, 10},
            new int[] {2, 5, 6},
            new int[] {7, 8, 10},
            new int[] {5, 9, 10},
            new int[] {12},
            new int[] {2, 3, 8},
            new int[] {3, 5, 8},
            new int[] {1, 3, 4},
            new int[] {3, 5, 9},
            new int[] {3, 4, 8},
            new int[] {4, 5, 6},
            new int[] {5, 6, 9},
            new int[] {3, 4},
            new int[] {2, 7, 10},
            new int[] {3, 4, 9},
            new int[] {2, 5, 8},
            new int[] {3, 4, 8},
            new int[] {5, 6, 8},
            new int[] {2, 7, 8},
            new int[] {3, 6},
            new int[] {4, 5, 8},
            new int[] {3, 5},
            new int[] {1, 6, 9},
            new int[] {3, 7, 10},
            new int[] {2, 5, 8},
            new int[] {1, 8, 10},
            new int[] {3, 5, 8},
            new int[] {3, 4, 5},
            new int[] {3, 4, 9},
            new int[] {1, 8, 9},
            new int[] {5, 6, 10},
            new int[] {4, 5, 9},
            new int[] {3, 6, 9},
            new int[] {4, 8, 10},
            new int[] {5, 7},
            new int[] {6, 8, 10},
            new int[] {5, 7, 8},
            new int[] {5, 9, 10},
            new int[] {7, 8, 9},
            new int[] {5, 7, 10},
            new int[] {13},
            new int[] {1, 3},
            new int[] {2, 4},
            new int[] {3, 6},
            new int[] {4, 2},
            new int[] {5, 8},
            new int[] {6, 5},
            new int[] {7, 3},
            new int[] {8, 5},
            new int[] {9, 7},
            new int[] {10, 5},
            new int[] {1, 3},
            new int[] {2, 5},
            new int[] {3, 8},
            new int[] {4, 10},
            new int[] {5, 3},
            new int[] {6, 4},
            new int[] {7, 9},
            new int[] {8, 6},
            new int[] {9, 7},
            new int[] {10, 6},
            new int[] {1, 6},
            new int[] {2, 4},
            new int[] {3, 8},
            new int[] {4, 3},
            new int[] {5, 10},
            new int[] {6, 5},
            new int[] {7, 9},
            new int[] {8, 5},
            new int[] {9, 3},
            new int[] {10, 6},
            new int[] {1, 5},
            new int[] {2, 4},
            new int[] {7, 3},
            new int[] {4, 9},
            new int[] {5, 4},
            new int[] {10, 6},
            new int[] {7, 6},
            new int[] {8, 3},
            new int[] {9, 4},
            new int[] {7, 6, 10},
            new int[] {11, 13},
            new int[] {1, 3, 2},
            new int[] {3, 5, 1},
            new int[] {4, 5, 8},
            new int[] {2, 7, 8},
            new int[] {4, 6, 7},
            new int[] {2, 7, 9},
            new int[] {6, 10, 8},
            new int[] {1, 6, 3},
            new int[] {3, 4, 9},
            new int[] {9, 7},
            new int[] {1, 3, 2},
            new int[] {3, 5, 1},
            new int[] {4, 5, 8},
            new int[] {2, 7, 8},
            new int[] {4, 6, 7},
            new int[] {1, 7, 9},
            new int[] {6, 10, 8},
            new int[] {1, 6, 3},
            new int[] {3, 4, 9},
            new int[] {9, 7},
            new int[] {1, 3, 2},
            new int[] {3, 5, 1},
            new int[] {4, 5, 8},
            new int[] {2, 7, 8},
            new int[] {4, 6, 7},
            new int[] {1, 7, 9},
            new int[] {6, 10, 8},
            new int[] {1, 6, 3},
            new int[] {3, 4, 9},
            new int[] {9, 7},
            new int[] {1, 3, 2},
            new int[] {3, 5, 1},
            new int[] {4, 5, 8},
            new int[] {2, 7, 8},
            new int[] {4, 6, 7},
            new int[] {1, 7, 9},
            new int[] {6, 10, 8},
            new int[] {1, 6, 3},
            new int[] {3, 4, 9},
            new int[] {9, 7},
            new int[] {1, 3, 2},
            new int[] {3, 5, 1},
            new int[] {4, 5, 8},
            new int[] {2, 7, 8},
            new int[] {4, 6, 7},
            new int[] {1, 7, 9},
            new int[] {6, 10, 8},
            new int[] {1, 6, 3},
            new int[] {3, 4, 9},
            new int[] {9, 7},
            new int[] {3, 6, 4},
            new int[] {7, 5, 8},
            new int[] {1, 1, 1, 16}
        };

        /// <summary>
        /// Count per group for each row, lined up with the same row of monsterIDs; row 22 spawns 3,
        /// 3 and 3 of ids 1, 1 and 8.
        /// </summary>
        private List<int[]> monsterCounts = new List<int[]>
        {
            new int[] {0},
            new int[] {3},
            new int[] {3},
            new int[] {3},
            new int[] {3, 1},
            new int[] {3, 1},
            new int[] {3, 1, 1},
            new int[] {3, 3, 3},
            new int[] {6, 1, 2},
            new int[] {3, 1, 5},
            new int[] {3, 2, 5},
            new int[] {4, 5, 1},
            new int[] {3, 3, 4},
            new int[] {4, 4, 2},
            new int[] {4, 3, 3},
            new int[] {4, 4, 3},
            new int[] {6, 6},
            new int[] {6, 7},
            new int[] {7, 7},
            new int[] {7, 8},
            new int[] {8, 8},
            new int[] {1},
            new int[] {3, 3, 3},
            new int[] {3, 3, 3},
            new int[] {4, 3, 3},
            new int[] {5, 2, 3},
            new int[] {5, 5},
            new int[] {6, 4},
            new int[] {4, 3, 3},
            new int[] {3, 3, 4},
            new int[] {3, 3, 4},
            new int[] {5, 5},
            new int[] {5, 5},
            new int[] {4, 3, 3},
            new int[] {3, 4, 3},
            new int[] {4, 1, 5},
            new int[] {3, 4, 3},
            new int[] {5, 2, 3},
            new int[] {5, 5},
            new int[] {3, 4, 3},
            new int[] {3, 4, 3},
            new int[] {4, 3, 3},
            new int[] {5, 6},
            new int[] {6, 6},
            new int[] {7, 6},
            new int[] {7, 7},
            new int[] {6, 6, 6},
            new int[] {1},
            new int[] {4, 6},
            new int[] {4, 6},
            new int[] {3, 3, 4},
            new int[] {4, 2, 4},
            new int[] {5, 5},
            new int[] {4, 6},
            new int[] {3, 4, 3},
            new int[] {4, 6},
            new int[] {4, 3, 3},
            new int[] {4, 3, 3},
            new int[] {5, 5},
            new int[] {4, 3, 3},
            new int[] {4, 3, 3},
            new int[] {5, 2, 3},
            new int[] {2, 4, 4},
            new int[] {3, 4, 3},
            new int[] {3, 3, 4},
            new int[] {3, 6, 1},
            new int[] {2, 3, 5},
            new int[] {3, 2, 5},
            new int[] {6, 6},
            new int[] {6, 7},
            new int[] {5, 5, 5},
            new int[] {5, 5, 5},
            new int[] {6, 6, 6},
            new int[] {1},
            new int[] {7, 1, 2},
            new int[] {3, 4, 3},
            new int[] {6, 4},
            new int[] {5, 5},
            new int[] {3, 4, 3},
            new int[] {3, 4, 3},
            new int[] {5, 1, 4},
            new int[] {5, 2, 3},
            new int[] {5, 3, 2},
            new int[] {1, 1, 8},
            new int[] {3, 4, 3},
            new int[] {7, 1, 2},
            new int[] {8, 1, 1},
            new int[] {3, 7},
            new int[] {6, 1, 3},
            new int[] {4, 1, 5},
            new int[] {6, 1, 3},
            new int[] {4, 2, 4},
            new int[] {5, 1},
            new int[] {4, 5, 1},
            new int[] {3, 2, 5},
            new int[] {4, 3, 3},
            new int[] {2, 1, 7},
            new int[] {3, 2, 5},
            new int[] {4, 8},
            new int[] {4, 4, 4},
            new int[] {5, 5, 5},
            new int[] {7, 8},
            new int[] {9, 9},
            new int[] {6, 6, 6},
            new int[] {1},
            new int[] {5, 5},
            new int[] {5, 5},
            new int[] {4, 3, 3},
            new int[] {3, 3, 4},
            new int[] {3, 3, 4},
            new int[] {5, 5},
            new int[] {3, 3, 4},
            new int[] {5, 5},
            new int[] {5, 5},
            new int[] {4, 5, 1},
            new int[] {3, 3, 4},
            new int[] {5, 5},
            new int[] {5, 5},
            new int[] {6, 4},
            new int[] {5, 2, 3},
            new int[] {3, 3, 4},
            new int[] {3, 4, 3},
            new int[] {3, 2, 5},
            new int[] {3, 3, 4},
            new int[] {3, 4, 3},
            new int[] {4, 6},
            new int[] {3, 2, 5},
            new int[] {3, 1, 6},
            new int[] {4, 4, 2},
            new int[] {4, 3, 3},
            new int[] {4, 4, 4},
            new int[] {4, 4, 4},
            new int[] {5, 5, 5},
            new int[] {5, 5, 5},
            new int[] {6, 6, 6},
            new int[] {1},
            new int[] {9, 1},
            new int[] {5, 2, 3},
            new int[] {3, 8},
            new int[] {2, 4, 4},
            new int[] {5, 2, 3},
            new int[] {4, 6},
            new int[] {4, 4, 2},
            new int[] {6, 4},
            new int[] {7, 3},
            new int[] {5, 4, 1},
            new int[] {3, 3, 4},
            new int[] {4, 2, 4},
            new int[] {5, 5},
            new int[] {3, 3, 4},
            new int[] {3, 4, 3},
            new int[] {2, 5, 3},
            new int[] {6, 4},
            new int[] {3, 4, 3},
            new int[] {5, 5},
            new int[] {2, 4, 4},
            new int[] {3, 3, 4},
            new int[] {4, 4, 2},
            new int[] {8, 2},
            new int[] {3, 4, 3},
            new int[] {6, 4},
            new int[] {4, 4, 4},
            new int[] {4, 4, 4},
            new int[] {5, 5, 5},
            new int[] {5, 5, 5},
            new int[] {6, 6, 6},
            new int[] {1},
            new int[] {2, 8},
            new int[] {3, 7},
            new int[] {5, 5},
            new int[] {3, 4, 3},
            new int[] {5, 5},
            new int[] {2, 5, 3},
            new int[] {3, 7},
            new int[] {4, 3, 3},
            new int[] {4, 3, 3},
            new int[] {1, 5, 4},
            new int[] {2, 8},
            new int[] {3, 3, 4},
            new int[] {5, 5},
            new int[] {5, 3, 2},
            new int[] {2, 4, 4},
            new int[] {10},
            new int[] {3, 4, 3},
            new int[] {3, 3, 4},
            new int[] {5, 5},
            new int[] {5, 5},
            new int[] {3, 7},
            new int[] {2, 4, 4},
            new int[] {3, 3, 4},
            new int[] {4, 3, 3},
            new int[] {3, 5, 2},
            new int[] {4, 3, 3},
            new int[] {3, 3, 4},
            new int[] {3, 3, 4},
            new int[] {10},
            new int[] {2, 2, 5},
            new int[] {2, 3, 5},
            new int[] {5, 5, 5},
            new int[] {6, 6, 6},
            new int[] {6, 6, 6},
            new int[] {6, 6, 6},
            new int[] {1},
            new int[] {3, 4, 3},
            new int[] {3, 4, 3},
            new int[] {5, 2, 3},
            new int[] {2, 3, 5},
            new int[] {2, 6, 2},
            new int[] {5, 3, 2},
            new int[] {3, 3, 4},
            new int[] {4, 6},
            new int[] {5, 3, 2},
            new int[] {4, 2, 4},
            new int[] {3, 4, 4},
            new int[] {4, 3, 3},
            new int[] {4, 3, 3},
            new int[] {4, 2, 4},
            new int[] {4, 6},
            new int[] {4, 3, 3},
            new int[] {5, 5},
            new int[] {4, 3, 3},
            new int[] {4, 3, 3},
            new int[] {4, 3, 2},
            new int[] {4, 2, 4},
            new int[] {4, 3, 4},
            new int[] {1, 6, 6},
            new int[] {3, 3, 7},
            new int[] {4, 4, 5},
            new int[] {4, 4, 5},
            new int[] {4, 5, 4},
            new int[] {5, 4, 4},
            new int[] {5, 5, 5},
            new int[] {5, 5},
            new int[] {6, 6, 6},
            new int[] {6, 6, 6},
            new int[] {6, 6, 6},
            new int[] {7, 7, 7},
            new int[] {7, 7, 7},
            new int[] {1},
            new int[] {3, 3},
            new int[] {3, 3},
            new int[] {3, 3},
            new int[] {3, 3},
            new int[] {3, 3},
            new int[] {4, 4},
            new int[] {4, 4},
            new int[] {4, 4},
            new int[] {4, 4},
            new int[] {4, 4},
            new int[] {5, 5},
            new int[] {5, 5},
            new int[] {5, 5},
            new int[] {5, 5},
            new int[] {5, 5},
            new int[] {6, 6},
            new int[] {6, 6},
            new int[] {6, 6},
            new int[] {6, 6},
            new int[] {6, 6},
            new int[] {7, 7},
            new int[] {7, 7},
            new int[] {7, 7},
            new int[] {7, 7},
            new int[] {7, 7},
            new int[] {8, 8},
            new int[] {8, 8},
            new int[] {8, 8},
            new int[] {8, 8},
            new int[] {8, 8},
            new int[] {9, 9},
            new int[] {9, 9},
            new int[] {9, 9},
            new int[] {9, 9},
            new int[] {9, 9},
            new int[] {10, 10},
            new int[] {10, 10},
            new int[] {10, 10},
            new int[] {10, 10},
            new int[] {7, 7, 7},
            new int[] {1, 1},
            new int[] {2, 2, 2},
            new int[] {2, 2, 2},
            new int[] {2, 2, 2},
            new int[] {2, 2, 2},
            new int[] {2, 2, 2},
            new int[] {3, 3, 3},
            new int[] {3, 3, 3},
            new int[] {3, 3, 3},
            new int[] {3, 3, 3},
            new int[] {6, 3},
            new int[] {4, 4, 4},
            new int[] {4, 4, 4},
            new int[] {4, 4, 4},
            new int[] {4, 4, 4},
            new int[] {4, 4, 4},
            new int[] {4, 4, 4},
            new int[] {4, 4, 4},
            new int[] {4, 4, 4},
            new int[] {4, 4, 4},
            new int[] {8, 4},
            new int[] {5, 5, 5},
            new int[] {5, 5, 5},
            new int[] {5, 5, 5},
            new int[] {5, 5, 5},
            new int[] {5, 5, 5},
            new int[] {5, 5, 5},
            new int[] {5, 5, 5},
            new int[] {5, 5, 5},
            new int[] {5, 5, 5},
            new int[] {10, 5},
            new int[] {6, 6, 6},
            new int[] {6, 6, 6},
            new int[] {6, 6, 6},
            new int[] {6, 6, 6},
            new int[] {6, 6, 6},
            new int[] {6, 6, 6},
            new int[] {6, 6, 6},
            new int[] {6, 6, 6},
            new int[] {6, 6, 6},
            new int[] {12, 6},
            new int[] {7, 7, 7},
            new int[] {7, 7, 7},
            new int[] {7, 7, 7},
            new int[] {7, 7, 7},
            new int[] {7, 7, 7},
            new int[] {7, 7, 7},
            new int[] {7, 7, 7},
            new int[] {7, 7, 7},
            new int[] {7, 7, 7},
            new int[] {14, 7},
            new int[] {8, 8, 8},
            new int[] {8, 8, 8},
            new int[] {8, 8, 8, 1}
        };

        /// <summary>
        /// Run line per group for each row. Rows of all 1s release from a single loop, while rows
        /// such as {1,2,3} or {3,7} give groups separate lines and take the per-line release path.
        /// </summary>
        private List<int[]> monsterLines = new List<int[]>
        {
            new int[] { 0 },
            new int[] { 1 },
            new int[] { 1 },
            new int[] { 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1 },
            new int[] { 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1 },
            new int[] { 3, 7 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1, 1, 1 },
            new int[] { 1 },
            new int[] { 1, 2 },
            new int[] { 1, 2 },
            new int[] { 1, 2 },
            new int[] { 1, 2 },
            new int[] { 1, 2 },
            new int[] { 1, 2 },
            new int[] { 1, 2 },
            new int[] { 1, 2 },
            new int[] { 1, 2 },
            new int[] { 1, 2 },
            new int[] { 1, 2 },
            new int[] { 1, 2 },
            new int[] { 1, 2 },
            new int[] { 1, 2 },
            new int[] { 1, 2 },
            new int[] { 1, 2 },
            new int[] { 1, 2 },
            new int[] { 1, 2 },
            new int[] { 1, 2 },
            new int[] { 1, 2 },
            new int[] { 1, 2 },
            new int[] { 1, 2 },
            new int[] { 1, 2 },
            new int[] { 1, 2 },
            new int[] { 1, 2 },
            new int[] { 1, 2 },
            new int[] { 1, 2 },
            new int[] { 1, 2 },
            new int[] { 1, 2 },
            new int[] { 1, 2 },
            new int[] { 1, 2 },
            new int[] { 1, 2 },
            new int[] { 1, 2 },
            new int[] { 1, 2 },
            new int[] { 1, 2 },
            new int[] { 1, 2 },
            new int[] { 1, 2 },
            new int[] { 1, 2 },
            new int[] { 1, 2 },
            new int[] { 1, 2, 3 },
            new int[] { 1, 2 },
            new int[] { 1, 2, 3 },
            new int[] { 1, 2, 3 },
            new int[] { 1, 2, 3 },
            new int[] { 1, 2, 3 },
            new int[] { 1, 2, 3 },
            new int[] { 1, 2, 3 },
            new int[] { 1, 2, 3 },
            new int[] { 1, 2, 3 },
            new int[] { 1, 2, 3 },
            new int[] { 1, 2 },
            new int[] { 1, 2, 3 },
            new int[] { 1, 2, 3 },
            new int[] { 1, 2, 3 },
            new int[] { 1, 2, 3 },
            new int[] { 1, 2, 3 },
            new int[] { 1, 2, 3 },
            new int[] { 1, 2, 3 },
            new int[] { 1, 2, 3 },
            new int[] { 1, 2, 3 },
            new int[] { 1, 2 },
            new int[] { 1, 2, 3 },
            new int[] { 1, 2, 3 },
            new int[] { 1, 2, 3 },
            new int[] { 1, 2, 3 },
            new int[] { 1, 2, 3 },
            new int[] { 1, 2, 3 },
            new int[] { 1, 2, 3 },
            new int[] { 1, 2, 3 },
            new int[] { 1, 2, 3 },
            new int[] { 1, 2 },
            new int[] { 1, 2, 3 },
            new int[] { 1, 2, 3 },
            new int[] { 1, 2, 3 },
            new int[] { 1, 2, 3 },
            new int[] { 1, 2, 3 },
            new int[] { 1, 2, 3 },
            new int[] { 1, 2, 3 },
            new int[] { 1, 2, 3 },
            new int[] { 1, 2, 3 },
            new int[] { 1, 2 },
            new int[] { 1, 2, 3 },
            new int[] { 1, 2, 3 },
            new int[] { 1, 2, 3 },
            new int[] { 1, 2, 3 },
            new int[] { 1, 2, 3 },
            new int[] { 1, 2, 3 },
            new int[] { 1, 2, 3 },
            new int[] { 1, 2, 3 },
            new int[] { 1, 2, 3 },
            new int[] { 1, 2 },
            new int[] { 1, 2, 3 },
            new int[] { 1, 2, 3 },
            new int[] { 1, 2, 3, 2 }
        };

        /// <summary>
        /// Empty instance with no row loaded; its arrays stay null.
        /// </summary>
        public GeneralLevel()
        {
        }

        /// <summary>
        /// Rebuilds a wave from saved data. The ids are used as given rather than read from the
        /// table, so ids that the other constructor replaced with a random pick stay as they were
        /// saved. Counts and lines still come from the table row, and SpawnMonstersFromData then
        /// overwrites resumeMCount with the saved counts.
        /// </summary>
        public GeneralLevel(Vector2 levelNoLv, int[] resumeID)
        {
            id = (int)levelNoLv.x;
            monLevel = (int)levelNoLv.y;
            monsterID = resumeID;
            // Row = wave + map offset; wave 3 on map 2 reads row 3 + 21 = 24, whose counts are {4,
            // 3, 3}.
            monsterCount = monsterCounts[id + monLevel];
            resumeMCount = new int[monsterCount.Length];
            // resumeMCount must be a separate array, because the spawn loops count monsterCount
            // down to zero while resumeMCount tracks releases.
            monsterCount.CopyTo(resumeMCount, 0);
            monsterLine = monsterLines[id + monLevel];
            // -1 matches no line value in the tables, so the first entry always starts a run.
            int prevLine = -1;
            foreach (int line in monsterLine)
            {
                if (line != prevLine)
                {
                    prevLine = line;
                    mulLineSpawn++;
                }
            }
            // Filled with zeros here; the caller sets the real values once the materials are
            // assigned.
            manager = new int[monsterID.Length];
        }

        /// <summary>
        /// Builds the plan for a new wave from its table row, replacing groups of id 1 with a
        /// random pick.
        /// </summary>
        public GeneralLevel(Vector2 levelNoLv)
        {
            id = (int)levelNoLv.x;
            monLevel = (int)levelNoLv.y;
            monsterID = monsterIDs[id + monLevel];
            monsterCount = monsterCounts[id + monLevel];
            // 0 means no pick has been made yet. The first id-1 group draws 14, 15 or 16 from the
            // integer form of Random.Range, whose upper bound is exclusive, and a 16 is turned
            // back into 1. Later id-1 groups in the row reuse that value, since it is no longer 0.
            // Row 22 {1,1,8} becomes {15,15,8} on a draw of 15 and stays {1,1,8} on a draw of 16.
            int randomID = 0;
            for (int i = 0; i < monsterID.Length; i++)
            {
                if (monsterID[i] == 1)
                {
                    if (randomID == 0)
                    {
                        randomID = UnityEngine.Random.Range(14, 17);
                    }
                    if (randomID == 16)
                    {
                        randomID = 1;
                    }
                    // Writes into the row array itself, which belongs to this instance's copy of
                    // the table.
                    monsterID[i] = randomID;
                }
            }
            resumeMCount = new int[monsterCount.Length];
            monsterCount.CopyTo(resumeMCount, 0);
            monsterLine = monsterLines[id + monLevel];
            int prevLine = -1;
            foreach (int line in monsterLine)
            {
                if (line != prevLine)
                {
                    prevLine = line;
                    mulLineSpawn++;
                }
            }
            manager = new int[monsterID.Length];
        }
    }
    #endregion

    /// <summary>
    /// Returns the wave count of each map, indexed by map: entry m is _monByMapIndex[m+1] -
    /// _monByMapIndex[m], so entry 2 is 47 - 21 = 26. The loop starts at 1, which leaves entry 0 at
    /// 0, the same as map 0's difference.
    /// </summary>
    public static int[] GetTotalLevel()
    {
        int[] totalLevel = new int[_monByMapIndex.Length - 1];
        for (int i = 1; i < totalLevel.Length; i++)
        {
            totalLevel[i] = _monByMapIndex[i + 1] - _monByMapIndex[i];
        }
        return totalLevel;
    }

    /// <summary>
    /// Wave count for one map, or 0 when index is outside 0 to 10. Index 10 gives 332 - 279 = 53,
    /// while index 11 gives 0 because there is no entry 12.
    /// </summary>
    public static int GetTotalLevelByMapIndex(int index)
    {
        if (index >= 0 && index + 1 < _monByMapIndex.Length)
        {
            int count = _monByMapIndex[index + 1] - _monByMapIndex[index];
            return count;
        }
        return 0;
    }

    /// <summary>
    /// Two shared materials whose textures are swapped each wave. A group given manager 1 had its
    /// texture loaded into slot 0, and a group given manager 2 into slot 1.
    /// </summary>
    public Material[] monMat = new Material[2]; 
    /// <summary>
    /// Plan of the current wave. SpawnMonsterByLine, SpawnMonsterFromData and SpawnToStr read it,
    /// and it is null until the first wave or a resume sets it.
    /// </summary>
    public GeneralLevel gl;

    /// <summary>
    /// Holds (wave, row offset) for the GeneralLevel constructor.
    /// </summary>
    private Vector2 temp;
    /// <summary>
    /// Set by DisposeMonsters. The release loops check it before each ReadyGo, so monsters that are
    /// spawned but not yet released stay idle once it is true. No method here sets it back to
    /// false.
    /// </summary>
    private bool isStop;
    /// <summary>
    /// Seconds between instantiations. The pause before the first release subtracts j times this
    /// value, the time already spent instantiating, from gr.gameCtr.spawnTime.
    /// </summary>
    private float tpSpawnerTime = 0.1f;

    /// <summary>
    /// Stops the wave: it blocks further releases through isStop, then moves every registered
    /// monster to layer 0, Unity's Default layer, and stops its af component. Null slots are
    /// skipped.
    /// </summary>
    public void DisposeMonsters()
    {
        isStop = true;
        foreach (MonsterAI mai in gr.monstersAI)
        {
            if (mai != null)
            {
                mai.gameObject.layer = 0;
                mai.af.Stop();
            }
        }
    }

    /// <summary>
    /// Map whose wave count is stored in gr.gameCtr.totalLevel; 0 until it is set.
    /// </summary>
    private int totalLevelMapIndex = 0;

    /// <summary>
    /// Setting this also stores the map's wave count in gr.gameCtr.totalLevel, which SpawnMonsters
    /// compares with nowLevel to decide when to show the last-wave prompt.
    /// </summary>
    public int TotalLevelMapIndex
    {
        get { return totalLevelMapIndex; }
        set
        {
            // 0 is read as "use the current map": both the stored index and the count then come
            // from GameControl.mapIndex. Setting 3 gives totalLevel = 73 - 47 = 26.
            if (value != 0)
            {
                totalLevelMapIndex = value;
                gr.gameCtr.totalLevel = _monByMapIndex[totalLevelMapIndex + 1] - _monByMapIndex[totalLevelMapIndex];
            }
            else
            {
                totalLevelMapIndex = GameControl.mapIndex;
                gr.gameCtr.totalLevel = _monByMapIndex[GameControl.mapIndex + 1] - _monByMapIndex[GameControl.mapIndex];
            }
        }
    }

    /// <summary>
    /// Starts the next wave. It advances nowLevel, places path objects on wave 1, shows the
    /// last-wave prompt, builds gl from the table, loads the group textures into monMat and hands
    /// off to SpawnMonsterInNormalWay without waiting for it. isDuringLevel stays false until that
    /// coroutine has released the wave.
    /// </summary>
    public IEnumerator SpawnMonsters()
    {
        gr.gameCtr.isDuringLevel = false;
        gr.gameCtr.nowLevel++;
        if (gr.gameCtr.nowLevel == 1)
        {
            // Path prefabs are placed only on the first wave. Maps 1, 2, 3, 7 and 8 load one
            // prefab and maps 4 to 6 another. Maps 9 and 10 load one copy per non-null entry of
            // warTDNode.mulPoints, and any other map places none.
            switch (GameControl.mapIndex)
            {
                case 1:
                case 2:
                case 3:
                case 7:
                case 8:
                    Instantiate(Resources.Load("Maps/Lujing2"));
                    break;
                case 4:
                case 5:
                case 6:
                    Instantiate(Resources.Load("Maps/Lujing1"));
                    break;
                case 9:
                case 10:
                    for (int pathLine = 0; pathLine < gr.warTDNode.mulPoints.Count; pathLine++)
                    {
                        if (gr.warTDNode.mulPoints[pathLine] != null)
                        {
                            GameObject tmp = ((GameObject)Instantiate(Resources.Load("Maps/Lujing2")));
                            // The name is the entry's 1-based position in mulPoints, so null
                            // entries leave gaps: entries 0 and 2 produce objects named 1 and 3.
                            tmp.name = (pathLine + 1).ToString();
                        }
                    }
                    break;
            }
        }
        // Only the wave equal to totalLevel shows the prompt. totalLevel must be set first through
        // TotalLevelMapIndex, or the prompt never matches.
        if (gr.gameCtr.nowLevel == gr.gameCtr.totalLevel)
        {
            GameObject tplastWavePrompt =  gr.lastWavePrompt.gameObject;
            // The texture path depends on Multilingual.Language. Assigning through sharedMaterial
            // changes the material itself, so every renderer that shares it shows the new texture.
            tplastWavePrompt.renderer.sharedMaterial.mainTexture = Resources.Load("UI/" + Multilingual.Language + "/help/LastWave") as Texture;
            tplastWavePrompt.SetActiveRecursively(true);
            // Runs on its own; the wave set-up below does not wait for the prompt.
            StartCoroutine(ShowLastWave(tplastWavePrompt));
        }
        gr.uiGame.UpdateGameProgress(gr.gameCtr.nowLevel, gr.gameCtr.totalLevel);
        // Row offset of the current map; wave 5 on map 3 selects row 5 + 47 = 52.
        temp = new Vector2(gr.gameCtr.nowLevel, _monByMapIndex[GameControl.mapIndex]);
        gl = new GeneralLevel(temp);
		// spMatNum is the next free material slot. It is 0 during the reset loop, so slot 0 keeps
		// its colour and only the later slot is set back to grey.
		int spMatNum = 0;
        for (int i = 0; i < monMat.Length; i++)
        {
            // Textures are cleared so that the previous wave's textures are no longer referenced
            // when UnloadUnusedAssets runs.
            monMat[i].mainTexture = null;
            if (i != spMatNum)
            {
                monMat[i].SetColor("_Color", new Color(0.5f, 0.5f, 0.5f, 1));
            }
        }
        // Gives each group a material slot and a sprite manager. Group 0 always takes slot 0 and
        // manager 1, and a group whose id matches the group before it shares that group's manager.
        for (int i = 0; i < gl.monsterID.Length; i++)
        {
            if (i == 0)
            {
                // MonsterIDToTexture returns the id unchanged, so the path is "monsters/monster_"
                // followed by the id, for example monsters/monster_8.
                monMat[spMatNum].mainTexture = Resources.Load("monsters/monster_" + MonsterIDToTexture(gl.monsterID[i])) as Texture2D;
                gl.manager[i] = 1;
                spMatNum++;
            }
            else
            {
                // Only the group directly before is compared here, not earlier groups.
                if (MonsterIDToTexture(gl.monsterID[i]) == MonsterIDToTexture(gl.monsterID[i - 1]))
                {
                    gl.manager[i] = gl.manager[i - 1];
                }
                else
                {
                    // A new id that arrives while slot 1 is still free goes into that slot with
                    // the grey tint and gets manager 2. With {15,15,8}, group 0 loads monster_15
                    // into slot 0, group 1 copies manager 1, and group 2 loads monster_8 into slot
                    // 1, giving manager {1,1,2}.
                    if (MonsterIDToTexture(gl.monsterID[i]) != MonsterIDToTexture(gl.monsterID[i - 1]) && spMatNum < 2)
                    {
                        monMat[spMatNum].SetColor("_Color", cVsblMonMatColor);
                        monMat[spMatNum].mainTexture = Resources.Load("monsters/monster_" + MonsterIDToTexture(gl.monsterID[i])) as Texture2D;
                        gl.manager[i] = 2;
                        spMatNum++;
                    }
                    else
                    {
                        for (int earlier = 0; earlier < i; earlier++)
                        {
                            {
                                if (MonsterIDToTexture(gl.monsterID[i]) == MonsterIDToTexture(gl.monsterID[earlier]))
                                {
                                    gl.manager[i] = gl.manager[earlier];
                                }
                            }
                        }
                        monMat[spMatNum].SetColor("_Color", cVsblMonMatColor);
                        monMat[spMatNum].mainTexture = Resources.Load("monsters/monster_" + MonsterIDToTexture(gl.monsterID[i])) as Texture2D;
                        gl.manager[i] = spMatNum + 1;
                        spMatNum++;
                    }
                }
            }
        }
        // One frame passes before UnloadUnusedAssets, after the materials have stopped referencing
        // the last wave's textures.
        yield return 0;
        Resources.UnloadUnusedAssets();
        // Not awaited: SpawnMonsters ends here while spawning continues in its own coroutine.
        StartCoroutine(SpawnMonsterInNormalWay(gl));
    }

    /// <summary>
    /// Grows the prompt by 4 units of scale per second on each axis until its x scale passes 1,
    /// holds it for 2 seconds, then destroys the object; starting from scale 0, the growth takes
    /// about 0.25 s.
    /// </summary>
    private IEnumerator ShowLastWave(GameObject temp)
    {
        Transform tempTf = temp.transform;
        float speed = 4;
        while (tempTf.localScale.x <= 1)
        {
            tempTf.localScale += Vector3.one * speed * Time.deltaTime;
            yield return 0;
        }
        yield return new WaitForSeconds(2);
        Destroy(temp);
    }

    /// <summary>
    /// Identity mapping from monster id to texture number.
    /// </summary>
    private int MonsterIDToTexture(int id)
    {
        return id;
    }

    /// <summary>
    /// Instantiates every monster of the wave at (-20, 0, 0), 0.1 s apart, into slots from 1
    /// upward. It then releases them with ReadyGo after per-id delays and sets isDuringLevel to
    /// true once the last release is done.
    /// </summary>
    private IEnumerator SpawnMonsterInNormalWay(GeneralLevel gl)
    {
        // Single-line waves release in slot order from one loop. Other waves release each group
        // from its own coroutine, so the groups move out in parallel.
        if (gl.mulLineSpawn == 1)
        {
            // Slot 0 is left unused, and j ends one past the last filled slot.
            int j = 1;
            for (int i = 0; i < gl.monsterID.Length; i++)
            {
                while (gl.monsterCount[i] > 0)
                {
                    yield return new WaitForSeconds(tpSpawnerTime);
                    // Each monster takes the next slot and is named after it; MonstersToStr later
                    // walks these slots when saving.
                    gr.monsters[j] = Instantiate(gr.monPrfb[gl.monsterID[i]], new Vector3(-20, 0, 0), Quaternion.identity) as GameObject;
                    gr.monsters[j].name = j.ToString();
                    MonsterAI mai = gr.monsters[j].GetComponent<MonsterAI>();
                    gr.monstersAI[j] = mai;
                    // gl.manager[i] picks the sprite manager that matches the material slot
                    // holding the group's texture.
                    mai.AddSpriteManager(gr.monSpriteManager[gl.manager[i]]);
                    mai.SetMonsterProperty(gl.monsterID[i]);
                    // Air-type monsters are moved to layer 27; all others keep the prefab's layer.
                    if (mai.mp.monType == MonsterProperty.MonType.air) gr.monsters[j].gameObject.layer = 27; 
                    // gr.gameCtr.monsterCount counts instantiated monsters; SpawnMonsterFromData
                    // also adds to it.
                    gr.gameCtr.monsterCount++;
                    gl.monsterCount[i]--;
                    j++;
                }
            }
            // The pause before the first release is gr.gameCtr.spawnTime minus the time already
            // spent instantiating. Three monsters leave j = 4, so the pause is spawnTime - 0.4 s.
            yield return new WaitForSeconds(gr.gameCtr.spawnTime - j * tpSpawnerTime);
            // count is the group of the slot being released. Slots were filled group by group, so
            // moving count on when a group's resumeMCount reaches 0 keeps it in step: with counts
            // {3,3,3}, after four releases resumeMCount is {0,2,3} and count is 1.
            int count = 0;
            for (int q = 1; q < j;q++ )
            {
                float spawnDura = GeneralLevel.spawnDuraByID[gr.monstersAI[q].monsterID];
                yield return new WaitForSeconds(spawnDura);
                // Decremented even when isStop blocks the ReadyGo, so resumeMCount still reaches
                // 0.
                gl.resumeMCount[count]--;
                if (gl.resumeMCount[count] == 0)
                {
                    count++;
                }
                if (!isStop)
                {
                    gr.monstersAI[q].ReadyGo();
                }
            }
        }
        else
        {
            // First slot of each group, which gives each group's coroutine its slot range.
            int[] firstLinMonIndex = new int[gl.monsterID.Length];
            int j = 1;
            for (int i = 0; i < gl.monsterID.Length; i++)
            {
                firstLinMonIndex[i] = j;
                while (gl.monsterCount[i] > 0)
                {
                    yield return new WaitForSeconds(tpSpawnerTime);
                    gr.monsters[j] = Instantiate(gr.monPrfb[gl.monsterID[i]], new Vector3(-20, 0, 0), Quaternion.identity) as GameObject;
                    gr.monsters[j].name = j.ToString();
                    MonsterAI mai = gr.monsters[j].GetComponent<MonsterAI>();
                    gr.monstersAI[j] = mai;
                    mai.AddSpriteManager(gr.monSpriteManager[gl.manager[i]]);
                    mai.SetMonsterRunLine(gl.monsterLine[i]);
                    mai.SetMonsterProperty(gl.monsterID[i]);
                    if (mai.mp.monType == MonsterProperty.MonType.air) gr.monsters[j].gameObject.layer = 27;
                    gr.gameCtr.monsterCount++;
                    gl.monsterCount[i]--;
                    j++;
                }
            }
            // In this path, a pause that would be zero or negative is skipped.
            float spawnTime = gr.gameCtr.spawnTime - j * tpSpawnerTime;
            if (spawnTime > 0)
            {
                yield return new WaitForSeconds(spawnTime);
            }
            // Picks the group whose release takes longest, measured as resumeMCount times its id's
            // delay. If group 0 has 4 of id 2 (6.0 s) and group 1 has 4 of id 7 (10.0 s), group 1
            // is chosen. Only a strictly longer time replaces the pick, so ties keep the earlier
            // group and all-zero counts keep group 0.
            int lastOne = 0;
            float tmpAllClearTime = 0;
            for (int i = 0; i < gl.monsterID.Length; i++)
            {
                float groupClearTime = gl.resumeMCount[i] * GeneralLevel.spawnDuraByID[gl.monsterID[i]];
                if (tmpAllClearTime < groupClearTime)
                {
                    tmpAllClearTime = groupClearTime;
                    lastOne = i;
                }
            }
            // Every other group runs without being waited on. The longest group is awaited below,
            // so isDuringLevel turns true only after it ends.
            for (int i = 0; i < gl.monsterID.Length; i++)
            {
                if (lastOne != i)
                {
                    // tp is {first slot, end slot exclusive, group}. The end is the next group's
                    // first slot, or j once i + 1 reaches mulLineSpawn.
                    int[] tp = { firstLinMonIndex[i], i + 1 >= gl.mulLineSpawn ? j : firstLinMonIndex[i + 1], i };
                    StartCoroutine(SpawnMonsterByLine(tp));
                }
            }
            int[] tp1 = { firstLinMonIndex[lastOne], lastOne + 1 >= gl.mulLineSpawn ? j : firstLinMonIndex[lastOne + 1], lastOne };
            // yield return on StartCoroutine suspends this coroutine until SpawnMonsterByLine has
            // finished.
            yield return StartCoroutine(SpawnMonsterByLine(tp1));
        }
        // Reached after the last awaited release; SpawnMonsters and SpawnMonstersFromData set it
        // back to false when a wave starts.
        gr.gameCtr.isDuringLevel = true;
    }

    /// <summary>
    /// Releases slots tp[0] up to tp[1] - 1 of one group, waiting each monster's id delay before
    /// its ReadyGo. It updates group tp[2] in the field gl rather than a parameter, so gl must
    /// still be the plan these slots came from.
    /// </summary>
    private IEnumerator SpawnMonsterByLine(int[] tp)
    {
        int i = tp[1];
        int count = tp[2];
        for (int q = tp[0]; q < i; q++)
        {
            float spawnDura = GeneralLevel.spawnDuraByID[gr.monstersAI[q].monsterID];
            yield return new WaitForSeconds(spawnDura);
            // Counted even when isStop prevents the release.
            gl.resumeMCount[count]--;
            if (!isStop)
            {
                gr.monstersAI[q].ReadyGo();
            }
        }
    }

    /// <summary>
    /// Removes the textures from both shared materials and leaves their colours as they are.
    /// </summary>
    public void ClearMat()
    {
        for (int i = 0; i < monMat.Length; i++)
        {
            monMat[i].mainTexture = null;
        }
    }

    /// <summary>
    /// Recreates one saved monster at its saved position and slot and returns its MonsterAI so the
    /// caller can restore the rest of its state. gl must already hold the resumed plan, because the
    /// sprite manager is found by matching the id against gl.monsterID.
    /// </summary>
    public MonsterAI SpawnMonsterFromData(int id, Vector3 mPosition,
                            int indexByLevel, Vector3 eulerAn)
    {
        GameObject monster = (GameObject)Instantiate(gr.monPrfb[id], mPosition, Quaternion.identity);
        monster.name = indexByLevel.ToString();
        MonsterAI mai = monster.GetComponent<MonsterAI>();
        // Every group with a matching id adds its manager, so an id that appears in two groups, as
        // in {15,15,8}, calls AddSpriteManager twice.
        for (int g = 0; g < gl.monsterID.Length; g++)
		{
            if (id == gl.monsterID[g])
            {
                mai.AddSpriteManager(gr.monSpriteManager[gl.manager[g]]);
            }
        }

        // The uniform scale comes from warTDNode for the monster's z position, so it fits the spot
        // the monster is restored to.
        float scale = gr.warTDNode.GetScaleByHeroZ(monster.transform.position.z);
        monster.transform.localScale = new Vector3(scale, scale, scale);
        if (mai.af.spriteTransform != null)
        {
            mai.af.spriteTransform.eulerAngles = eulerAn;
        }
        mai.SetMonsterProperty(id);
        // Stored under the saved slot number. Saved numbers are all below the saved next free
        // slot, so they do not collide with the monsters SpawnMonsterResume adds from that slot
        // upward.
        gr.monstersAI[indexByLevel] = mai;
        gr.monsters[indexByLevel] = monster;
        gr.gameCtr.monsterCount++;
        return mai;
    }

    /// <summary>
    /// Resume counterpart of SpawnMonsters. It leaves nowLevel as it is, builds gl from the saved
    /// ids, replaces resumeMCount with the saved counts, loads textures the same way and starts
    /// SpawnMonsterResume from slot nowIndex. It finishes after one frame, before any monster is
    /// spawned.
    /// </summary>
    public IEnumerator SpawnMonstersFromData(int[] moncount, int nowIndex, int[] monsterIDs)
    {
        gr.gameCtr.isDuringLevel = false;
        temp = new Vector2(gr.gameCtr.nowLevel, _monByMapIndex[GameControl.mapIndex]);
        gr.uiGame.UpdateGameProgress(gr.gameCtr.nowLevel, gr.gameCtr.totalLevel);
        gl = new GeneralLevel(temp, monsterIDs);
        // The saved counts of monsters still to release per group replace the table copy; the
        // moncount array itself is stored, not a copy of it.
        gl.resumeMCount = moncount;
        int spMatNum = 0;
        for (int i = 0; i < monMat.Length; i++)
        {
            monMat[i].mainTexture = null;
            if (i != spMatNum)
            {
                monMat[i].SetColor("_Color", new Color(0.5f, 0.5f, 0.5f, 1));
            }
        }
        // Same slot and manager assignment as in SpawnMonsters; the two blocks need to stay in
        // step so that a resumed wave gives the same ids the same sprite managers.
        for (int i = 0; i < gl.monsterID.Length; i++)
        {
            if (i == 0)
            {
                monMat[spMatNum].mainTexture = Resources.Load("monsters/monster_" + MonsterIDToTexture(gl.monsterID[i])) as Texture2D;
                gl.manager[i] = 1;
                spMatNum++;
            }
            else
            {
                if (MonsterIDToTexture(gl.monsterID[i]) == MonsterIDToTexture(gl.monsterID[i - 1]))
                {
                    gl.manager[i] = gl.manager[i - 1];
                }
                else
                {
                    if (MonsterIDToTexture(gl.monsterID[i]) != MonsterIDToTexture(gl.monsterID[i - 1]) && spMatNum < 2)
                    {
                        monMat[spMatNum].SetColor("_Color", cVsblMonMatColor);
                        monMat[spMatNum].mainTexture = Resources.Load("monsters/monster_" + MonsterIDToTexture(gl.monsterID[i])) as Texture2D;
                        gl.manager[i] = 2;
                        spMatNum++;
                    }
                    else
                    {
                        for (int earlier = 0; earlier < i; earlier++)
                        {
                            {
                                if (MonsterIDToTexture(gl.monsterID[i]) == MonsterIDToTexture(gl.monsterID[earlier]))
                                {
                                    gl.manager[i] = gl.manager[earlier];
                                }
                            }
                        }
                        monMat[spMatNum].SetColor("_Color", cVsblMonMatColor);
                        monMat[spMatNum].mainTexture = Resources.Load("monsters/monster_" + MonsterIDToTexture(gl.monsterID[i])) as Texture2D;
                        gl.manager[i] = spMatNum + 1;
                        spMatNum++;
                    }
                }
            }
        }
        yield return 0;
        Resources.UnloadUnusedAssets();
        StartCoroutine(SpawnMonsterResume(gl,nowIndex));
    }

    /// <summary>
    /// Spawns only what was unreleased when the game was saved, from slot index upward, then
    /// releases it as SpawnMonsterInNormalWay does. The spawn loop counts down a copy, resumeCount,
    /// so gl.resumeMCount still holds the numbers left to release.
    /// </summary>
    private IEnumerator SpawnMonsterResume(GeneralLevel gl,int index)
    {
        if (gl.mulLineSpawn == 1)
        {
            int[] resumeCount = new int[gl.resumeMCount.Length];
            gl.resumeMCount.CopyTo(resumeCount, 0);
            int nowIndex = index;
            int j = nowIndex;
            for (int i = 0; i < gl.monsterID.Length; i++)
            {
                while (resumeCount[i] > 0)
                {
                    yield return new WaitForSeconds(tpSpawnerTime);
                    gr.monsters[j] = Instantiate(gr.monPrfb[gl.monsterID[i]], new Vector3(-20, 0, 0), Quaternion.identity) as GameObject;
                    gr.monsters[j].name = j.ToString();
                    MonsterAI mai = gr.monsters[j].GetComponent<MonsterAI>();
                    gr.monstersAI[j] = mai;
                    mai.AddSpriteManager(gr.monSpriteManager[gl.manager[i]]);
                    mai.SetMonsterProperty(gl.monsterID[i]);
                    mai.SetMonsterRunLine(gl.monsterLine[i]);
                    if (mai.mp.monType == MonsterProperty.MonType.air) gr.monsters[j].gameObject.layer = 27; 
                    gr.gameCtr.monsterCount++;
                    resumeCount[i]--;
                    j++;
                }
            }
            // The pre-release pause applies only when index is 1, the value SpawnToStr writes when
            // no live monster was saved; otherwise releases start at once.
            if (nowIndex == 1)
            {
                yield return new WaitForSeconds(gr.gameCtr.spawnTime - j * tpSpawnerTime);
            }
            // Skips groups that were already fully released, so saved counts {0,2,3} start count
            // at 1. The length check stops the loop at the end of the array when every group is 0.
            int count = 0;
            while (count < gl.resumeMCount.Length && gl.resumeMCount[count] == 0)
            {
                count++;
            }
            for (int q = nowIndex; q < j; q++)
            {
                float spawnDura = GeneralLevel.spawnDuraByID[gr.monstersAI[q].monsterID];
                yield return new WaitForSeconds(spawnDura);
                if (!isStop)
                {
                    gr.monstersAI[q].ReadyGo();
                    // In this path the count drops only when a release actually happens.
                    gl.resumeMCount[count]--;
                    if (gl.resumeMCount[count] == 0)
                    {
                        count++;
                    }
                }
            }
        }
        else
        {
            // Same per-line split as in SpawnMonsterInNormalWay, except that slot ranges start at
            // index and the longest group is chosen from the saved counts.
            int[] firstLinMonIndex = new int[gl.monsterID.Length];
            int[] resumeCount = new int[gl.resumeMCount.Length];
            gl.resumeMCount.CopyTo(resumeCount, 0);
            int nowIndex = index;
            int j = nowIndex;
            for (int i = 0; i < gl.monsterID.Length; i++)
            {
                firstLinMonIndex[i] = j;
                while (resumeCount[i] > 0)
                {
                    yield return new WaitForSeconds(tpSpawnerTime);
                    gr.monsters[j] = Instantiate(gr.monPrfb[gl.monsterID[i]], new Vector3(-20, 0, 0), Quaternion.identity) as GameObject;
                    gr.monsters[j].name = j.ToString();
                    MonsterAI mai = gr.monsters[j].GetComponent<MonsterAI>();
                    gr.monstersAI[j] = mai;
                    mai.AddSpriteManager(gr.monSpriteManager[gl.manager[i]]);
                    mai.SetMonsterRunLine(gl.monsterLine[i]);
                    mai.SetMonsterProperty(gl.monsterID[i]);
                    if (mai.mp.monType == MonsterProperty.MonType.air) gr.monsters[j].gameObject.layer = 27;
                    gr.gameCtr.monsterCount++;
                    resumeCount[i]--;
                    j++;
                }
            }
            if (nowIndex == 1)
            {
                yield return new WaitForSeconds(gr.gameCtr.spawnTime - j * tpSpawnerTime);
            }
            int lastOne = 0;
            float tmpAllClearTime = 0;
            for (int i = 0; i < gl.monsterID.Length; i++)
            {
                float groupClearTime = gl.resumeMCount[i] * GeneralLevel.spawnDuraByID[gl.monsterID[i]];
                if (tmpAllClearTime < groupClearTime)
                {
                    tmpAllClearTime = groupClearTime;
                    lastOne = i;
                }
            }
            for (int i = 0; i < gl.monsterID.Length; i++)
            {
                if (lastOne != i)
                {
                    int[] tp = { firstLinMonIndex[i], i + 1 >= gl.mulLineSpawn ? j : firstLinMonIndex[i + 1], i };
                    StartCoroutine(SpawnMonsterByLine(tp));
                }
            }
            int[] tp1 = { firstLinMonIndex[lastOne], lastOne + 1 >= gl.mulLineSpawn ? j : firstLinMonIndex[lastOne + 1], lastOne };
            yield return StartCoroutine(SpawnMonsterByLine(tp1));
        }
        gr.gameCtr.isDuringLevel = true;
    }

    /// <summary>
    /// Turns every released living monster into one record ending in ';' with 16 '|' fields:
    /// position x,y,z; id; hp; usedSkill as 1 or 0; escTime; zsHpPer; zsHp; eTime; hpPer;
    /// slowDownTime; slowDownPer; usedSkillProcess; slot index; af.Curpoint; sprite euler angles
    /// x,y,z; runInLine. ResumeMonsters reads the fields by position, so the order must match.
    /// index returns the last slot index written, or 0 if none.
    /// </summary>
    public string MonstersToStr(out int index)
    {
        index = 0;
        string temp = string.Empty;
        // Slots that are empty, dead or not yet released, in ascending order. Monsters in them are
        // not saved; resumeMCount in SpawnToStr covers the unreleased ones.
        List<int> emptyMons = new List<int>();
        for (int i = 1; i < gr.monstersAI.Length; i++)
        {
            MonsterAI mai = gr.monstersAI[i];
            if (mai != null && mai.mp.hp > 0 && mai.isGo)
            {
                temp += mai.thisTransform.position.x + "," + mai.thisTransform.position.y + "," + mai.thisTransform.position.z + "|";//0
                temp += mai.monsterID + "|";
                temp += mai.mp.hp + "|";
                temp += (mai.usedSkill ? "1" : "0") + "|";
                temp += mai.escTime + "|";
                temp += mai.zsHpPer + "|";
                temp += mai.zsHp + "|";
                temp += mai.eTime + "|";
                temp += mai.hpPer + "|";
                temp += mai.mp.slowDownTime + "|";
                temp += mai.mp.slowDownPer + "|";
                temp += mai.usedSkillProcess + "|";//11
                // Each saved monster takes the lowest pending empty slot, or keeps its own slot if
                // none is pending. With slot 1 empty, 2 live, 3 live, 4 empty and 5 live, the
                // saved indexes are 1, 3 and 4: slot 2 moves to 1, slot 3 keeps 3, and slot 5
                // moves to 4. The indexes only grow, so the last one written is the highest.
                if (emptyMons.Count > 0)
                {
                    if (index < emptyMons[0])
                    {
                        index = emptyMons[0];
                        emptyMons.RemoveAt(0);
                    }
                }
                else
                {
                    index = i;
                }
                temp += index + "|";
                temp += mai.af.Curpoint + "|";
                temp += mai.af.spriteTransform.eulerAngles.x + "," +
                        mai.af.spriteTransform.eulerAngles.y + "," +
                        mai.af.spriteTransform.eulerAngles.z + "|";
                temp += mai.runInLine + ";";
            }
            else
            {
                emptyMons.Add(i);
            }
        }
        return temp;
    }

    /// <summary>
    /// Writes "counts;ids;next slot", where next slot is index + 1, so resumeMCount {0,2,3}, ids
    /// {15,15,8} and index 4 give "0,2,3;15,15,8;5". Returns an empty string while gl is null.
    /// </summary>
    public string SpawnToStr(int index)
    {
        string temp = string.Empty;
        if (gl != null)
        {
            for (int i = 0; i < gl.resumeMCount.Length; i++)
            {
                temp += gl.resumeMCount[i];
                if (i != gl.resumeMCount.Length - 1)
                {
                    temp += ",";
                }
            }
            temp += ";";
            for (int i = 0; i < gl.monsterID.Length; i++)
            {
                temp += gl.monsterID[i];
                if (i != gl.monsterID.Length - 1)
                {
                    temp += ",";
                }
            }
            temp += ";";
            temp += index + 1;
        }
        return temp;
    }

    /// <summary>
    /// Reads the spawn string for the current mode and deletes the key at once, so the string is
    /// used only once. It then splits it on ';' into counts, ids and next slot.
    /// </summary>
    public string[] ResolveSpawn()
    {
        string str = PlayerPrefs.GetString(DataDictionary.gameKey + "_" + GameControl.GetStringKeyByMode() + "_Spawn");
        PlayerPrefs.DeleteKey(DataDictionary.gameKey + "_" + GameControl.GetStringKeyByMode() + "_Spawn");
        string[] moncount = str.Split(';');
        return moncount;
    }

    /// <summary>
    /// Reads and deletes the monster records, returning null when nothing was saved. Otherwise the
    /// split leaves an empty last entry after the final ';', which ResumeMonsters skips.
    /// </summary>
    public string[] ResolveMonstersInfo()
    {
        string[] monstersInfo = null;
        string str = PlayerPrefs.GetString(DataDictionary.gameKey + "_" + GameControl.GetStringKeyByMode() + "_Monsters");
        PlayerPrefs.DeleteKey(DataDictionary.gameKey + "_" + GameControl.GetStringKeyByMode() + "_Monsters");
        if (str != null && str != string.Empty)
        {
            monstersInfo = str.Split(';');
            return monstersInfo;
        }
        return null;
    }

    /// <summary>
    /// Restores a saved wave. If monster records exist, it rebuilds the plan, waits for
    /// SpawnMonstersFromData to start SpawnMonsterResume, then recreates each saved monster in its
    /// saved slot. Without records, it only restarts spawning.
    /// </summary>
    public IEnumerator ResumeMonsters()
    {
        string[] monstersInfo = ResolveMonstersInfo();
        if (monstersInfo != null)
        {
            int runInLine = 0;
            string[] tmpStr = ResolveSpawn();
            string[] tempResumeCount = tmpStr[0].Split(',');
            int[] monsterCount = new int[tempResumeCount.Length];
            for (int i = 0; i < monsterCount.Length; i++)
            {
                monsterCount[i] = int.Parse(tempResumeCount[i]);
            }
            string[] tempMonsterID = tmpStr[1].Split(',');
            int[] monsterIDs = new int[tempMonsterID.Length];
            for (int i = 0; i < monsterIDs.Length; i++)
            {
                monsterIDs[i] = int.Parse(tempMonsterID[i]);
            }
            int nowIndex = int.Parse(tmpStr[2]);
            // Awaited so that gl holds the resumed plan before SpawnMonsterFromData matches ids
            // against it.
            yield return StartCoroutine(
                                   SpawnMonstersFromData(monsterCount, nowIndex, monsterIDs));
            // Length - 1 skips the empty string after the final ';'.
            for (int i = 0; i < monstersInfo.Length - 1; i++)
            {
                string[] monsterInfo = monstersInfo[i].Split('|');
                string[] tempV3 = monsterInfo[0].Split(',');
                Vector3 monsterV3 = new Vector3(float.Parse(tempV3[0]), float.Parse(tempV3[1]), float.Parse(tempV3[2]));
                int monsterID = int.Parse(monsterInfo[1]);
                int hp = int.Parse(monsterInfo[2]);
                bool usedSkill = (monsterInfo[3] == "1");
                float escTime = float.Parse(monsterInfo[4]);
                float zsHpPer = float.Parse(monsterInfo[5]);
                float zsHp = float.Parse(monsterInfo[6]);
                float eTime = float.Parse(monsterInfo[7]);
                float hpPer = float.Parse(monsterInfo[8]);
                float slowDownTime = float.Parse(monsterInfo[9]);
                float slowDownPer = float.Parse(monsterInfo[10]);
                int usedSkillProcess = int.Parse(monsterInfo[11]);
                int index = int.Parse(monsterInfo[12]);
                string tpCurpoint = monsterInfo[13];
                int curpoint = int.Parse(tpCurpoint);
                tempV3 = monsterInfo[14].Split(',');
                // The run line field is optional; a record with only 15 fields leaves runInLine at
                // the value it already had.
                if (monsterInfo.Length >= 16)
                {
                    runInLine = int.Parse(monsterInfo[15]);
                }
                Vector3 monsterEuler = new Vector3(float.Parse(tempV3[0]), float.Parse(tempV3[1]), float.Parse(tempV3[2]));
                {
                    MonsterAI mai = SpawnMonsterFromData(monsterID, monsterV3, index,
                                                    monsterEuler);
                    mai.mp.hp = hp;
                    mai.usedSkill = usedSkill;
                    mai.escTime = escTime;
                    mai.zsHpPer = zsHpPer;
                    mai.zsHp = zsHp;
                    mai.eTime = eTime;
                    mai.hpPer = hpPer;
                    mai.mp.slowDownTime = slowDownTime;
                    mai.mp.slowDownPer = slowDownPer;
                    mai.usedSkillProcess = usedSkillProcess;
                    mai.SetMonsterRunLine(runInLine);
                    // ReadyGo receives the saved af.Curpoint, field 13 of the record.
                    mai.ReadyGo(curpoint);
                }
            }
        }
        else
        {
            string[] tmpStr = ResolveSpawn();
            string[] tempResumeCount = tmpStr[0].Split(',');
            int[] monsterCount = new int[tempResumeCount.Length];
            for (int i = 0; i < monsterCount.Length; i++)
            {
                monsterCount[i] = int.Parse(tempResumeCount[i]);
            }
            string[] tempMonsterID = tmpStr[1].Split(',');
            int[] monsterIDs = new int[tempMonsterID.Length];
            for (int i = 0; i < monsterIDs.Length; i++)
            {
                monsterIDs[i] = int.Parse(tempMonsterID[i]);
            }
            // With no live monsters saved, everything left is spawned from the saved next free slot.
            StartCoroutine(SpawnMonstersFromData(monsterCount, int.Parse(tmpStr[2]), monsterIDs));
        }
        // In the record branch this runs after every saved monster is back; in the other branch it
        // runs right after the spawn coroutine is started.
        GameControl.gameStatus = GameStatus.Playing;
    }

    /// <summary>
    /// Entry point that needs no IEnumerator from the caller; the coroutine runs on this component.
    /// </summary>
    public void ResumeMonster()
    {
        StartCoroutine(ResumeMonsters());
    }

    /// <summary>
    /// Removes both saved strings for the given key prefix and the current mode.
    /// </summary>
    public void DeleteMonsterInfoNormal(string key)
    {
        PlayerPrefs.DeleteKey(key + "_" + GameControl.GetStringKeyByMode() + "_Monsters");
        PlayerPrefs.DeleteKey(key + "_" + GameControl.GetStringKeyByMode() + "_Spawn");
    }

    /// <summary>
    /// Saves the current wave. The old keys are removed first, and MonstersToStr must run before
    /// SpawnToStr because it produces the slot index that SpawnToStr turns into the next free slot.
    /// </summary>
    public void SaveMonsterInfoNormal()
    {
        {
            DeleteMonsterInfoNormal(DataDictionary.gameKey);
            int tmp;
            string monster = MonstersToStr(out tmp);
            string spawn = SpawnToStr(tmp);
            PlayerPrefs.SetString(DataDictionary.gameKey + "_" + GameControl.GetStringKeyByMode() + "_Monsters", monster);
            PlayerPrefs.SetString(DataDictionary.gameKey + "_" + GameControl.GetStringKeyByMode() + "_Spawn", spawn);
        }
    }

    public void SaveMonsterInfoEndless()
    {
    }
}
