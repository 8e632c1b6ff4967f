using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

// Story list window (MenuController.GO_StoryListWindow): MenuController.OnClickStoryList opens it; a story reached plays again
public class StoryListController : MonoBehaviour
{
    Singleton S_Singleton;
    public SoundsController SC_Sounds;

    public GameObject GO_Window;
    public Button[] Btn_Story;
    public GameObject[] GO_Lock;

    // the stories in the order of their scenes, and the chapter each one is played at (the movie scenes read it)
    string[] sScene = { "00.Prologue", "01.Ch1_1", "02.Ch1_2", "03.Ch1_3", "04.Ch1_4", "05.Ch2_1", "06.Ch2_2", "07.Ch3_1", "08.Ch3_2",
                        "09.Ch4_1", "10.Ch4_2", "11.Ch5_1", "12.Ch5_2", "13.Epilogue", "14.Ep1_1", "15.Ep1_2", "16.Ep2_1", "17.Ep2_2" };
    int[] iChapter = { 0, 11, 12, 13, 14, 21, 22, 31, 32, 41, 42, 51, 52, 100, 111, 112, 121, 122 };

    void Awake()
    {
        S_Singleton = Singleton.instance;
    }

    void OnDestroy()
    {
        S_Singleton = null;
        SC_Sounds = null;
        GO_Window = null;
        for (int i = 0; i < 18; i++) {
            Btn_Story[i] = null;
            GO_Lock[i] = null;
        }
    }

    void OnEnable()
    {
        SetupStory();
    }

    void Update()
    {
        if ((bool)S_Singleton.GetShowStoryListPopup() &&
            Input.GetKeyDown(KeyCode.Escape))
        {
            OnClickClose();
        }
    }

    public void OnClickClose()
    {
        SC_Sounds.PlayClick();

        GO_Window.transform.DOScale(Vector3.zero, 0.4f).SetEase(Ease.InBack).SetUpdate(true);
        GO_Window.GetComponent<Image>().DOFade(0f, 0.4f).SetEase(Ease.Linear).SetUpdate(true).OnComplete(CallbackShowOff);
    }

    public void CallbackShowOff()
    {
        Time.timeScale = 1f;
        S_Singleton.SetShowStoryListPopup(false);
        GO_Window.SetActive(false);
    }

    public void OnClickStory(int iParam)
    {
        SC_Sounds.PlayClick();

        S_Singleton.SetbMovieList(true);
        S_Singleton.SaveStorySelected(iParam);
        S_Singleton.SaveChapter(iChapter[iParam]);

        if (S_Singleton.IsPlayMusic())
        {
            S_Singleton.StopMusic();
        }

        CallbackShowOff();
        SceneManager.LoadScene(sScene[iParam]);
    }

    void SetupStory()
    {
        int iStoryList = (int)S_Singleton.GetStoryList();

        for (int i = 0; i < 18; i++)
        {
            // story i is reached once StoryList passed it; a new save (StoryList 1) has not seen the prologue yet
            bool bReached = iStoryList > i && iStoryList > 1;
            Btn_Story[i].enabled = bReached;
            GO_Lock[i].SetActive(!bReached);
        }
    }
}
