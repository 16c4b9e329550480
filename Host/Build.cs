// Helpers that make the objects of a scene as the editor would have them: quads with a centre
// location in screen pixels (854 x 480), buttons whose name is their menu command, digit templates.
using System;
using UnityEngine;

namespace Host
{
    public static class Build
    {
        public static GameObject Obj(string name, Transform parent = null)
        {
            GameObject go = new GameObject(name);
            if (parent != null) go.transform.parent = parent;
            return go;
        }

        public static T Add<T>(GameObject go) where T : Component
        {
            return go.AddComponent<T>();
        }

        public static T Add<T>(string name, Transform parent = null) where T : Component
        {
            return Obj(name, parent).AddComponent<T>();
        }

        public static GUIQuadObj Quad(string name, Transform parent, float x, float y, int w = 80, int h = 40, int depth = 0)
        {
            GUIQuadObj quad = Add<GUIQuadObj>(name, parent);
            quad.Location = new Vector2(x, y);
            quad.Width = w;
            quad.Height = h;
            quad.GUIDepth = depth;
            return quad;
        }

        /// <summary>A quad with a MainMenu of the given number of frames (frame i at uv (i, 0)).</summary>
        public static MainMenu Menu(string name, Transform parent, float x, float y, int frames = 2, int w = 80, int h = 40, int depth = 0, bool tagged = false)
        {
            GUIQuadObj quad = Quad(name, parent, x, y, w, h, depth);
            if (tagged) quad.tag = "MainMenu";
            MainMenu mm = Add<MainMenu>(quad.gameObject);
            mm.obj = quad;
            mm.menu_uvs = new Vector2[frames];
            mm.menu_wds = new Vector2[frames];
            for (int i = 0; i < frames; i++)
            {
                mm.menu_uvs[i] = new Vector2(i, 0);
                mm.menu_wds[i] = new Vector2(w, h);
            }
            return mm;
        }

        /// <summary>A button: a tagged MainMenu whose name is its command.</summary>
        public static MainMenu Button(string command, Transform parent, float x, float y, int depth = 0, int frames = 2)
        {
            return Menu(command, parent, x, y, frames, 80, 40, depth, true);
        }

        /// <summary>A digit template: frame n shows the digit n.</summary>
        public static MainMenu Digit(string name, Transform parent, float x, float y, int depth = 0)
        {
            return Menu(name, parent, x, y, 10, 20, 30, depth);
        }

        public static MainMenu[] Digits(string name, Transform parent, float x, float y, int count)
        {
            MainMenu[] digits = new MainMenu[count];
            for (int i = 0; i < count; i++) digits[i] = Digit(name + i, parent, x + 20 * i, y);
            return digits;
        }

        /// <summary>A menu root as Command.menus holds it; loaded menus start active.</summary>
        public static GameObject MenuRoot(string name, Transform parent = null)
        {
            return Obj(name, parent);
        }

        public static AudioSource Sound(string name, Transform parent)
        {
            return Add<AudioSource>(name, parent);
        }

        public static T[] Array<T>(int count, Func<int, T> make)
        {
            T[] items = new T[count];
            for (int i = 0; i < count; i++) items[i] = make(i);
            return items;
        }

        public static PackedSprite Sprite(string name, Transform parent, bool hidden = false)
        {
            PackedSprite ps = Add<PackedSprite>(name, parent);
            ps.hidden = hidden;
            return ps;
        }

        public static MeshRenderer Renderer(GameObject go)
        {
            MeshRenderer r = Add<MeshRenderer>(go);
            r.sharedMaterial = new Material { name = go.name };
            return r;
        }

        /// <summary>Scenes share one atlas: every scene loads it through a UIList.</summary>
        public static UIList Atlas(string fileName = "atlas")
        {
            UIList list = Add<UIList>("UIList");
            list.fileName = fileName;
            return list;
        }

        /// <summary>ScenesInit with its Command, MenuControl, SceneEffects and the scene's sounds.</summary>
        public static ScenesInit Init(GameObject[] menus)
        {
            GameObject go = Obj("ScenesInit");
            ScenesInit init = Add<ScenesInit>(go);
            init.cmd = Add<Command>(go);
            init.cmd.menus = menus;
            init.menuControl = Add<MenuControl>(go);
            init.sceneEffects = Add<SceneEffects>(go);
            init.sceneEffects.cover = Quad("Cover", go.transform, 427, 240, 854, 480, -100);
            init.sceneEffects.cover.Visible = false;
            init.sounds = Add<Sounds>(go);
            init.sounds.ThisAS = Array(10, i => Sound("Sound" + i, go.transform));
            init.sounds.gameMusic = Sound("GameMusic", go.transform);
            return init;
        }

        /// <summary>The quit dialog's menus (QuitBg, Quit) and the UIQuit that opens them.</summary>
        public static GameObject[] QuitMenus()
        {
            GameObject quitBg = MenuRoot("QuitBg");
            Quad("QuitBgQuad", quitBg.transform, 427, 240, 854, 480, -30);
            GameObject quit = MenuRoot("Quit");
            Button("{Cmd_CloseQuit}", quit.transform, 360, 220, -31);
            Button("{Cmd_Quit}", quit.transform, 500, 220, -31);
            Add<UIQuit>(Obj("UIQuit")).mm = Add<MainMenu>("QuitCommand");
            return new[] { quitBg, quit };
        }

        /// <summary>Quads of a manager that draws them only once it is initialised.</summary>
        public static void NotDrawn(GUIQuadMgr mgr, GameObject root)
        {
            foreach (Component c in root.GetComponentsInChildren(typeof(GUIQuadObj)))
                mgr.RemoveFromActiveList(((GUIQuadObj)c).mpGUISprite);
        }
    }
}
