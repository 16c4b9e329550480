// Starts the game as the phone's player would: registers the scenes, loads Welcome, then reads one
// command a line from standard input (see Commands). Settings: --lang LANGUAGE (default en),
// --width PIXELS (default 854), --prefs FILE (default prefs.txt, kept between runs).
using System;
using System.IO;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string prefs = "prefs.txt";
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--lang") Multilingual.Language = args[i + 1];
                else if (args[i] == "--width") Screen.width = int.Parse(args[i + 1]);
                else if (args[i] == "--prefs") prefs = args[i + 1];
            }
            Player.prefsFile = Path.GetFullPath(prefs);
            Scenes.Register();
            Player.Reset(Environment.TickCount);
            Player.LoadScene("Welcome");
            Player.Step();
            string line;
            while ((line = Console.ReadLine()) != null && Commands.Run(line)) { }
            Player.Quit();
        }
    }
}
