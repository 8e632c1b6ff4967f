/*
 * Runs the main menu. On start it hides the banner, makes sure music is playing, reads the current
 * chapter from the shared singleton, and hides the story list and, for market values above 2, the
 * ads button. Play waits a second, stops the music and loads either a chapter's opening scene or
 * the loading scene, based on the chapter read at start. The story-list flag in the singleton
 * decides whether Update's Escape check may quit.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuController : MonoBehaviour {
    private Singleton S_Singleton;
    public SoundsController SC_Sounds;
    private int iChapter;

    public GameObject GO_StoryListWindow;
    public GameObject GO_AdsButton;

	// Use this for initialization
	void Start () {
        S_Singleton = Singleton.instance;

        if (!S_Singleton.GetNoAds())
        {
            S_Singleton.HideBannerAD();
        }

        if (!S_Singleton.IsPlayMusic())
        {
            S_Singleton.PlayMusic();
        }

        // Read once here; CallLoading uses this cached value, so a chapter change after Start is
        // not seen until the scene reloads.
        iChapter = S_Singleton.CalcChapter();

        GO_StoryListWindow.SetActive(false);

        if ((int)S_Singleton.GetMarket() > 2)
        {
            GO_AdsButton.SetActive(false);
        }
    }

    private void OnDestroy()
    {
        S_Singleton = null;
        SC_Sounds = null;
        GO_StoryListWindow = null;
        GO_AdsButton = null;
    }

    // Update is called once per frame
    void Update () {

        // While the story list popup is flagged as open, Escape is left to that popup and does not
        // quit the app.
        if (!S_Singleton.GetShowStoryListPopup())
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Application.Quit();
            }
        }
    }

    public void OnClick_Play()
    {
        SC_Sounds.PlayGame();
        S_Singleton.SetbMovieList(false);

        StartCoroutine("CallLoading");
    }

    private IEnumerator CallLoading()
    {
        // This wait uses scaled time, so it would never finish while Time.timeScale is 0.
        yield return new WaitForSeconds(1.0f);

        if (S_Singleton.IsPlayMusic())
        {
            S_Singleton.StopMusic();
        }

        // Chapter 0 goes to the prologue. Chapters 14, 22, 32, 42 and 52 mark boundaries: each
        // raises the story list count by one, saves the next stage and opens that chapter's first
        // scene, while 52 saves stage 1 and opens the epilogue. Every other value goes through the
        // loading scene.
        if (iChapter == 0)
        {
            SceneManager.LoadScene("00.Prologue");
        }
        else if (iChapter == 14)
        {
            S_Singleton.SaveStoryList(S_Singleton.GetStoryList() + 1);
            S_Singleton.SaveStage(2);
            SceneManager.LoadScene("05.Ch2_1");
        }
        else if (iChapter == 22)
        {
            S_Singleton.SaveStoryList(S_Singleton.GetStoryList() + 1);
            S_Singleton.SaveStage(3);
            SceneManager.LoadScene("07.Ch3_1");
        }
        else if (iChapter == 32)
        {
            S_Singleton.SaveStoryList(S_Singleton.GetStoryList() + 1);
            S_Singleton.SaveStage(4);
            SceneManager.LoadScene("09.Ch4_1");
        }
        else if (iChapter == 42)
        {
            S_Singleton.SaveStoryList(S_Singleton.GetStoryList() + 1);
            S_Singleton.SaveStage(5);
            SceneManager.LoadScene("11.Ch5_1");
        }
        else if (iChapter == 52)
        {
            S_Singleton.SaveStoryList(S_Singleton.GetStoryList() + 1);
            S_Singleton.SaveStage(1);
            SceneManager.LoadScene("13.Epilogue");
        }
        else
        {
            SceneManager.LoadScene("03.Loading");
        }
    }

    public void OnClickAdsList()
    {
        SC_Sounds.PlayClick();

        // Only market values 0, 1 and 2 open a store page; any other value does nothing beyond the
        // click sound.
        if ((int)S_Singleton.GetMarket() == 0)
        {
            Application.OpenURL("https://play.google.com/store/apps/dev?id=6606197575519776775");
        }
        else if ((int)S_Singleton.GetMarket() == 1)
        {
            Application.OpenURL("onestore://common/search/syveria");
        }
        else if ((int)S_Singleton.GetMarket() == 2)
        {
            Application.OpenURL("itms-apps://itunes.apple.com/developer/evtetor-cyvivia/id1221262031");            
        }
    }

    public void OnClickStoryList()
    {
        // Freezes scaled time while the story list is open; it stays at 0 until other code
        // restores it.
        Time.timeScale = 0.0f;
        SC_Sounds.PlayClick();
        S_Singleton.SetShowStoryListPopup(true);
        GO_StoryListWindow.SetActive(true);        
    }

    public void OnClick_Exit()
    {
        SC_Sounds.PlayClick();
        Application.Quit();
    }
    
    public void CallbackSoundPop()
    {
        SC_Sounds.PlayBounce();
    }
}
