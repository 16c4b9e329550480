/*
 * Plays the head and hand animations, accepts a touch to leave after 2 seconds and leaves on its
 * own 3 seconds later; leaving stops the music, runs the end effect and loads MainMenu.
 */
using UnityEngine;
using System.Collections;

public class UIOver : MonoBehaviour
{
    public EasySound esaySound;
    public MainMenu headMM;
    public MainMenu handMM;
    private bool isOver;
    // Use this for initialization
    IEnumerator Start()
    {
        InitAni();
        yield return new WaitForSeconds(2);
        isOver = true;
        yield return new WaitForSeconds(3);
        // A touch that already started the exit cleared isOver.
        if (isOver)
            StartCoroutine(ToOtherScene());
    }

    void Update()
    {
        if (isOver && Input.touchCount > 0)
        {
            StartCoroutine(ToOtherScene());
        }
    }

    IEnumerator ToOtherScene()
    {
        // Cleared first so later frames with a touch, and the timed exit in Start, do not start a
        // second transition.
        isOver = false;
        SceneEffects.hide = false;

        if (esaySound)
        {
            StartCoroutine(esaySound.StopMusic());
        }
        yield return StartCoroutine(ScenesInit.scene_Effects.EndScenesEffects());
        Application.LoadLevelAsync("MainMenu");
    }
    //初始化动画
    void InitAni()
    {
        StartCoroutine(headMM.FPSAni(0.1f));
        StartCoroutine(handMM.FPSAniReverces(0.1f));
    }
}
