/*
 * Drives one modal information popup with three uses: failure messages for purchases and in-app
 * setup, a notice of what a new level unlocks, and a chapter-advance check that lists up to four
 * conditions and offers Next only when all of them hold. Each opening method raises the
 * Singleton's info-popup flag and activates the window, and most of them also set Time.timeScale
 * to 0 and pause the looping sound. Closing by button, by Next or by Escape plays a DOTween
 * shrink-and-fade whose completion calls CallbackShowOff. That callback clears the flag and
 * restores time and sound only when no other popup flag is raised, and it starts the next chapter
 * through GC_Controller if Next was chosen. Every text is picked from the system language: Korean,
 * Japanese, or English for anything else.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class InfoController : MonoBehaviour
{
    #region Private, Protected Veriables

    /// <summary>
    /// Shared game state taken from Singleton.instance in Awake; this class reads popup flags,
    /// level, money, background grades, story progress and chapter code from it, and writes the
    /// info-popup flag and the story counter.
    /// </summary>
    Singleton       S_Singleton;

    #endregion

    #region Public Veriables

    // Sounds
    public SoundsController     SC_Sounds;

    // Character
    public GameController       GC_Controller;

    // popup
    public GameObject           GO_Panel;
    /// <summary>
    /// Window that the close sequence animates: its transform scale and its Image alpha are both
    /// tweened to zero, and CallbackShowOff then deactivates it.
    /// </summary>
    public GameObject           GO_Window;

    // background
    public GameObject           GO_Info;
    /// <summary>
    /// Message body for the failure and level-up methods. Each of them writes the whole text, or
    /// leaves the previous text in place when none of its branches matches.
    /// </summary>
    public Text                 Txt_Info;

    // next
    bool                        bNextChapter    = false;
    /// <summary>
    /// Content root for the chapter-advance view, which NextInit shows. The bNextChapter field just
    /// above records that Next was pressed, so that the close callback advances the chapter once.
    /// </summary>
    public GameObject           GO_Next;
    /// <summary>
    /// Rows for conditions 2 to 4. NextInit shows all three and then hides the rows that the
    /// current chapter does not use.
    /// </summary>
    public GameObject           GO_Condition2;
    public GameObject           GO_Condition3;
    public GameObject           GO_Condition4;

    /// <summary>
    /// Labels of the four condition rows; ShowConditions writes them.
    /// </summary>
    public Text                 Txt_Condition1;
    public Text                 Txt_Condition2;
    public Text                 Txt_Condition3;
    public Text                 Txt_Condition4;

    /// <summary>
    /// Per-condition indicators. NextInit shows all four and then hides each one whose condition
    /// fails, so a visible indicator means that condition held, or that the chapter has no check
    /// for it.
    /// </summary>
    public GameObject           GO_C1;
    public GameObject           GO_C2;
    public GameObject           GO_C3;
    public GameObject           GO_C4;

    /// <summary>
    /// Indexed by slot. NextInit counts an active slime in a checked slot as a failure of condition
    /// 1.
    /// </summary>
    public GameObject[]         GO_Slime;
    /// <summary>
    /// Indexed by slot like GO_Slime. A checked entry whose GetDisappeared returns true makes
    /// condition 4 fail.
    /// </summary>
    public Character[]          C_Momo;

    /// <summary>
    /// Prompt under the conditions; ShowConditions chooses its text by whether all four flags hold.
    /// </summary>
    public Text                 Txt_Next;

    /// <summary>
    /// Name of the Application.systemLanguage enum value, compared with "Korean" and "Japanese";
    /// any other value gets English text.
    /// </summary>
    string          sLanguage;

    /// <summary>
    /// Results of the chapter-advance check. NextInit sets all four to true, then clears each
    /// failing one before ShowConditions reads them.
    /// </summary>
    bool            bCondition1     = false;
    bool            bCondition2     = false;
    bool            bCondition3     = false;
    bool            bCondition4     = false;

    // button
    public GameObject           GO_BtnNext;
    /// <summary>
    /// ShowConditions shows Next and Cancel together when every condition holds, and Close alone
    /// otherwise. NextInit hides all three buttons first, so only one of these two sets is ever
    /// visible.
    /// </summary>
    public GameObject           GO_BtnCancel;
    public GameObject           GO_BtnClose;

    #endregion

    #region Private, Protected Methods

    /// <summary>
    /// Caches the Singleton and the language once. The language is not read again later, so every
    /// text follows the value taken here.
    /// </summary>
    void Awake()
    {
        S_Singleton = Singleton.instance;

        sLanguage = Application.systemLanguage.ToString();
    }

    /// <summary>
    /// Drops the scene references held by this component when it is destroyed.
    /// </summary>
    void OnDestroy()
    {
        S_Singleton         = null;

        SC_Sounds           = null;

        GC_Controller       = null;

        GO_Panel            = null;
        GO_Window           = null;

        GO_Next             = null;
        GO_Condition2       = null;
        GO_Condition3       = null;
        GO_Condition4       = null;

        Txt_Condition1      = null;
        Txt_Condition2      = null;
        Txt_Condition3      = null;
        Txt_Condition4      = null;

        GO_C1               = null;
        GO_C2               = null;
        GO_C3               = null;
        GO_C4               = null;

        // Walks a fixed count of eight slots in both arrays; the bound does not come from the
        // arrays' lengths.
        for (int i = 0; i < 8; i++)
        {
            GO_Slime[i]     = null;
            C_Momo[i]       = null;
        }

        Txt_Next            = null;

        GO_BtnNext          = null;
        GO_BtnCancel        = null;
        GO_BtnClose         = null;
    }
    
    /// <summary>
    /// Enabling this component's object also shows the panel.
    /// </summary>
    void OnEnable()
    {
        GO_Panel.SetActive(true);
    }

    /// <summary>
    /// Disabling hides the panel and both content roots, so the next open shows only the content
    /// root that its opening method activates.
    /// </summary>
    void OnDisable()
    {
        GO_Panel.SetActive(false);
        GO_Info.SetActive(false);
        GO_Next.SetActive(false);
    }

    /// <summary>
    /// While the info-popup flag is raised, Escape closes the window with the same click sound and
    /// tween as OnClickClose. On Android the back key also arrives as Escape.
    /// </summary>
    void Update()
    {
        // The getter result is cast explicitly to bool; the same explicit casts to bool and int
        // are used on every Singleton getter in this file.
        if ((bool)S_Singleton.GetShowInfoPopup())
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                SC_Sounds.PlayClick();

                // SetUpdate(true) runs the tween on unscaled time. The opening methods set
                // Time.timeScale to 0, and a scaled tween would not advance while it is 0.
                GO_Window.transform.DOScale(Vector3.zero, 0.4f).SetUpdate(true).SetEase(Ease.InBack);
                // Both tweens last 0.4 s, and only the fade carries OnComplete, so each close
                // request queues a single CallbackShowOff call.
                GO_Window.GetComponent<Image>().DOFade(0f, 0.4f).SetUpdate(true).SetEase(Ease.Linear).OnComplete(CallbackShowOff);
            }
        }
    }
    #endregion

    #region Public Methods

    /// <summary>
    /// Handler for the close button. It runs the same sound and tween sequence as Escape, and
    /// CallbackShowOff does the actual teardown.
    /// </summary>
    public void OnClickClose()
    {
        SC_Sounds.PlayClick();

        GO_Window.transform.DOScale(Vector3.zero, 0.4f).SetUpdate(true).SetEase(Ease.InBack);
        GO_Window.GetComponent<Image>().DOFade(0f, 0.4f).SetUpdate(true).SetEase(Ease.Linear).OnComplete(CallbackShowOff);
    }

    /// <summary>
    /// Runs when the close fade finishes, whichever way the close was started: button, Escape or
    /// Next.
    /// </summary>
    public void CallbackShowOff()
    {
        // Time and the looping sound come back only when none of the eight other popup flags is
        // raised. Example: if this popup opened over the store popup, the store flag is still
        // true, so timeScale stays 0 and the sound stays paused until that popup closes.
        if ((!(bool)S_Singleton.GetShowOptionPopup()) && (!(bool)S_Singleton.GetShowStatusPopup()) && (!(bool)S_Singleton.GetShowInAppPopup()) &&
            (!(bool)S_Singleton.GetShowStorePopup()) && (!(bool)S_Singleton.GetShowRStorePopup()) && (!(bool)S_Singleton.GetShowBuildPopup()) &&
            (!(bool)S_Singleton.GetShowVCPopup()) && (!(bool)S_Singleton.GetShowAlbumPopup()))
        {
            Time.timeScale = 1;
            SC_Sounds.ResumeLoopSound();
        }

        // Cleared after the check above, which does not look at this flag; from the next frame
        // Update stops reacting to Escape.
        S_Singleton.SetShowInfoPopup(false);

        GO_Window.SetActive(false);

        if (bNextChapter)
        {
            // Reset before NextChapter so that a later close of this popup, through Close or
            // Escape, does not advance a second time.
            bNextChapter = false;

            GC_Controller.NextChapter();
        }
    }

    public void OnClickNext()
    {
        // Ignores further taps until the close callback has run, so one popup raises the story
        // counter by one at most.
        if (bNextChapter) return;

        SC_Sounds.PlayClick();

        bNextChapter = true;

        // Progress is saved at the tap, not in the callback. Example: a stored value of 4 becomes
        // 5 before the window starts to shrink.
        S_Singleton.SaveStoryList((int)S_Singleton.GetStoryList() + 1);

        GO_Window.transform.DOScale(Vector3.zero, 0.4f).SetUpdate(true).SetEase(Ease.InBack);
        GO_Window.GetComponent<Image>().DOFade(0f, 0.4f).SetUpdate(true).SetEase(Ease.Linear).OnComplete(CallbackShowOff);
    }

    /// <summary>
    /// Opens the popup with a purchase-failure message chosen by iParam: 0 is not enough money, 1
    /// is the holding limit reached, 2 is the item already at its top level. Any other value leaves
    /// Txt_Info unchanged.
    /// </summary>
    public void FailBuyItem(int iParam)
    {
        GO_Info.SetActive(true);
        S_Singleton.SetShowInfoPopup(true);
        SC_Sounds.PlayFail();

        // Pauses gameplay until CallbackShowOff sets it back to 1.
        Time.timeScale  = 0;

        SC_Sounds.PauseLoopSound();

        GO_Window.SetActive(true);

        switch (iParam)
        {
            case 0:
                if (sLanguage.Equals("Korean"))
                {
                    // The heading and the reason are separated by a blank line, made of two line
                    // breaks.
                    Txt_Info.text   = "구매 실패" + "\n" + "\n" + "돈이 부족합니다.";
                }
                else if (sLanguage.Equals("Japanese"))
                {
                    Txt_Info.text   = "購入できません。" + "\n" + "\n" + "所持金が不足しています。";
                }
                else
                {
                    Txt_Info.text   = "Purchase failed." + "\n" + "\n" + "You do not have enough money.";
                }
                break;

            case 1:
                if (sLanguage.Equals("Korean"))
                {
                    Txt_Info.text   = "구매 실패" + "\n" + "\n" + "보유할 수 있는 최대치에 도달했습니다.";
                }
                else if (sLanguage.Equals("Japanese"))
                {
                    Txt_Info.text   = "購入できません。" + "\n" + "\n" + "これ以上、所持できません。";
                }
                else
                {
                    Txt_Info.text   = "Purchase failed." + "\n" + "\n" + "You have reached the maximum.";
                }
                break;

            case 2:
                if (sLanguage.Equals("Korean"))
                {
                    Txt_Info.text   = "현재 최고 레벨입니다.";
                }
                else if (sLanguage.Equals("Japanese"))
                {
                    Txt_Info.text   = "現在、最高レベルです。";
                }
                else
                {
                    Txt_Info.text   = "You have reached the highest level.";
                }
                break;
        }
    }

    /// <summary>
    /// Same pausing open sequence as FailBuyItem. The caller's detail text is appended after a
    /// blank line under the translated heading, and is shown as passed.
    /// </summary>
    public void FailInitInapp(string sParam)
    {
        GO_Info.SetActive(true);
        S_Singleton.SetShowInfoPopup(true);
        SC_Sounds.PlayFail();

        Time.timeScale = 0;

        SC_Sounds.PauseLoopSound();

        GO_Window.SetActive(true);

        if (sLanguage.Equals("Korean"))
        {
            Txt_Info.text = "인앱 초기화 실패." + "\n" + "\n" + sParam;
        }
        else if (sLanguage.Equals("Japanese"))
        {
            Txt_Info.text = "アプリ内で商品の初期化に失敗。" + "\n" + "\n" + sParam;
        }
        else
        {
            Txt_Info.text = "In-app initialization failed." + "\n" + "\n" + sParam;
        }
    }

    /// <summary>
    /// Shows a purchase-failure heading plus the caller's detail. This opener leaves Time.timeScale
    /// and the loop sound as they are, yet closing still runs CallbackShowOff, which sets timeScale
    /// to 1 and resumes the loop sound when no other popup flag is raised.
    /// </summary>
    public void FailBuyInapp(string sParam)
    {
        GO_Info.SetActive(true);
        S_Singleton.SetShowInfoPopup(true);
        SC_Sounds.PlayFail();

        GO_Window.SetActive(true);

        if (sLanguage.Equals("Korean"))
        {
            Txt_Info.text = "구매 실패" + "\n" + "\n" + sParam;
        }
        else if (sLanguage.Equals("Japanese"))
        {
            Txt_Info.text = "購入できません。" + "\n" + "\n" + sParam;
        }
        else
        {
            Txt_Info.text = "Purchase failed." + "\n" + "\n" + sParam;
        }
    }

    /// <summary>
    /// Pausing popup that tells the player at least one Momo has to remain. The text is fixed, and
    /// the method itself checks no count.
    /// </summary>
    public void FailByeMomo()
    {
        GO_Info.SetActive(true);
        S_Singleton.SetShowInfoPopup(true);
        SC_Sounds.PlayFail();

        Time.timeScale = 0;

        SC_Sounds.PauseLoopSound();

        GO_Window.SetActive(true);

        if (sLanguage.Equals("Korean"))
        {
            Txt_Info.text = "모모는 최소 1 마리는 존재해야 합니다.";
        }
        else if (sLanguage.Equals("Japanese"))
        {
            Txt_Info.text = "モモは少なくても1匹以上いなければなりません。";
        }
        else
        {
            Txt_Info.text = "There must be at least one Momo.";
        }
    }

    /// <summary>
    /// Shows what the current level unlocks. The level is read from the Singleton after the window
    /// opens, so the text follows the value stored at call time. Only levels 3, 5 and 7 through 20
    /// have text; for any other level Txt_Info keeps what it showed last.
    /// </summary>
    public void LevelUP()
    {
        S_Singleton.SetShowInfoPopup(true);
        GO_Info.SetActive(true);
        SC_Sounds.PlayLevelUpPopup();

        Time.timeScale = 0;

        SC_Sounds.PauseLoopSound();

        GO_Window.SetActive(true);

        int iLevel  = (int)S_Singleton.GetLevel();

        if (iLevel == 3)
        {
            if (sLanguage.Equals("Korean"))
            {
                // The heading uses Unity rich-text size and color tags, which a Text component
                // renders only when its rich-text option is on.
                Txt_Info.text = "<size=30><color=lime>[ 레벨업 ]</color></size>" + "\n" + "\n" + "1. 음성 명령어 추가 : Jump";
            }
            else if (sLanguage.Equals("Japanese"))
            {
                Txt_Info.text = "<size=30><color=lime>[ レベルアップ ]</color></size>" + "\n" + "\n" + "1。音声命令追加 : Jump";
            }
            else
            {
                Txt_Info.text = "<size=30><color=lime>[ Level Up ]</color></size>" + "\n" + "\n" + "1. Added a voice command : Jump";
            }
        }
        else if (iLevel == 5)
        {
            if (sLanguage.Equals("Korean"))
            {
                // Multi-item notices number each unlock and put a blank line between items.
                Txt_Info.text = "<size=30><color=lime>[ 레벨업 ]</color></size>" + "\n" + "\n" + "1. 음성 명령어 추가 : Smile" + "\n" + "\n" +
                                "2. 무기 업그레이드 가능 : 레벨 2" + "\n" + "\n" + "3. 1 장 최고 레벨 도달";
            }
            else if (sLanguage.Equals("Japanese"))
            {
                Txt_Info.text = "<size=30><color=lime>[ レベルアップ ]</color></size>" + "\n" + "\n" + "1。音声命令追加 : Smile" + "\n" + "\n" +
                                "2。武器のアップグレード可能 : レベル 2" + "\n" + "\n" + "3。1 章 最高レベル到達";
            }
            else
            {
                Txt_Info.text = "<size=30><color=lime>[ Level Up ]</color></size>" + "\n" + "\n" + "1. Added a voice command : Smile" +
                                "\n" + "\n" + "2. Weapon upgrade available : Level 2" + "\n" + "\n" + "3. Reached the highest level in the chapter 1";
            }
        }
        else if (iLevel == 7)
        {
            if (sLanguage.Equals("Korean"))
            {
                Txt_Info.text = "<size=30><color=lime>[ 레벨업 ]</color></size>" + "\n" + "\n" + "1. 음성 명령어 추가 : Dash";
            }
            else if (sLanguage.Equals("Japanese"))
            {
                Txt_Info.text = "<size=30><color=lime>[ レベルアップ ]</color></size>" + "\n" + "\n" + "1。音声命令追加 : Dash";
            }
            else
            {
                Txt_Info.text = "<size=30><color=lime>[ Level Up ]</color></size>" + "\n" + "\n" + "1. Added a voice command : Dash";
            }
        }
        else if (iLevel == 8)
        {
            if (sLanguage.Equals("Korean"))
            {
                Txt_Info.text = "<size=30><color=lime>[ 레벨업 ]</color></size>" + "\n" + "\n" + "1. 중급 레벨 음식 추가" + "\n" + "\n" + "2. 2 장 최고 레벨 도달";
            }
            else if (sLanguage.Equals("Japanese"))
            {
                Txt_Info.text = "<size=30><color=lime>[ レベルアップ ]</color></size>" + "\n" + "\n" + "1。中級レベルの飲食物追加" + "\n" + "\n" + "2。2 章 最高レベル到達";
            }
            else
            {
                Txt_Info.text = "<size=30><color=lime>[ Level Up ]</color></size>" + "\n" + "\n" + "1. Added intermediate level food" + "\n" + "\n" + "2. Reached the highest level in the chapter 2";
            }
        }
        else if (iLevel == 9)
        {
            if (sLanguage.Equals("Korean"))
            {
                Txt_Info.text = "<size=30><color=lime>[ 레벨업 ]</color></size>" + "\n" + "\n" + "1. 음성 명령어 추가 : Joy" + "\n" + "\n" + "2. 무기 업그레이드 가능 : 레벨 3";
            }
            else if (sLanguage.Equals("Japanese"))
            {
                Txt_Info.text = "<size=30><color=lime>[ レベルアップ ]</color></size>" + "\n" + "\n" + "1。音声命令追加 : Joy" + "\n" + "\n" + "2。武器のアップグレード可能 : レベル 3";
            }
            else
            {
                Txt_Info.text = "<size=30><color=lime>[ Level Up ]</color></size>" + "\n" + "\n" + "1. Added a voice command : Joy" + "\n" + "\n" + "2. Weapon upgrade available : Level 3";
            }
        }
        else if (iLevel == 10)
        {
            if (sLanguage.Equals("Korean"))
            {
                // The indented line right after item 1 is a note on that item, not a new item, so
                // only one line break comes before it.
                Txt_Info.text = "<size=30><color=lime>[ 레벨업 ]</color></size>" + "\n" + "\n" + "1. 음성 명령어 추가 : Big" + "\n" +
                                "  ( 다른 음성 명령 중에 동시 명령 가능 )" + "\n" + "\n" + "2. 부동산 구매 가능 : 종탑";
            }
            else if (sLanguage.Equals("Japanese"))
            {
                Txt_Info.text = "<size=30><color=lime>[ レベルアップ ]</color></size>" + "\n" + "\n" + "1。音声命令追加 : Big" + "\n" +
                                "  ( 他の音声命令の間、別の音声命令可能 )" + "\n" + "\n" + "2。不動産購入可能 : 鐘塔";
            }
            else
            {
                Txt_Info.text = "<size=30><color=lime>[ Level Up ]</color></size>" + "\n" + "\n" + "1. Added a voice command : Big" + "\n" +
                                "  ( You can use this command simultaneously with other voice commands. )" + "\n" + "\n" + "2. Real estate available for purchase : The Bell tower";
            }
        }
        else if (iLevel == 11)
        {
            if (sLanguage.Equals("Korean"))
            {
                Txt_Info.text = "<size=30><color=lime>[ 레벨업 ]</color></size>" + "\n" + "\n" + "1. 음성 명령어 추가 : Down" + "\n" + "\n" + "2. 3 장 최고 레벨 도달";
            }
            else if (sLanguage.Equals("Japanese"))
            {
                Txt_Info.text = "<size=30><color=lime>[ レベルアップ ]</color></size>" + "\n" + "\n" + "1。音声命令追加 : Down" + "\n" + "\n" + "2。3 章 最高レベル到達";
            }
            else
            {
                Txt_Info.text = "<size=30><color=lime>[ Level Up ]</color></size>" + "\n" + "\n" + "1. Added a voice command : Down" + "\n" + "\n" + "2. Reached the highest level in the chapter 3";
            }
        }
        else if (iLevel == 12)
        {
            if (sLanguage.Equals("Korean"))
            {
                Txt_Info.text = "<size=30><color=lime>[ 레벨업 ]</color></size>" + "\n" + "\n" + "1. 부동산 구매 가능 : 학교";
            }
            else if (sLanguage.Equals("Japanese"))
            {
                Txt_Info.text = "<size=30><color=lime>[ レベルアップ ]</color></size>" + "\n" + "\n" + "1。不動産購入可能 : 学校";
            }
            else
            {
                Txt_Info.text = "<size=30><color=lime>[ Level Up ]</color></size>" + "\n" + "\n" + "1. Real estate available for purchase : The School";
            }
        }
        else if (iLevel == 13)
        {
            if (sLanguage.Equals("Korean"))
            {
                Txt_Info.text = "<size=30><color=lime>[ 레벨업 ]</color></size>" + "\n" + "\n" + "1. 음성 명령어 추가 : Song" + "\n" + "\n" + "2. 무기 업그레이드 가능 : 레벨 4";
            }
            else if (sLanguage.Equals("Japanese"))
            {
                Txt_Info.text = "<size=30><color=lime>[ レベルアップ ]</color></size>" + "\n" + "\n" + "1。音声命令追加 : Song" + "\n" + "\n" + "2。武器のアップグレード可能 : レベル 4";
            }
            else
            {
                Txt_Info.text = "<size=30><color=lime>[ Level Up ]</color></size>" + "\n" + "\n" + "1. Added a voice command : Song" + "\n" + "\n" + "2. Weapon upgrade available : Level 4";
            }
        }
        else if (iLevel == 14)
        {
            if (sLanguage.Equals("Korean"))
            {
                Txt_Info.text = "<size=30><color=lime>[ 레벨업 ]</color></size>" + "\n" + "\n" + "1. 부동산 구매 가능 : 펜션" + "\n" + "\n" + "2. 4 장 최고 레벨 도달";
            }
            else if (sLanguage.Equals("Japanese"))
            {
                Txt_Info.text = "<size=30><color=lime>[ レベルアップ ]</color></size>" + "\n" + "\n" + "1。不動産購入可能 : ペンション" + "\n" + "\n" + "2。4 章 最高レベル到達";
            }
            else
            {
                Txt_Info.text = "<size=30><color=lime>[ Level Up ]</color></size>" + "\n" + "\n" + "1. Real estate available for purchase : The Pension" + "\n" + "\n" + "2. Reached the highest level in the chapter 4";
            }
        }
        else if (iLevel == 15)
        {
            if (sLanguage.Equals("Korean"))
            {
                Txt_Info.text = "<size=30><color=lime>[ 레벨업 ]</color></size>" + "\n" + "\n" + "1. 음성 명령어 추가 : Spin" + "\n" + "\n" + "2. 고급 레벨 음식 추가";
            }
            else if (sLanguage.Equals("Japanese"))
            {
                Txt_Info.text = "<size=30><color=lime>[ レベルアップ ]</color></size>" + "\n" + "\n" + "1。音声命令追加 : Spin" + "\n" + "\n" + "2。高級レベルの飲食物追加";
            }
            else
            {
                Txt_Info.text = "<size=30><color=lime>[ Level Up ]</color></size>" + "\n" + "\n" + "1. Added a voice command : Spin" + "\n" + "\n" + "2. Added the best level food";
            }
        }
        else if (iLevel == 16)
        {
            if (sLanguage.Equals("Korean"))
            {
                Txt_Info.text = "<size=30><color=lime>[ 레벨업 ]</color></size>" + "\n" + "\n" + "1. 부동산 구매 가능 : 고층빌딩" + "\n" + "\n";
            }
            else if (sLanguage.Equals("Japanese"))
            {
                Txt_Info.text = "<size=30><color=lime>[ レベルアップ ]</color></size>" + "\n" + "\n" + "1。不動産購入可能 : 高層ビル" + "\n" + "\n";
            }
            else
            {
                Txt_Info.text = "<size=30><color=lime>[ Level Up ]</color></size>" + "\n" + "\n" + "1. Real estate available for purchase : The Skyscraper" + "\n" + "\n";
            }
        }
        else if (iLevel == 17)
        {
            if (sLanguage.Equals("Korean"))
            {
                Txt_Info.text = "<size=30><color=lime>[ 레벨업 ]</color></size>" + "\n" + "\n" + "1. 음성 명령어 추가 : Fly" + "\n" + "\n" +
                                "2. 신발 업그레이드 가능 : 레벨 5" + "\n" + "\n" + "3. 5 장 최고 레벨 도달";
            }
            else if (sLanguage.Equals("Japanese"))
            {
                Txt_Info.text = "<size=30><color=lime>[ レベルアップ ]</color></size>" + "\n" + "\n" + "1。音声命令追加 : Fly" + "\n" + "\n" +
                                "2。靴のアップグレード可能 : レベル 5" + "\n" + "\n" + "3。5 章 最高レベル到達";
            }
            else
            {
                Txt_Info.text = "<size=30><color=lime>[ Level Up ]</color></size>" + "\n" + "\n" + "1. Added a voice command : Fly" + "\n" + "\n" +
                                "2. Shoes upgrade available : Level 5" + "\n" + "\n" + "3. Reached the highest level in the chapter 5";
            }
        }
        else if (iLevel == 18)
        {
            if (sLanguage.Equals("Korean"))
            {
                Txt_Info.text = "<size=30><color=lime>[ 레벨업 ]</color></size>" + "\n" + "\n" + "1. 부동산 구매 가능 : 헬스클럽";
            }
            else if (sLanguage.Equals("Japanese"))
            {
                Txt_Info.text = "<size=30><color=lime>[ レベルアップ ]</color></size>" + "\n" + "\n" + "1。不動産購入可能 : ジム";
            }
            else
            {
                Txt_Info.text = "<size=30><color=lime>[ Level Up ]</color></size>" + "\n" + "\n" + "1. Real estate available for purchase : The Health club";
            }
        }
        else if (iLevel == 19)
        {
            if (sLanguage.Equals("Korean"))
            {
                Txt_Info.text = "<size=30><color=lime>[ 레벨업 ]</color></size>" + "\n" + "\n" + "1. 음성 명령어 추가 : Dance";
            }
            else if (sLanguage.Equals("Japanese"))
            {
                Txt_Info.text = "<size=30><color=lime>[ レベルアップ ]</color></size>" + "\n" + "\n" + "1。音声命令追加 : Dance";
            }
            else
            {
                Txt_Info.text = "<size=30><color=lime>[ Level Up ]</color></size>" + "\n" + "\n" + "1. Added a voice command : Dance";
            }
        }
        else if (iLevel == 20)
        {
            if (sLanguage.Equals("Korean"))
            {
                Txt_Info.text = "<size=30><color=lime>[ 레벨업 ]</color></size>" + "\n" + "\n" + "1. 음성 명령어 추가 : Small" + "\n" +
                                "  ( 다른 음성 명령 중에 동시 명령 가능 )" + "\n" + "\n" + "2. 부동산 구매 가능 : 스타라이트 스튜디오" + "\n" + "\n" + "3. 최고 레벨 도달";
            }
            else if (sLanguage.Equals("Japanese"))
            {
                Txt_Info.text = "<size=30><color=lime>[ レベルアップ ]</color></size>" + "\n" + "\n" + "1。音声命令追加 : Small" + "\n" +
                                "  ( 他の音声命令の間、別の音声命令可能 )" + "\n" + "\n" + "2。不動産購入可能 : スターライトスタジオ" + "\n" + "\n" + "3。最高レベル到達";
            }
            else
            {
                Txt_Info.text = "<size=30><color=lime>[ Level Up ]</color></size>" + "\n" + "\n" + "1. Added a voice command : Small" + "\n" +
                                "  ( You can use this command simultaneously with other voice commands. )" + "\n" + "\n" + "2. Real estate available for purchase : The SyveRia" + "\n" + "\n" + "3. Reached the max level.";
            }
        }

    }

    /// <summary>
    /// Builds the chapter-advance view in three stages. First everything is reset: all four flags
    /// true, all indicators and rows visible, all three buttons hidden. Then the branch for the
    /// chapter code clears the conditions that fail. Last, ShowConditions writes the texts and
    /// picks the buttons from the flags.
    /// </summary>
    public void NextInit()
    {
        S_Singleton.SetShowInfoPopup(true);
        GO_Next.SetActive(true);

        Time.timeScale = 0;

        SC_Sounds.PauseLoopSound();

        GO_Window.SetActive(true);

        // Chapter code from the Singleton. The branches handle 11, 12, 13, 21, 31, 41, 51, 111 and
        // 121; for any other code no check runs, all four conditions count as met, and Next is
        // offered.
        int iChapter        = S_Singleton.CalcChapter();

        bCondition1         = bCondition2 = bCondition3 = bCondition4 = true;

        GO_C1.SetActive(true);
        GO_C2.SetActive(true);
        GO_C3.SetActive(true);
        GO_C4.SetActive(true);

        GO_Condition2.SetActive(true);
        GO_Condition3.SetActive(true);
        GO_Condition4.SetActive(true);

        GO_BtnNext.SetActive(false);
        GO_BtnCancel.SetActive(false);
        GO_BtnClose.SetActive(false);

        // Chapters 11 and 12 use only condition 1, a minimum level of 2 or 4, so rows 2 to 4 are
        // hidden. Example: level 1 in chapter 11 fails the check, and only Close appears.
        if (iChapter == 11)
        {
            GO_Condition2.SetActive(false);
            GO_Condition3.SetActive(false);
            GO_Condition4.SetActive(false);

            if ((int)S_Singleton.GetLevel() < 2)
            {
                GO_C1.SetActive(false);
                bCondition1 = false;
            }
        }
        else if (iChapter == 12)
        {
            GO_Condition2.SetActive(false);
            GO_Condition3.SetActive(false);
            GO_Condition4.SetActive(false);

            if ((int)S_Singleton.GetLevel() < 4)
            {
                GO_C1.SetActive(false);
                bCondition1 = false;
            }
        }
        else if (iChapter == 13)
        {
            // Chapter 13 uses three conditions: no active slime in slots 0 and 1, background 0 at
            // grade 3, and at least 30,000 money.
            GO_Condition4.SetActive(false);

            for (int i = 0; i < 2; i++)
            {
                // The loop does not stop at the first active slime. Any one of them fails the
                // condition, and later ones only set the same values again.
                if (GO_Slime[i].activeSelf)
                {
                    GO_C1.SetActive(false);
                    bCondition1 = false;
                }
            }

            if ((int)S_Singleton.GetBgGrade(0) != 3)
            {
                GO_C2.SetActive(false);
                bCondition2 = false;
            }

            // Example: money of 29,999 hides the third indicator and fails the check, while 30,000
            // passes.
            if ((int)S_Singleton.GetMoney() < 30000)
            {
                GO_C3.SetActive(false);
                bCondition3 = false;
            }
        }
        else if (iChapter == 21)
        {
            // From chapter 21 on, all four rows are used. The number of checked slots grows with
            // the chapter: 3 here, then 4 in 31, 5 in 41, 6 in 51 and 7 in 111.
            GO_Condition3.SetActive(true);

            for (int i = 0; i < 3; i++)
            {
                if (GO_Slime[i].activeSelf)
                {
                    GO_C1.SetActive(false);
                    bCondition1 = false;
                }
            }

            // Each chapter needs grade 3 for its own background index: 1 here, then 2, 3 and 4 for
            // chapters 31 to 51, 6 for 111 and 7 for 121.
            if ((int)S_Singleton.GetBgGrade(1) != 3)
            {
                GO_C2.SetActive(false);
                bCondition2 = false;
            }

            // Money thresholds per chapter: 300,000 here, 600,000 in 31, 1,000,000 in 41 and 51,
            // and 1,500,000 in 111 and 121.
            if ((int)S_Singleton.GetMoney() < 300000)
            {
                GO_C3.SetActive(false);
                bCondition3 = false;
            }

            for (int i = 0; i < 3; i++)
            {
                // Condition 4 fails when any checked Momo reports that it has disappeared.
                if (C_Momo[i].GetDisappeared())
                {
                    GO_C4.SetActive(false);
                    bCondition4 = false;
                }
            }
        }
        else if (iChapter == 31)
        {
            GO_Condition3.SetActive(true);

            for (int i = 0; i < 4; i++)
            {
                if (GO_Slime[i].activeSelf)
                {
                    GO_C1.SetActive(false);
                    bCondition1 = false;
                }
            }

            if ((int)S_Singleton.GetBgGrade(2) != 3)
            {
                GO_C2.SetActive(false);
                bCondition2 = false;
            }

            if ((int)S_Singleton.GetMoney() < 600000)
            {
                GO_C3.SetActive(false);
                bCondition3 = false;
            }

            for (int i = 0; i < 4; i++)
            {
                if (C_Momo[i].GetDisappeared())
                {
                    GO_C4.SetActive(false);
                    bCondition4 = false;
                }
            }
        }
        else if (iChapter == 41)
        {
            GO_Condition3.SetActive(true);

            for (int i = 0; i < 5; i++)
            {
                if (GO_Slime[i].activeSelf)
                {
                    GO_C1.SetActive(false);
                    bCondition1 = false;
                }
            }

            if ((int)S_Singleton.GetBgGrade(3) != 3)
            {
                GO_C2.SetActive(false);
                bCondition2 = false;
            }

            if ((int)S_Singleton.GetMoney() < 1000000)
            {
                GO_C3.SetActive(false);
                bCondition3 = false;
            }

            for (int i = 0; i < 5; i++)
            {
                if (C_Momo[i].GetDisappeared())
                {
                    GO_C4.SetActive(false);
                    bCondition4 = false;
                }
            }
        }
        else if (iChapter == 51)
        {
            GO_Condition3.SetActive(true);

            for (int i = 0; i < 6; i++)
            {
                if (GO_Slime[i].activeSelf)
                {
                    GO_C1.SetActive(false);
                    bCondition1 = false;
                }
            }

            if ((int)S_Singleton.GetBgGrade(4) != 3)
            {
                GO_C2.SetActive(false);
                bCondition2 = false;
            }

            if ((int)S_Singleton.GetMoney() < 1000000)
            {
                GO_C3.SetActive(false);
                bCondition3 = false;
            }

            for (int i = 0; i < 6; i++)
            {
                if (C_Momo[i].GetDisappeared())
                {
                    GO_C4.SetActive(false);
                    bCondition4 = false;
                }
            }
        }
        else if (iChapter == 111)
        {
            GO_Condition3.SetActive(true);

            for (int i = 0; i < 7; i++)
            {
                if (GO_Slime[i].activeSelf)
                {
                    GO_C1.SetActive(false);
                    bCondition1 = false;
                }
            }

            if ((int)S_Singleton.GetBgGrade(6) != 3)
            {
                GO_C2.SetActive(false);
                bCondition2 = false;
            }

            if ((int)S_Singleton.GetMoney() < 1500000)
            {
                GO_C3.SetActive(false);
                bCondition3 = false;
            }

            for (int i = 0; i < 7; i++)
            {
                if (C_Momo[i].GetDisappeared())
                {
                    GO_C4.SetActive(false);
                    bCondition4 = false;
                }
            }
        }
        else if (iChapter == 121)
        {
            // Chapter 121 checks slots 0 to 5 in the loops and then slot 7 on its own, for both
            // slimes and Momos; slot 6 is not part of this chapter's check.
            GO_Condition3.SetActive(true);

            for (int i = 0; i < 6; i++)
            {
                if (GO_Slime[i].activeSelf)
                {
                    GO_C1.SetActive(false);
                    bCondition1 = false;
                }
            }

            if (GO_Slime[7].activeSelf)
            {
                GO_C1.SetActive(false);
                bCondition1 = false;
            }

            if ((int)S_Singleton.GetBgGrade(7) != 3)
            {
                GO_C2.SetActive(false);
                bCondition2 = false;
            }

            if ((int)S_Singleton.GetMoney() < 1500000)
            {
                GO_C3.SetActive(false);
                bCondition3 = false;
            }

            for (int i = 0; i < 6; i++)
            {
                if (C_Momo[i].GetDisappeared())
                {
                    GO_C4.SetActive(false);
                    bCondition4 = false;
                }
            }

            if (C_Momo[7].GetDisappeared())
            {
                GO_C4.SetActive(false);
                bCondition4 = false;
            }
        }

        ShowConditions(iChapter);
    }

    /// <summary>
    /// Writes the condition labels and the prompt in the system language, then chooses the buttons.
    /// Condition 1 reads as a level target for chapters 11 and 12 and as the no-slime rule for
    /// every other chapter. Conditions 2 and 3 first get a default grade-3 label and a 30,000
    /// label; the chapter block below then overwrites condition 3 and fills in condition 4 for
    /// chapters 21 to 121.
    /// </summary>
    void ShowConditions(int iParam)
    {
        if (sLanguage.Equals("Korean"))
        {
            if (iParam == 11)
            {
                Txt_Condition1.text = "레벨 2 를 달성하세요.";
            }
            else if (iParam == 12)
            {
                Txt_Condition1.text = "레벨 4 를 달성하세요.";
            }
            else
            {
                Txt_Condition1.text = "슬라임은 있으면 안됩니다.";
            }

            Txt_Condition2.text = "배경 업그레이드 등급 : 3 단계";
            // Default money label, the amount that chapter 13 checks. In chapters 11 and 12 its
            // row is hidden, so the label is not seen there.
            Txt_Condition3.text = "보유 현금 : 30,000";

            // The prompt asks whether to proceed only when all four flags hold; otherwise it says
            // that every condition has to be met first.
            if (bCondition1 && bCondition2 && bCondition3 && bCondition4)
            {
                Txt_Next.text = "다음 챕터를 진행하시겠습니까?";
            }
            else
            {
                Txt_Next.text = "다음 챕터를 진행하기 위해서는 모든 조건이 만족되어야 합니다.";
            }
        }
        else if (sLanguage.Equals("Japanese"))
        {
            if (iParam == 11)
            {
                Txt_Condition1.text = "レベル2を達成してください。";
            }
            else if (iParam == 12)
            {
                Txt_Condition1.text = "レベル4を達成してください。";
            }
            else
            {
                Txt_Condition1.text = "スライムがあるといけません。";
            }

            Txt_Condition2.text = "背景アップグレードレベル : ３段階";
            Txt_Condition3.text = "所持金 : 30,000";

            if (bCondition1 && bCondition2 && bCondition3 && bCondition4)
            {
                Txt_Next.text = "次のチャプターに進みますか？";
            }
            else
            {
                Txt_Next.text = "次のチャプターに進むには、条件を満たす必要があります。";
            }
        }
        else
        {
            if (iParam == 11)
            {
                Txt_Condition1.text = "Please achieve level 2.";
            }
            else if (iParam == 12)
            {
                Txt_Condition1.text = "Please achieve level 4.";
            }
            else
            {
                Txt_Condition1.text = "There should be no slime.";
            }

            Txt_Condition2.text = "Background upgrade level : 3";
            Txt_Condition3.text = "Money : 30,000";

            if (bCondition1 && bCondition2 && bCondition3 && bCondition4)
            {
                Txt_Next.text = "Do you want to proceed to the next chapter?";
            }
            else
            {
                Txt_Next.text = "All conditions must be met in order to proceed to the next chapter.";
            }
        }

        // Has to run after the language block, because it replaces the default 30,000 label with
        // the chapter's own amount. Example: chapter 21 gets 300,000, the same threshold that
        // NextInit checked.
        if (iParam == 21)
        {
            if (sLanguage.Equals("Korean"))
            {
                Txt_Condition3.text = "보유 현금 : 300,000";
                Txt_Condition4.text = "필요한 모모 : 하하, 미미, 카카";
            }
            else if (sLanguage.Equals("Japanese"))
            {
                Txt_Condition3.text = "保有資金 : 300,000";
                Txt_Condition4.text = "必要なモモ : ハハ、ミミ、カカ";
            }
            else
            {
                Txt_Condition3.text = "Money : 300,000";
                Txt_Condition4.text = "Momo needed : Haha, Mimi, Kaka";
            }
        }
        else if (iParam == 31)
        {
            if (sLanguage.Equals("Korean"))
            {
                Txt_Condition3.text = "보유 현금 : 600,000";
                Txt_Condition4.text = "필요한 모모 : 하하, 미미, 카카, 후후";
            }
            else if (sLanguage.Equals("Japanese"))
            {
                Txt_Condition3.text = "保有資金 : 600,000";
                Txt_Condition4.text = "必要なモモ : ハハ、ミミ、カカ、フフ";
            }
            else
            {
                Txt_Condition3.text = "Money : 600,000";
                Txt_Condition4.text = "Momo needed : Haha, Mimi, Kaka, Huhu";
            }
        }
        else if (iParam == 41)
        {
            if (sLanguage.Equals("Korean"))
            {
                Txt_Condition3.text = "보유 현금 : 1,000,000";
                Txt_Condition4.text = "필요한 모모 : 하하, 미미, 카카, 후후, 나나";
            }
            else if (sLanguage.Equals("Japanese"))
            {
                Txt_Condition3.text = "保有資金 : 1,000,000";
                Txt_Condition4.text = "必要なモモ : ハハ、ミミ、カカ、フフ、ナナ";
            }
            else
            {
                Txt_Condition3.text = "Money : 1,000,000";
                Txt_Condition4.text = "Momo needed : Haha, Mimi, Kaka, Huhu, Nana";
            }
        }
        else if (iParam == 51)
        {
            if (sLanguage.Equals("Korean"))
            {
                Txt_Condition3.text = "보유 현금 : 1,000,000";
                Txt_Condition4.text = "필요한 모모 : 하하, 미미, 카카, 후후, 나나, 비비";
            }
            else if (sLanguage.Equals("Japanese"))
            {
                Txt_Condition3.text = "保有資金 : 1,000,000";
                Txt_Condition4.text = "必要なモモ : ハハ、ミミ、カカ、フフ、ナナ、ビビ";
            }
            else
            {
                Txt_Condition3.text = "Money : 1,000,000";
                Txt_Condition4.text = "Momo needed : Haha, Mimi, Kaka, Huhu, Nana, Bibi";
            }
        }
        else if (iParam == 111)
        {
            if (sLanguage.Equals("Korean"))
            {
                Txt_Condition3.text = "보유 현금 : 1,500,000";
                Txt_Condition4.text = "필요한 모모 : 하하, 미미, 카카, 후후, 나나, 비비, 바바";
            }
            else if (sLanguage.Equals("Japanese"))
            {
                Txt_Condition3.text = "保有資金 : 1,500,000";
                Txt_Condition4.text = "必要なモモ : ハハ、ミミ、カカ、フフ、ナナ、ビビ、ババ";
            }
            else
            {
                Txt_Condition3.text = "Money : 1,500,000";
                Txt_Condition4.text = "Momo needed : Haha, Mimi, Kaka, Huhu, Nana, Bibi, Baba";
            }
        }
        else if (iParam == 121)
        {
            if (sLanguage.Equals("Korean"))
            {
                Txt_Condition3.text = "보유 현금 : 1,500,000";
                Txt_Condition4.text = "필요한 모모 : 하하, 미미, 카카, 후후, 나나, 비비, 키키";
            }
            else if (sLanguage.Equals("Japanese"))
            {
                Txt_Condition3.text = "保有資金 : 1,500,000";
                Txt_Condition4.text = "必要なモモ : ハハ、ミミ、カカ、フフ、ナナ、ビビ、キキ";
            }
            else
            {
                Txt_Condition3.text = "Money : 1,500,000";
                Txt_Condition4.text = "Momo needed : Haha, Mimi, Kaka, Huhu, Nana, Bibi, Kiki";
            }
        }

        // Only when every flag is true can the player reach OnClickNext. Otherwise Close is the
        // only way out, and it leads to CallbackShowOff with bNextChapter still false, so the
        // chapter does not change.
        if (bCondition1 && bCondition2 && bCondition3 && bCondition4)
        {
            GO_BtnNext.SetActive(true);
            GO_BtnCancel.SetActive(true);
        }
        else
        {
            GO_BtnClose.SetActive(true);
        }
    }

    #endregion
}
