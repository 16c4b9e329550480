/*
 * Runs the Welcome scene for 8 seconds and checks that it goes on to MainMenu, with the Music
 * object and the Options command in place.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void WelcomeEndsInTheMainMenu()
        {
            Play.Start("Welcome");
            Assert.Equal("Welcome", Application.loadedLevelName);
            Play.Run("wait 8");
            Assert.Equal("MainMenu", Application.loadedLevelName);
            Assert.NotNull(GameObject.Find("Music"));
            Assert.NotNull(Host.Commands.Find("+Options"));
        }
    }
}
