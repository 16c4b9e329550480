/*
 * Drives the in-game HUD and the end-of-round screens. Init draws money, life, hero buttons and
 * item counts; each number is built by Command.InitMultiObj under a parent object kept in
 * moneyParentObj, and DestroyParentObj tears that parent down before each redraw. GameResult,
 * reached directly or through ShowGameOverMenu, shows the win or loss panel, and on a win
 * LoadGameResult stores the map rank and checks achievements. A win on map 10 takes the GameOver
 * coroutine instead, which waits for a touch or three seconds before ToOverScene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;


public class UIGame : MonoBehaviour
{
    public GameRef gr;
    public UILoading uiLoading;

    public int maxLifeCount;
    public UIList[] overLists;
    public GUIQuadMgr[] overMgrs;
    public GUIQuadObj[] overMenus;
    public GUIQuadObj[] overButtons;
    public GUIQuadObj starObj;
    public GUIQuadObj[] rewardObjs;

    public GUIQuadObj lifeObj;
    public GUIQuadObj progressObj;

    public GameObject newArmsObj;
    public GUIQuadMgr[] newArmsMgrs;

    public float[] progressLocations;

    public GUIQuadObj[] heroMenus;
    public GUIQuadObj RunObj;

    public MainMenu gameMoney;
    public MainMenu gameLife;
    public MainMenu[] propCount;
    public GUIQuadMgr moneyMgr;

    public Material[] otherMenus;

    public GameObject[] inactiveWhenGameover;

    /// <summary>
    /// Slots for the number displays: 0 is money, 1 is life, and propIndex + 2 holds the 1-based
    /// item counts, so item 1 lands in slot 3.
    /// </summary>
    private GameObject[] moneyParentObj = new GameObject[6];

    /// <summary>
    /// True only while the final screen waits for input; Update and GameOver both read it, and
    /// ToOverScene clears it so only one scene change starts.
    /// </summary>
    private bool isOver;


    public void Init()
    {
        UpdateMoney();
        UpdateLife();
        UpdateHeroUI();
        UpdatePropCount();
    }

    private void UpdateHeroUI()
    {
        // Heroes without a matching menu entry are skipped. With cost 100 and money 80 the graphic
        // gets the "a" suffix and the button is disabled; with money 120 the plain graphic is used
        // and the button is enabled.
        for (int i = 0; i < GameInit.heros.Count; i++)
        {
            if (i < heroMenus.Length && heroMenus[i])
            {
                heroMenus[i].Visible = true;
                string str = (gr.gameCtr.totalMoney >= HeroProperty.costList[GameInit.heros[i]]) ? "" : "a";
                Command.UpdateMenusByXml(heroMenus[i], "game-bing-" + GameInit.heros[i] + str);
                heroMenus[i].Enabled = (str == "") ? true : false;
            }
        }
    }

    private void InitOverUI()
    {
        foreach (GUIQuadMgr mgr in overMgrs)
            mgr.ReInitMgr();
    }

    public void UpdateMoney()
    {
        DestroyParentObj(0);
        moneyParentObj[0] = Command.InitMultiObj(moneyMgr, gameMoney, gr.gameCtr.totalMoney, 20);
        UpdateHeroUI();
    }

    public void UpdateLife()
    {
        DestroyParentObj(1);
        moneyParentObj[1] = Command.InitMultiObj(moneyMgr, gameLife, gr.gameCtr.nowLife, 20);

        // Scales the bar to the life fraction and slides it left by half the width it lost. With
        // maxLifeCount 10, nowLife 5 and InitWidth 200, offset is 0.5 and the bar moves 50 left of
        // its start; maxLifeCount must be nonzero for a finite scale.
        float offset = (float)gr.gameCtr.nowLife / (float)maxLifeCount;
        lifeObj.Scale = new Vector2(offset, 1.0f);
        float changeDistance = lifeObj.InitWidth * (1 - offset) / 2;
        lifeObj.Location = new Vector2(lifeObj.InitLocation.x - changeDistance, lifeObj.InitLocation.y);
    }

    public int GetPropCount(int propIndex)
    {
        return (PlayerPrefs.HasKey(DataDictionary.gameKey + "_Prop" + propIndex)) ? 
            PlayerPrefs.GetInt(DataDictionary.gameKey + "_Prop" + propIndex) : 0;
    }

    public void UpdatePropCount(int propIndex)
    {
        DestroyParentObj(propIndex + 2);
        int target = PlayerPrefs.HasKey(DataDictionary.gameKey + "_Prop" + propIndex) ?
            PlayerPrefs.GetInt(DataDictionary.gameKey + "_Prop" + propIndex) : 0;
        moneyParentObj[propIndex + 2] = Command.InitMultiObj(moneyMgr, propCount[propIndex - 1], target, 20);
    }

    public void UpdatePropCount()
    {
        for (int i = 0; i < propCount.Length; i++)
        {
            DestroyParentObj(i + 3);
            int target = PlayerPrefs.HasKey(DataDictionary.gameKey + "_Prop" + (i + 1)) ?
             PlayerPrefs.GetInt(DataDictionary.gameKey + "_Prop" + (i + 1)) : 0;
            moneyParentObj[i + 3] = Command.InitMultiObj(moneyMgr, propCount[i], target, 20);
        }
    }

    public void UpdateGameProgress(int index, int maxCount)
    {
        // Runs from progressLocations[1] at index 0 to progressLocations[0] at index maxCount.
        // With locations 100 and 500, index 1 of 4 gives 500 - 0.25 * 400 = 400.
        float dis = progressLocations[1] - (float)index / (float)maxCount * (progressLocations[1] - progressLocations[0]);
        progressObj.Location = new Vector2(dis, progressObj.Location.y);
    }

    public void GameResult()
    {
        UnLoadOtherMenu();

        overLists[1].fileName = GameControl.isWin ? "over-shengli-BG" : "over-shibai-BG";

        if (GameControl.isWin && GameControl.mapIndex == 10)
        {
            StartCoroutine(GameOver());
            return;
        }
        foreach (GUIQuadObj obj in overMenus)
            obj.active = GameControl.isWin;

        InitOverUI();

        // On a loss the two buttons sit 40 and 80 units right of their starting spots; a win puts
        // them back.
        overButtons[0].Location = GameControl.isWin ? overButtons[0].InitLocation : new Vector2(overButtons[0].InitLocation.x+40, overButtons[0].InitLocation.y);
        overButtons[1].Location = GameControl.isWin ? overButtons[1].InitLocation : new Vector2(overButtons[1].InitLocation.x+80, overButtons[1].InitLocation.y);

        ScenesInit.menu_Effects.InitMenus(1);
        StartCoroutine(ScenesInit.menu_Effects.StartMenuEffects(true));
        if (GameControl.isWin)
            StartCoroutine(LoadGameResult());
    }

    IEnumerator GameOver()
    {
        isOver = false;
        foreach (GUIQuadObj button in overButtons)
            button.active = false;
        InitOverUI();

        ScenesInit.menu_Effects.InitMenus(1);

        StartCoroutine(ScenesInit.menu_Effects.StartMenuEffects(true));
        if (GameControl.isWin)
            StartCoroutine(LoadGameResult());

        // From here Update turns any touch into ToOverScene; if that already ran, isOver is false
        // after the wait and the timeout does nothing. WaitForSeconds counts scaled time.
        isOver = true;
        yield return new WaitForSeconds(3);
        if( isOver )
            StartCoroutine(ToOverScene());
    }

    private void InitNewArms(int unlockIndex)
    {
        newArmsObj.SetActiveRecursively(true);
        foreach (GUIQuadMgr mgr in newArmsMgrs)
            mgr.InitQuadMgr();

        // Both textures go into shared materials, so every renderer using them changes; the first
        // is looked up by unlockIndex - 1 and the second by unlockIndex in the current language
        // folder.
        newArmsMgrs[1].gameObject.renderer.sharedMaterial.mainTexture = Resources.Load("Others/GuardIMG/" + (unlockIndex - 1)) as Texture;

        print("Others/Guard-"+Multilingual.Language+"/faleld-guard-"+unlockIndex);
        newArmsMgrs[2].gameObject.renderer.sharedMaterial.mainTexture = Resources.Load("Others/Guard-"+Multilingual.Language+"/faleld-guard-"+unlockIndex) as Texture;
    }

    public void ShowNewArms(int unlockIndex)
    {
        InitNewArms(unlockIndex);
    }

    public void ShowGameOverMenu()
    {
        Destroy(newArmsObj);
        GameResult();
    }

    void Update()
    {
        if (isOver && Input.touchCount > 0)
            StartCoroutine(ToOverScene());
    }

    IEnumerator ToOverScene()
    {
        // Clearing the flag first stops a second transition from Update or the timeout, and
        // restoring time scale lets the exit effects play before the GameOver scene loads.
        isOver = false;
        SceneEffects.hide = false;
        Time.timeScale = 1;
        yield return StartCoroutine(ScenesInit.scene_Effects.EndScenesEffects());
        Application.LoadLevelAsync("GameOver");
    }

    public void DisableWhenGameOver()
    {
        foreach (GameObject obj in inactiveWhenGameover)
            obj.SetActiveRecursively(false);
    }

    private IEnumerator LoadGameResult()
    {
        // Saved map ranks are better when lower, and a missing key reads as 5. Easy mode caps the
        // rank at 3; hard mode wants 1 at full life and 2 otherwise, writing only when that beats
        // the stored value. Example: hard mode, stored 3, full life saves 1; stored 1 with a lost
        // life wants 2 and keeps 1. Any other mode leaves index empty.
        string index = string.Empty;
        int amtIndex = 4;
        switch (GameControl.gameMode)
        {
            case GameControl.GameMode.easy:
                {
                    index = "over-ton";
                    amtIndex = (PlayerPrefs.HasKey(DataDictionary.gameKey + "_Map" + GameControl.mapIndex + "Score")) ?
                        PlayerPrefs.GetInt(DataDictionary.gameKey + "_Map" + GameControl.mapIndex + "Score") : 5;
                    if (3 < amtIndex)
                        PlayerPrefs.SetInt(DataDictionary.gameKey + "_Map" + GameControl.mapIndex + "Score", 3);
                } break;
            case GameControl.GameMode.hard:
                {
                    index = gr.gameCtr.nowLife < maxLifeCount ? "over-yin" : "over-jin";
                    amtIndex = (PlayerPrefs.HasKey(DataDictionary.gameKey + "_Map" + GameControl.mapIndex + "Score")) ?
                        PlayerPrefs.GetInt(DataDictionary.gameKey + "_Map" + GameControl.mapIndex + "Score") : 5;
                    int wantIndex = gr.gameCtr.nowLife < maxLifeCount ? 2 : 1;
                    if (wantIndex < amtIndex)
                        PlayerPrefs.SetInt(DataDictionary.gameKey + "_Map" + GameControl.mapIndex + "Score", wantIndex);
                } break;
        }

        // Achievements 1 and 2 are checked on every win that reaches here; the others depend on
        // the graphic chosen above.
        UIAchievement.CheckedAndUnlockAchievement(1);
        UIAchievement.CheckedAndUnlockAchievement(2);

        if (index == "over-yin")
        {
            UIAchievement.CheckedAndUnlockAchievement(4);
        }
        else if (index == "over-jin")
        {
            UIAchievement.CheckedAndUnlockAchievement(3);
            UIAchievement.CheckedAndUnlockAchievement(4);
            UIAchievement.CheckedAndUnlockAchievement(5);
        }

        Command.UpdateMenusByXml(starObj, index);

        yield return null;
    }

    public void UnLoadOtherMenu()
    {
        foreach (Material mat in otherMenus)
            mat.mainTexture = null;

        Resources.UnloadUnusedAssets();
    }

    private void DestroyParentObj(int index)
    {
        // Every digit quad is hidden first because Destroy takes effect later in the frame;
        // nulling the slot makes a repeat call do nothing.
        if (moneyParentObj[index] != null)
        {
            Component[] objs = moneyParentObj[index].GetComponentsInChildren(typeof(GUIQuadObj));
            foreach (Component obj in objs)
            {
                (obj as GUIQuadObj).Visible = false;
            }

            Destroy(moneyParentObj[index]);
            moneyParentObj[index] = null;
        }
    }
}
