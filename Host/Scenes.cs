// The scenes as the editor would hold them: each builder makes the scene's objects and wires the
// inspector fields. Menus are roots named as the commands name them; buttons are named by their
// command (see MainMenu.AnalysisMenu).
using UnityEngine;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// Each builder makes one scene's objects. Player calls the builder under the name it was
    /// registered with.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// Program calls this before the first LoadScene. MainMenu and MainMenu_Back use the same
        /// builder and differ only in isBack; MainGame's builder is Battle.Build.
        /// </summary>
        public static void Register()
        {
            Player.Register("Welcome", Welcome);
            Player.Register("MainMenu", () => Menus(false));
            Player.Register("MainMenu_Back", () => Menus(true));
            Player.Register("MainGame", Battle.Build);
            Player.Register("GameOver", GameOver);
        }

        public static void Welcome()
        {
            // Positions are screen pixels: (427,240) is the centre of the default 854-pixel-wide
            // screen, which is why full-screen quads below use 854x480 there.
            CameraEffect camera = Add<CameraEffect>("Main Camera");
            UIWelcome welcome = Add<UIWelcome>("UIWelcome");
            welcome.cEffect = camera;
            // All eight dust quads start hidden, and the seven effect objects start in mixed
            // states: the first fully transparent, the third and fourth hidden, the last three
            // shaking.
            welcome.effects = Array(8, i => Quad("Dust" + i, welcome.transform, 427, 240, 200, 100));
            foreach (GUIQuadObj q in welcome.effects) q.Visible = false;
            welcome.effectObjs = Array(7, i => Quad("Effect" + i, welcome.transform, 427, 600, 300, 150));
            welcome.effectObjs[0].Tint = new Color(1, 1, 1, 0);
            welcome.effectObjs[2].Visible = false;
            welcome.effectObjs[3].Visible = false;
            for (int i = 4; i <= 6; i++) Add<ShakeEffect>(welcome.effectObjs[i].gameObject);
            welcome.effectRenderer = Renderer(Obj("EffectMesh", welcome.transform));
            // The black cover starts fully transparent over the whole screen.
            welcome.blackObj = Quad("Black", welcome.transform, 427, 240, 854, 480, -10);
            welcome.blackObj.Tint = new Color(1, 1, 1, 0);

            // A single AudioSource at volume 0.8 is shared: WelcomeSound and BgSound are handed
            // the same source on the same object.
            GameObject music = Obj("Music");
            AudioSource source = Add<AudioSource>(music);
            source.volume = 0.8f;
            Add<WelcomeSound>(music).thisAS = source;
            Add<DontDestroy>(music);
            Add<BgSound>(music).music = source;
            Add<CysatoMessage>(music);
        }

        /// <summary>
        /// Every menu of the front end is built into one scene. All roots are made active so their
        /// fields can be wired, and at the end all but the main screen are switched off.
        /// </summary>
        public static void Menus(bool isBack)
        {
            Atlas();
            Obj("Main Camera");
            GUIManager gui = Add<GUIManager>("GUIManager");
            GUIQuadMgr mgr = Add<GUIQuadMgr>(gui.gameObject);
            Transform t;

            // Main screen
            GameObject main = MenuRoot("MainMenu_Back");
            t = main.transform;
            // These nine items go to UIMain.boundObjs. In the return variant they are moved up by
            // movePramas[1] further down.
            GUIQuadObj[] bound = new GUIQuadObj[9];
            // Buttons are named by the command they run, as the scene header says, so these
            // strings must stay as they are for the menus to work.
            bound[0] = Button("[-MainMenu_Back][+Level]", t, 427, 300).obj;
            bound[1] = Button("[-MainMenu_Back][+Story]", t, 427, 250).obj;
            MainMenu options = Button("+Options", t, 427, 200);
            bound[2] = options.obj;
            bound[3] = Button("+-SelectMenu", t, 427, 150).obj;
            bound[4] = Quad("Title", t, 427, 420, 400, 80);
            bound[5] = Quad("Logo", t, 100, 420, 80, 80);
            bound[6] = Button("{Cmd_Continue}", t, 427, 350).obj;
            bound[7] = Quad("Ground", t, 427, 40, 854, 60);
            bound[8] = Quad("ContinueShadow", t, 427, 345, 80, 40, 1);
            // The two click menus sit at x 200 and 654 (200 + 454 * i).
            MainMenu[] clickMenus = Array(2, i => Menu("ClickMenu" + i, t, 200 + 454 * i, 300, 7));

            // Level map
            GameObject level = MenuRoot("Level");
            t = level.transform;
            GUIQuadMgr levelMgr = Add<GUIQuadMgr>(level);
            // The ten level buttons, their locks and their scores share the columns x = 100 + 70 *
            // i, from 100 to 730. Scores sit 40 pixels below the buttons, and the Selected marker
            // starts on the first column.
            MainMenu[] levels = Array(10, i => Menu("{Cmd_Level:" + (i + 1) + "}", t, 100 + 70 * i, 250, 2));
            GUIQuadObj[] locks = Array(10, i => Quad("Lock" + (i + 1), t, 100 + 70 * i, 250, 30, 30, -1));
            GUIQuadObj[] scores = Array(10, i => Quad("Score" + (i + 1), t, 100 + 70 * i, 210, 30, 30));
            GUIQuadObj select = Quad("Selected", t, 100, 250, 60, 60, 1);
            Button("{Cmd_PayMap}", t, 700, 120);
            Button("[-Level][+Ready]", t, 780, 40);
            Button("[-Level][+MainMenu_Back]", t, 60, 40);
            MainMenu levelEp = Digit("LevelEP", t, 700, 440);
            MainMenu levelWaves = Digit("Waves", t, 427, 120);

            // The pay, error and failed dialogs are separate roots, each closed by a button that
            // names itself.
            GameObject payMenu = MenuRoot("PayMenu");
            GUIQuadObj payText = Quad("PayText", payMenu.transform, 427, 280, 300, 60, -20);
            Button("{Cmd_Pay}[-PayMenu]", payMenu.transform, 360, 200, -21);
            Button("[-PayMenu]", payMenu.transform, 500, 200, -21);
            GameObject errorMenu = MenuRoot("ErrorMenu");
            Button("[-ErrorMenu]", errorMenu.transform, 427, 200, -21);
            GameObject payFailed = MenuRoot("PayFailed");
            Button("[-PayFailed]", payFailed.transform, 427, 200, -21);
            // The pay, error and failed menus' backgrounds keep touches from the level map under them.
            foreach (GameObject dialog in new[] { payMenu, errorMenu, payFailed })
                Quad(dialog.name + "Bg", dialog.transform, 427, 240, 854, 480, -19);

            // Loading
            GameObject loading = MenuRoot("Loading");
            // Loading has its own quad manager, which is handed to UILoading and to NotDrawn
            // together with the root.
            GUIQuadMgr loadingMgr = Add<GUIQuadMgr>(loading);
            GUIQuadObj loadingBg = Quad("LoadingBg", loading.transform, 427, 240, 854, 480, -50);
            loadingBg.Visible = false;
            MainMenu chick = Menu("Chick", loading.transform, 427, 240, 6, 100, 100, -51);
            UILoading uiLoading = Add<UILoading>(loading);
            uiLoading.loadingMgr = loadingMgr;
            uiLoading.hideObjs = new GUIQuadObj[] { loadingBg };
            uiLoading.chickMM = chick;
            uiLoading.autoDestroyOthers = true;
            // An empty array, not null, so there are no materials to destroy.
            uiLoading.destroyMaterials = new Material[0];
            NotDrawn(loadingMgr, loading);

            // Hero selection
            GameObject ready = MenuRoot("Ready");
            t = ready.transform;
            // The ten hero slots sit at x = 80 + 75 * i. The five ready slots and the start button
            // are also hidden when built.
            MainMenu[] waits = Array(10, i => Menu("{UIReady.ReadyHero:" + (i + 1) + "}", t, 80 + 75 * i, 330, 2));
            foreach (MainMenu w in waits) w.obj.Visible = false;
            MainMenu[] readies = Array(5, i => Menu("{UIReady.UnReadyHero:" + i + "}", t, 250 + 90 * i, 200, 10, 80, 40, 0, true));
            foreach (MainMenu r in readies) r.obj.Visible = false;
            MainMenu start = Button("{UIReady.SendGameParams}{Cmd_Load:MainGame}", t, 780, 40);
            start.obj.Visible = false;
            Button("{Cmd_Store}[-Ready][+Story]", t, 600, 40);
            Button("[-Ready][+Level]", t, 60, 40);
            MainMenu[] monsters = Array(12, i => Menu("Monster" + i, t, 80 + 60 * i, 120, 1, 50, 50));
            GUIQuadObj arrow = Quad("ArrowLight", t, 427, 260, 40, 40);
            arrow.Visible = false;
            MainMenu readyEp = Digit("ReadyEP", t, 700, 440);
            // One group of digits per prop, with prefixes ReadyProp1_ to ReadyProp3_; group p goes
            // to prop(p+1)Objs below.
            MainMenu[][] props = Array(3, p => Digits("ReadyProp" + (p + 1) + "_", t, 300 + 150 * p, 60, 2));
            UIReady uiReady = Add<UIReady>("UIReady", t);
            uiReady.guiMgr = mgr;
            uiReady.uiLoading = uiLoading;
            uiReady.arowLight = arrow;
            uiReady.moneyText = readyEp;
            uiReady.startButton = start.obj;
            uiReady.waitMenus = waits;
            // waitButtons holds the quads of the same wait menus in the same order, so index i in
            // both arrays is the same hero.
            uiReady.waitButtons = System.Array.ConvertAll(waits, w => w.obj);
            uiReady.readyMenus = readies;
            uiReady.monsters = monsters;
            uiReady.prop1Objs = props[0];
            uiReady.prop2Objs = props[1];
            uiReady.prop3Objs = props[2];

            // Store
            GameObject story = MenuRoot("Story");
            t = story.transform;
            // The Story root itself carries a MainMenu, which is handed to UIStory as thisMM.
            MainMenu storyCmd = Add<MainMenu>(story);
            MainMenu[] propCounts = Array(3, i => Digit("PropCount" + (i + 1), t, 200 + 200 * i, 300));
            MainMenu[] propCosts = Array(3, i => Digit("PropCost" + (i + 1), t, 200 + 200 * i, 260));
            // Buy buttons 1 to 3 land on x 200, 400 and 600, the same columns as the count and
            // cost digits of index i-1. Their prices in propCost below follow that order: 100,
            // 150, 200.
            for (int i = 1; i <= 3; i++) Button("{UIStory.BuyProp:" + i + "}", t, 200 + 200 * (i - 1), 220);
            // The EP choices are numbered 1 to 3 on the same columns; EPSelected starts over the
            // first one.
            GUIQuadObj[] epMenus = Array(3, i => Button("{UIStory.ChangeEPSelect:" + (i + 1) + "}", t, 200 + 200 * i, 140).obj);
            GUIQuadObj epSelect = Quad("EPSelected", t, 200, 140, 90, 50, 1);
            Button("{UIStory.PayForEP}", t, 780, 140);
            GUIQuadObj[] storyButtons = { Button("+Achievement", t, 100, 440).obj, Button("+FieldGuide", t, 200, 440).obj };
            Button("{Cmd_Back}", t, 60, 40);
            MainMenu storyEp = Digit("StoryEP", t, 700, 440);
            MainMenu[] epCounts = Array(3, i => Digit("EPCount" + (i + 1), t, 200 + 200 * i, 170));
            MainMenu[] dollars = Array(3, i => Digit("Dollar" + (i + 1), t, 200 + 200 * i, 110));
            MainMenu[] dollars9 = Array(6, i => Digit("Dollar9_" + i, t, 150 + 100 * i, 80));
            // The store's field guide: blank pages over the store, back at the first at each opening.
            GameObject fieldGuide = MenuRoot("FieldGuide");
            MovePage guidePages = Add<MovePage>(fieldGuide);
            guidePages.pages = Array(3, i => Quad("FieldGuidePage" + (i + 1), fieldGuide.transform, 427, 240, 854, 480, -10).gameObject);
            Button("[-FieldGuide]", fieldGuide.transform, 60, 40, -11);
            OnLoad(fieldGuide, "ReLoadMovePage").mp = guidePages;
            GameObject buyResult = MenuRoot("BuyResult");
            GUIQuadObj result = Quad("BuyResultText", buyResult.transform, 427, 280, 300, 60, -20);
            // The result quad carries the success name as xmlName and the failure name in
            // animNames.
            result.xmlName = "buy-success";
            result.animNames = new string[] { "buy-failed" };
            Button("[-BuyResult]", buyResult.transform, 427, 200, -21);
            UIStory uiStory = Add<UIStory>("UIStory", t);
            uiStory.guiMgr = mgr;
            uiStory.moneyText = storyEp;
            uiStory.propCounts = propCounts;
            uiStory.propCosts = propCosts;
            uiStory.propCost = new int[] { 100, 150, 200 };
            uiStory.epMenus = epMenus;
            uiStory.epSelectMenu = epSelect;
            uiStory.buttons = storyButtons;
            uiStory.EPCount = epCounts;
            uiStory.DollarCount = dollars;
            uiStory.DollarCount9 = dollars9;
            uiStory.thisMM = storyCmd;
            uiStory.resObj = result;

            // Options
            GameObject optionMenu = MenuRoot("Options");
            t = optionMenu.transform;
            Quad("OptionsBg", t, 427, 240, 400, 300, -10);
            // The first button is Music at y 280 and the second is Sound at y 220; only the first
            // has isMusic set.
            SoundButton[] soundButtons = Array(2, i =>
            {
                MainMenu mm = Menu(i == 0 ? "Music" : "Sound", t, 427, 280 - 60 * i, 2, 80, 40, -11);
                SoundButton sb = Add<SoundButton>(mm.gameObject);
                sb.isMusic = i == 0;
                sb.mm = mm;
                return sb;
            });
            Button("[-Options]", t, 427, 140, -11);
            // The options root names LoadOptions as its init method and LoadVolume as its
            // detection method, and it gets both sound buttons.
            AutomaticDetection optionsAd = Add<AutomaticDetection>(optionMenu);
            optionsAd.initName = "LoadOptions";
            optionsAd.detectionName = "LoadVolume";
            optionsAd.soundButtons = soundButtons;

            // Save slots
            GameObject selectMenu = MenuRoot("-SelectMenu");
            // The leading dash is part of this root's name, and the buttons that open or close it
            // ("+-SelectMenu", "[--SelectMenu]") spell it the same way.
            t = selectMenu.transform;
            Quad("SelectBg", t, 427, 240, 500, 360, -10);
            MainMenu newUser = Button("+-NewUser", t, 427, 380, -11);
            Button("+MainMenu_Back[--SelectMenu]", t, 640, 380, -11);
            // The two save slots, numbered 1 and 2, sit at y 300 and 240.
            MainMenu[] selectButtons = Array(2, i => Button("{UIMain.CheckSelect:" + (i + 1) + "}", t, 427, 300 - 60 * i, -11));
            MainMenu[] clickButtons =
            {
                Button("[--SelectMenu]", t, 250, 100, -11),
                Button("+-RenameMenu", t, 370, 100, -11),
                Button("{Cmd_Delete}", t, 490, 100, -11),
                Button("+-GameBoard", t, 610, 100, -11),
            };
            // Two separate AutomaticDetection objects: one loads the users with New User as its
            // detection menu, the other has initCondition 1 and UnLoadUsers as its init method.
            AutomaticDetection loadUsers = Add<AutomaticDetection>("LoadUsers", t);
            loadUsers.initName = "LoadUsers";
            loadUsers.gui = gui;
            loadUsers.detectionMM = new MainMenu[] { newUser };
            loadUsers.nameFont = new Font();
            AutomaticDetection unloadUsers = Add<AutomaticDetection>("UnLoadUsers", t);
            unloadUsers.initCondition = 1;
            unloadUsers.initName = "UnLoadUsers";

            GameObject[] quit = QuitMenus();

            UIMain uiMain = Add<UIMain>("UIMain");
            uiMain.gui = gui;
            uiMain.isBack = isBack;
            uiMain.boundObjs = bound;
            uiMain.clickMenus = clickMenus;
            // The second value is the 100-pixel lift used for the return variant just below, so a
            // main item at y 300 starts at y 400.
            uiMain.movePramas = new float[] { 0.3f, 100 };
            uiMain.boundPramas = new float[] { 0.1f, 0.1f };
            uiMain.clickPramas = 0.05f;
            // The return variant's items start above and drop into place (LoadBackMenus).
            if (isBack) foreach (GUIQuadObj q in bound) q.Location += new Vector2(0, uiMain.movePramas[1]);
            uiMain.selectButtons = selectButtons;
            uiMain.clickButtons = clickButtons;
            uiMain.optionbutton = options;
            uiMain.nameFont = new Font();
            // UIMain is made after both detection objects, so they get it only here.
            loadUsers.uiMain = uiMain;
            unloadUsers.uiMain = uiMain;

            UILevel uiLevel = Add<UILevel>("UILevel", level.transform);
            // The same level manager serves as both thMgr and moneyMgr.
            uiLevel.thMgr = levelMgr;
            uiLevel.moneyMgr = levelMgr;
            uiLevel.payLevelObj = payText;
            uiLevel.thMM = levelWaves;
            uiLevel.moneyMM = levelEp;
            uiLevel.levelsMM = levels;
            uiLevel.levelsLock = locks;
            uiLevel.levelsScore = scores;
            uiLevel.mapMaterial = new Material { name = "Map" };
            uiLevel.selecetObj = select;
            // Menus share the EP, so the level map reads it again whenever it loads.
            OnLoad(uiLevel.gameObject, "UpdateGameMoney");

            // These thirteen roots, the two quit menus included, are handed to Init and are also
            // the ones switched off below. Loading is not among them.
            GameObject[] menus = { main, level, payMenu, errorMenu, payFailed, ready, story, fieldGuide, buyResult, optionMenu, selectMenu, quit[0], quit[1] };
            ScenesInit init = Init(menus);
            // Only the hero selection and the store are listed as fresh menus.
            init.cmd.freshMenus = new GameObject[] { ready, story };
            uiMain.scenesInit = init;
            uiMain.menuCtr = init.menuControl;
            // The game music gets an EasySound, which UILoading receives as destroyMusic, together
            // with the four roots in destroyObjs.
            EasySound music = Add<EasySound>(init.sounds.gameMusic.gameObject);
            music.music = init.sounds.gameMusic;
            uiLoading.destroyMusic = music;
            uiLoading.destroyObjs = new GameObject[] { main, level, ready, story };

            // This runs last, after all wiring. Quads whose object is inactive are not Drawn, so
            // Quads, Find and QuadAt see only the main screen until a command activates another
            // root.
            foreach (GameObject menu in menus)
                if (menu != main) menu.SetActiveRecursively(false);
        }

        /// <summary>Runs the method of the object's components whenever its menu loads.</summary>
        private static AutomaticDetection OnLoad(GameObject go, string method)
        {
            // The component goes on the object itself, and the method name is its initName;
            // callers set further fields on the returned component, as the field guide does with
            // mp.
            AutomaticDetection ad = Add<AutomaticDetection>(go);
            ad.initName = method;
            return ad;
        }

        public static void GameOver()
        {
            Atlas();
            Add<GUIManager>("GUIManager");
            // No menu roots are passed, so Init gets an empty array.
            ScenesInit init = Init(new GameObject[0]);
            EasySound music = Add<EasySound>(init.sounds.gameMusic.gameObject);
            music.music = init.sounds.gameMusic;
            // Unlike the menu scene, the music is started as soon as the scene is built.
            init.sounds.gameMusic.Play();
            UIOver over = Add<UIOver>("UIOver");
            over.esaySound = music;
            over.headMM = Menu("Head", over.transform, 427, 300, 6, 200, 200);
            over.handMM = Menu("Hand", over.transform, 427, 150, 6, 200, 100);
        }
    }
}
