/*
 * Plays the loading screen while the next scene loads. RunLoading starts the async load of
 * levelName first when it is set, then stops music and plays a sound. It can also destroy listed
 * objects and clear their textures, and it shows the hidden loading quads. InitLoadingMenu sets
 * the game status to GameOver, rebuilds the loading quads and starts the chick animation without
 * waiting for it.
 */
using System.Collections;
using UnityEngine;
using G;

public class UILoading : MonoBehaviour
{
    public bool autoDestroyOthers;

    public EasySound destroyMusic;

    public Material[] destroyMaterials;
    public GameObject[] destroyObjs;

    public GUIQuadMgr loadingMgr;

    public GUIQuadObj[] hideObjs;

    public MainMenu chickMM;
    public MainMenu lineMM;
    public GUIQuadObj leiObj;

    public MainMenu bounsMM;
    public MainMenu chickBlackMM;
    public GameObject eggParent;
    public Material loadMaterial;
    private GUIQuadObj[] eggObjs;

    public float[] runParams;

    public static string levelName = string.Empty;

    public IEnumerator RunLoading()
    {
        ToOtherScene();
        if (destroyMusic)
            StartCoroutine(destroyMusic.StopMusic());
        if (BgSound.instance)
            BgSound.instance.SendMessage("StopMusic", SendMessageOptions.DontRequireReceiver);
        Sounds.GameSound[8].Play();

        if (autoDestroyOthers)
        {
            DestroyOtherMenus();
        }

        ShowMenus();

        yield return StartCoroutine(InitLoadingMenu());

        print("[Loading]:加载完毕！");
        print("[Loading]:准备跳转场景！");
    }

    private void DestroyOtherMenus()
    {
        foreach (GameObject obj in destroyObjs)
            Destroy(obj);
        // Clearing the textures before UnloadUnusedAssets lets the unloader free them.
        foreach (Material mat in destroyMaterials)
            mat.mainTexture = null;

        Resources.UnloadUnusedAssets();
    }

    private void ShowMenus()
    {
        foreach (GUIQuadObj obj in hideObjs)
            obj.Visible = true;
    }

    private void ToOtherScene()
    {
        print("[Loading]:当前跳转场景目标" + levelName);
        // An empty levelName starts no load and leaves the current scene in place.
        if(levelName != string.Empty)
            Application.LoadLevelAsync(levelName);
    }

    private IEnumerator InitLoadingMenu()
    {
        GameControl.gameStatus = GameStatus.GameOver;

        loadingMgr.ReInitMgr();

        StartCoroutine(chickMM.FPSAni(0.052f));
        yield return 0;
    }

    public void ModifyUVWH(GUIQuadObj obj, UIProperty ui)
    {
        obj.UV = ui.uv;
        obj.Width = ui.width;
        obj.Height = ui.height;
    }
}
