/*
 * Runs the pre-battle screen: it shows the player's EP as digit sprites, the three prop counts,
 * the owned heroes as wait buttons and the map's monsters, then restores any previously chosen
 * heroes. Picking a wait button moves that hero into the first free of five ready slots and
 * disables the button, and removing a ready slot reverses this. menuHeros tracks the hero in each
 * slot with -1 for empty, readyHeros keeps the selection order, and SendGameParams hands that list
 * to GameInit. Hero numbers are carried by the length of each wait menu's animNames array.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIReady : MonoBehaviour
{
    public GUIQuadMgr guiMgr;
    public UILoading uiLoading;

    public GUIQuadObj arowLight;
    public MainMenu moneyText;

    public GUIQuadObj startButton;
    public GUIQuadObj[] waitButtons;
    public MainMenu[] waitMenus;
    public MainMenu[] readyMenus;
    public MainMenu[] monsters;

    public MainMenu[] prop1Objs;
    public MainMenu[] prop2Objs;
    public MainMenu[] prop3Objs;

    [HideInInspector]
    public List<int> readyHeros = new List<int>();
    /// <summary>
    /// Maps each of the five ready slots to a hero number, with -1 meaning empty; it must stay in
    /// step with readyHeros.
    /// </summary>
    [HideInInspector]
    public int[] menuHeros = new int[] { -1, -1, -1, -1, -1 };

    private int maxCount = 5;
    private string defaultHeros = "1|2";
    private string[] levelMonsters = new string[] { "5|2|3|4|12|12", "1|2|3|4|5", "3|4|5|6", "4|5|6|7", "5|2|3|4", "1|2|3|4|5", "3|4|5|6", "4|5|6|7" };
    private GameObject moneyParentObj;
    // Use this for initialization
    void Start()
    {
        InitMoney();
        InitHeros();
        InitMonsters();
        LoadReadyHeros();

        InitProp();
    }

    void InitProp()
    {
        for (int i = 1; i <= 3; i++)
        {
            int propNum = PlayerPrefs.GetInt(DataDictionary.gameKey + "_Prop" + i);
            // Counts above 99 are capped so that they fit in two digit sprites.
            if (propNum > 99)
            {
                propNum = 99;
            }
            MainMenu[] propObjs;
            if (i == 1)
            {
                propObjs = prop1Objs;
            }
            else if (i == 2)
            {
                propObjs = prop2Objs;
            }
            else
            {
                propObjs = prop3Objs;
            }

            // A single digit is drawn only by the first sprite, moved to the midpoint of the two
            // slots with the second hidden; otherwise shi is the tens digit and bai the units, so
            // 47 gives 4 and 7.
            if (propNum < 10)
            {
                Vector2 loc = (propObjs[0].obj.Location + propObjs[1].obj.Location) / 2;
                propObjs[1].obj.Visible = false;
                propObjs[0].obj.Location = loc;
                propObjs[0].obj.Width = (int)propObjs[0].menu_wds[propNum].x;
                propObjs[0].obj.Height = (int)propObjs[0].menu_wds[propNum].y;
                propObjs[0].obj.UV = propObjs[0].menu_uvs[propNum];
            }
            else
            {
                int shi = propNum / 10;
                int bai = propNum - shi * 10;
                propObjs[0].obj.Width = (int)propObjs[0].menu_wds[shi].x;
                propObjs[0].obj.Height = (int)propObjs[0].menu_wds[shi].y;
                propObjs[0].obj.UV = propObjs[0].menu_uvs[shi];

                propObjs[1].obj.Width = (int)propObjs[1].menu_wds[bai].x;
                propObjs[1].obj.Height = (int)propObjs[1].menu_wds[bai].y;
                propObjs[1].obj.UV = propObjs[1].menu_uvs[bai];
            }
        }
    }
    //加载之前数据
    void LoadReadyHeros()
    {
        if (PlayerPrefs.HasKey(DataDictionary.gameKey + "_UIReadyHeros"))
        {
            string heroList = PlayerPrefs.GetString(DataDictionary.gameKey + "_UIReadyHeros");
            PlayerPrefs.DeleteKey(DataDictionary.gameKey + "_UIReadyHeros");
            string[] list = heroList.Split(',');
            // The last split piece is not parsed, so "1,2," loads heroes 1 and 2; the key is
            // deleted before loading, so the restore happens only once.
            for (int i = 0; i < list.Length - 1; i++)
            {
                LoadReayHero(int.Parse(list[i]));
            }
        }
    }
    public void SendGameParams()
    {
        GameInit.heros = this.readyHeros;
    }

    //确定怪物类型
    public void InitMonsters()
    {
        MonsterControl.GeneralLevel gl = new MonsterControl.GeneralLevel();
        // monsters needs at least as many entries as indexes are returned for the map.
        int[] monsterIndexs = gl.GetMonsterByMapIndex(GameControl.mapIndex);
        for (int i = 0; i < monsterIndexs.Length; i++)
        {
            this.monsters[i].UpdateMenusByXml("ren-guai-" + monsterIndexs[i]);
        }
    }

    //初始化英雄
    public void InitHeros()
    {
        // New saves start with heroes 1 and 2.
        if (!PlayerPrefs.HasKey(DataDictionary.gameKey + "_Heros"))
        {
            PlayerPrefs.SetString(DataDictionary.gameKey + "_Heros", this.defaultHeros);
        }
        string[] heros = PlayerPrefs.GetString(DataDictionary.gameKey + "_Heros").Split('|');
        for (int i = 0; i < heros.Length; i++)
        {
            this.waitButtons[i].tag = "MainMenu";
            this.waitButtons[i].Visible = true;
            this.waitMenus[i].obj.Visible = true;
            this.waitMenus[i].obj.xmlName = "ren-wo-" + heros[i];
            this.waitMenus[i].ChangeMenusByXml(0, "ren-wo-" + heros[i]);
            this.waitMenus[i].UpdateUV(0);
            // The array length stores the hero number (hero 2 gives length 2); ReadyHero,
            // LoadReayHero and UpdateHeroButtons read it back to identify the hero.
            this.waitMenus[i].obj.animNames = new string[int.Parse(heros[i])];
            this.waitMenus[i].ChangeMenusByXml(1, "ren-wo-" + heros[i] + "a");
        }
    }

    public void ReadyHero(int menuIndex)
    {       
        // With five slots and a cap of five heroes, a free slot exists while menuHeros and
        // readyHeros agree; if none were found, posIndex would stay 0.
        if (readyHeros.Count < 5)
        {
            LoadStartButton();
            StartCoroutine(LightArowMenu());

            // menuIndex is 1-based here, while UnReadyHero takes a 0-based slot.
            int heroIndex = waitMenus[menuIndex - 1].obj.animNames.Length;
            waitMenus[menuIndex - 1].UpdateUV(1);
            waitButtons[menuIndex - 1].tag = "Untagged";

            int posIndex = 0;
            for (int i = 0; i < menuHeros.Length; i++)
            {
                if (menuHeros[i] == -1)
                {
                    posIndex = i;
                    break;
                }
            }
            readyMenus[posIndex].obj.Visible = true;
            // Slot frames are 0-based, so hero 3 shows frame 2.
            readyMenus[posIndex].UpdateUV(heroIndex - 1);
            menuHeros[posIndex] = heroIndex;
            readyHeros.Add(heroIndex);
            Sounds.GameSound[9].Play();
            print("当前出战的英雄编号：" + heroIndex + " , 出战的位置：" + posIndex);
        }
    }

    public void LoadReayHero(int heroIndex)
    {
        // Mirrors ReadyHero without the sound or flash, finding the wait menu by hero number
        // instead of by button index.
        if (readyHeros.Count < 5)
        {
            LoadStartButton();

            int openIndex = -1;
            for (int i = 0; i < waitMenus.Length; i++)
            {
                if (waitMenus[i].obj.animNames.Length == heroIndex)
                {
                    openIndex = i;
                    break;
                }
            }
            waitMenus[openIndex].UpdateUV(1);
            waitButtons[openIndex].tag = "Untagged";

            int posIndex = 0;
            for (int i = 0; i < menuHeros.Length; i++)
            {
                if (menuHeros[i] == -1)
                {
                    posIndex = i;
                    break;
                }
            }
            readyMenus[posIndex].obj.Visible = true;
            readyMenus[posIndex].UpdateUV(heroIndex - 1);
            menuHeros[posIndex] = heroIndex;
            readyHeros.Add(heroIndex);
        }
    }
    //发起出战的招标选中特效
    IEnumerator LightArowMenu()
    {
        arowLight.Visible = true;
        yield return new WaitForSeconds(0.1f);
        arowLight.Visible = false;
    }
    //加载开始游戏按钮
    private void LoadStartButton()
    {
        if (!startButton.Visible)
        {
            startButton.Visible = true;
        }
    }
    //卸载开始游戏按钮
    private void UnLoadStartButton()
    {
        if (startButton.Visible)
        {
            startButton.Visible = false;
        }
    }


    //取消英雄
    public void UnReadyHero(int menuIndex)
    {
        if (menuHeros[menuIndex] != -1)
        {
            readyMenus[menuIndex].obj.Visible = false;

            // List.Remove drops the first matching entry; a hero can occupy only one slot because
            // its wait button stays untagged while it is ready.
            this.readyHeros.Remove(menuHeros[menuIndex]);
            this.UpdateHeroButtons(menuHeros[menuIndex]);
            print("移除英雄" + menuHeros[menuIndex] + " , 当前剩余英雄" + readyHeros.Count);
            menuHeros[menuIndex] = -1;
            // The start button hides once no hero remains.
            if (this.readyHeros.Count == 0)
            {
                this.UnLoadStartButton();
            }
            Sounds.GameSound[6].Play();
        }
    }
    private void UpdateHeroButtons(int heroIndex)
    {
        int openIndex = -1;
        for (int i = 0; i < waitMenus.Length; i++)
        {
            if (waitMenus[i].obj.animNames.Length == heroIndex)
            {
                openIndex = i;
                break;
            }
        }
        this.waitMenus[openIndex].UpdateUV(0);
        this.waitButtons[openIndex].tag = "MainMenu";
    }

    //初始化点数
    public void InitMoney()
    {
        // Old digit objects are destroyed first so that repeated calls do not stack them; a
        // missing EP key shows 0.
        DestroyMoney();
        if (PlayerPrefs.HasKey(DataDictionary.gameKey + "_EP"))
        {
            print("玩家总EP：(UI)" + PlayerPrefs.GetInt(DataDictionary.gameKey + "_EP"));
        }
        int money = PlayerPrefs.HasKey(DataDictionary.gameKey + "_EP") ? PlayerPrefs.GetInt(DataDictionary.gameKey + "_EP") : 0;
        moneyParentObj = Command.InitMultiObj(guiMgr, moneyText, money, 30);
    }

    public void DestroyMoney()
    {
        if (moneyParentObj != null)
        {
            // Child quads are hidden before the parent object is destroyed.
            Component[] objs = moneyParentObj.GetComponentsInChildren(typeof(GUIQuadObj));
            foreach (Component temp in objs)
            {
                GUIQuadObj tempObj = temp as GUIQuadObj;
                tempObj.Visible = false;
            }
            Destroy(moneyParentObj);
            moneyParentObj = null;
        }
    }
    public GameObject InitMultiObj(MainMenu mm, int number)
    {
        string numStr = number.ToString();
        GameObject firstEnergy = new GameObject();
        firstEnergy.name = "PriceObjs";
        firstEnergy.transform.parent = mm.transform.parent;
        // Centres the group by digit count: 3 digits give -(3/2)*20 = -20, and 4 digits give
        // -(2-1)*20-10 = -30.
        float startX = numStr.Length % 2 == 0 ? -(numStr.Length / 2 - 1) * 20 - 10 : -(numStr.Length / 2) * 20;
        firstEnergy.transform.localPosition = new Vector3(startX, 0, 0);
        GUIQuadObj qq = (mm.GetComponent(typeof(GUIQuadObj)) as GUIQuadObj);
        for (int i = 0; i < numStr.Length; i++)
        {
            // Each digit is a copy of the template, framed by its digit value and placed 30 units
            // apart from the template's location; the template's own sprite is then removed from
            // the active list.
            GameObject obj = Instantiate(mm.gameObject) as GameObject;
            obj.transform.parent = firstEnergy.transform;
            MainMenu mi = (obj.GetComponent(typeof(MainMenu)) as MainMenu);
            mi.defaultUv = int.Parse(numStr[i].ToString());
            GUIQuadObj quad = (obj.GetComponent(typeof(GUIQuadObj)) as GUIQuadObj);
            quad.InitQuad(guiMgr);
            quad.Location = new Vector2(qq.Location.x + 30 * i, qq.Location.y);
        }
        guiMgr.RemoveFromActiveList((mm.GetComponent(typeof(GUIQuadObj)) as GUIQuadObj).mpGUISprite);
        return firstEnergy;
    }
}
