/*
 * Runs a build popup with two tabs: a real estate tab of nine property buttons and a background
 * tab of eight upgradable entries. On enable it lays out both tabs from the shared Singleton's
 * chapter, level, owned-property and background-grade state, then sets label text by system
 * language. A property click raises the buy-popup flag and passes a zero-based index to
 * BuyController. An upgrade click charges money, saves the next grade, redraws the background tab
 * and tells GameController. Closing by button or Escape tweens the window out, and the tween's
 * callback resets time scale, sound, the popup flag and building money.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;

public class BuildController : MonoBehaviour {

    /// <summary>
    /// Cached from Singleton.instance in Awake; every chapter, level, money, property and grade
    /// read or write goes through it.
    /// </summary>
    private Singleton S_Singleton;

    public SoundsController SC_Sounds;
    public GameController GC_Controller;
    public BuyController B_Controller;

    /// <summary>
    /// Filled from the "Img_UI/UI" sprite sheet in Awake; only indices 10 and 11 are used, as the
    /// unselected and selected tab images.
    /// </summary>
    private Sprite[] Spr_Images;

    private string sLanguage;

    public GameObject GO_Panel;
    public GameObject GO_Window;
    public GameObject GO_WindowBuy;
    public GameObject GO_Property;
    public GameObject GO_Background;

    public Image Img_PropertyTab;
    public Image Img_BackgroundTab;
    public Text Txt_Property;
    public Text Txt_Background;

    /// <summary>
    /// The property arrays must hold at least iPropertyCountMax (9) elements, because SetProperty
    /// and OnDestroy index them up to that count.
    /// </summary>
    public Button[] Btn_Property; // 9
    public GameObject[] GO_PropertyOff; // 9
    public GameObject[] GO_PropertyLock; // 9

    /// <summary>
    /// One label per property button, in the same order as Btn_Property; InitLanguage writes all
    /// nine.
    /// </summary>
    public Text Txt_Build1;
    public Text Txt_Build2;
    public Text Txt_Build3;
    public Text Txt_Build4;
    public Text Txt_Build5;
    public Text Txt_Build6;
    public Text Txt_Build7;
    public Text Txt_Build8;
    public Text Txt_Build9;

    /// <summary>
    /// Indexed 0 to 7 alongside the other background arrays, so entry i's name, grade, price,
    /// upgrade button and max badge share an index.
    /// </summary>
    public Text[] Txt_Name; // 8
    public Text Txt_Money;
    public InfoController IC_Controller;

    public GameObject[] GO_BackgroundOff; // 8
    public GameObject[] GO_BackgroundLock; // 8

    /// <summary>
    /// GO_Upgrade[i] and GO_Max[i] are shown one at a time for an unlocked entry: the upgrade
    /// button below grade 3, the max badge at grade 3 or above.
    /// </summary>
    public GameObject[] GO_Upgrade; // 8
    public GameObject[] GO_UpgradeEffect; // 8
    public Text[] Txt_Grade; // 8
    public Text[] Txt_Price; // 8
    public GameObject[] GO_Max; // 8

    /// <summary>
    /// Base background prices, one per entry. Awake allocates the array, so it holds zeros until
    /// SetBackground fills it, and each upgrade handler reads its cost from here.
    /// </summary>
    private int[] iPrice;
    /// <summary>
    /// These two counts bound every loop over the property and background arrays.
    /// </summary>
    private int iPropertyCountMax = 9;
    private int iBackgroundMax = 8;

    void Awake()
    {
        // The buy window starts hidden, and only the OnClickBuilding handlers open it.
        S_Singleton = Singleton.instance;

        GO_WindowBuy.SetActive(false);

        // iPrice is sized to iBackgroundMax so that index i matches background entry i.
        iPrice = new int[iBackgroundMax];
        Spr_Images = Resources.LoadAll<Sprite>("Img_UI/UI");
    }

    void OnDestroy()
    {
        S_Singleton = null;
        SC_Sounds = null;
        GC_Controller = null;
        B_Controller = null;

        GO_Panel = null;
        GO_Window = null;
        GO_WindowBuy = null;
        GO_Property = null;
        GO_Background = null;

        Img_PropertyTab = null;
        Img_BackgroundTab = null;
        Txt_Property = null;
        Txt_Background = null;

        // Both loops assume the arrays are at least as long as iPropertyCountMax and
        // iBackgroundMax.
        for ( int i=0; i<iPropertyCountMax; i++ )
        {
            Btn_Property[i] = null;
            GO_PropertyOff[i] = null;
            GO_PropertyLock[i] = null;
        }

        Txt_Build1 = null;
        Txt_Build2 = null;
        Txt_Build3 = null;
        Txt_Build4 = null;
        Txt_Build5 = null;
        Txt_Build6 = null;
        Txt_Build7 = null;
        Txt_Build8 = null;
        Txt_Build9 = null;
        Txt_Money = null;
        IC_Controller = null;

        for (int i=0; i<iBackgroundMax; i++ )
        {
            GO_BackgroundOff[i] = null;
            GO_BackgroundLock[i] = null;
            GO_Upgrade[i] = null;
            GO_UpgradeEffect[i] = null;
            Txt_Name[i] = null;
            Txt_Grade[i] = null;
            Txt_Price[i] = null;
            GO_Max[i] = null;
        }
    }

    void OnEnable()
    {
        // SetBackground runs first, which fills iPrice and lays out the background tab before the
        // panel is shown, so the upgrade handlers see real prices.
        SetBackground();
        SetProperty();

        GO_Panel.SetActive( true );
        InitLanguage();
    }

    void OnDisable()
    {
        GO_Panel.SetActive( false );
    }

    void Update()
    {
        // Escape is handled only while the build popup flag is set and no info or buy popup is
        // flagged, so pressing it inside the buy window does not close this one.
        if ( !S_Singleton.GetShowInfoPopup() && !S_Singleton.GetShowBuyPopup() ) {
            if ( (bool)S_Singleton.GetShowBuildPopup() ) {
                if ( Input.GetKeyDown(KeyCode.Escape) )
                {
                    SC_Sounds.PlayClick();
                    // Uses the same shrink and fade as OnClickClose. SetUpdate(true) runs the
                    // tweens on unscaled time, so they still play when Time.timeScale is zero, and
                    // the fade's OnComplete calls CallbackShowOff after 0.4 seconds.
                    GO_Window.transform.DOScale( Vector3.zero, 0.4f ).SetEase( Ease.InBack ).SetUpdate(true);
                    GO_Window.GetComponent<Image>().DOFade( 0.0f, 0.4f ).SetEase(Ease.Linear).SetUpdate(true).OnComplete( CallbackShowOff );
                }
            }
        }
    }

    void InitLanguage()
    {
        // The SystemLanguage enum name is compared as a string. Korean and Japanese get their own
        // labels, and any other language falls back to English.
        sLanguage = Application.systemLanguage.ToString();
        if ( sLanguage.Equals("Korean") == true )
        {
            Txt_Background.text = "배경";
            Txt_Property.text = "부동산";

            Txt_Build1.text = "오두막집";
            Txt_Build2.text = "고급주택";
            Txt_Build3.text = "슈퍼마켓";
            Txt_Build4.text = "종탑";
            Txt_Build5.text = "학교";
            Txt_Build6.text = "펜션";
            Txt_Build7.text = "고층빌딩";
            Txt_Build8.text = "헬스클럽";
            Txt_Build9.text = "메이플웍스";

            Txt_Name[0].text = "거실";
            Txt_Name[1].text = "밀림";
            Txt_Name[2].text = "해변";
            Txt_Name[3].text = "사막";
            Txt_Name[4].text = "우주";
            Txt_Name[5].text = "소년의 방";
            Txt_Name[6].text = "놀이공원";
            Txt_Name[7].text = "소녀의 방";
        }
        else if ( sLanguage.Equals("Japanese") == true )
        {
            Txt_Background.text = "背景";
            Txt_Property.text = "不動産";

            Txt_Build1.text = "小屋";
            Txt_Build2.text = "高級住宅";
            Txt_Build3.text = "スーパーマーケット";
            Txt_Build4.text = "鐘塔";
            Txt_Build5.text = "学校";
            Txt_Build6.text = "ペンション";
            Txt_Build7.text = "高層ビル";
            Txt_Build8.text = "ジム";
            Txt_Build9.text = "メイプルワークス";

            Txt_Name[0].text = "居間";
            Txt_Name[1].text = "密林";
            Txt_Name[2].text = "海辺";
            Txt_Name[3].text = "砂漠";
            Txt_Name[4].text = "宇宙";
            Txt_Name[5].text = "少年の部屋";
            Txt_Name[6].text = "遊園地";
            Txt_Name[7].text = "少女の部屋";
        }
        else
        {
            Txt_Background.text = "Background";
            Txt_Property.text = "Real Estate";

            Txt_Build1.text = "Cottage";
            Txt_Build2.text = "Luxury House";
            Txt_Build3.text = "Supermarket";
            Txt_Build4.text = "Bell Tower";
            Txt_Build5.text = "School";
            Txt_Build6.text = "Pension";
            Txt_Build7.text = "Skyscraper";
            Txt_Build8.text = "Health Club";
            Txt_Build9.text = "Maple Works";

            Txt_Name[0].text = "Living room";
            Txt_Name[1].text = "Jungle";
            Txt_Name[2].text = "Beach";
            Txt_Name[3].text = "Desert";
            Txt_Name[4].text = "Space";
            Txt_Name[5].text = "Boy's room";
            Txt_Name[6].text = "Park";
            Txt_Name[7].text = "Girl's room";
        }
    }

    /// <summary>
    /// Shows which properties can be bought. It first locks and dims all nine buttons, then unlocks
    /// a level-based count only when the chapter is above 30. At chapter 30 or below, every
    /// property stays locked.
    /// </summary>
    public void SetProperty()
    {
        int iLevel = (int)S_Singleton.GetLevel();
        int iBuilding = 0;
        int i;

        for ( i=0; i<iPropertyCountMax; i++ )
        {
            Btn_Property[i].enabled = false;
            GO_PropertyOff[i].SetActive( true );
            GO_PropertyLock[i].SetActive( true );
        }

        // Each tier adds one property per two levels. For example, level 11 fails the checks for
        // below 8 and below 10, matches below 12, and unlocks 4 buttons (indices 0 to 3). Any
        // level below 8 unlocks 2, and level 20 unlocks all 9.
        if ( S_Singleton.CalcChapter() > 30 ) {
            if ( iLevel < 8 )
            {
                iBuilding = 2;
            }
            else if ( iLevel < 10 )
            {
                iBuilding = 3;
            }
            else if ( iLevel < 12 )
            {
                iBuilding = 4;
            }
            else if ( iLevel < 14 )
            {
                iBuilding = 5;
            }
            else if ( iLevel < 16 )
            {
                iBuilding = 6;
            }
            else if ( iLevel < 18 )
            {
                iBuilding = 7;
            }
            else if ( iLevel < 20 )
            {
                iBuilding = 8;
            }
            else if ( iLevel == 20 )
            {
                iBuilding = 9;
            }

            for ( i=0; i<iBuilding; i++ )
            {
                Btn_Property[i].enabled = true;
                GO_PropertyLock[i].SetActive( false );
                // An unlocked property loses its lock icon, but its dimmed overlay is removed only
                // when GetProperty reports it as owned.
                if ( S_Singleton.GetProperty(i) ) {
                    GO_PropertyOff[i].SetActive( false );
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the background tab. It refills iPrice, locks every entry, unlocks the first iMax
    /// entries according to chapter, and unlocks entries 5 to 7 from chapter 100 onward if their
    /// flags are set. For each unlocked entry it shows the grade and either the next upgrade price
    /// or the max badge.
    /// </summary>
    void SetBackground()
    {
        int iChapter = S_Singleton.CalcChapter();
        int iGrade = 1;
        int i;

        int iMax = 0;
        int iBgPrice = 0;

        // Entries 5 to 7 have prices that do not follow the ascending order of entries 0 to 4;
        // they are unlocked only through the chapter-100 path below.
        iPrice[0] = 30000;
        iPrice[1] = 150000;
        iPrice[2] = 500000;
        iPrice[3] = 1000000;
        iPrice[4] = 2000000;
        iPrice[5] = 1500000;
        iPrice[6] = 2500000;
        iPrice[7] = 3000000;

        // The reset hides every upgrade button and max badge, so entries that stay locked show
        // neither.
        for ( i=0; i<iBackgroundMax; i++ )
        {
            GO_BackgroundOff[i].SetActive( true );
            GO_BackgroundLock[i].SetActive( true );
            GO_Upgrade[i].SetActive( false );

            GO_Max[i].SetActive( false );
        }

        // The chapter picks how many of entries 0 to 4 open. Chapters 13 to 19 open 1, each
        // further band of ten opens one more, and chapter 50 or above opens all 5. Chapter 12 or
        // below opens none.
        if ( iChapter > 12 && iChapter < 20 )
        {
            iMax = 1;
        }
        else if ( iChapter >= 20 && iChapter < 30 )
        {
            iMax = 2;
        }
        else if ( iChapter >= 30 && iChapter < 40 )
        {
            iMax = 3;
        }
        else if ( iChapter >= 40 && iChapter < 50 )
        {
            iMax = 4;
        }
        else if ( iChapter >= 50 )
        {
            iMax = 5;
        }

        for ( i=0; i<iMax; i++ )
        {
            GO_BackgroundOff[i].SetActive(false);
            GO_BackgroundLock[i].SetActive(false);

            iGrade = (int)S_Singleton.GetBgGrade(i);
            Txt_Grade[i].text = iGrade.ToString();

            // The upgrade cost is the base price times the current grade. For example, entry 1 at
            // grade 2 costs 150,000 × 2 = 300,000, shown with group separators. Grade 3 or higher
            // counts as maxed.
            if ( iGrade < 3 )
            {
                GO_Upgrade[i].SetActive(true);
                iBgPrice = iPrice[i] * iGrade;
                Txt_Price[i].text = string.Format("{0:#,###}", iBgPrice);
            }
            else
            {
                GO_Max[i].SetActive(true);
            }
        }

        // GetBgUpgrade(i) for i = 0 to 2 controls entry i+5. Each flag is checked on its own, so
        // any mix of the last three entries can be open.
        if ( iChapter >= 100 )
        {
            for ( i=0; i<3; i++ )
            {
                if ( S_Singleton.GetBgUpgrade(i) )
                {
                    GO_BackgroundOff[i+5].SetActive(false);
                    GO_BackgroundLock[i+5].SetActive(false);

                    iGrade = (int)S_Singleton.GetBgGrade(i+5);
                    Txt_Grade[i+5].text = iGrade.ToString();

                    if ( iGrade < 3 )
                    {
                        GO_Upgrade[i+5].SetActive(true);
                        iBgPrice = iPrice[i+5] * iGrade;
                        Txt_Price[i+5].text = string.Format("{0:#,###}", iBgPrice);
                    }
                    else
                    {
                        GO_Max[i+5].SetActive(true);
                    }
                }
            }            
        }
    }

    /// <summary>
    /// The selected tab gets sprite 11 and the other gets sprite 10; OnTabBackground swaps them.
    /// Only one tab panel is active at a time.
    /// </summary>
    public void OnTabProperty()
    {
        SC_Sounds.PlayClick();

        Img_PropertyTab.sprite = Spr_Images[11];
        Img_BackgroundTab.sprite = Spr_Images[10];
        GO_Property.SetActive(true);
        GO_Background.SetActive(false);
    }

    public void OnTabBackground()
    {
        SC_Sounds.PlayClick();

        Img_PropertyTab.sprite = Spr_Images[10];
        Img_BackgroundTab.sprite = Spr_Images[11];
        GO_Property.SetActive(false);
        GO_Background.SetActive(true);
    }

    public void OnClickClose()
    {
        SC_Sounds.PlayClick();
        GO_Window.transform.DOScale( Vector3.zero, 0.4f ).SetEase( Ease.InBack ).SetUpdate(true);
        GO_Window.GetComponent<Image>().DOFade( 0.0f, 0.4f ).SetEase(Ease.Linear).SetUpdate(true).OnComplete( CallbackShowOff );
    }

    /// <summary>
    /// Runs when the closing fade completes. It sets time scale back to 1, resumes looping sound,
    /// clears the build popup flag so Update stops listening for Escape, hides the window, and then
    /// calls GameController.BuildingMoney.
    /// </summary>
    public void CallbackShowOff()
    {
        Time.timeScale = 1.0f;
        SC_Sounds.ResumeLoopSound();
        S_Singleton.SetShowBuildPopup(false);
        GO_Window.SetActive(false);
        GC_Controller.BuildingMoney();
    }

    /// <summary>
    /// Each OnClickBuilding handler passes its zero-based index, so OnClickBuilding1 opens building
    /// 0. The buy-popup flag is set before the buy window opens, which makes Update ignore Escape
    /// while buying.
    /// </summary>
    public void OnClickBuilding1()
    {
        SC_Sounds.PlayClick();
        S_Singleton.SetShowBuyPopup(true);
        B_Controller.SetBuilding( 0 );
        GO_WindowBuy.SetActive(true);
    }

    public void OnClickBuilding2()
    {
        SC_Sounds.PlayClick();
        S_Singleton.SetShowBuyPopup(true);
        B_Controller.SetBuilding( 1 );
        GO_WindowBuy.SetActive(true);
    }

    public void OnClickBuilding3()
    {
        SC_Sounds.PlayClick();
        S_Singleton.SetShowBuyPopup(true);
        B_Controller.SetBuilding( 2 );
        GO_WindowBuy.SetActive(true);
    }

    public void OnClickBuilding4()
    {
        SC_Sounds.PlayClick();
        S_Singleton.SetShowBuyPopup(true);
        B_Controller.SetBuilding( 3 );
        GO_WindowBuy.SetActive(true);
    }

    public void OnClickBuilding5()
    {
        SC_Sounds.PlayClick();
        S_Singleton.SetShowBuyPopup(true);
        B_Controller.SetBuilding( 4 );
        GO_WindowBuy.SetActive(true);
    }

    public void OnClickBuilding6()
    {
        SC_Sounds.PlayClick();
        S_Singleton.SetShowBuyPopup(true);
        B_Controller.SetBuilding( 5 );
        GO_WindowBuy.SetActive(true);
    }

    public void OnClickBuilding7()
    {
        SC_Sounds.PlayClick();
        S_Singleton.SetShowBuyPopup(true);
        B_Controller.SetBuilding( 6 );
        GO_WindowBuy.SetActive(true);
    }

    public void OnClickBuilding8()
    {
        SC_Sounds.PlayClick();
        S_Singleton.SetShowBuyPopup(true);
        B_Controller.SetBuilding( 7 );
        GO_WindowBuy.SetActive(true);
    }

    /// <summary>
    /// The last handler, for the ninth button, passes index 8, the highest index SetProperty can
    /// unlock (at level 20).
    /// </summary>
    public void OnClickBuilding9()
    {
        SC_Sounds.PlayClick();
        S_Singleton.SetShowBuyPopup(true);
        B_Controller.SetBuilding( 8 );
        GO_WindowBuy.SetActive(true);
    }

    /// <summary>
    /// Upgrades background entry 0. The cost is iPrice[0] times the current grade. For example, at
    /// grade 1 with 50,000 money it charges 30,000, leaving 20,000, and saves grade 2. With less
    /// money than the cost, it only calls FailBuyItem(0).
    /// </summary>
    public void OnClickUpgrade1()
    {
        int iMoney;

        int iBgGrade;
        int iBgPrice;

        // Money is read fresh from the Singleton and cast to int, so the balance check and
        // deduction work on the current saved amount.
        iMoney = (int)S_Singleton.GetMoney();
        iBgGrade = (int)S_Singleton.GetBgGrade(0);
        iBgPrice = iPrice[0] * iBgGrade;

        if ( iMoney < iBgPrice ) {
            IC_Controller.FailBuyItem(0);
        } else {
            SC_Sounds.PlayUpgrade();
            GO_UpgradeEffect[0].SetActive(true);
            iMoney -= iBgPrice;
            // Money and the new grade are both saved before the UI is redrawn, so SetBackground
            // reads the upgraded grade.
            S_Singleton.SaveMoney(iMoney);
            S_Singleton.SaveBgGrade1(iBgGrade+1);
            // The zero case is written out because the "#,###" format turns 0 into an empty
            // string.
            if ( iMoney == 0 )
            {
                Txt_Money.text = "0";
            }
            else
            {
                Txt_Money.text = string.Format("{0:#,###}", iMoney);
            }
            // Redrawing updates the grade and next price; the entry switches to the max badge once
            // its grade reaches 3. GameController then refreshes its own background.
            SetBackground();
            GC_Controller.SetBackground();
            // The gold quest starts only on the first upgrade, from grade 1 to 2, and not on later
            // upgrades.
            if ( iBgGrade + 1 == 2 ) {
                GC_Controller.StartGoldQuest();
            }
        }
    }

    /// <summary>
    /// Same flow as OnClickUpgrade1 for entry 1: base price 150,000, saved through SaveBgGrade2.
    /// </summary>
    public void OnClickUpgrade2()
    {
        int iMoney;

        int iBgGrade;
        int iBgPrice;

        iMoney = (int)S_Singleton.GetMoney();
        iBgGrade = (int)S_Singleton.GetBgGrade(1);
        iBgPrice = iPrice[1] * iBgGrade;

        if ( iMoney < iBgPrice ) {
            IC_Controller.FailBuyItem(0);
        } else {
            SC_Sounds.PlayUpgrade();
            GO_UpgradeEffect[1].SetActive(true);
            iMoney -= iBgPrice;
            S_Singleton.SaveMoney(iMoney);
            S_Singleton.SaveBgGrade2(iBgGrade+1);
            if ( iMoney == 0 )
            {
                Txt_Money.text = "0";
            }
            else
            {
                Txt_Money.text = string.Format("{0:#,###}", iMoney);
            }
            SetBackground();
            GC_Controller.SetBackground();
            if ( iBgGrade + 1 == 2 ) {
                GC_Controller.StartGoldQuest();
            }
        }
    }

    /// <summary>
    /// Same flow for entry 2: base price 500,000, so grade 2 costs 1,000,000, saved through
    /// SaveBgGrade3.
    /// </summary>
    public void OnClickUpgrade3()
    {
        int iMoney;

        int iBgGrade;
        int iBgPrice;

        iMoney = (int)S_Singleton.GetMoney();
        iBgGrade = (int)S_Singleton.GetBgGrade(2);
        iBgPrice = iPrice[2] * iBgGrade;

        if ( iMoney < iBgPrice ) {
            IC_Controller.FailBuyItem(0);
        } else {
            SC_Sounds.PlayUpgrade();
            GO_UpgradeEffect[2].SetActive(true);
            iMoney -= iBgPrice;
            S_Singleton.SaveMoney(iMoney);
            S_Singleton.SaveBgGrade3(iBgGrade+1);
            if ( iMoney == 0 )
            {
                Txt_Money.text = "0";
            }
            else
            {
                Txt_Money.text = string.Format("{0:#,###}", iMoney);
            }
            SetBackground();
            GC_Controller.SetBackground();
            if ( iBgGrade + 1 == 2 ) {
                GC_Controller.StartGoldQuest();
            }
        }
    }

    /// <summary>
    /// Same flow for entry 3: base price 1,000,000, saved through SaveBgGrade4.
    /// </summary>
    public void OnClickUpgrade4()
    {
        int iMoney;

        int iBgGrade;
        int iBgPrice;

        iMoney = (int)S_Singleton.GetMoney();
        iBgGrade = (int)S_Singleton.GetBgGrade(3);
        iBgPrice = iPrice[3] * iBgGrade;

        if ( iMoney < iBgPrice ) {
            IC_Controller.FailBuyItem(0);
        } else {
            SC_Sounds.PlayUpgrade();
            GO_UpgradeEffect[3].SetActive(true);
            iMoney -= iBgPrice;
            S_Singleton.SaveMoney(iMoney);
            S_Singleton.SaveBgGrade4(iBgGrade+1);
            if ( iMoney == 0 )
            {
                Txt_Money.text = "0";
            }
            else
            {
                Txt_Money.text = string.Format("{0:#,###}", iMoney);
            }
            SetBackground();
            GC_Controller.SetBackground();
            if ( iBgGrade + 1 == 2 ) {
                GC_Controller.StartGoldQuest();
            }
        }
    }

    /// <summary>
    /// Same flow for entry 4: base price 2,000,000, the last entry that the chapter bands alone can
    /// unlock.
    /// </summary>
    public void OnClickUpgrade5()
    {
        int iMoney;

        int iBgGrade;
        int iBgPrice;

        iMoney = (int)S_Singleton.GetMoney();
        iBgGrade = (int)S_Singleton.GetBgGrade(4);
        iBgPrice = iPrice[4] * iBgGrade;

        if ( iMoney < iBgPrice ) {
            IC_Controller.FailBuyItem(0);
        } else {
            SC_Sounds.PlayUpgrade();
            GO_UpgradeEffect[4].SetActive(true);
            iMoney -= iBgPrice;
            S_Singleton.SaveMoney(iMoney);
            S_Singleton.SaveBgGrade5(iBgGrade+1);
            if ( iMoney == 0 )
            {
                Txt_Money.text = "0";
            }
            else
            {
                Txt_Money.text = string.Format("{0:#,###}", iMoney);
            }
            SetBackground();
            GC_Controller.SetBackground();
            if ( iBgGrade + 1 == 2 ) {
                GC_Controller.StartGoldQuest();
            }
        }
    }

    /// <summary>
    /// Same flow for entry 5, which opens only from chapter 100 when GetBgUpgrade(0) is set: base
    /// price 1,500,000, saved through SaveBgGrade6.
    /// </summary>
    public void OnClickUpgrade6()
    {
        int iMoney;

        int iBgGrade;
        int iBgPrice;

        iMoney = (int)S_Singleton.GetMoney();
        iBgGrade = (int)S_Singleton.GetBgGrade(5);
        iBgPrice = iPrice[5] * iBgGrade;

        if ( iMoney < iBgPrice ) {
            IC_Controller.FailBuyItem(0);
        } else {
            SC_Sounds.PlayUpgrade();
            GO_UpgradeEffect[5].SetActive(true);
            iMoney -= iBgPrice;
            S_Singleton.SaveMoney(iMoney);
            S_Singleton.SaveBgGrade6(iBgGrade+1);
            if ( iMoney == 0 )
            {
                Txt_Money.text = "0";
            }
            else
            {
                Txt_Money.text = string.Format("{0:#,###}", iMoney);
            }
            SetBackground();
            GC_Controller.SetBackground();
            if ( iBgGrade + 1 == 2 ) {
                GC_Controller.StartGoldQuest();
            }
        }
    }

    /// <summary>
    /// Same flow for entry 6, which opens only through GetBgUpgrade(1): base price 2,500,000, saved
    /// through SaveBgGrade7.
    /// </summary>
    public void OnClickUpgrade7()
    {
        int iMoney;

        int iBgGrade;
        int iBgPrice;

        iMoney = (int)S_Singleton.GetMoney();
        iBgGrade = (int)S_Singleton.GetBgGrade(6);
        iBgPrice = iPrice[6] * iBgGrade;

        if ( iMoney < iBgPrice ) {
            IC_Controller.FailBuyItem(0);
        } else {
            SC_Sounds.PlayUpgrade();
            GO_UpgradeEffect[6].SetActive(true);
            iMoney -= iBgPrice;
            S_Singleton.SaveMoney(iMoney);
            S_Singleton.SaveBgGrade7(iBgGrade+1);
            if ( iMoney == 0 )
            {
                Txt_Money.text = "0";
            }
            else
            {
                Txt_Money.text = string.Format("{0:#,###}", iMoney);
            }
            SetBackground();
            GC_Controller.SetBackground();
            if ( iBgGrade + 1 == 2 ) {
                GC_Controller.StartGoldQuest();
            }
        }
    }

    /// <summary>
    /// Same flow for entry 7, which opens only through GetBgUpgrade(2): base price 3,000,000, so
    /// grade 2 costs 6,000,000, saved through SaveBgGrade8.
    /// </summary>
    public void OnClickUpgrade8()
    {
        int iMoney;

        int iBgGrade;
        int iBgPrice;

        iMoney = (int)S_Singleton.GetMoney();
        iBgGrade = (int)S_Singleton.GetBgGrade(7);
        iBgPrice = iPrice[7] * iBgGrade;

        if ( iMoney < iBgPrice ) {
            IC_Controller.FailBuyItem(0);
        } else {
            SC_Sounds.PlayUpgrade();
            GO_UpgradeEffect[7].SetActive(true);
            iMoney -= iBgPrice;
            S_Singleton.SaveMoney(iMoney);
            S_Singleton.SaveBgGrade8(iBgGrade+1);
            if ( iMoney == 0 )
            {
                Txt_Money.text = "0";
            }
            else
            {
                Txt_Money.text = string.Format("{0:#,###}", iMoney);
            }
            SetBackground();
            GC_Controller.SetBackground();
            if ( iBgGrade + 1 == 2 ) {
                GC_Controller.StartGoldQuest();
            }
        }
    }
}
