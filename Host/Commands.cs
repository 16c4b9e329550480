// The typed commands of the example player. Each command steps the frames it needs.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Host
{
    /// <summary>
    /// Each command steps at least one frame before returning, through Player.Step, Player.Wait or
    /// the Touch helper, so the next command sees the state that the previous one caused.
    /// </summary>
    public static class Commands
    {
        /// <summary>Runs one command line; false once the player has quit.</summary>
        public static bool Run(string line)
        {
            // Runs of spaces give no empty words, so "tap  Start" works like "tap Start"; a blank
            // line does nothing and keeps the player running.
            string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return true;
            switch (words[0])
            {
                case "tap": Tap(Arg(words, 1)); break;
                case "drag": Drag(Arg(words, 1), Arg(words, 2)); break;
                // Enum.Parse is case-sensitive here and throws on a name that is not a KeyCode
                // member, so "escape" fails where "Escape" works.
                case "key": Player.Key((KeyCode)Enum.Parse(typeof(KeyCode), Arg(words, 1))); Player.Step(); break;
                // Parsing with the invariant culture reads "0.5" as half a second on any machine
                // locale; a value that is not a number makes float.Parse throw.
                case "wait": Player.Wait(float.Parse(Arg(words, 1), CultureInfo.InvariantCulture)); Status(); break;
                case "pause": Player.Pause(true); Player.Step(); break;
                case "resume": Player.Pause(false); Player.Step(); break;
                case "show": Show(); break;
                case "prefs": foreach (string p in Player.Prefs()) Player.Print(p); break;
                case "quit": Player.Quit(); break;
                default: Player.Print("Commands: tap NAME | drag FROM TO | key Escape|Menu | wait SECONDS | pause | resume | show | prefs | quit"); break;
            }
            // Program's read loop stops as soon as this is false.
            return !Player.quitRequested;
        }

        private static string Arg(string[] words, int index)
        {
            // A missing argument becomes the empty string instead of an index error.
            return index < words.Length ? words[index] : string.Empty;
        }

        /// <summary>Drawn quads, topmost first.</summary>
        public static GUIQuadObj[] Quads()
        {
            // The order matches GUIManager.QuadAt: lower GUIDepth first, and among equal depths
            // the later-created quad (higher order) first. Disabled quads are still listed, so
            // tapping one sends the touch to whatever enabled quad QuadAt finds at that point.
            return Object.FindObjectsOfType(typeof(GUIQuadObj)).Cast<GUIQuadObj>().Where(q => q.Drawn)
                .OrderBy(q => q.GUIDepth).ThenByDescending(q => q.order).ToArray();
        }

        /// <summary>The drawn quad of that name, or else the one whose name holds the text.</summary>
        public static GUIQuadObj Find(string name)
        {
            GUIQuadObj[] quads = Quads();
            // An exact name wins over a substring match, and each search takes the topmost match,
            // so "Level" picks a quad named exactly "Level" before any longer name that contains
            // it.
            return quads.FirstOrDefault(q => q.name == name) ?? quads.FirstOrDefault(q => q.name.Contains(name));
        }

        /// <summary>A quad's location, or a screen point written "x,y".</summary>
        private static Vector2? Point(string target)
        {
            string[] xy = target.Split(',');
            float x, y;
            // Only exactly two parts that both parse count as a point, for example "427,300";
            // anything else is looked up as a quad name.
            if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x) && float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
                return new Vector2(x, y);
            GUIQuadObj quad = Find(target);
            if (quad == null) Player.Print("[Host] No quad " + target);
            // A null result makes Tap and Drag do nothing beyond the printed message.
            return quad == null ? (Vector2?)null : quad.Location;
        }

        public static void Touch(Vector2 position, TouchPhase phase, Vector2 delta = default(Vector2))
        {
            Player.Touch(new Touch { position = position, phase = phase, deltaPosition = delta });
            // One touch per frame, so GUIManager.Update sees each phase in its own frame.
            Player.Step();
        }

        public static void Tap(string target)
        {
            Vector2? p = Point(target);
            if (p == null) return;
            Touch(p.Value, TouchPhase.Began);
            Touch(p.Value, TouchPhase.Ended);
            // Began and Ended take a frame each, and this third frame lets the effects of the
            // release run once more before the next command.
            Player.Step();
        }

        public static void Drag(string from, string to)
        {
            Vector2? a = Point(from), b = Point(to);
            if (a == null || b == null) return;
            Touch(a.Value, TouchPhase.Began);
            Vector2 last = a.Value;
            // Five moves at fractions 0.2 to 1.0 of the way. From (0,0) to (100,50) the touch
            // moves to (20,10), (40,20) and on to (100,50), each with a delta of (20,10). With
            // Began, Ended and the final step, that makes eight frames in all.
            for (int i = 1; i <= 5; i++)
            {
                Vector2 p = a.Value + (b.Value - a.Value) * (i / 5f);
                Touch(p, TouchPhase.Moved, p - last);
                last = p;
            }
            Touch(b.Value, TouchPhase.Ended);
            Player.Step();
        }

        private static void Status()
        {
            GameObject go = GameObject.Find("GameRef");
            GameRef gr = go == null ? null : go.GetComponent<GameRef>();
            // The Unity object test on gameCtr also treats a destroyed controller as absent, and
            // the plain scene-and-time line is printed instead.
            if (gr != null && gr.gameCtr)
                Player.Print(string.Format("[Host] {0} map {1} wave {2}/{3} life {4} money {5} monsters {6}", Application.loadedLevelName,
                    GameControl.mapIndex, gr.gameCtr.nowLevel, gr.gameCtr.totalLevel, gr.gameCtr.nowLife, gr.gameCtr.totalMoney, gr.gameCtr.monsterCount));
            else
                Player.Print("[Host] " + Application.loadedLevelName + " t=" + Time.time.ToString("0.0", CultureInfo.InvariantCulture));
        }

        public static void Show()
        {
            Player.Print("[Host] Scene " + Application.loadedLevelName);
            foreach (GUIQuadObj q in Quads())
            {
                // The printed size is the scaled size truncated to whole pixels; width 200 at
                // scale 0.5 prints as 100.
                string line = "  " + q.name + " @" + q.Location + " " + (int)(q.Width * q.Scale.x) + "x" + (int)(q.Height * q.Scale.y) + " uv" + q.UV;
                // Alpha is printed only when the quad is partly transparent.
                if (q.Tint.a < 1) line += " alpha " + q.Tint.a.ToString("0.00", CultureInfo.InvariantCulture);
                if (!q.Enabled) line += " disabled";
                if (q.tag == "MainMenu") line += " *";
                Player.Print(line);
            }
            // Texts, sprites, animations and meshes come after the quads. Each list has its own
            // filter: enabled texts, sprites that are playing and not hidden, animations played at
            // least once, and meshes whose renderer is enabled.
            foreach (GUITextObj text in Object.FindObjectsOfType(typeof(GUITextObj)).Cast<GUITextObj>().Where(t => t.Enabled))
                Player.Print("  text \"" + text.Text + "\" @" + text.Location);
            foreach (PackedSprite ps in Object.FindObjectsOfType(typeof(PackedSprite)).Cast<PackedSprite>().Where(s => !s.hidden && s.playing))
                Player.Print("  sprite " + (ps.transform.parent ? ps.transform.parent.name + "/" : "") + ps.name + " anim " + ps.curAnimIndex);
            foreach (Animation a in Object.FindObjectsOfType(typeof(Animation)).Cast<Animation>().Where(a => a.playCount > 0))
                Player.Print("  animation " + a.name + " played " + a.playCount);
            foreach (MeshFilter f in Object.FindObjectsOfType(typeof(MeshFilter)).Cast<MeshFilter>().Where(f => f.sharedMesh != null && f.renderer && f.renderer.enabled))
                Player.Print("  mesh " + f.name + " " + f.sharedMesh.vertices.Length + " vertices");
        }
    }
}
