/*
 * Starts the music when the intro scene begins and hides the loading text. When the intro calls
 * back, it shows that text and loads the menu scene in the background.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class IntroController : MonoBehaviour {
    private Singleton S_Singleton;
    public GameObject GO_LoadingText;

	// Use this for initialization
	void Start () {
        S_Singleton = Singleton.instance;
        S_Singleton.PlayMusic();
        if (GO_LoadingText.activeSelf)
        {
            GO_LoadingText.SetActive(false);
        }
	}

    private void OnDestroy()
    {
        S_Singleton = null;
        GO_LoadingText = null;
    }

    public void CallbackShowLoading()
    {
        // The coroutine is started by name, so the method must keep the name ShowLoading for
        // Unity's string lookup to find it.
        StartCoroutine("ShowLoading");
    }

    private IEnumerator ShowLoading()
    {
        GO_LoadingText.SetActive(true);
        yield return SceneManager.LoadSceneAsync("02.Menu");
    }
}
