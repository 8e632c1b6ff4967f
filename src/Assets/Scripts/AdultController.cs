/*
 * Shows the grown-up illustration of one of eight characters after it returns, then lets the
 * player close the popup. SetMomo must set the character index first. CallbackShowIllur then
 * closes the other popups, hands the index to the game controller and runs ShowIllur. ShowIllur
 * turns the character's GetChak value into a grade from 1 to 3, records a first-time unlock in the
 * shared Singleton and animates one of 24 illustrations. When the scale tween ends, the grade
 * badge, the localized name and the close button appear. Closing fades the window, clears the
 * popup flag and resumes the game.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AdultController : MonoBehaviour
{
    private Singleton S_Singleton;

    public SoundsController SC_Sounds;
    public GameController GC_Controller;
    public GameObject GO_Window;
    public GameObject GO_ByePanel;
    public GameObject GO_WindowBye;
    public GameObject GO_StorePanel;
    public GameObject GO_WindowStatus;
    public GameObject GO_Effect;
    /// <summary>
    /// Indexed as character times three plus grade minus one, so eight characters need 24 entries;
    /// Init and OnDestroy index 0 to 23.
    /// </summary>
    public GameObject[] GO_MomoIllur;
    /// <summary>
    /// Init resets every illustration to this zero scale, so the tween in ShowIllur grows it from
    /// nothing.
    /// </summary>
    private Vector3 V_IllurOrgin;
    /// <summary>
    /// Alpha 0 makes each illustration start invisible, so the fade in ShowIllur brings it in.
    /// </summary>
    private Color C_AlphaOrigin;
    public GameObject GO_New;
    public GameObject GO_Explation;
    public Text Txt_Explation;
    /// <summary>
    /// One badge per grade; CallbackShowExplation turns on the entry at grade minus one.
    /// </summary>
    public GameObject[] GO_Grade;
    /// <summary>
    /// Indexed by iMomo; ShowIllur reads the chosen character's GetChak value to work out the
    /// grade.
    /// </summary>
    public Character[] C_Momo;
    public GameObject GO_ButtonClose;

    private string sLanguage;
    /// <summary>
    /// Kept in a field because CallbackShowExplation runs later as a tween callback and needs the
    /// grade ShowIllur computed.
    /// </summary>
    private int iGrade = 1;
    /// <summary>
    /// Character index set by SetMomo; the code handles 0 to 7.
    /// </summary>
    private int iMomo;

    void Awake()
    {
        S_Singleton = Singleton.instance;
        V_IllurOrgin = new Vector3(0f, 0f, 0f);
        C_AlphaOrigin = new Color(255f, 255f, 255f, 0f);
    }

    void OnDestroy()
    {
        S_Singleton = null;
        SC_Sounds = null;
        GO_Window = null;
        GO_ByePanel = null;
        GO_WindowBye = null;
        GO_StorePanel = null;
        GO_WindowStatus = null;
        GO_Effect = null;
        // These loop counts must not exceed the inspector array sizes, or the loops throw on an
        // index out of range.
        for (int i = 0; i < 24; i++)
        {
            GO_MomoIllur[i] = null;
        }
        GO_New = null;
        GO_Explation = null;
        Txt_Explation = null;
        for (int i = 0; i < 3; i++)
        {
            GO_Grade[i] = null;
        }
        for (int i = 0; i < 8; i++)
        {
            C_Momo[i] = null;
        }
        GO_ButtonClose = null;
    }

    /// <summary>
    /// Resets the popup each time it is shown, so illustrations, badges, the New marker and the
    /// close button left over from a previous showing do not stay visible.
    /// </summary>
    private void OnEnable()
    {
        Init();
    }

    void Update()
    {
        // Escape closes the popup only while the Singleton says it is showing, and it runs the
        // same close sequence as OnClickClose.
        if (S_Singleton.GetShowAdultPopup())
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                SC_Sounds.PlayClick();
                // SetUpdate(true) runs the tween on unscaled time, so it still plays when
                // Time.timeScale is zero.
                GO_Window.transform.DOScale(Vector3.zero, 0.4f).SetUpdate(true).SetEase(Ease.InBack);
                // CallbackShowOff runs only after the 0.4 second fade finishes, so the window
                // stays active until the animation is done.
                GO_Window.GetComponent<Image>().DOFade(0f, 0.4f).SetEase(Ease.Linear).SetUpdate(true).OnComplete(CallbackShowOff);
            }
        }
    }

    private void Init()
    {
        GO_Effect.SetActive(false);
        for (int i = 0; i < 24; i++)
        {
            GO_MomoIllur[i].transform.localScale = V_IllurOrgin;
            GO_MomoIllur[i].GetComponent<Image>().color = C_AlphaOrigin;
            GO_MomoIllur[i].SetActive(false);
        }
        for (int i = 0; i < 3; i++)
        {
            GO_Grade[i].SetActive(false);
        }
        GO_New.SetActive(false);
        GO_Explation.SetActive(false);
        GO_ButtonClose.SetActive(false);
    }

    public void SetMomo(int iParam)
    {
        iMomo = iParam;
    }

    public void OnClickClose()
    {
        SC_Sounds.PlayClick();
        GO_Window.transform.DOScale(Vector3.zero, 0.4f).SetUpdate(true).SetEase(Ease.InBack);
        GO_Window.GetComponent<Image>().DOFade(0f, 0.4f).SetEase(Ease.Linear).SetUpdate(true).OnComplete(CallbackShowOff);
    }

    public void CallbackShowOff()
    {
        // Restores normal game speed, so any pause that was in effect while the popup was open
        // ends here.
        Time.timeScale = 1f;
        SC_Sounds.ResumeLoopSound();
        // Clearing the flag stops Update from reacting to Escape once the window is gone.
        S_Singleton.SetShowAdultPopup(false);
        GO_Window.SetActive(false);
    }

    /// <summary>
    /// Runs after SetMomo. It hides the bye, store and status windows and clears their flags before
    /// the illustration plays, so those popups do not sit over it.
    /// </summary>
    public void CallbackShowIllur()
    {
        GO_ByePanel.SetActive(false);
        GO_WindowBye.SetActive(false);
        GO_StorePanel.SetActive(false);
        GO_WindowStatus.SetActive(false);
        S_Singleton.SetShowByePopup(false);
        S_Singleton.SetShowStatusPopup(false);
        // Passes the same iMomo that ShowIllur uses next, so the index must already be set.
        GC_Controller.MomoReturn(iMomo);
        ShowIllur();
    }

    private void ShowIllur()
    {
        bool bNew = false;

        // Example: a GetChak value of 85 gives grade 2, so the New check and the save both use
        // slot 1.
        iGrade = CalcGrade(C_Momo[iMomo].GetChak());
        // The grade counts from 1, but the per-character unlock slots are 0 to 2.
        bNew = CalcNew(iGrade - 1);
        if (bNew)
        {
            GO_New.SetActive(true);
            // The unlock is saved only when it is new, so seeing the same grade again shows no New
            // marker.
            SaveIllur(iGrade - 1);
        }
        SC_Sounds.PlayBounce();
        // Each case picks index iMomo * 3 + iGrade - 1; for example, character 2 at grade 3 gives
        // 8.
        switch (iMomo)
        {
            case 0:
                if (iGrade == 1)
                    ShowIllur(0);
                else if (iGrade == 2)
                    ShowIllur(1);
                else if (iGrade == 3)
                    ShowIllur(2);
                break;
            case 1:
                if (iGrade == 1)
                    ShowIllur(3);
                else if (iGrade == 2)
                    ShowIllur(4);
                else if (iGrade == 3)
                    ShowIllur(5);
                break;
            case 2:
                if (iGrade == 1)
                    ShowIllur(6);
                else if (iGrade == 2)
                    ShowIllur(7);
                else if (iGrade == 3)
                    ShowIllur(8);
                break;
            case 3:
                if (iGrade == 1)
                    ShowIllur(9);
                else if (iGrade == 2)
                    ShowIllur(10);
                else if (iGrade == 3)
                    ShowIllur(11);
                break;
            case 4:
                if (iGrade == 1)
                    ShowIllur(12);
                else if (iGrade == 2)
                    ShowIllur(13);
                else if (iGrade == 3)
                    ShowIllur(14);
                break;
            case 5:
                if (iGrade == 1)
                    ShowIllur(15);
                else if (iGrade == 2)
                    ShowIllur(16);
                else if (iGrade == 3)
                    ShowIllur(17);
                break;
            case 6:
                if (iGrade == 1)
                    ShowIllur(18);
                else if (iGrade == 2)
                    ShowIllur(19);
                else if (iGrade == 3)
                    ShowIllur(20);
                break;
            case 7:
                if (iGrade == 1)
                    ShowIllur(21);
                else if (iGrade == 2)
                    ShowIllur(22);
                else if (iGrade == 3)
                    ShowIllur(23);
                break;
        }
    }

    /// <summary>
    /// Takes the illustration index. It scales the image to full size over 1.5 seconds with an
    /// elastic ease and fades it in over 0.5 seconds, both on unscaled time.
    /// </summary>
    private void ShowIllur(int iParam)
    {
        GO_MomoIllur[iParam].SetActive(true);
        GO_MomoIllur[iParam].transform.DOScale(1f, 1.5f).SetUpdate(true).SetEase(Ease.OutElastic)
            .OnComplete(CallbackShowExplation).SetAutoKill(true);
        GO_MomoIllur[iParam].GetComponent<Image>().DOFade(1f, 0.5f).SetUpdate(true).SetEase(Ease.Linear)
            .SetAutoKill(true);
    }

    /// <summary>
    /// Runs when the illustration finishes growing. It reveals the effect, the badge for the stored
    /// grade and the localized name, and only then the close button, so the popup cannot be closed
    /// by click mid-animation.
    /// </summary>
    private void CallbackShowExplation()
    {
        GO_Effect.SetActive(true);
        if (iGrade == 1)
            GO_Grade[0].SetActive(true);
        else if (iGrade == 2)
            GO_Grade[1].SetActive(true);
        else
            GO_Grade[2].SetActive(true);
        // The language is read from the device on each showing; anything other than Korean or
        // Japanese uses the English names.
        sLanguage = Application.systemLanguage.ToString();
        if (sLanguage.Equals("Korean"))
            Txt_Explation.text = GetExplationKor(iGrade);
        else if (sLanguage.Equals("Japanese"))
            Txt_Explation.text = GetExplationJap(iGrade);
        else
            Txt_Explation.text = GetExplationEng(iGrade);
        GO_Explation.SetActive(true);
        GO_ButtonClose.SetActive(true);
    }

    /// <summary>
    /// Thresholds: below 70 is grade 1, 70 to 89 is grade 2, and 90 or above is grade 3. For
    /// example, 69 gives 1, 70 gives 2 and 90 gives 3.
    /// </summary>
    private int CalcGrade(int iParam)
    {
        if (iParam < 70)
            return 1;
        else if (iParam >= 70 && iParam < 90)
            return 2;
        return 3;
    }

    /// <summary>
    /// Returns true when the Singleton has no record of this character's illustration at the given
    /// 0-based slot. Any index above 6 uses the last branch.
    /// </summary>
    private bool CalcNew(int iParam)
    {
        if (iMomo == 0)
            return !S_Singleton.GetHahaIllur(iParam);
        else if (iMomo == 1)
            return !S_Singleton.GetMimiIllur(iParam);
        else if (iMomo == 2)
            return !S_Singleton.GetKakaIllur(iParam);
        else if (iMomo == 3)
            return !S_Singleton.GetHuhuIllur(iParam);
        else if (iMomo == 4)
            return !S_Singleton.GetNanaIllur(iParam);
        else if (iMomo == 5)
            return !S_Singleton.GetBibiIllur(iParam);
        else if (iMomo == 6)
            return !S_Singleton.GetBabaIllur(iParam);
        else
            return !S_Singleton.GetKikiIllur(iParam);
    }

    /// <summary>
    /// Records the unlock in the Singleton's per-character store. It uses the same branch order as
    /// CalcNew, so the read and the write concern the same character.
    /// </summary>
    private void SaveIllur(int iParam)
    {
        if (iMomo == 0)
            S_Singleton.SaveHahaIllur(iParam);
        else if (iMomo == 1)
            S_Singleton.SaveMimiIllur(iParam);
        else if (iMomo == 2)
            S_Singleton.SaveKakaIllur(iParam);
        else if (iMomo == 3)
            S_Singleton.SaveHuhuIllur(iParam);
        else if (iMomo == 4)
            S_Singleton.SaveNanaIllur(iParam);
        else if (iMomo == 5)
            S_Singleton.SaveBibiIllur(iParam);
        else if (iMomo == 6)
            S_Singleton.SaveBabaIllur(iParam);
        else
            S_Singleton.SaveKikiIllur(iParam);
    }

    /// <summary>
    /// Korean name for iMomo's form at the given grade; any grade other than 1 or 2 gets the third
    /// name.
    /// </summary>
    private string GetExplationKor(int iParam)
    {
        if(iMomo == 0)
        {
            if (iParam == 1)
                return "꼬마 드래곤 하하";
            else if (iParam == 2)
                return "블루 드래곤 하하";
            else
                return "머큐리 드래곤 하하";
        }
        else if (iMomo == 1)
        {
            if (iParam == 1)
                return "꼬마 드래곤 미미";
            else if (iParam == 2)
                return "레드 드래곤 미미";
            else
                return "루비 드래곤 미미";
        }
        else if (iMomo == 2)
        {
            if (iParam == 1)
                return "꼬마 공룡 카카";
            else if (iParam == 2)
                return "초록 공룡 카카";
            else
                return "공룡왕 카카";
        }
        else if (iMomo == 3)
        {
            if (iParam == 1)
                return "꼬마 사자 후후";
            else if (iParam == 2)
                return "마일드 사자 후후";
            else
                return "사자왕 후후";
        }
        else if (iMomo == 4)
        {
            if (iParam == 1)
                return "앵무새 나나";
            else if (iParam == 2)
                return "오로라 나나";
            else
                return "봉황 나나";
        }
        else if (iMomo == 5)
        {
            if (iParam == 1)
                return "꼬마 비비";
            else if (iParam == 2)
                return "댄디걸 비비";
            else
                return "느와르 비비";
        }
        else if (iMomo == 6)
        {
            if (iParam == 1)
                return "귀여운 바바";
            else if (iParam == 2)
                return "가디언 바바";
            else
                return "세인트 바바";
        }
        else
        {
            if (iParam == 1)
                return "사고뭉치 키키";
            else if (iParam == 2)
                return "젠틀맨 키키";
            else
                return "로얄 로드 키키";
        }
    }

    /// <summary>
    /// Japanese names, with the same branching as GetExplationKor.
    /// </summary>
    private string GetExplationJap(int iParam)
    {
        if (iMomo == 0)
        {
            if (iParam == 1)
                return "チビドラゴン ハハ";
            else if (iParam == 2)
                return "ブルードラゴン ハハ";
            else
                return "マーキュリードラゴン ハハ";
        }
        else if (iMomo == 1)
        {
            if (iParam == 1)
                return "チビドラゴン ミミ";
            else if (iParam == 2)
                return "レッドドラゴン ミミ";
            else
                return "ルビードラゴン ミミ";
        }
        else if (iMomo == 2)
        {
            if (iParam == 1)
                return "チビ恐竜 カカ";
            else if (iParam == 2)
                return "緑の恐竜 カカ";
            else
                return "恐竜の王 カカ";
        }
        else if (iMomo == 3)
        {
            if (iParam == 1)
                return "チビライオン フフ";
            else if (iParam == 2)
                return "マイルドライオン フフ";
            else
                return "ライオンの王 フフ";
        }
        else if (iMomo == 4)
        {
            if (iParam == 1)
                return "オウム ナナ";
            else if (iParam == 2)
                return "オーロラ ナナ";
            else
                return "鳳凰 ナナ";
        }
        else if (iMomo == 5)
        {
            if (iParam == 1)
                return "リトル ビビ";
            else if (iParam == 2)
                return "ダンディーガール ビビ";
            else
                return "ノワール ビビ";
        }
        else if (iMomo == 6)
        {
            if (iParam == 1)
                return "キュート ババ";
            else if (iParam == 2)
                return "ガーディアン ババ";
            else
                return "セイント ババ";
        }
        else
        {
            if (iParam == 1)
                return "問題児 キキ";
            else if (iParam == 2)
                return "ジェントルマン キキ";
            else
                return "ロイヤルロード キキ";
        }
    }

    /// <summary>
    /// English names, used for every system language other than Korean or Japanese.
    /// </summary>
    private string GetExplationEng(int iParam)
    {
        if (iMomo == 0)
        {
            if (iParam == 1)
                return "Little Dragon Haha";
            else if (iParam == 2)
                return "Blue Dragon Haha";
            else
                return "Mercury Dragon Haha";
        }
        else if (iMomo == 1)
        {
            if (iParam == 1)
                return "Little Dragon Mimi";
            else if (iParam == 2)
                return "Red Dragon Mimi";
            else
                return "Ruby Dragon Mimi";
        }
        else if (iMomo == 2)
        {
            if (iParam == 1)
                return "Little Dinosaur Kaka";
            else if (iParam == 2)
                return "Green Dinosaur Kaka";
            else
                return "Dinosaur King Kaka";
        }
        else if (iMomo == 3)
        {
            if (iParam == 1)
                return "Little Lion Huhu";
            else if (iParam == 2)
                return "Mild Lion Huhu";
            else
                return "Lion King Huhu";
        }
        else if (iMomo == 4)
        {
            if (iParam == 1)
                return "Parrot Nana";
            else if (iParam == 2)
                return "Aurora Nana";
            else
                return "Phoenix Nana";
        }
        else if (iMomo == 5)
        {
            if (iParam == 1)
                return "Little Bibi";
            else if (iParam == 2)
                return "Dandy Girl Bibi";
            else
                return "Noir Bibi";
        }
        else if (iMomo == 6)
        {
            if (iParam == 1)
                return "Cute Baba";
            else if (iParam == 2)
                return "Guardian Baba";
            else
                return "Saint Baba";
        }
        else
        {
            if (iParam == 1)
                return "Trouble Maker Kiki";
            else if (iParam == 2)
                return "Gentleman Kiki";
            else
                return "Royal Road Kiki";
        }
    }
}
