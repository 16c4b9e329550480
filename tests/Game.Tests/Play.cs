// Drives the scenes as Host builds them, through the stand-in player, from an empty save.
using System.Linq;
using G;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public static class Play
    {
        /// <summary>Empty prefs and a fresh game state, then the scene built and one frame run.</summary>
        public static void Start(string scene, string language = "en")
        {
            Player.echo = false;
            Player.prefsFile = null;
            Scenes.Register();
            Player.Reset();
            Multilingual.Language = language;
            MainMenu.isRun = true;
            UIQuit.enabled = false;
            UIMain.isNewGame = false;
            TouchBuild.CancelBuild();
            GameControl.gameStatus = GameStatus.Shell;
            GameControl.mapIndex = 1;
            GameControl.gameMode = GameControl.GameMode.easy;
            GameControl.isWin = false;
            GameControl.isResumed = false;
            Player.LoadScene(scene);
            Player.Step();
        }

        public static void Run(params string[] commands)
        {
            foreach (string c in commands) Commands.Run(c);
        }

        public static bool Logged(string text)
        {
            return Player.log.Any(l => l.Contains(text));
        }

        public static T Find<T>() where T : Object
        {
            return (T)Object.FindObjectsOfType(typeof(T)).FirstOrDefault();
        }
    }
}
