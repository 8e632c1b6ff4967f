/*
 * Runs the travel popup that moves the player between eight backgrounds. On enable it sets the
 * eight names from the system language, works out which episode entries are locked, and shows the
 * panel. Picking a different background saves the stage and sets bTravel, then closes the window.
 * Closing scales and fades the window on unscaled time. CallbackShowOff then restores time and
 * sound, clears the popup flag and, if travel was asked for, fades in the load panel before
 * loading the loading scene. Picking the current stage only closes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class TravelController : MonoBehaviour
{
    Singleton S_Singleton;
    public SoundsController SC_Sounds;
    public GameController GC_Controller;
    string sLanguage;

    public GameObject GO_Panel;
    public GameObject GO_Window;
    public GameObject GO_LoadPanel;
    public GameObject GO_Ep1Off, GO_Ep1Lock, GO_Ep1Button, GO_Ep2Off, GO_Ep2Lock, GO_Ep2Button;
    public Text[] Txt_Name;
    /// <summary>
    /// Set by a background click just before closing; CallbackShowOff reads it to decide whether
    /// the close goes on to a scene load.
    /// </summary>
    bool bTravel;

    void Awake()
    {
        S_Singleton = Singleton.instance;
    }

    void OnDestroy()
    {
        S_Singleton = null;
        SC_Sounds = null;
        GC_Controller = null;
        GO_Panel = null;
        GO_Window = null;
        GO_LoadPanel = null;
        GO_Ep2Off = null;
        GO_Ep2Lock = null;
        GO_Ep2Button = null;
        // Txt_Name must hold at least eight entries, one per background, or this loop and
        // InitLanguage throw.
        for (int i = 0; i < 8; i++) {
            Txt_Name[i] = null; }
    }

    void OnEnable()
    {
        InitLanguage();
        SetupAC1();
        GO_Panel.SetActive(true);
    }

    void OnDisable()
    {
        GO_Panel.SetActive(false);
    }

    void Update()
    {
        // Escape acts only while the popup flag is set, so once the popup has been closed it does
        // nothing.
        if ((bool)S_Singleton.GetShowTravelPopup() &&
            Input.GetKeyDown(KeyCode.Escape))
        {
            SC_Sounds.PlayClick();

            // SetUpdate(true) runs both tweens on unscaled time, so they still play while
            // Time.timeScale is 0. Only the fade carries the completion callback, and both last
            // 0.4 s.
            GO_Window.transform.DOScale(Vector3.zero, 0.4f).SetEase(Ease.InBack).SetUpdate(true);
            GO_Window.GetComponent<Image>().DOFade(0f, 0.4f).SetEase(Ease.Linear).SetUpdate(true).OnComplete(CallbackShowOff);
        }
    }

    void InitLanguage()
    {
        // Korean and Japanese get their own names; any other system language falls back to
        // English.
        sLanguage = Application.systemLanguage.ToString();

        if (sLanguage.Equals("Korean"))
        {
            Txt_Name[0].text = "거실"; Txt_Name[1].text = "밀림"; Txt_Name[2].text = "해변"; Txt_Name[3].text = "사막"; Txt_Name[4].text = "우주"; Txt_Name[5].text = "소년의 방"; Txt_Name[6].text = "놀이공원"; Txt_Name[7].text = "소녀의 방";
        }
        else if (sLanguage.Equals("Japanese"))
        {
            Txt_Name[0].text = "居間"; Txt_Name[1].text = "密林"; Txt_Name[2].text = "海辺"; Txt_Name[3].text = "砂漠"; Txt_Name[4].text = "宇宙"; Txt_Name[5].text = "少年の部屋"; Txt_Name[6].text = "遊園地"; Txt_Name[7].text = "少女の部屋";
        }
        else
        {
            Txt_Name[0].text = "Living room"; Txt_Name[1].text = "Jungle"; Txt_Name[2].text = "Beach"; Txt_Name[3].text = "Desert"; Txt_Name[4].text = "Space"; Txt_Name[5].text = "Boy's room"; Txt_Name[6].text = "Park"; Txt_Name[7].text = "Girl's room";
        }
    }

    void SetupAC1()
    {
        // Everything starts locked so that state left from an earlier enable is cleared before the
        // checks below unlock entries.
        GO_Ep1Off.SetActive(true); GO_Ep1Lock.SetActive(true); GO_Ep1Button.SetActive(false);
        GO_Ep2Off.SetActive(true); GO_Ep2Lock.SetActive(true); GO_Ep2Button.SetActive(false);

        // Episode 1 opens when GetMarket() is 3 or more, or below 3 only if GetAC1() is set. For
        // example, market 1 with AC1 false leaves it locked.
        if (S_Singleton.GetMarket() < 3)
        {
            if ((bool)S_Singleton.GetAC1())
            {
                GO_Ep1Off.SetActive(false); GO_Ep1Lock.SetActive(false); GO_Ep1Button.SetActive(true);
            }
        }
        else
        {
            GO_Ep1Off.SetActive(false); GO_Ep1Lock.SetActive(false); GO_Ep1Button.SetActive(true);
        }

        // Episode 2 depends only on the first episode-complete flag, separate from the episode 1
        // rules.
        if (S_Singleton.GetEpComplete(0))
        {
            GO_Ep2Off.SetActive(false); GO_Ep2Lock.SetActive(false); GO_Ep2Button.SetActive(true);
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
        // Makes the body run once even if a second fade completes, for example when Escape starts
        // another close while one is already finishing.
        if (!(bool)S_Singleton.GetShowTravelPopup()) return;

        Time.timeScale = 1f;
        SC_Sounds.ResumeLoopSound();
        S_Singleton.SetShowTravelPopup(false);
        GO_Window.SetActive(false);

        if (bTravel)
        {
            GO_LoadPanel.SetActive(true);
            // The scene loads only after this one-second fade to opaque completes.
            GO_LoadPanel.GetComponent<Image>().DOFade(1f, 1f).SetEase(Ease.Linear).SetAutoKill(true).OnComplete(CallbackTravel);
        }
    }

    void CallbackTravel()
    {
        SceneManager.LoadScene("03.Loading");
    }

    public void OnClickBackground1()
    {
        // Picking the stage already in use just closes; any other choice saves that stage and asks
        // for travel.
        if ((int)S_Singleton.GetStage() == 1) { OnClickClose(); }
        else { S_Singleton.SaveStage(1); bTravel = true; OnClickClose(); } //거실
    }

    public void OnClickBackground2()
    {
        if ((int)S_Singleton.GetStage() == 2) { OnClickClose(); }
        else { S_Singleton.SaveStage(2); bTravel = true; OnClickClose(); } //밀림
    }

    public void OnClickBackground3()
    {
        if ((int)S_Singleton.GetStage() == 3) { OnClickClose(); }
        else { S_Singleton.SaveStage(3); bTravel = true; OnClickClose(); } //해변
    }

    public void OnClickBackground4()
    {
        if ((int)S_Singleton.GetStage() == 4) { OnClickClose(); }
        else { S_Singleton.SaveStage(4); bTravel = true; OnClickClose(); } //사막
    }

    public void OnClickBackground5()
    {
        if ((int)S_Singleton.GetStage() == 5) { OnClickClose(); }
        else { S_Singleton.SaveStage(5); bTravel = true; OnClickClose(); } //우주
    }

    public void OnClickBackground6()
    {
        if ((int)S_Singleton.GetStage() == 6) { OnClickClose(); }
        else { S_Singleton.SaveStage(6); bTravel = true; OnClickClose(); } //소년의 방
    }

    public void OnClickBackground7()
    {
        if ((int)S_Singleton.GetStage() == 7) { OnClickClose(); }
        else {
            S_Singleton.SaveStage(7);

            // When GetSlime(7) is false, the popup state is reset directly, with no close tween
            // and no scene load. The story list then goes up by one before NextChapter runs. The
            // new stage has already been saved on either path.
            if(!S_Singleton.GetSlime(7)) {
                SC_Sounds.PlayClick();
                S_Singleton.SetShowTravelPopup(false);
                Time.timeScale = 1f;
                SC_Sounds.ResumeLoopSound();
                S_Singleton.SaveStoryList((int)S_Singleton.GetStoryList() + 1);
                GC_Controller.NextChapter();
            } else {
                bTravel = true; OnClickClose();
            }
        } //놀이공원
    }

    public void OnClickBackground8()
    {
        if ((int)S_Singleton.GetStage() == 8) { OnClickClose(); }
        else {
            S_Singleton.SaveStage(8);

            // Same branching as background 7, keyed on GetSlime(8).
            if (!S_Singleton.GetSlime(8)) {
                SC_Sounds.PlayClick();
                S_Singleton.SetShowTravelPopup(false);
                Time.timeScale = 1f;
                SC_Sounds.ResumeLoopSound();
                S_Singleton.SaveStoryList((int)S_Singleton.GetStoryList() + 1);
                GC_Controller.NextChapter();
            } else {
                bTravel = true; OnClickClose();
            }
        } //소녀의 방
    }
}
