/*
 * Plays a five-image story sequence with a typed, localized title for chapter 0 or chapter 100.
 * Start takes the chapter from storage or from CalcChapter. Init then sets the title and, for
 * chapter 100, the first image's sprite. CallbackTitle types the title; after that the cover fades
 * out, the first image shows and bLoadEnd lets taps through. Each tap fades in the next image and
 * hides the previous one once the fade ends. After the fifth image the music stops and the scene
 * changes to the menu, the first tutorial chapter or the loading scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class MoiveController : MonoBehaviour
{
    Singleton S_Singleton;
    public SoundsController SC_Sounds;
    string sLanguage;
    int iChapter;

    public GameObject GO_Base;
    public GameObject GO_SettingWindow;
    public GameObject GO_SettingButton;
    public GameObject GO_Title;
    public Image Img_Title;
    string sTitle;
    public Text Txt_Title;
    /// <summary>
    /// Number of title characters that have already had a typing sound.
    /// </summary>
    int iBeforeTitleCount;
    /// <summary>
    /// iCurrentIndex is the image on screen. iEndIndex, set to 5 in Init, is one past the last
    /// image, so GO_Illur needs five entries.
    /// </summary>
    int iCurrentIndex, iEndIndex;
    public GameObject[] GO_Illur;
    /// <summary>
    /// False while a fade is running, so taps can't skip past the current image before it has
    /// finished appearing.
    /// </summary>
    bool bLoadEnd;

    void Start()
    {
        S_Singleton = Singleton.instance;

        // With the movie-list flag set the stored chapter is used; otherwise CalcChapter works it
        // out.
        if ((bool)S_Singleton.GetMovieList())
            iChapter = (int)S_Singleton.GetChapter();
        else
            iChapter = S_Singleton.CalcChapter();


        Init();

        if (!S_Singleton.GetNoAds())
            S_Singleton.HideBannerAD();
    }

    void OnDestroy()
    {
        S_Singleton = null;
        SC_Sounds = null;
        GO_Base = null;
        GO_SettingWindow = null;
        GO_SettingButton = null;
        GO_Title = null;
        Img_Title = null;
        Txt_Title = null;
        for (int i = 0; i < 5; i++) {
            GO_Illur[i] = null;
        }
    }

    void Init()
    {
        GO_SettingWindow.SetActive(false);
        iEndIndex = 5;
        sLanguage = Application.systemLanguage.ToString();

        switch (iChapter)
        {
            case 0: //프롤로그
                if (sLanguage.Equals("Korean"))
                    sTitle = "프롤로그";
                else if (sLanguage.Equals("Japanese"))
                    sTitle = "プロローグ";
                else
                    sTitle = "Prologue";

                break;
            case 100: //에필로그
                if (sLanguage.Equals("Korean")) {
                    sTitle = "에필로그";
                    // Only chapter 100 swaps the first image, loading a per-language sprite from
                    // Resources.
                    GO_Illur[0].GetComponent<Image>().sprite = Resources.Load<Sprite>("Img_Story/Illur/12"); }
                else if (sLanguage.Equals("Japanese")) {
                    sTitle = "エピローグ";
                    GO_Illur[0].GetComponent<Image>().sprite = Resources.Load<Sprite>("Img_Story/Illur/13"); }
                else {
                    sTitle = "Epilogue";
                    GO_Illur[0].GetComponent<Image>().sprite = Resources.Load<Sprite>("Img_Story/Illur/14"); }

                break;
        }
    }

    void Update()
    {
        if(!(bool)S_Singleton.GetShowOptionPopup() &&
            Input.GetKeyDown(KeyCode.Escape)) 
        { OnClickSettings(); }
    }

    void ShowMovie()
    {
        bLoadEnd = false;
        GO_Illur[iCurrentIndex].SetActive(true);
        // From() makes the fade start at alpha 0 and rise to the image's current alpha over one
        // second.
        GO_Illur[iCurrentIndex].GetComponent<Image>().DOFade(0f, 1f).From().SetEase(Ease.Linear).SetAutoKill(true).
            OnComplete(CallbackShowMovie);
    }

    public void CallbackTitle()
    {
        GO_Base.SetActive(false);
        Txt_Title.DOText(sTitle, 1f).SetDelay(1f).SetEase(Ease.Linear).SetAutoKill(true).OnUpdate(TypingEffect).OnComplete(CallbackShowCoverOff);
    }

    void TypingEffect()
    {
        // DOText reveals sTitle over one second, and this runs every tween update. A sound plays
        // when the text has exactly one more character than counted.
        if (Txt_Title.text.Length - iBeforeTitleCount == 1) {
            iBeforeTitleCount++;
            SC_Sounds.PlayTyping();
        }
    }

    void CallbackShowCoverOff()
    {
        GO_SettingButton.SetActive(true);
        GO_Illur[0].SetActive(true);
        Img_Title.DOFade(0f, 1f).SetDelay(2f).SetEase(Ease.Linear).SetAutoKill(true).OnComplete(EndShowCoverOff);
        Txt_Title.DOFade(0f, 1f).SetDelay(2f).SetEase(Ease.Linear).SetAutoKill(true);
    }

    void EndShowCoverOff()
    {
        GO_Title.SetActive(false);
        bLoadEnd = true;

        if (!S_Singleton.IsPlayMusic()) { S_Singleton.PlayMusic(); }
    }

    void CallbackShowMovie()
    {
        // Hides the image before the one that just faded in, so the old image stays visible
        // underneath for the whole fade.
        GO_Illur[iCurrentIndex - 1].SetActive(false);
        bLoadEnd = true;
    }

    public void OnClickSettings()
    {
        // None of this class's tweens use SetUpdate(true), so a time scale of 0 also freezes any
        // fade in progress while settings are open.
        Time.timeScale = 0f;
        SC_Sounds.PlayClick();
        S_Singleton.SetShowOptionPopup(true);
        GO_SettingWindow.SetActive(true);
    }

    public void OnClickScreen()
    {
        if (!bLoadEnd)
            return;

        SC_Sounds.PlayClick();

        iCurrentIndex++;

        if (iCurrentIndex < iEndIndex)
        {
            ShowMovie();
        }
        else
        {
            S_Singleton.StopMusic();

            if ((bool)S_Singleton.GetMovieList())
            {
                SceneManager.LoadScene("02.Menu");
            }
            else
            {
                // Chapter 0 raises the story list by one and saves chapter 11 before it loads the
                // first chapter scene.
                if (iChapter == 0) { S_Singleton.SaveStoryList((int)S_Singleton.GetStoryList() + 1); S_Singleton.SaveChapter(11); SceneManager.LoadScene("01.Ch1_1"); } // 튜토리얼 1-1 이동
                if (iChapter == 100) { SceneManager.LoadScene("03.Loading"); } // 엔딩 씬 이동
            }
        }
    }
}
