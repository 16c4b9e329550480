// The MainGame scene as the editor would hold it. The map lies on the ground plane (x, z) under a
// camera looking down; a ground point (x, z) shows at screen (427 + 40x, 240 + 40z), as
// TouchBuild.ScreenToWorld reads it. All maps share one set of build and mine spots.
using UnityEngine;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// Build fills the GameRef hub with every controller, manager, prefab and spot, and the other
    /// helpers here write into it. They run in a fixed order because later steps read what earlier
    /// ones set.
    /// </summary>
    public static class Battle
    {
        /// <summary>
        /// Spot i becomes build spot BtnStandForID i + 1, so this order fixes each spot's id.
        /// Through ToScreen, (-6, 0, 0) shows at screen (187, 240) and (0, 0, 1.5) at (427, 300).
        /// </summary>
        public static readonly Vector3[] heroSpots =
        {
            new Vector3(-6, 0, 0), new Vector3(6, 0, 0), new Vector3(0, 0, 1.5f),
            new Vector3(-8, 0, -5), new Vector3(3, 0, -5), new Vector3(0, 0, -2),
        };
        /// <summary>
        /// SkillControl saves laid mines as their positions in the list of MineRef components under
        /// the shared BuildPos root. The order of these spots therefore decides which spot a saved
        /// number names.
        /// </summary>
        public static readonly Vector3[] mineSpots = { new Vector3(-8, 0, -3), new Vector3(8, 0, -3) };

        /// <summary>Heroes that hit between two rings, and heroes whose hits splash.</summary>
        private static readonly int[] ringHeroes = { 4, 9 };
        /// <summary>
        /// Hero checks the two arrays separately, so an id listed in both would get both the ring
        /// colliders and the splash collider.
        /// </summary>
        private static readonly int[] splashHeroes = { 3, 8 };

        /// <summary>
        /// This is the inverse of TouchBuild.ScreenToWorld only while the camera sits over x = 0, z
        /// = 0 on an 854 x 480 screen. The y of p is dropped. For example, (8, 0, -3) maps to (427
        /// + 320, 240 - 120) = (747, 120).
        /// </summary>
        public static Vector2 ToScreen(Vector3 p)
        {
            return new Vector2(427 + 40 * p.x, 240 + 40 * p.z);
        }

        /// <summary>
        /// BuildHud must run before BuildOver. It returns the ScenesInit and sets its menuEffects,
        /// and BuildOver then fills menuEffects.menuGroups. BuildSpots sets gr.buildPosByMap, which
        /// TouchBuild and SkillControl read.
        /// </summary>
        public static void Build()
        {
            // The atlas UIList comes first and is kept so BuildOver can list it as the first of
            // the over lists.
            UIList atlas = Atlas();
            GameObject camera = Obj("Main Camera");
            // Only the height is set. ScreenToWorld adds the camera's x and z, so moving it
            // sideways would split ToScreen from where touches land.
            camera.transform.position = new Vector3(0, 10, 0);
            GameRef gr = Add<GameRef>("GameRef");
            Add<GameInit>("GameInit").gr = gr;
            GUIManager gui = Add<GUIManager>("GUIManager");
            // This manager goes on the GUIManager's object and is later handed to UIGame as its
            // moneyMgr.
            GUIQuadMgr mgr = Add<GUIQuadMgr>(gui.gameObject);

            gr.t_mainCam = camera.transform;
            gr.gameCtr = Add<GameControl>("GameControl");
            gr.gameCtr.gr = gr;
            gr.monsterCtr = Add<MonsterControl>("MonsterControl");
            gr.monsterCtr.gr = gr;
            gr.monsterCtr.monMat = Array(3, i => new Material { name = "Monster" + (i + 1) });
            gr.heroCtr = Add<HeroControl>("HeroControl");
            gr.heroCtr.gr = gr;
            // The hero list starts empty rather than null, so placed heroes can be added straight
            // away.
            gr.heroCtr.heros = new System.Collections.Generic.List<HeroAI>();
            gr.warTDNode = Add<WarTDNode>("WarTDNode");
            gr.bgMusic = Sound("BgMusic", null);
            gr.bgMusic.Play();
            gr.overMusic = Sound("OverMusic", null);
            gr.overClips = Array(3, i => new AudioClip { name = "Over" + i });
            // Monsters have a fixed capacity of 64 slots in both parallel arrays.
            gr.monsters = new GameObject[64];
            gr.monstersAI = new MonsterAI[64];
            gr.lastWavePrompt = Obj("LastWave");
            // The last-wave prompt gets a renderer but starts at zero scale and inactive, so
            // nothing shows until the game raises it.
            Renderer(gr.lastWavePrompt);
            gr.lastWavePrompt.transform.localScale = Vector3.zero;
            gr.lastWavePrompt.active = false;

            GameObject managers = Obj("SpriteManagers");
            gr.buildManager = Add<SpriteManager>("BuildManager", managers.transform);
            gr.weaponSpriteManager = Add<SpriteManager>("WeaponManager", managers.transform);
            // Both hero manager arrays have 11 entries so they can be indexed by hero id. Slot 0
            // is filled too, although heroPrfb[0] stays null.
            gr.heroSpriteManager = Array(11, i => SpriteManagerWithMaterial("Hero" + i, managers.transform));
            gr.heroEndSpriteManager = Array(11, i => SpriteManagerWithMaterial("HeroEnd" + i, managers.transform));
            // End-of-hero managers start inactive, unlike the others.
            foreach (SpriteManager m in gr.heroEndSpriteManager) m.gameObject.active = false;
            gr.monSpriteManager = Array(4, i => SpriteManagerWithMaterial("Monster" + i, managers.transform));

            BuildEffects(gr);
            BuildPrefabs(gr);
            BuildSpots(gr);
            ScenesInit init;
            GameObject hud = BuildHud(gr, mgr, out init);
            BuildOver(gr, hud, atlas, init);
            BuildDecoration();
        }

        private static SpriteManager SpriteManagerWithMaterial(string name, Transform parent)
        {
            SpriteManager m = Add<SpriteManager>(name, parent);
            Renderer(m.gameObject);
            return m;
        }

        /// <summary>
        /// Water parents are indexed by map number in an 11-slot array. Only maps 1 and 5 get one,
        /// so every other slot stays null.
        /// </summary>
        private static void BuildEffects(GameRef gr)
        {
            EffectControl effects = Add<EffectControl>("EffectControl");
            gr.effectCtr = effects;
            Transform t = effects.transform;
            effects.waterMgr = Add<SpriteManager>("WaterManager", t);
            effects.rainMgr = Rain("Rain", t);
            effects.slowMgr = Rain("SlowField", t);
            effects.waterParents = new GameObject[11];
            foreach (int map in new[] { 1, 5 })
            {
                GameObject water = Obj("Water" + map, t);
                for (int i = 0; i < 3; i++)
                {
                    // Ripples start hidden. WaterEffect.StartEffect unhides its sprite and then
                    // replays the ripple at random one-to-three-second gaps.
                    PackedSprite ps = Sprite("Ripple" + i, water.transform, true);
                    Add<WaterEffect>(ps.gameObject).ps = ps;
                }
                // Each water group stays inactive until something turns on the map's entry.
                water.SetActiveRecursively(false);
                effects.waterParents[map] = water;
            }
            effects.leaveAnis = Array(8, i => Add<Animation>("Leaf" + i, t));
            effects.effectPool = Array(6, i => Sprite("Hit" + i, t, true));
            effects.slowDownParent = Obj("SlowPool", t).transform;
            effects.slowDownPool = Array(4, i => Sprite("Slow" + i, effects.slowDownParent, true));
        }

        /// <summary>
        /// The same builder serves rain and the slow field. Each has three drop sprites, hidden and
        /// inactive, until RainManager.StartEffect activates the object, unhides them and plays
        /// frame 0.
        /// </summary>
        private static RainManager Rain(string name, Transform parent)
        {
            RainManager rain = Add<RainManager>(name, parent);
            rain.sprites = Array(3, i => Sprite(name + "Drop" + i, rain.transform, true));
            rain.gameObject.SetActiveRecursively(false);
            return rain;
        }

        private static void BuildPrefabs(GameRef gr)
        {
            // There are 17 monster prefabs for ids 0 to 16, while hero prefab 0 is null, so hero
            // ids run from 1 to 10.
            gr.monPrfb = Array(17, id => Player.Prefab(() => Monster(id)));
            gr.heroPrfb = Array(11, id => id == 0 ? null : Player.Prefab(() => Hero(id)));
            SkillControl skills = Add<SkillControl>("SkillControl");
            skills.gr = gr;
            gr.skillCtr = skills;
            skills.minePrfb = Player.Prefab(() => Weapon("Mine", true).gameObject).GetComponent<WeaponAI>();
            skills.bombPrfb = Player.Prefab(() => Weapon("Bomb", false).gameObject).GetComponent<WeaponAI>();
        }

        private static GameObject Monster(int id)
        {
            GameObject go = Obj("Monster" + id);
            go.tag = "Monster";
            Add<SphereCollider>(go).radius = 0.4f;
            Add<Rigidbody>(go);
            WarTDAIFollow af = Add<WarTDAIFollow>(go);
            PackedSprite left = Sprite("Sprite1", go.transform);
            PackedSprite right = Sprite("Sprite2", go.transform, true);
            // The follow sprite list holds the left sprite twice and the hidden right sprite once.
            af.pss = new[] { left, left, right };
            af.moveDir = WarTDAIFollow.MoveDir.Two;
            af.spriteTransform = left.transform;
            Add<MonsterAI>(go).af = af;
            return go;
        }

        private static GameObject Hero(int id)
        {
            GameObject go = Obj("Hero" + id);
            HeroAI hero = Add<HeroAI>(go);
            hero.ps = Add<PackedSprite>(go);
            // Ring heroes get an outer collider of radius 3.5 and an inner one of radius 1. Each
            // ring points at both, and the hero's ring is the outer one.
            if (System.Array.IndexOf(ringHeroes, id) >= 0)
            {
                RingCollision outer = Add<RingCollision>("Ring", go.transform);
                RingCollision inner = Add<RingCollision>("Ring2", go.transform);
                Add<SphereCollider>(outer.gameObject).radius = 3.5f;
                Add<SphereCollider>(inner.gameObject).radius = 1f;
                foreach (RingCollision r in new[] { outer, inner })
                {
                    r.hero = hero;
                    r.thisT = r.transform;
                    r.mainCol = outer;
                    r.secondCol = inner;
                }
                hero.ring = outer;
            }
            else
            {
                // Every other hero has a single road collider of radius 3.
                RoadCollision road = Add<RoadCollision>("Ring", go.transform);
                Add<SphereCollider>(road.gameObject).radius = 3f;
                road.hero = hero;
                road.thisT = road.transform;
                hero.ring = road;
            }
            if (System.Array.IndexOf(splashHeroes, id) >= 0)
            {
                BombCollision bomb = Add<BombCollision>("Bomb", go.transform);
                bomb.hero = hero;
                bomb.thisT = bomb.transform;
                // thisC is not typed as a SphereCollider, so the radius needs a cast. The splash
                // collider starts disabled and deals half damage to the area through cAOERate 0.5.
                bomb.thisC = Add<SphereCollider>(bomb.gameObject);
                ((SphereCollider)bomb.thisC).radius = 1.5f;
                bomb.thisC.enabled = false;
                bomb.cAOERate = 0.5f;
                hero.bomb = bomb;
            }
            return go;
        }

        private static WeaponAI Weapon(string name, bool mine)
        {
            GameObject go = Obj(name);
            WeaponAI wa = Add<WeaponAI>(go);
            wa.thisT = go.transform;
            wa.wp = new WeaponProperty();
            wa.ps = Sprite(name + "Sprite", go.transform, true);
            GameObject blast = Obj("Blast", go.transform);
            wa.CollisionT = blast.transform;
            wa.wc = Add<WeaponCollision>(blast);
            wa.wc.wa = wa;
            // A mine has two colliders: mineC, radius 0.4, on the root, and thisC on the Blast
            // child. SkillControl.Update disables mineC once thisC is enabled.
            if (mine)
            {
                wa.mineC = Add<SphereCollider>(go);
                ((SphereCollider)wa.mineC).radius = 0.4f;
                wa.thisC = Add<SphereCollider>(blast);
            }
            else
            {
                Add<PropAI>(wa.ps.gameObject).propID = 1;
                // Turning the blast 90 degrees about x swings the box's 1-unit local z upright.
                // That leaves a 0.5 by 0.5 footprint on the ground.
                blast.transform.localRotation = Quaternion.Euler(90, 0, 0);
                BoxCollider box = Add<BoxCollider>(blast);
                box.size = new Vector3(0.5f, 0.5f, 1);
                wa.thisC = box;
            }
            // Every weapon starts with its blast collider off. SkillControl treats an enabled
            // thisC as a weapon that has gone off, and SaveMineBuild saves only mines whose thisC
            // is still off.
            wa.thisC.enabled = false;
            return wa;
        }

        private static void BuildSpots(GameRef gr)
        {
            GameObject spots = Obj("BuildPos");
            for (int i = 0; i < heroSpots.Length; i++)
            {
                GameObject go = Obj("Spot" + (i + 1), spots.transform);
                go.transform.position = heroSpots[i];
                BuildRef spot = Add<BuildRef>(go);
                spot.gr = gr;
                // Each build spot carries its own TouchBuild. That TouchBuild records the spot's
                // id and, later, the hero standing on it.
                spot.thisTB = Add<TouchBuild>(go);
                spot.thisTB.gr = gr;
                spot.thisTB.BtnStandForID = i + 1;
                spot.marker = Marker(go, heroSpots[i]);
            }
            for (int i = 0; i < mineSpots.Length; i++)
            {
                GameObject go = Obj("MineSpot" + (i + 1), spots.transform);
                go.transform.position = mineSpots[i];
                // PlaceMine turns this collider off and shows the hidden LaidMine sprite, so a
                // spot takes one mine.
                Add<SphereCollider>(go).radius = 0.5f;
                MineRef spot = Add<MineRef>(go);
                spot.gr = gr;
                spot.subPS = Sprite("LaidMine", go.transform, true);
                spot.marker = Marker(go, mineSpots[i]);
            }
            // All 11 map slots point at one root. BroadcastMessage from TouchBuild and
            // SkillControl's spot lookup reach the same spots whatever the mapIndex.
            gr.buildPosByMap = Array(11, i => spots);
        }

        private static GUIQuadObj Marker(GameObject go, Vector3 position)
        {
            GUIQuadObj marker = Add<GUIQuadObj>(go);
            Vector2 screen = ToScreen(position);
            marker.Location = screen;
            marker.Width = 40;
            marker.Height = 40;
            marker.GUIDepth = 5;
            // Markers start fully transparent, sized 40 by 40 at depth 5, over the spot's screen
            // point.
            marker.Tint = new Color(1, 1, 1, 0);
            return marker;
        }

        private static GameObject BuildHud(GameRef gr, GUIQuadMgr mgr, out ScenesInit init)
        {
            GameObject hud = Obj("HUD");
            Transform t = hud.transform;
            UIGame ui = Add<UIGame>("UIGame");
            gr.uiGame = ui;
            ui.gr = gr;
            ui.maxLifeCount = 10;
            ui.moneyMgr = mgr;
            // The five hero buttons sit at x 130, 200, 270, 340 and 410 on row 440. They start
            // hidden.
            ui.heroMenus = Array(5, i => Quad("Hero" + (i + 1), t, 130 + 70 * i, 440, 64, 64, -1));
            // Slot 0 is left empty so button i sits at index i. This matches SetBtnsTintAlpha,
            // which loops from 1, and the index onGUIDown looks up.
            gr.s_heroBtnObjs = new Object[6];
            for (int i = 0; i < 5; i++)
            {
                ui.heroMenus[i].Visible = false;
                TouchBuild tb = Add<TouchBuild>(ui.heroMenus[i].gameObject);
                tb.gr = gr;
                tb.obj = ui.heroMenus[i];
                gr.s_heroBtnObjs[i + 1] = tb;
            }
            // TouchBuild.onGUIDown dims the other buttons through this first button.
            gr.oneTB = (TouchBuild)gr.s_heroBtnObjs[1];
            TouchBuild bomb = Prop("Bomb", 1, t, 600, gr);
            TouchBuild mine = Prop("Mine", 2, t, 680, gr);
            // The remove button gets prop id 0. onGUIDown checks removePrefab before propId, and
            // hero buttons are reached only when both are unset.
            TouchBuild remove = Prop("Remove", 0, t, 760, gr);
            remove.removePrefab = Player.Prefab(() =>
            {
                GameObject go = Obj("RemoveMarker");
                RemoveAI r = Add<RemoveAI>(go);
                r.thisT = go.transform;
                r.ps = Add<PackedSprite>(go);
                return go;
            }).GetComponent<RemoveAI>();

            ui.gameMoney = Digit("Money", t, 560, 440);
            ui.gameLife = Digit("Life", t, 760, 440);
            // Prop counts go at x 600, 680 and 760, row 60, just above the bomb, mine and remove
            // buttons on row 20.
            ui.propCount = Array(3, i => Digit("PropCount" + (i + 1), t, 600 + 80 * i, 60));
            ui.lifeObj = Quad("LifeBar", t, 700, 400, 200, 10);
            ui.progressObj = Quad("Progress", t, 100, 20, 20, 20);
            ui.progressLocations = new float[] { 100, 700 };

            ui.RunObj = Quad("Run", t, 820, 440, 40, 40, -1);
            GameOption option = Add<GameOption>(ui.RunObj.gameObject);
            option.gr = gr;
            gr.gameOption = option;

            GameObject helpMenus = Obj("HelpMenus");
            GameObject[] helps = Array(4, i => MenuRoot("-Help" + (i + 1), helpMenus.transform));
            foreach (GameObject h in helps) Quad(h.name + "Page", h.transform, 427, 240, 600, 360, -40);
            GUIQuadMgr helpMgr = Add<GUIQuadMgr>(helpMenus);
            UIHelp help = Add<UIHelp>("UIHelp");
            help.gr = gr;
            help.helpMgr = helpMgr;
            help.helpMesh = Renderer(help.gameObject);
            help.helpMaterial = help.helpMesh.sharedMaterial;
            // A button's name is its command, here telling UIHelp to start the help.
            Button("{UIHelp.InitHelp}", t, 40, 440, -1);

            GUIOffset offset = Add<GUIOffset>(hud);
            offset.upperObjs = new GUIQuadObj[] { ui.RunObj, ui.lifeObj };
            offset.lowerObjs = new GUIQuadObj[] { bomb.obj, mine.obj, remove.obj };

            GameObject[] quit = QuitMenus();
            // Command.menus receives the four help roots first, then QuitBg and Quit.
            GameObject[] menus = { helps[0], helps[1], helps[2], helps[3], quit[0], quit[1] };
            init = Init(menus);
            init.menuEffects = Add<MenuEffects>(init.gameObject);
            // Menu roots are made active, so all six are switched off once ScenesInit holds them.
            foreach (GameObject menu in menus) menu.SetActiveRecursively(false);
            return hud;
        }

        private static TouchBuild Prop(string name, int propId, Transform parent, float x, GameRef gr)
        {
            GUIQuadObj quad = Quad(name, parent, x, 20, 64, 64, -1);
            TouchBuild tb = Add<TouchBuild>(quad.gameObject);
            tb.gr = gr;
            tb.obj = quad;
            tb.propId = propId;
            return tb;
        }

        private static void BuildOver(GameRef gr, GameObject hud, UIList atlas, ScenesInit init)
        {
            UIGame ui = gr.uiGame;
            GameObject over = Obj("Over");
            GUIQuadMgr overMgr = Add<GUIQuadMgr>(over);
            Quad("OverBg", over.transform, 427, 240, 500, 360, -20);
            // The star is one of the menus a loss hides.
            ui.overMenus = new[] { Quad("Reward", over.transform, 427, 330, 200, 40, -21), Quad("Star", over.transform, 427, 280, 64, 64, -22) };
            ui.starObj = ui.overMenus[1];
            ui.rewardObjs = new GUIQuadObj[0];
            ui.overButtons = new[]
            {
                Button("{Cmd_Load:MainMenu_Back}", over.transform, 360, 160, -22).obj,
                Button("{Cmd_Load:MainGame}", over.transform, 500, 160, -22).obj,
            };
            ui.overMgrs = new[] { overMgr };
            // The second over list loads the loss background file through its fileName.
            ui.overLists = new[] { atlas, Add<UIList>("OverList", over.transform) };
            ui.overLists[1].fileName = "over-shibai-BG";
            // The over quads are taken off their manager's active list, so they stay undrawn until
            // that manager is set up.
            NotDrawn(overMgr, over);

            ui.newArmsObj = Obj("NewArms");
            // There are three NewArms managers, each with its own renderer. The NewHero picture
            // goes under manager 1 and its continue button under manager 0.
            ui.newArmsMgrs = Array(3, i =>
            {
                GUIQuadMgr m = Add<GUIQuadMgr>("NewArms" + i, ui.newArmsObj.transform);
                Renderer(m.gameObject);
                return m;
            });
            Quad("NewHero", ui.newArmsMgrs[1].transform, 427, 280, 200, 200, -25);
            Button("{UIGame.ShowGameOverMenu}", ui.newArmsMgrs[0].transform, 427, 120, -26);
            ui.newArmsObj.SetActiveRecursively(false);

            ui.otherMenus = new Material[0];
            // The whole HUD goes inactive when the game ends.
            ui.inactiveWhenGameover = new[] { hud };

            GameObject loading = Obj("Loading");
            GUIQuadMgr loadingMgr = Add<GUIQuadMgr>(loading);
            GUIQuadObj loadingBg = Quad("LoadingBg", loading.transform, 427, 240, 854, 480, -50);
            loadingBg.Visible = false;
            UILoading uiLoading = Add<UILoading>(loading);
            uiLoading.loadingMgr = loadingMgr;
            uiLoading.hideObjs = new[] { loadingBg };
            // The loading animation is a six-frame menu centred on screen, above the hidden
            // full-screen background.
            uiLoading.chickMM = Menu("Chick", loading.transform, 427, 240, 6, 100, 100, -51);
            uiLoading.destroyObjs = new GameObject[0];
            uiLoading.destroyMaterials = new Material[0];
            NotDrawn(loadingMgr, loading);
            ui.uiLoading = uiLoading;

            // MenuEffects groups the new-arms screen and the over screen.
            init.menuEffects.menuGroups = new[] { ui.newArmsObj, over };
        }

        /// <summary>Static scenery: two ground tiles that CombineChildren joins into one mesh.</summary>
        private static void BuildDecoration()
        {
            GameObject deco = Obj("Decoration");
            // The ground sits 0.1 below y = 0, so spots, markers and units at y = 0 stay above it.
            deco.transform.position = new Vector3(0, -0.1f, 0);
            Add<CombineChildren>(deco);
            Material ground = new Material { name = "Ground" };
            for (int i = 0; i < 2; i++)
            {
                GameObject tile = Obj("Tile" + i, deco.transform);
                // The tiles are centred at x -5 and 5 and are each 10 by 12, so together they
                // cover x from -10 to 10 and z from -6 to 6.
                tile.transform.localPosition = new Vector3(-5 + 10 * i, 0, 0);
                Add<MeshFilter>(tile).sharedMesh = new Mesh
                {
                    vertices = new[] { new Vector3(-5, 0, -6), new Vector3(5, 0, -6), new Vector3(5, 0, 6), new Vector3(-5, 0, 6) },
                    triangles = new[] { 0, 2, 1, 0, 3, 2 },
                };
                Add<MeshRenderer>(tile).sharedMaterial = ground;
            }
        }
    }
}
