/*
 * Picks a game scene from the stage number saved in the shared singleton and loads it in the
 * background, moving a slider as it loads. Start chooses the scene and then launches the Loading
 * coroutine. That coroutine holds the new scene back until loading reaches its ready point, then
 * lets it switch in.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;

public class LoadingController : MonoBehaviour {
    private Singleton S_Singleton;
    public Slider Sli_Loading;
    private int iStage;

    private string sScene = string.Empty;

    // Use this for initialization
    void Start () {
        S_Singleton = Singleton.instance;

        if (!S_Singleton.GetNoAds())
        {
            S_Singleton.HideBannerAD();
        }

        // Stages 1 to 7 each map to their own scene; any other value, including 0 or a negative
        // one, falls through to the eighth game scene.
        iStage = (int)S_Singleton.GetStage();

        if (iStage == 1)
        {
            sScene = "01.Game1";
        }
        else if (iStage == 2)
        {
            sScene = "02.Game2";
        }
        else if (iStage == 3)
        {
            sScene = "03.Game3";
        }
        else if (iStage == 4)
        {
            sScene = "04.Game4";
        }
        else if (iStage == 5)
        {
            sScene = "05.Game5";
        }
        else if (iStage == 6)
        {
            sScene = "06.Game6";
        }
        else if (iStage == 7)
        {
            sScene = "07.Game7";
        }
        else
        {
            sScene = "08.Game8";
        }

        StartCoroutine("Loading");
    }

    private void OnDestroy()
    {
        S_Singleton = null;
        Sli_Loading = null;
    }

    private IEnumerator Loading()
    {
        float fProgress = 0.0f;

        AsyncOperation AO_Loading = SceneManager.LoadSceneAsync(sScene);
        // With activation off, Unity stops reported progress at 0.9 and does not switch scenes
        // until activation is turned back on below.
        AO_Loading.allowSceneActivation = false;

        while (!AO_Loading.isDone)
        {
            // Rescales progress so that 0.9 reads as full: for example, 0.45 / 0.9 gives a slider
            // value of 0.5.
            fProgress = Mathf.Clamp01(AO_Loading.progress / 0.9f);
            Sli_Loading.value = fProgress;

            if (AO_Loading.progress == 0.9f)
            {
                Sli_Loading.value = 1.0f;
                AO_Loading.allowSceneActivation = true;
            }

            yield return null;
        }
    }
}
