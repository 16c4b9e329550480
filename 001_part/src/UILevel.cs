/*
 * Runs the level-select screen. Start calls InitLevel, which reads saved progress from
 * PlayerPrefs, unlocks and scores the level buttons, then selects a level. ChangeLevel moves the
 * marker, sets GameControl.mapIndex and reloads that map's picture and TH digits. ep caches the
 * balance loaded by UpdateGameMoney; PayMap and UnLockMap spend it, so the balance must be loaded
 * before either runs.
 */
using System.Runtime;
using UnityEngine;

public class UILevel : MonoBehaviour
{
    public GUIQuadMgr thMgr;
    public GUIQuadMgr moneyMgr;

    public GUIQuadObj payLevelObj;

    public MainMenu thMM;
    public MainMenu moneyMM;
    public MainMenu[] levelsMM;
    public GUIQuadObj[] levelsLock;
    public GUIQuadObj[] levelsScore;

    public Material mapMaterial;

    public GUIQuadObj selecetObj;

    public static int lockIndex = 0;

    public string levelMapPath = "Others/map-map-";

    /// <summary>
    /// A win on a level from 4 up to 7 offers the next level for purchase through lockIndex.
    /// </summary>
    private int[] levelParams = new int[] { 4, 8};

    /// <summary>
    /// Indexed by the map number itself, not by map number minus one.
    /// </summary>
    private int[] levelTH = MonsterControl.GetTotalLevel();

    private GameObject[] parentObjs = new GameObject[2];

    private int ep = 0;

    void Start()
    {
        InitLevel();
    }

    private void InitLevel()
    {
        lockIndex = 0;
        InitLevelInfo();
        ChangeLevel(GameControl.mapIndex, levelsMM[GameControl.mapIndex - 1].obj.Location);
        LoadLevelTH();
        UpdateGameMoney();
        LoadMipMap();
        GameControl.gameMode = GameControl.GameMode.easy;
    }

    private void InitLevelInfo()
    {
        // Without the _PayMap flag the saved level is capped at 3.
        int nowQuitLevel = PlayerPrefs.HasKey(DataDictionary.gameKey + "_LevelIndex") ? PlayerPrefs.GetInt(DataDictionary.gameKey + "_LevelIndex") : 1;

        if (!PlayerPrefs.HasKey(DataDictionary.gameKey + "_PayMap"))
            nowQuitLevel = Mathf.Min(3, nowQuitLevel);

        GameControl.mapIndex = nowQuitLevel;
        // normal: 0 | win: 1
        int prevLevelResult = PlayerPrefs.HasKey(DataDictionary.gameKey + "_Level" + nowQuitLevel + "Result") ?
            PlayerPrefs.GetInt(DataDictionary.gameKey + "_Level" + nowQuitLevel + "Result") : 0;

        // when win and in certain scene to unlock next level
        if (prevLevelResult == 1 && (
            (nowQuitLevel>=levelParams[0]) && (nowQuitLevel<levelParams[1]) )
            )
        {
            // Example: a win recorded on level 5 sets lockIndex to 6, which CanLock then treats as
            // buyable; 0 offers nothing because levels start at 1.
            lockIndex = nowQuitLevel + 1;
        }

        if (nowQuitLevel > 1 && !PlayerPrefs.HasKey("hasRate"))
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("DialogShow");
                }
            }
        }

        // Levels up to the saved one unlock, plus the next one after a win. Each unlock calls
        // ChangeLevel, so mapIndex ends on the highest unlocked level: saved level 2 with a win
        // opens levels 1 to 3 and leaves 3 selected.
        for (int i = 1; i <= levelsMM.Length; i++)
        {
            if (i <= nowQuitLevel)
            {
                UnLockLevel(i, true);
                LoadLevelScore(i);
            }
            else
            {
                if (prevLevelResult == 1 && (i - nowQuitLevel == 1))
                {
                    UnLockLevel(i, true);
                    LoadLevelScore(i);
                }
            }
        }

        // Button slot 3 (level 4) is the paid gate. When unpaid it is locked again even if the
        // loop opened it; once paid, only the lock icons of levels 5 to 10 are hidden here.
        if (!PlayerPrefs.HasKey(DataDictionary.gameKey + "_PayMap"))
        {
            levelsMM[3].tag = "Untagged";
            levelsLock[3].Visible = true;
        }
        else
        {
            levelsLock[3].Visible = false;
            UnLockLevel(5); UnLockLevel(6); UnLockLevel(7); UnLockLevel(8);
            UnLockLevel(9); UnLockLevel(10);
        }
    }

    private void LoadLevelScore(int index)
    {
        // Ranks 1 to 4 each pick a frame graphic; 0, meaning no stored rank, leaves the frame
        // unchanged.
        int amtIndex = PlayerPrefs.HasKey(DataDictionary.gameKey + "_Map" + index + "Score") ? PlayerPrefs.GetInt(DataDictionary.gameKey + "_Map" + index + "Score") : 0;
        if (amtIndex != 0)
        {
            string str = string.Empty;
            switch (amtIndex)
            {
                case 1:
                    str = "mapkuang-jingxin"; break;
                case 2:
                    str = "mapkuang-yinxin"; break;
                case 3:
                    str = "mapkuang-tongxin"; break;
                case 4:
                    str = "mapkuang-huixin"; break;
            }
            Command.UpdateMenusByXml(levelsScore[index - 1], str);
        }
    }

    public void PayMap()
    {
        // Deducts 3000 without checking the balance; CanLockMap chooses the menu that leads here.
        // Rerunning InitLevelInfo lifts the level-3 cap now that the flag is set.
        PlayerPrefs.SetInt(DataDictionary.gameKey + "_PayMap", 1);
        levelsLock[3].Visible = false;
        ep -= 3000;
        PlayerPrefs.SetInt(DataDictionary.gameKey + "_EP", ep);
        UpdateGameMoney();
        InitLevelInfo();
    }

    public void UnLockMap()
    {
        // Saving lockIndex as the level index makes the bought level the new saved progress.
        PlayerPrefs.SetInt(DataDictionary.gameKey + "_LevelIndex", lockIndex);
        UnLockLevel(lockIndex, true);
        ep -= 500;
        PlayerPrefs.SetInt(DataDictionary.gameKey + "_EP", ep);
        UpdateGameMoney();
        print("[GameMap]:关卡" + lockIndex + "已被解锁..");
    }

    public string CanLockMap()
    {
        return ep >= 3000 ? "+PayMenu" : "+PayFailed";
    }

    public bool CanLock(int index, out string menuName)
    {
        // Only the offered level answers, and the menu depends on whether 500 can be paid.
        if (lockIndex == index)
        {
            menuName = ep >= 500 ? "+PayMenu" : "+ErrorMenu";
            Command.UpdateMenusByXml(payLevelObj, "map-wenzi-" + index);
            return true;
        }
        menuName = string.Empty;
        return false;
    }

    private void UnLockLevel(int levelIndex, bool isUnLock)
    {
        levelsMM[levelIndex - 1].UpdateUV(0);
        if (isUnLock)
        {
            levelsMM[levelIndex - 1].tag = "MainMenu";
            levelsLock[levelIndex - 1].Visible = false;
            ChangeLevel(levelIndex, levelsMM[levelIndex - 1].obj.Location);
        }
    }

    private void UnLockLevel(int levelIndex)
    {
        levelsLock[levelIndex - 1].Visible = false;
    }

    public void UpdateGameMoney()
    {
        DestroyParent(0);
        // Negative saved balances read as 0.
        ep = PlayerPrefs.HasKey(DataDictionary.gameKey + "_EP") ? 
            Mathf.Max(0, PlayerPrefs.GetInt(DataDictionary.gameKey + "_EP")) : 0;
        parentObjs[0] = Command.InitMultiObj(moneyMgr, moneyMM, ep, 30);
    }

    private void DestroyParent(int index)
    {
        if (parentObjs[index] != null)
        {
            Component[] objs = parentObjs[index].GetComponentsInChildren(typeof(GUIQuadObj));
            foreach (Component obj in objs)
            {
                (obj as GUIQuadObj).Visible = false;
            }

            Destroy(parentObjs[index]);
            parentObjs[index] = null;
        }
    }

    private void LoadLevelTH()
    {
        DestroyParent(1);
        parentObjs[1] = Command.InitMultiObj(moneyMgr, thMM, levelTH[GameControl.mapIndex], 40);
    }

    public void ChangeLevel(int levelIndex, Vector2 location)
    {
        selecetObj.Location = location;
        GameControl.mapIndex = levelIndex;
        // change TH level
        LoadMipMap();
        LoadLevelTH();
    }

    private void LoadMipMap()
    {
        // The old map texture is no longer referenced, so the unload that follows frees it.
        mapMaterial.mainTexture = (Resources.Load(levelMapPath + GameControl.mapIndex.ToString(), typeof(Texture2D)) as Texture2D);
        Resources.UnloadUnusedAssets();
    }
}
