/*
 * Checks the main menu. The option buttons toggle and save the music and sound volumes, the return
 * scene drops its title into place, and leaving and coming back restores the items' positions.
 * Continue is enabled only by a save flag of exactly 1.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MainMenuTests
    {
        [Fact]
        public void OptionsChangeTheSavedVolumes()
        {
            Play.Start("MainMenu");
            // Music is tapped once and Sound twice, ending with music saved at 1 and sound at 0,
            // and the live volumes match the saved values.
            Play.Run("wait 0.2", "tap Music", "tap Sound", "tap Sound");
            Assert.Equal(1f, PlayerPrefs.GetFloat("Music_Volume"));
            Assert.Equal(0f, PlayerPrefs.GetFloat("Sound_Volume"));
            Assert.Equal(1f, Sounds.music.volume);
            Assert.Equal(1f, EasySound.MaxVolume);
            Assert.Equal(0f, Sounds.GameSound[0].volume);
        }

        [Fact]
        public void TheReturnVariantDropsTheMainScreenIntoPlace()
        {
            Play.Start("MainMenu_Back", "ko");
            // Before any frame runs, the title is not yet at its resting height of 420.
            Assert.NotEqual(420f, Host.Commands.Find("Title").Location.y);
            Play.Run("wait 1");
            Assert.Equal(420f, Host.Commands.Find("Title").Location.y);
        }

        [Fact]
        public void LeavingTheMainScreenMovesItsItemsUpAndComingBackPutsThemWhereTheyStarted()
        {
            Play.Start("MainMenu", "ko");
            Play.Run("wait 1");
            Vector2 title = Host.Commands.Find("Title").Location;
            Play.Run("tap [-MainMenu_Back][+Level]", "wait 0.4");
            Assert.True(Host.Commands.Find("Title").Location.y > title.y);
            Assert.Null(Host.Commands.Find("{Cmd_Level:1}"));
            Play.Run("wait 1", "tap [-Level][+MainMenu_Back]", "wait 1");
            Assert.Equal(title, Host.Commands.Find("Title").Location);
        }

        [Fact]
        public void ContinueNeedsASaveFlagOfExactlyOne()
        {
            Play.Start("MainMenu", "ko");
            GUIQuadObj resume = Host.Commands.Find("{Cmd_Continue}");
            Assert.False(resume.Enabled);
            // A flag of 2 still leaves Continue disabled, and each change needs the scene loaded
            // again and stepped before the new flag takes effect.
            PlayerPrefs.SetInt(DataDictionary.gameKey + UIMain.saveStr, 2);
            Player.LoadScene("MainMenu");
            Player.Step();
            Assert.False(Host.Commands.Find("{Cmd_Continue}").Enabled);
            PlayerPrefs.SetInt(DataDictionary.gameKey + UIMain.saveStr, 1);
            Player.LoadScene("MainMenu");
            Player.Step();
            Assert.True(Host.Commands.Find("{Cmd_Continue}").Enabled);
        }
    }
}
