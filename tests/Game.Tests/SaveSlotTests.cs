/*
 * Checks the user slots on the MainMenu select menu and the DataDictionary helpers behind them.
 * Each slot N keeps a key under "GameN_Key", and the user's own entries are stored under that key
 * as a prefix, for example "1111_UserName". Choosing a slot copies its key to "Game_Key". Deleting
 * a slot removes the prefixed entries and empties the slot.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SaveSlotTests
    {
        [Fact]
        public void TheSelectMenuListsChoosesAndDeletesSlots()
        {
            Play.Start("MainMenu", "ko");
            PlayerPrefs.SetString("Game1_Key", "1111");
            PlayerPrefs.SetString("Game2_Key", "2222");
            PlayerPrefs.SetString("1111_UserName", "Ann");
            PlayerPrefs.SetString("2222_UserName", "Bob");
            Play.Run("tap +-SelectMenu");
            // The list shows the slot number, a dot and the user name taken from the slot's key,
            // so slot 2 reads "2. Bob".
            Assert.Equal("2. Bob", UIMain.textObjs[1].Text);
            Assert.Equal("Untagged", Host.Commands.Find("+-NewUser").tag);

            Play.Run("tap UIMain.CheckSelect:2");
            // Choosing slot 2 makes its key the current one.
            Assert.Equal("2222", PlayerPrefs.GetString("Game_Key"));

            Play.Run("tap {Cmd_Delete}");
            Assert.False(PlayerPrefs.HasKey("2222_UserName"));
            Assert.Equal(string.Empty, PlayerPrefs.GetString("Game2_Key"));
            Assert.Equal(1, UIMain.userCount);
            Assert.False(UIMain.textObjs[1].Enabled);
            // After the delete one user is left, the second row is disabled and NewUser's tag
            // changes from "Untagged" to "MainMenu".
            Assert.Equal("MainMenu", Host.Commands.Find("+-NewUser").tag);
        }

        [Fact]
        public void WithoutUsersTheClickButtonsAreDisabled()
        {
            Play.Start("MainMenu", "ko");
            Play.Run("tap +-SelectMenu", "tap UIMain.CheckSelect:1");
            UIMain uiMain = Play.Find<UIMain>();
            Assert.All(uiMain.clickButtons, b => Assert.Equal("Untagged", b.tag));
            // With no users the choice is never logged and every click button stays untagged.
            Assert.False(Play.Logged("CheckSelect:1"));
        }

        [Fact]
        public void DataDictionaryKeepsTheSlotsApart()
        {
            Player.Reset(7);
            string first = DataDictionary.NewKey();
            // Both keys are drawn after the same reset. Slot 3 then holds the first key, so NewKey
            // must return a different one.
            Player.Reset(7);
            PlayerPrefs.SetString("Game3_Key", first);
            Assert.NotEqual(first, DataDictionary.NewKey());

            foreach (string data in DataDictionary.dataNames) PlayerPrefs.SetInt("K" + data, 1);
            PlayerPrefs.SetInt("L_EP", 1);
            // DestroyData removes each listed data name under prefix "K" and leaves other
            // prefixes, such as "L_EP", alone.
            DataDictionary.DestroyData("K");
            Assert.All(DataDictionary.dataNames, data => Assert.False(PlayerPrefs.HasKey("K" + data)));
            Assert.True(PlayerPrefs.HasKey("L_EP"));

            PlayerPrefs.SetString("Game1_Key", "a");
            PlayerPrefs.SetString("Game2_Key", "b");
            PlayerPrefs.SetString("Game3_Key", "c");
            // Removing slot 1 moves each later key down one slot and empties slot 3.
            DataDictionary.UpdateDataTeam(1);
            Assert.Equal("b", PlayerPrefs.GetString("Game1_Key"));
            Assert.Equal("c", PlayerPrefs.GetString("Game2_Key"));
            Assert.Equal(string.Empty, PlayerPrefs.GetString("Game3_Key"));
        }
    }
}
