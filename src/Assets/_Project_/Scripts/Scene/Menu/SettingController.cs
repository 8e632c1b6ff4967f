/*
 * Runs the settings popup. It loads the saved music and sound volumes into sliders, sets the
 * labels in the system language each time it is enabled, and writes slider changes back to the
 * shared singleton. Every close path plays the same shrink-and-fade tween ending in
 * CallbackShowOff. That callback restores time, resumes looped sound and clears the option flag.
 * It then acts on any share or main-menu choice recorded before the tween started.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SettingController : MonoBehaviour {
    private Singleton S_Singleton;
    public SoundsController SC_Sounds;
    public GameObject GO_Panel;
    public GameObject GO_Window;

    private float fMusicVolume;     // 배경음 볼륨
    private float fSoundVolume;     // 효과음 볼륨

    public Text Txt_Music;          // 배경음 텍스트
    public Text Txt_Sound;          // 효과음 텍스트
    public Text Txt_Main;           // 메인 버튼 텍스트

    public Slider S_MusicVolume;    // 배경음 슬라이더
    public Slider S_SoundVolume;    // 효과음 슬라이더

    /// <summary>
    /// Set when share is pressed, so sharing starts only after the popup has finished closing; it
    /// is cleared in the callback.
    /// </summary>
    private bool bShare;            // 공유하기 누름 체크
    public NativeShare NS_Share;    // 공유하기 버튼

    public GameObject GO_Close;     // 다시보기 설정창 끔
    public GameObject GO_Main;      // 메인 버튼
    private bool bMainMenu;         // 메인 메뉴 선택 체크

	// Use this for initialization
	void Start () {
        S_Singleton = Singleton.instance;
        // Volumes load once at start, while labels reload in OnEnable because the popup can be
        // shown many times.
        LoadConfig();
    }

    private void OnDestroy()
    {
        S_Singleton = null;
        SC_Sounds = null;
        GO_Panel = null;
        GO_Window = null;
        S_MusicVolume = null;
        S_SoundVolume = null;
        Txt_Music = null;
        Txt_Sound = null;
        Txt_Main = null;
        GO_Close = null;
        GO_Main = null;
    }

    private void OnEnable()
    {
        GO_Panel.SetActive(true);
        InitLanguage();
    }

    private void OnDisable()
    {
        GO_Panel.SetActive(false);
    }

    // Update is called once per frame
    void Update () {

        if (S_Singleton.GetShowOptionPopup())
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                SC_Sounds.PlayClick();

                GO_Window.transform.DOScale(Vector3.zero, 0.4f).SetEase(Ease.InBack).SetUpdate(true);
                GO_Window.GetComponent<Image>().DOFade(0.0f, 0.4f).SetEase(Ease.Linear).SetUpdate(true).OnComplete(CallbackShowOff);
            }
        }
    }

    private void LoadConfig()
    {
        fMusicVolume = (float)S_Singleton.GetMusicVolume();
        // Copying the stored volume into the slider clamps it to the slider's own minimum and
        // maximum.
        S_MusicVolume.value = fMusicVolume;

        fSoundVolume = (float)S_Singleton.GetSoundVolume();
        S_SoundVolume.value = fSoundVolume;
    }

    private void InitLanguage()
    {
        string sLanguage = Application.systemLanguage.ToString();

        if (sLanguage.Equals("Korean"))
        {
            Txt_Music.text = "음악";
            Txt_Sound.text = "효과음";
            Txt_Main.text = "메인화면";
        }
        else if (sLanguage.Equals("Japanese"))
        {
            Txt_Music.text = "音楽";
            Txt_Sound.text = "効果音";
            Txt_Main.text = "メイン画面";
        }
        else
        {
            Txt_Music.text = "Music";
            Txt_Sound.text = "Sound";
            Txt_Main.text = "Main";
        }
    }

    public void Slider_MusicVolume()
    {
        fMusicVolume = S_MusicVolume.value;
        // Called when the slider changes, and passes the new value straight to the singleton.
        S_Singleton.SetMusicVolume(fMusicVolume);
    }

    public void Slider_SoundVolume()
    {
        fSoundVolume = S_SoundVolume.value;
        S_Singleton.SetSoundVolume(fSoundVolume);
    }

    public void OnClickMainMenu()
    {
        // Music stops at once, before the 0.4 s close tween; the menu scene loads only when the
        // tween completes.
        S_Singleton.StopMusic();

        bMainMenu = true;
        
        GO_Window.transform.DOScale(Vector3.zero, 0.4f).SetEase(Ease.InBack).SetUpdate(true);
        GO_Window.GetComponent<Image>().DOFade(0.0f, 0.4f).SetEase(Ease.Linear).SetUpdate(true).OnComplete(CallbackShowOff);
    }

    public void OnClickClose()
    {
        SC_Sounds.PlayClick();

        GO_Window.transform.DOScale(Vector3.zero, 0.4f).SetEase(Ease.InBack).SetUpdate(true);
        GO_Window.GetComponent<Image>().DOFade(0.0f, 0.4f).SetEase(Ease.Linear).SetUpdate(true).OnComplete(CallbackShowOff);
    }

    public void OnClickShare()
    {
        // Unlike the close button, this plays no click sound here, because NativeShare plays one
        // when sharing starts.
        bShare = true;

        GO_Window.transform.DOScale(Vector3.zero, 0.4f).SetEase(Ease.InBack).SetUpdate(true);
        GO_Window.GetComponent<Image>().DOFade(0.0f, 0.4f).SetEase(Ease.Linear).SetUpdate(true).OnComplete(CallbackShowOff);        
    }

    public void CallbackShowOff()
    {
        // Restores normal time first, since the popup may have been open with timeScale 0; the
        // tweens themselves run on unscaled time.
        Time.timeScale = 1.0f;
        SC_Sounds.ResumeLoopSound();
        S_Singleton.SetShowOptionPopup(false);
        GO_Window.SetActive(false);

        // Share is handled before the main-menu check, and both flags take effect only here, after
        // the window is hidden.
        if (bShare)
        {
            bShare = false;
            NS_Share.OnClickShare();
        }
        
        if (bMainMenu)
        {
            // Loading the menu scene also destroys this popup, so bMainMenu needs no reset.
            SceneManager.LoadScene("02.Menu");
        }
    }
}
