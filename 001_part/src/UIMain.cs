/*
 * Drives the main menu screen: on load it seeds default prefs for the "Player1" key, resolves the
 * active game key and its save slot, and greys out the continue entry when no save flag is stored.
 * It then either plays the opening frame animations of the click menus or, when returning to the
 * menu, runs the bounce animation that slides every entry of boundObjs. Select and click buttons
 * are switched on or off by pairing a tint with the "MainMenu" or "Untagged" tag. Much of the
 * state is static, so the selection index, user count and new-game flag persist across scene loads
 * within one run.
 */
using UnityEngine;
using System.Collections;
using System.Xml.XPath;

public class UIMain : MonoBehaviour
{
    public GUIManager gui;
    public ScenesInit scenesInit;
    public MenuControl menuCtr;
    public GUIQuadObj[] languageObjs;

    /// <summary>
    /// Set in the inspector; when true, Awake skips InitMenus and Start plays the bounce-back
    /// animation instead of the opening one.
    /// </summary>
    public bool isBack;
    public static int gameIndex = 1;

    public GUIQuadObj[] boundObjs;
    public MainMenu[] clickMenus;
    /// <summary>
    /// movePramas[0] is the slide duration and movePramas[1] the vertical slide distance;
    /// boundPramas holds the two bounce phase durations; clickPramas is the frame delay used by
    /// ClickMenu and ClickMenuBack.
    /// </summary>
    public float[] movePramas;
    public float[] boundPramas;
    public float clickPramas;

    public static string[] userNames = new string[2];
    public static GUITextObj nameObj;
    public UnityEngine.Font nameFont;
    public Color nameColor = new Color(245f / 255, 180f / 255, 25f / 255);
    public static GUITextObj[] textObjs = new GUITextObj[2];
    public MainMenu[] selectButtons;
    public MainMenu[] clickButtons;

    public static bool isLoad;
    public static bool isEditorName;
    public static int userCount;

    public static string newUserName = string.Empty;
    /// <summary>
    /// 1-based index of the chosen select button; InitMenus maps values 1 to 3 onto
    /// selectButtons[selectIndex - 1].
    /// </summary>
    public static int selectIndex = 1;
    /// <summary>
    /// Save slot (1 or 2) whose stored Game&lt;i&gt;_Key equals the current game key; it keeps its
    /// previous value when no slot matches.
    /// </summary>
    public static int usedIndex = 1;
    public static GUITextObj selectTextObj;
    /// <summary>
    /// Appended to the game key to form the saved-game flag key; a stored value of 1 means a save
    /// exists.
    /// </summary>
    public static string saveStr = "_Normal_HasSave";

    /// <summary>
    /// Static, so the English-language mute and options popup in LoadMenus happen only once per
    /// application run.
    /// </summary>
    public static bool isNewGame;

    public MainMenu userNameMM;
    public MainMenu optionbutton;

    void Awake()
    {
        Screen.sleepTimeout = 0;
        if (!isBack)
        {
            InitMenus();
        }
    }

    // Use this for initialization
    void Start()
    {
        //查看是否需要加载默认英雄数据
        if (!PlayerPrefs.GetString("Game_Key").Equals("Player1"))
        {
            // Runs whenever the stored Game_Key is anything other than "Player1", including when
            // no Game_Key is stored.
            LoadDefaultSettings("Player1");
        }
        //加载玩家Key
        LoadGameKey();
        //设置是否继续游戏
        bool isSaveGame = PlayerPrefs.HasKey(DataDictionary.gameKey + UIMain.saveStr) && PlayerPrefs.GetInt(DataDictionary.gameKey + UIMain.saveStr) == 1;
        // The continue entry is enabled only when the save flag exists and equals 1; otherwise it
        // gets the grey-blue tint and is disabled.
        boundObjs[6].Tint = isSaveGame ? new Color(1, 1, 1, 1) : new Color(112f / 255, 122f / 255, 128f / 255, 1);
        boundObjs[6].Enabled = isSaveGame;

        //返回菜单加载
        if (isBack)
        {
            // On return to the menu, entry 8 copies the same enabled or greyed tint as entry 6.
            boundObjs[8].Tint = boundObjs[6].Tint;
            LoadBackMenus();
        }
        else
        {
            StartCoroutine(LoadMenus());
        }
    }

    public void LoadDefaultSettings(string key)
    {
        if (!PlayerPrefs.HasKey(key + "_Prop1"))
        {
            PlayerPrefs.SetInt(key + "_Prop1", 1);
        }
        if (!PlayerPrefs.HasKey(key + "_Prop2"))
        {
            PlayerPrefs.SetInt(key + "_Prop2", 1);
        }
        if (!PlayerPrefs.HasKey(key + "_Prop3"))
        {
            PlayerPrefs.SetInt(key + "_Prop3", 1);
        }
        // Unlike the three prop counts, EP is written unconditionally, so it is reset to 2000 each
        // time this runs.
        PlayerPrefs.SetInt(key + "_EP", 2000);
    }

    private void LoadGameKey()
    {
        // Falls back to a newly generated key when none is stored; the key is not written back to
        // PlayerPrefs here.
        string currentKey = PlayerPrefs.HasKey("Game_Key") ? PlayerPrefs.GetString("Game_Key") : DataDictionary.NewKey();
        DataDictionary.gameKey = currentKey;
        GetUsedIndex();
    }

    private void GetUsedIndex()
    {
        // Checks slots 1 and 2 in order; if both match, slot 2 wins.
        for (int i = 1; i < 3; i++)
        {
            string key = PlayerPrefs.HasKey("Game" + i + "_Key") ? PlayerPrefs.GetString("Game" + i + "_Key") : string.Empty;
            if (key.Equals(DataDictionary.gameKey))
            {
                usedIndex = i;
            }
        }
    }

    public void CloseAllSelect()
    {
        foreach (MainMenu mm in selectButtons)
        {
            // Hidden buttons are shown just long enough to reset their UV to frame 0 and then
            // hidden again, so every select button ends on frame 0 with its visibility unchanged.
            if (mm.obj.Visible)
            {
                mm.UpdateUV(0);
            }
            else
            {
                mm.obj.Visible = true;
                mm.UpdateUV(0);
                mm.obj.Visible = false;
            }
        }
    }

    public void CheckSelect(int selectIndex)
    {
        // The parameter shadows the static selectIndex; values above 0 are 1-based button numbers,
        // while 0 or below refreshes all select buttons instead.
        print("按钮" + selectIndex + " 被唤醒。。。");
        if (selectIndex > 0)
        {
            // With more than one user the normal choose command runs; with one or none the initial
            // choose command runs.
            if (userCount > 1)
            {
                this.selectButtons[selectIndex - 1].Cmd_ChooseControl();
            }
            else
            {
                this.selectButtons[selectIndex - 1].Cmd_InitChooseControl();
            }            
        }
        else
        {
            UpdateSelectButtons();
        }
    }

    public void UnLoadSelect()
    {
        for (int i = 0; i < 2; i++)
        {
            selectButtons[i].UpdateUV(0);
        }
        // Clears team slot 0 on the static ScenesInit.menu_Control, whereas InitMenus fills it
        // through the menuCtr field.
        ScenesInit.menu_Control.teams[0] = null;
    }

    public void UpateClickButtons(int index, bool isOpen)
    {
        // Closed buttons get a grey tint and the Untagged tag; open ones get white and the
        // MainMenu tag.
        if (!isOpen)
        {
            this.clickButtons[index].obj.Tint = new Color(0.5f, 0.5f, 0.5f);
            this.clickButtons[index].obj.tag = "Untagged";

        }
        else
        {
            this.clickButtons[index].obj.Tint = new Color(1, 1, 1);
            this.clickButtons[index].obj.tag = "MainMenu";
        }
    }

    public void UpdateSelectButtons()
    {
        print("当前用户数量" + UIMain.userCount);
        for (int i = 0; i < 2; i++)
        {
            // Buttons below userCount become white and tagged MainMenu; the rest become fully
            // transparent and Untagged. Example: userCount 1 enables button 0 and blanks button 1.
            if (i < UIMain.userCount)
            {

                bool isClose = false;
                // A hidden button is made visible for the change and hidden again afterwards,
                // preserving its visibility.
                if (!selectButtons[i].obj.Visible)
                {
                    selectButtons[i].obj.Visible = true;
                    isClose = true;
                }
                print("按钮" + i + " 可以使用..");
                selectButtons[i].tag = "MainMenu";
                selectButtons[i].obj.Tint = new Color(1, 1, 1);
                if (isClose) selectButtons[i].obj.Visible = false;

            }
            else
            {
                bool isClose = false;
                if (!selectButtons[i].obj.Visible)
                {
                    selectButtons[i].obj.Visible = true;
                    isClose = true;
                }
                print("按钮" + i + " 不可以使用..");
                selectButtons[i].tag = "Untagged";
                selectButtons[i].obj.Tint = new Color(1, 1, 1, 0);
                if (isClose) selectButtons[i].obj.Visible = false;
            }
        }
    }

    public void UnLoadUserName()
    {
    }

    public void LoadBackMenus()
    {
        StartCoroutine(BoundMenu(false));
    }
    //界面加载的特效
    public IEnumerator LoadMenus()
    {
        // For English, on the first menu load of a run, music and sound volumes are set to 0 both
        // in GameControl and in PlayerPrefs.
        if (!isNewGame && Multilingual.Language == "en")
        {
            float newVolume = 0;
            GameControl.music_Volume = newVolume;
            PlayerPrefs.SetFloat("Music_Volume", newVolume);
            GameControl.audio_Volume = newVolume;
            PlayerPrefs.SetFloat("Sound_Volume", newVolume);
            Sounds.UpdateVolume();
        }
        yield return new WaitForSeconds(0.1f);
        foreach (MainMenu mm in clickMenus)
        {
            // Each click menu starts its own frame animation at 0.05 s per frame, and all of them
            // run in parallel.
            StartCoroutine(mm.FPSAni(0.05f, 3, -1, -1));
        }

        if (!isNewGame && Multilingual.Language == "en")
        {
            // Setting isNewGame makes both English blocks one-shot; the options menu is then
            // opened directly.
            isNewGame = true;
            optionbutton.AnalysisMenu(optionbutton.name);
            MainMenu.isNewMenus = false;
        }
    }

    //按钮初始化
    public void InitMenus()
    {
        foreach (MainMenu mm in clickMenus)
        {
            // Frame 3 becomes the default frame of every click menu.
            mm.defaultUv = 3;
        }
        if (selectIndex > 0 && selectIndex < 4)
        {
            this.menuCtr.teams[0] = this.selectButtons[selectIndex - 1];
        }
    }
    public IEnumerator ClickMenu(int index)
    {
        // Animates entries index and index + 1 together and completes when the second one
        // finishes, so index + 1 must be within clickMenus.
        StartCoroutine(clickMenus[index].FPSAni(clickPramas, 6, 1));
        yield return StartCoroutine(clickMenus[index + 1].FPSAni(clickPramas, 6, 1));
    }
    public IEnumerator ClickMenuBack(int index)
    {
        StartCoroutine(clickMenus[index].FPSAni(clickPramas, 5, -1, -1));
        yield return StartCoroutine(clickMenus[index + 1].FPSAni(clickPramas, 5, -1, -1));
    }
    public IEnumerator BoundMenu(bool isOpen)
    {
        Sounds.GameSound[2].Play();

        // num is the direction: +1 adds to the y location when opening, and -1 subtracts from it
        // when returning.
        int num = isOpen ? 1 : -1;
        foreach (GUIQuadObj obj in boundObjs)
        {
            StartCoroutine(MoveObj(obj, num));
        }
        // The bounce starts only after the slide duration, so each object bounces from its slid
        // position; the coroutine ends once both bounce phases have elapsed.
        yield return new WaitForSeconds(movePramas[0]);
        foreach (GUIQuadObj obj in boundObjs)
        {
            StartCoroutine(BoundObj(obj, num));
        }
        yield return new WaitForSeconds(boundPramas[0] + boundPramas[1]);
    }

    public IEnumerator MoveObj(GUIQuadObj obj, int num)
    {
        // Shifts y by num * movePramas[1] over movePramas[0] seconds; for example, num -1, a
        // distance of 50 and y 300 give a target of 250.
        obj.AnimateTo(movePramas[0], null, string.Empty, null, "Location", new Vector2(obj.Location.x, obj.Location.y + num * movePramas[1]),
                "easing", Ani.AnimationEasingType.SinusoidalEasing);
            obj.StartAnimation(Ani.Animate.OneShot, null, null, null);
            yield return new WaitForSeconds(movePramas[0]);
    }

    public IEnumerator MoveObj(GUITextObj obj, int num)
    {
        obj.AnimateTo(movePramas[0], null, string.Empty, null, "Location", new Vector2(obj.Location.x, obj.Location.y + num * movePramas[1]),
                "easing", Ani.AnimationEasingType.SinusoidalEasing);
        obj.StartAnimation(Ani.Animate.OneShot, null, null, null);
        yield return new WaitForSeconds(movePramas[0]);
    }

    public IEnumerator BoundObj(GUITextObj obj, int num)
    {
        // The first phase moves 10 units in the num direction, and the second targets 10 units
        // back from the reached location, so a completed bounce returns to the start: y 100 with
        // num 1 goes to 110 and then back to 100.
        obj.AnimateTo(boundPramas[0], null, string.Empty, null, "Location", new Vector2(obj.Location.x, obj.Location.y + num * 10f),
                "easing", Ani.AnimationEasingType.SinusoidalEasing);
        obj.StartAnimation(Ani.Animate.OneShot, null, null, null);
        yield return new WaitForSeconds(boundPramas[0]);

        obj.AnimateTo(boundPramas[1], null, string.Empty, null, "Location", new Vector2(obj.Location.x, obj.Location.y - num * 10f),
                "easing", Ani.AnimationEasingType.SinusoidalEasing);
        obj.StartAnimation(Ani.Animate.OneShot, null, null, null);
        yield return new WaitForSeconds(boundPramas[1]);
    }

    public IEnumerator BoundObj(GUIQuadObj obj, int num)
    {
        // The same two-phase bounce as the GUITextObj overload, applied to a quad.
        obj.AnimateTo(boundPramas[0], null, string.Empty, null, "Location", new Vector2(obj.Location.x, obj.Location.y + num * 10f),
                "easing", Ani.AnimationEasingType.SinusoidalEasing);
        obj.StartAnimation(Ani.Animate.OneShot, null, null, null);
        yield return new WaitForSeconds(boundPramas[0]);

        obj.AnimateTo(boundPramas[1], null, string.Empty, null, "Location", new Vector2(obj.Location.x, obj.Location.y - num * 10f),
                "easing", Ani.AnimationEasingType.SinusoidalEasing);
        obj.StartAnimation(Ani.Animate.OneShot, null, null, null);
        yield return new WaitForSeconds(boundPramas[1]);
    }
}
