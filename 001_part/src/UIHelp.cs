/*
 * Shows a paged help overlay while the game is paused. InitHelp opens page 1, sets time scale to 0
 * and enables Update, which turns each new first-finger touch into the next page. A page number
 * past maxCount closes the overlay.
 */
using UnityEngine;

public class UIHelp : MonoBehaviour
{
    public GameRef gr;

    private bool isOpen;
    public GUIQuadMgr helpMgr;
    public Material helpMaterial;
    public MeshRenderer helpMesh;

    private string menuName = "-Help";
    private int maxCount = 4;

    private int index = 1;

    private int prevIndex = -1;

    void Update()
    {
        if (!isOpen)
            enabled = false;

        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                print("new touch to help " + index);
                ++index;
                ShowHelp(index);
            }
        }
    }

    public void InitHelp()
    {
        index = 1;
        ShowHelp(index);

        print(prevIndex);

        isOpen = true;
        enabled = true;
        Time.timeScale = 0;

        // The run button takes the UV and size of the "stop" entry.
        UIProperty ui = UIList.uiList["stop"] as UIProperty;
        ModifyUVWH(gr.uiGame.RunObj, ui);

        helpMesh.enabled = true;

        helpMgr.ReInitMgr();
    }

    private void ShowHelp(int nowIndex)
    {
        // Any index above maxCount becomes -1 and closes the overlay: the current page is
        // unloaded, MainMenu.isRun and the game speed come back, and the help texture is freed.
        // Otherwise the previous page is unloaded before the new one loads.
        nowIndex = nowIndex > maxCount ? -1 : nowIndex;

        if (nowIndex != -1)
        {
            MainMenu.isRun = false;

            if(prevIndex != -1)
                ScenesInit.myCmd.LoadMenu(menuName+prevIndex, false);
            ScenesInit.myCmd.LoadMenu(menuName+nowIndex, true);
            prevIndex = nowIndex;

            print("prevIndex is " + prevIndex);
        }
        else
        {
            if (prevIndex != -1)
                ScenesInit.myCmd.LoadMenu(menuName+prevIndex, false);
            MainMenu.isRun = true;
            prevIndex = -1;

            Time.timeScale = GameControl.gameSpeed;

            isOpen = false;
            helpMesh.enabled = false;
            helpMaterial.mainTexture = null;

            Resources.UnloadUnusedAssets();
        }

    }

    public void ModifyUVWH(GUIQuadObj obj, UIProperty ui)
    {
        obj.UV = ui.uv;
        obj.Width = ui.width;
        obj.Height = ui.height;
    }
}
