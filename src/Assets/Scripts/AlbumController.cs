/*
 * Shows an album of eight pages, one per character, each revealing which of that character's three
 * grown-up illustrations are unlocked. The unlock states come from the shared Singleton, the same
 * store the adult popup writes to. LoadAlbum reads them again on every enable and page change.
 * Next and Prev step a page index kept within 0 to 7. Closing fades the window on unscaled time
 * before it clears the album flag and resumes the game. The name labels are set once in Awake from
 * the system language.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AlbumController : MonoBehaviour
{
    private Singleton S_Singleton;

    public SoundsController SC_Sounds;
    public GameObject GO_Panel;
    public GameObject GO_Window;
    public GameObject GO_Haha;
    public GameObject GO_Mimi;
    public GameObject GO_Kaka;
    public GameObject GO_Huhu;
    public GameObject GO_Nana;
    public GameObject GO_Bibi;
    public GameObject GO_Baba;
    public GameObject GO_Kiki;
    public GameObject GO_Haha1;
    public GameObject GO_Haha2;
    public GameObject GO_Haha3;
    public GameObject GO_Mimi1;
    public GameObject GO_Mimi2;
    public GameObject GO_Mimi3;
    public GameObject GO_Kaka1;
    public GameObject GO_Kaka2;
    public GameObject GO_Kaka3;
    public GameObject GO_Huhu1;
    public GameObject GO_Huhu2;
    public GameObject GO_Huhu3;
    public GameObject GO_Nana1;
    public GameObject GO_Nana2;
    public GameObject GO_Nana3;
    public GameObject GO_Bibi1;
    public GameObject GO_Bibi2;
    public GameObject GO_Bibi3;
    public GameObject GO_Baba1;
    public GameObject GO_Baba2;
    public GameObject GO_Baba3;
    public GameObject GO_Kiki1;
    public GameObject GO_Kiki2;
    public GameObject GO_Kiki3;
    public Text Txt_Haha;
    public Text Txt_Mimi;
    public Text Txt_Kaka;
    public Text Txt_Huhu;
    public Text Txt_Nana;
    public Text Txt_Bibi;
    public Text Txt_Baba;
    public Text Txt_Kiki;

    /// <summary>
    /// Current page, 0 to 7, one per character in the order Haha, Mimi, Kaka, Huhu, Nana, Bibi,
    /// Baba, Kiki. It is not reset on enable, so reopening the album returns to the last page
    /// viewed.
    /// </summary>
    private int iPage = 0;

    private string sLanguage;

    void Awake()
    {
        S_Singleton = Singleton.instance;
        // The language is read only here, so a change while the object exists does not update the
        // labels.
        sLanguage = Application.systemLanguage.ToString();
        SetLanguage();
    }

    void OnDestroy()
    {
        S_Singleton = null;
        SC_Sounds = null;
        GO_Panel = null;
        GO_Window = null;
        GO_Haha = null;
        GO_Mimi = null;
        GO_Kaka = null;
        GO_Huhu = null;
        GO_Nana = null;
        GO_Bibi = null;
        GO_Baba = null;
        GO_Kiki = null;
        GO_Haha1 = null;
        GO_Haha2 = null;
        GO_Haha3 = null;
        GO_Mimi1 = null;
        GO_Mimi2 = null;
        GO_Mimi3 = null;
        GO_Kaka1 = null;
        GO_Kaka2 = null;
        GO_Kaka3 = null;
        GO_Huhu1 = null;
        GO_Huhu2 = null;
        GO_Huhu3 = null;
        GO_Nana1 = null;
        GO_Nana2 = null;
        GO_Nana3 = null;
        GO_Bibi1 = null;
        GO_Bibi2 = null;
        GO_Bibi3 = null;
        GO_Baba1 = null;
        GO_Baba2 = null;
        GO_Baba3 = null;
        GO_Kiki1 = null;
        GO_Kiki2 = null;
        GO_Kiki3 = null;
        Txt_Haha = null;
        Txt_Mimi = null;
        Txt_Kaka = null;
        Txt_Huhu = null;
        Txt_Nana = null;
        Txt_Bibi = null;
        Txt_Baba = null;
        Txt_Kiki = null;
    }

    /// <summary>
    /// The panel follows this object's active state. The album reloads on each enable, so
    /// illustrations unlocked since the last showing appear.
    /// </summary>
    private void OnEnable()
    {
        GO_Panel.SetActive(true);
        LoadAlbum();
    }

    private void OnDisable()
    {
        GO_Panel.SetActive(false);
    }
    void Update()
    {
        // Escape is handled only while the album flag is set, and it runs the same close sequence
        // as OnClickClose.
        if (S_Singleton.GetShowAlbumPopup())
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                SC_Sounds.PlayClick();
                GO_Window.transform.DOScale(Vector3.zero, 0.4f).SetUpdate(true).SetEase(Ease.InBack);
                // CallbackShowOff waits for the 0.4 second fade, and SetUpdate(true) keeps both
                // tweens running when Time.timeScale is zero.
                GO_Window.GetComponent<Image>().DOFade(0f, 0.4f).SetEase(Ease.Linear).SetUpdate(true).OnComplete(CallbackShowOff);
            }
        }
    }

    /// <summary>
    /// Any language other than Korean or Japanese gets the upper-case English labels.
    /// </summary>
    private void SetLanguage()
    {
        if (sLanguage.Equals("Korean"))
        {
            Txt_Haha.text = "하하";
            Txt_Mimi.text = "미미";
            Txt_Kaka.text = "카카";
            Txt_Huhu.text = "후후";
            Txt_Nana.text = "나나";
            Txt_Bibi.text = "비비";
            Txt_Baba.text = "바바";
            Txt_Kiki.text = "키키";
        }
        else if (sLanguage.Equals("Japanese"))
        {
            Txt_Haha.text = "ハハ";
            Txt_Mimi.text = "ミミ";
            Txt_Kaka.text = "カカ";
            Txt_Huhu.text = "フフ";
            Txt_Nana.text = "ナナ";
            Txt_Bibi.text = "ビビ";
            Txt_Baba.text = "ババ";
            Txt_Kiki.text = "キキ";
        }
        else
        {
            Txt_Haha.text = "HAHA";
            Txt_Mimi.text = "MIMI";
            Txt_Kaka.text = "KAKA";
            Txt_Huhu.text = "HUHU";
            Txt_Nana.text = "NANA";
            Txt_Bibi.text = "BIBI";
            Txt_Baba.text = "BABA";
            Txt_Kiki.text = "KIKI";
        }
    }

    public void OnClickClose()
    {
        SC_Sounds.PlayClick();
        GO_Window.transform.DOScale(Vector3.zero, 0.4f).SetUpdate(true).SetEase(Ease.InBack);
        GO_Window.GetComponent<Image>().DOFade(0f, 0.4f).SetEase(Ease.Linear).SetUpdate(true).OnComplete(CallbackShowOff);
    }

    public void CallbackShowOff()
    {
        // Restores normal game speed and the looped sound once the album has closed; clearing the
        // flag stops Update from handling Escape.
        Time.timeScale = 1f;
        SC_Sounds.ResumeLoopSound();
        S_Singleton.SetShowAlbumPopup(false);
        GO_Window.SetActive(false);
    }

    public void OnClickNext()
    {
        SC_Sounds.PlayClick();
        // On the last page the click still plays its sound, but the page and the display stay as
        // they are. Otherwise the page advances by one, for example from 6 to 7.
        if (iPage == 7)
            return;
        else if (iPage < 7)
            iPage++;
        LoadAlbum();
    }

    public void OnClickPrev()
    {
        SC_Sounds.PlayClick();
        // On the first page the click sounds but nothing reloads; otherwise the page steps back by
        // one, for example from 3 to 2.
        if (iPage == 0)
            return;
        else if (iPage < 8)
            iPage--;
        LoadAlbum();
    }

    /// <summary>
    /// Hides every header and illustration first, so nothing from the previous page stays visible.
    /// It then shows only the current page's header and whichever of its three illustrations the
    /// Singleton reports as unlocked.
    /// </summary>
    private void LoadAlbum()
    {
        GO_Haha1.SetActive(false);
        GO_Haha2.SetActive(false);
        GO_Haha3.SetActive(false);
        GO_Mimi1.SetActive(false);
        GO_Mimi2.SetActive(false);
        GO_Mimi3.SetActive(false);
        GO_Kaka1.SetActive(false);
        GO_Kaka2.SetActive(false);
        GO_Kaka3.SetActive(false);
        GO_Huhu1.SetActive(false);
        GO_Huhu2.SetActive(false);
        GO_Huhu3.SetActive(false);
        GO_Nana1.SetActive(false);
        GO_Nana2.SetActive(false);
        GO_Nana3.SetActive(false);
        GO_Bibi1.SetActive(false);
        GO_Bibi2.SetActive(false);
        GO_Bibi3.SetActive(false);
        GO_Baba1.SetActive(false);
        GO_Baba2.SetActive(false);
        GO_Baba3.SetActive(false);
        GO_Kiki1.SetActive(false);
        GO_Kiki2.SetActive(false);
        GO_Kiki3.SetActive(false);
        GO_Haha.SetActive(false);
        GO_Mimi.SetActive(false);
        GO_Kaka.SetActive(false);
        GO_Huhu.SetActive(false);
        GO_Nana.SetActive(false);
        GO_Bibi.SetActive(false);
        GO_Baba.SetActive(false);
        GO_Kiki.SetActive(false);

        switch (iPage)
        {
            case 0:
                GO_Haha.SetActive(true);
                // Slots 0, 1 and 2 hold grades 1, 2 and 3, the same slots the adult popup saves.
                // For example, if only slot 1 is set, only the second illustration shows.
                if (S_Singleton.GetHahaIllur(0))
                    GO_Haha1.SetActive(true);
                if (S_Singleton.GetHahaIllur(1))
                    GO_Haha2.SetActive(true);
                if (S_Singleton.GetHahaIllur(2))
                    GO_Haha3.SetActive(true);
                break;
            case 1:
                GO_Mimi.SetActive(true);
                if (S_Singleton.GetMimiIllur(0))
                    GO_Mimi1.SetActive(true);
                if (S_Singleton.GetMimiIllur(1))
                    GO_Mimi2.SetActive(true);
                if (S_Singleton.GetMimiIllur(2))
                    GO_Mimi3.SetActive(true);
                break;
            case 2:
                GO_Kaka.SetActive(true);
                if (S_Singleton.GetKakaIllur(0))
                    GO_Kaka1.SetActive(true);
                if (S_Singleton.GetKakaIllur(1))
                    GO_Kaka2.SetActive(true);
                if (S_Singleton.GetKakaIllur(2))
                    GO_Kaka3.SetActive(true);
                break;
            case 3:
                GO_Huhu.SetActive(true);
                if (S_Singleton.GetHuhuIllur(0))
                    GO_Huhu1.SetActive(true);
                if (S_Singleton.GetHuhuIllur(1))
                    GO_Huhu2.SetActive(true);
                if (S_Singleton.GetHuhuIllur(2))
                    GO_Huhu3.SetActive(true);
                break;
            case 4:
                GO_Nana.SetActive(true);
                if (S_Singleton.GetNanaIllur(0))
                    GO_Nana1.SetActive(true);
                if (S_Singleton.GetNanaIllur(1))
                    GO_Nana2.SetActive(true);
                if (S_Singleton.GetNanaIllur(2))
                    GO_Nana3.SetActive(true);
                break;
            case 5:
                GO_Bibi.SetActive(true);
                if (S_Singleton.GetBibiIllur(0))
                    GO_Bibi1.SetActive(true);
                if (S_Singleton.GetBibiIllur(1))
                    GO_Bibi2.SetActive(true);
                if (S_Singleton.GetBibiIllur(2))
                    GO_Bibi3.SetActive(true);
                break;
            case 6:
                GO_Baba.SetActive(true);
                if (S_Singleton.GetBabaIllur(0))
                    GO_Baba1.SetActive(true);
                if (S_Singleton.GetBabaIllur(1))
                    GO_Baba2.SetActive(true);
                if (S_Singleton.GetBabaIllur(2))
                    GO_Baba3.SetActive(true);
                break;
            case 7:
                GO_Kiki.SetActive(true);
                if (S_Singleton.GetKikiIllur(0))
                    GO_Kiki1.SetActive(true);
                if (S_Singleton.GetKikiIllur(1))
                    GO_Kiki2.SetActive(true);
                if (S_Singleton.GetKikiIllur(2))
                    GO_Kiki3.SetActive(true);
                break;
        }
    }
}
