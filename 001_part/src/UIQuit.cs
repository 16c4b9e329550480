/*
 * Handles the Escape and Menu keys by language. For non-English it opens the quit dialog once and
 * pauses time in MainGame. For English it pauses and saves a running MainGame, then asks the
 * Android activity to show its close window.
 */
using UnityEngine;
using G;

public class UIQuit : MonoBehaviour
{
    public MainMenu mm;

    /// <summary>
    /// 是否退出界面开关
    /// </summary>
    public static bool enabled = false;

    // Update is called once per frame
    void Update()
    {
        // The static enabled flag blocks reopening the dialog; nothing in this class sets it back
        // to false.
        if (Multilingual.Language != "en" && !enabled)
        {
            if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu))
            {
                this.mm.AnalysisMenu("QuitBg[+Quit]");
                MainMenu.isNewMenus = false;
                UIQuit.enabled = true;
                if (Application.loadedLevelName == "MainGame")
                {
                    Time.timeScale = 0;
                }
            }
        }
        if (Multilingual.Language == "en")
        {
            if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu))
            {
                if (Application.loadedLevelName == "MainGame")
                {
                    GameRef gameRef = GameObject.Find("GameRef").GetComponent<GameRef>();
                    //暂停界面存储
                    if (Time.timeScale != 0)
                    {
                        // The pause is sent only while time is not already stopped.
                        gameRef.gameOption.onGUIDown(new Touch());
                    }
                    //存储游戏数据
                    if (gameRef != null && GameControl.gameStatus != GameStatus.Shell
                        && GameControl.gameStatus != GameStatus.End
                        && GameControl.gameStatus != GameStatus.GameOver)
                    {
                        // Saving is skipped for the Shell, End and GameOver statuses.
                        gameRef.gameCtr.SaveDataInGame();
                    }
                }

                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        currentActivity.Call("ShowCloseWindow");
                    }
                }

            }
        }
    }
}
