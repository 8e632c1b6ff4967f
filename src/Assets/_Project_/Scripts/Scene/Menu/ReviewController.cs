/*
 * Drives the review popup. It sets its text in the system language at start and opens a store page
 * chosen by market value. It closes with a shrink-and-fade tween whose end restores time scale and
 * clears the review flag in the shared singleton. Enabling or disabling the component shows or
 * hides the backing panel with it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ReviewController : MonoBehaviour {
    private Singleton S_Singleton;
    public SoundsController SC_Sounds;
    public GameObject GO_Panel;
    public GameObject GO_Window;

    private string sLanguage;
    public Text Txt_ReviewText;

    // Use this for initialization
    void Start () {
        S_Singleton = Singleton.instance;
        InitLanguage();
    }

    private void OnEnable()
    {
        GO_Panel.SetActive(true);
    }

    private void OnDisable()
    {
        GO_Panel.SetActive(false);
    }

    // Update is called once per frame
    void Update () {

        // Escape closes the popup only while the singleton reports it as shown, using the same
        // close tween as the buttons.
        if (S_Singleton.GetShowReviewPopup())
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                SC_Sounds.PlayClick();

                // SetUpdate(true) runs the tween on unscaled time, so it still plays while
                // Time.timeScale is 0.
                GO_Window.transform.DOScale(Vector3.zero, 0.4f).SetEase(Ease.InBack).SetUpdate(true);
                GO_Window.GetComponent<Image>().DOFade(0.0f, 0.4f).SetEase(Ease.Linear).SetUpdate(true).OnComplete(CallbackShowOff);
            }
        }
    }

    private void InitLanguage()
    {
        sLanguage = Application.systemLanguage.ToString();

        if (sLanguage.Equals("Korean"))
        {
            Txt_ReviewText.text = "나의모모를 즐겨 주셔서 감사합니다.\n\n" +
                                  "게임 리뷰를 해 주시면 여러분 의견을 반영하여 더욱 재미있는 게임을 만들 수 있습니다.";
        }
        else if (sLanguage.Equals("Japanese"))
        {
            Txt_ReviewText.text = "私のモモをお楽しみ頂き、ありがとうございます。\n\n" +
                                  "皆様のご意見を反映してより良いゲーム作りに努めてまいりますので、お手数ですがレビューして頂けますと幸いです。";
        }
        else
        {
            Txt_ReviewText.text = "Thank you for enjoying 'My Momo'.\n\n" +
                                  "Please create your own review and we will be reflected your precious opinions in developing better games.";
        }
    }

    /// <summary>
    /// Runs when the fade tween finishes, so the window stays visible through the whole 0.4 s
    /// animation.
    /// </summary>
    public void CallbackShowOff()
    {
        Time.timeScale = 1.0f;
        S_Singleton.SetShowReviewPopup(false);
        GO_Window.SetActive(false);
    }

    public void OnClickReview()
    {
        SC_Sounds.PlayClick();

        // Market values other than 0 and 2 open no page but still close the popup.
        if ((int)S_Singleton.GetMarket() == 0)
        {
            Application.OpenURL("market://details?id=com.syveria.mymomo");
        }
        else if ((int)S_Singleton.GetMarket() == 2)
        {
            Application.OpenURL("itms-apps://itunes.apple.com/app/id1330548419");
        }

        GO_Window.transform.DOScale(Vector3.zero, 0.4f).SetEase(Ease.InBack).SetUpdate(true);
        GO_Window.GetComponent<Image>().DOFade(0.0f, 0.4f).SetEase(Ease.Linear).SetUpdate(true).OnComplete(CallbackShowOff);
    }

    public void OnClickClose()
    {
        SC_Sounds.PlayClick();

        GO_Window.transform.DOScale(Vector3.zero, 0.4f).SetEase(Ease.InBack).SetUpdate(true);
        GO_Window.GetComponent<Image>().DOFade(0.0f, 0.4f).SetEase(Ease.Linear).SetUpdate(true).OnComplete(CallbackShowOff);    
    }
}
