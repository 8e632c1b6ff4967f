/*
 * Runs an in-game store panel that sells nine consumable food items and a medkit, and upgrades two
 * graded items (a charm and shoes). Player state is read from and written back to the Singleton:
 * on enable, SetItems caches level and money, fills price and language labels and refreshes the
 * charm and shoes views, then InitUI locks or unlocks food buttons by level. Each purchase handler
 * checks the stock cap and the cached money, saves the new count or grade, and calls fSuccessBuy
 * to deduct the price. Closing by button or Escape tweens the window away, and a completion
 * callback restores time scale, sound and the popup flag.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class StoreController : MonoBehaviour
{
    private Singleton S_Singleton;
    public SoundsController SC_Sounds;
    public GameController GC_Controller;
    public InfoController IC_Controller;

    /// <summary>
    /// Sprite sheet loaded once in Awake; tabs use indices 10 and 11, charm grades use 95 to 98 and
    /// shoe grades use 100 to 103.
    /// </summary>
    private Sprite[] Spr_ImagesUI;
    private string sLanguage;

    public GameObject GO_Panel;
    public GameObject GO_Window;
    public GameObject GO_Food;
    public GameObject GO_Item;
    public Image Img_FoodTab;
    public Image Img_ItemTab;
    public Text Txt_Food;
    public Text Txt_Item;

    // Food
    public Button Btn_Food12;
    public Button Btn_Food13;
    public Button Btn_Food22;
    public Button Btn_Food23;
    public Button Btn_Food32;
    public Button Btn_Food33;

    /// <summary>
    /// Each Off, Lock and Gold object shares its suffix with a Btn_Food button, and InitUI always
    /// sets all four together so a locked slot shows Off and Lock, hides Gold and disables the
    /// button.
    /// </summary>
    public GameObject FoodOff12;
    public GameObject FoodOff13;
    public GameObject FoodOff22;
    public GameObject FoodOff23;
    public GameObject FoodOff32;
    public GameObject FoodOff33;

    public GameObject FoodLock12;
    public GameObject FoodLock13;
    public GameObject FoodLock22;
    public GameObject FoodLock23;
    public GameObject FoodLock32;
    public GameObject FoodLock33;

    public GameObject FoodGold12;
    public GameObject FoodGold13;
    public GameObject FoodGold22;
    public GameObject FoodGold23;
    public GameObject FoodGold32;
    public GameObject FoodGold33;

    /// <summary>
    /// Price labels: the second digit picks the base price (iPriceFood1, 2 or 3) and the first
    /// digit picks the surcharge variant (none, small, larger), matching the OnClickFood handlers
    /// of the same suffix.
    /// </summary>
    public Text Txt_Food11;
    public Text Txt_Food12;
    public Text Txt_Food13;
    public Text Txt_Food21;
    public Text Txt_Food22;
    public Text Txt_Food23;
    public Text Txt_Food31;
    public Text Txt_Food32;
    public Text Txt_Food33;

    // item
    public Text Txt_Medkit;
    public Text Txt_Charm;
    public Text Txt_Shoes;
    public Text Txt_MedkitTitle;
    public Text Txt_CharmTitle;
    public Text Txt_ShoesTitle;
    public Text Txt_MedkitExplain;
    public Text Txt_CharmExplain;
    public Text Txt_ShoesExplain;

    public GameObject GO_Medkit;

    public GameObject GO_Charm;
    public Image Img_Charm;
    public GameObject GO_CharmPrice;
    public Text Txt_CharmGrade;

    public GameObject GO_Shoes;
    public Image Img_Shoes;
    public Text Txt_ShoesGrade;
    public GameObject GO_ShoesPrice;

    /// <summary>
    /// Index 0 is switched on by a charm upgrade and index 1 by a shoes upgrade.
    /// </summary>
    public GameObject[] GO_UpgradeEffect;

    /// <summary>
    /// Level and money are snapshots taken in SetItems; purchases compare against and deduct from
    /// iMoney, not a fresh read from the Singleton.
    /// </summary>
    private int iLevel;
    public Text Txt_Money;
    private int iMoney;
    /// <summary>
    /// Surcharge variant 0, 1 or 2, set by each food handler just before fSuccessBuy so the switch
    /// there can pick the matching price.
    /// </summary>
    private int iFood;
    /// <summary>
    /// Medkit price, computed in SetItems as level times 2000.
    /// </summary>
    private int iMedkit;
    /// <summary>
    /// Indexed by current grade minus one, so its four entries cover upgrades from grades 1 through
    /// 4; grade 5 is the cap and is never looked up.
    /// </summary>
    private int[] iUpgradePrice;

    /// <summary>
    /// A purchase is refused once the stored count equals this value, so counts stop at 99.
    /// </summary>
    private int iItemMax = 99;

    /// <summary>
    /// Base food prices; the variant rows add 100/200, 300/500 and 1000/2000 respectively on top of
    /// these.
    /// </summary>
    private int iPriceFood1 = 400;
    private int iPriceFood2 = 3000;
    private int iPriceFood3 = 25000;

    /// <summary>
    /// Top grade for charm and shoes; at this grade price labels are left unchanged, the price
    /// object is hidden and upgrade clicks report failure code 2.
    /// </summary>
    private int iUpgradeMax = 5;
    //-----------------------------------------------------------
    // Awake
    //-----------------------------------------------------------
    private void Awake()
    {
        // Cached here so OnEnable, which runs later, already has the Singleton and the sprite
        // sheet.
        S_Singleton = Singleton.instance;
        Spr_ImagesUI = Resources.LoadAll<Sprite>("Img_UI/UI");
    }

    //-----------------------------------------------------------
    // OnDestroy
    //-----------------------------------------------------------
    private void OnDestroy()
    {
        S_Singleton = null;
        SC_Sounds = null;
        GC_Controller = null;
        IC_Controller = null;

        GO_Panel = null;
        GO_Window = null;
        GO_Food = null;
        GO_Item = null;
        Img_FoodTab = null;
        Img_ItemTab = null;
        Txt_Food = null;
        Txt_Item = null;

        // Food
        Btn_Food12 = null;
        Btn_Food13 = null;
        Btn_Food22 = null;
        Btn_Food23 = null;
        Btn_Food32 = null;
        Btn_Food33 = null;

        FoodOff12 = null;
        FoodOff13 = null;
        FoodOff22 = null;
        FoodOff23 = null;
        FoodOff32 = null;
        FoodOff33 = null;

        FoodLock12 = null;
        FoodLock13 = null;
        FoodLock22 = null;
        FoodLock23 = null;
        FoodLock32 = null;
        FoodLock33 = null;

        FoodGold12 = null;
        FoodGold13 = null;
        FoodGold22 = null;
        FoodGold23 = null;
        FoodGold32 = null;
        FoodGold33 = null;

        Txt_Food11 = null;
        Txt_Food12 = null;
        Txt_Food13 = null;
        Txt_Food21 = null;
        Txt_Food22 = null;
        Txt_Food23 = null;
        Txt_Food31 = null;
        Txt_Food32 = null;
        Txt_Food33 = null;

        // item
        Txt_Medkit = null;
        Txt_Charm = null;
        Txt_Shoes = null;
        Txt_MedkitTitle = null;
        Txt_CharmTitle = null;
        Txt_ShoesTitle = null;
        Txt_MedkitExplain = null;
        Txt_CharmExplain = null;
        Txt_ShoesExplain = null;

        GO_Medkit = null;

        GO_Charm = null;
        Img_Charm = null;
        GO_CharmPrice = null;
        Txt_CharmGrade = null;

        GO_Shoes = null;
        Img_Shoes = null;
        Txt_ShoesGrade = null;
        GO_ShoesPrice = null;

        // Clears only the first two entries of GO_UpgradeEffect, the two that OnClickCharm and
        // OnClickShoes use.
        for (int i = 0; i < 2; i++)
        {
            GO_UpgradeEffect[i] = null;
        }

        Txt_Money = null;
    }

    //-----------------------------------------------------------
    // OnEnable
    //-----------------------------------------------------------
    void OnEnable()
    {
        // SetItems must run first because InitUI decides the food locks from the iLevel value
        // SetItems stores.
        SetItems();
        InitUI();

        GO_Panel.SetActive(true);
    }

    //-----------------------------------------------------------
    // OnDisable
    //-----------------------------------------------------------
    void OnDisable()
    {
        GO_Panel.SetActive(false);
    }

    //-----------------------------------------------------------
    // Update
    //-----------------------------------------------------------
    void Update()
    {
        // Escape closes the store only while the store popup flag is set and no info popup is
        // open, so the key does not close the store from under an info popup.
        if (S_Singleton.GetShowInfoPopup() == false && S_Singleton.GetShowStorePopup() == true)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                SC_Sounds.PlayClick();

                // SetUpdate(true) makes the tweens ignore Time.timeScale, so the close animation
                // still plays while the game is paused.
                GO_Window.transform.DOScale(Vector3.zero, 0.4f).SetEase(Ease.InBack).SetUpdate(true);
                // The fade carries the completion callback, so CallbackShowOff runs once after
                // both 0.4 second tweens finish.
                GO_Window.GetComponent<Image>().DOFade(0, 0.4f).SetEase(Ease.InOutExpo).OnComplete(CallbackShowOff).SetUpdate(true);
            }
        }
    }

    //-----------------------------------------------------------
    // Set Items
    //-----------------------------------------------------------
    public void SetItems()
    {
        // These snapshots last until the next SetItems call; fSuccessBuy keeps iMoney in step
        // after each purchase.
        iLevel = S_Singleton.GetLevel();
        iMoney = S_Singleton.GetMoney();


        // Item Price
        Txt_Food11.text = string.Format("{0:#,###}", iPriceFood1);
        Txt_Food12.text = string.Format("{0:#,###}", iPriceFood2);
        Txt_Food13.text = string.Format("{0:#,###}", iPriceFood3);

        // Variant prices are derived from the base prices, for example 400 + 100 = 500 and 25000 +
        // 1000 = 26000; the click handlers and fSuccessBuy repeat the same additions, so all three
        // places must change together.
        Txt_Food21.text = string.Format("{0:#,###}", iPriceFood1 + 100);
        Txt_Food22.text = string.Format("{0:#,###}", iPriceFood2 + 300);
        Txt_Food23.text = string.Format("{0:#,###}", iPriceFood3 + 1000);

        Txt_Food31.text = string.Format("{0:#,###}", iPriceFood1 + 200);
        Txt_Food32.text = string.Format("{0:#,###}", iPriceFood2 + 500);
        Txt_Food33.text = string.Format("{0:#,###}", iPriceFood3 + 2000);

        // Price scales with the cached level, for example level 6 gives 12000.
        iMedkit = iLevel * 2000;
        Txt_Medkit.text = string.Format("{0:#,###}", iMedkit);

        // Upgrade Price
        iUpgradePrice = new int[4];
        // Rebuilt on every SetItems call, so it is ready before ShowCharm and ShowShoes index into
        // it.
        iUpgradePrice[0] = 20000;
        iUpgradePrice[1] = 100000;
        iUpgradePrice[2] = 300000;
        iUpgradePrice[3] = 500000;


        // medkit
        GO_Medkit.SetActive(true);

        // charm, shoes
        GO_Charm.SetActive(true);
        GO_Shoes.SetActive(true);

        // All three items are first enabled and then hidden by chapter value: below 12 none show,
        // at 12 only the medkit, from 13 to 19 the medkit and charm, and from 20 on all three.
        if (S_Singleton.CalcChapter() < 12) // 회차 확인
        {   
            GO_Medkit.SetActive(false);
            GO_Charm.SetActive(false);
            GO_Shoes.SetActive(false);
        }
        else if (S_Singleton.CalcChapter() < 13)
        {
            GO_Charm.SetActive(false);
            GO_Shoes.SetActive(false);
        }
        else if (S_Singleton.CalcChapter() < 20)
        {
            GO_Shoes.SetActive(false);
        }

        // item
        int v_iCharm = S_Singleton.GetCharm();
        int v_iShoes = S_Singleton.GetShoes();

        // Skipped at the top grade because grade 5 has no entry in iUpgradePrice; ShowCharm and
        // ShowShoes repeat this label update.
        if (v_iCharm != iUpgradeMax)
        {
            Txt_Charm.text = string.Format("{0:#,###}", iUpgradePrice[v_iCharm - 1]);
        }

        if (v_iShoes != iUpgradeMax)
        {
            Txt_Shoes.text = string.Format("{0:#,###}", iUpgradePrice[v_iShoes - 1]);
        }

        //언어별 설명.
        sLanguage = Application.systemLanguage.ToString();
        // Labels are chosen from the device language name: Korean and Japanese get their own text
        // and any other language falls back to English.
        if (sLanguage.Equals("Korean"))
        {
            //  음식.
            Txt_Food.text = "음식";
            Txt_Item.text = "아이템";

            //구급약.
            Txt_MedkitTitle.text = "의약품";

            //부적.
            Txt_CharmTitle.text = "부적";

            //신발.
            Txt_ShoesTitle.text = "신발";

            // 구급약 설명.
            Txt_MedkitExplain.text = "아픈 모모를 치료해 준다.";

            // 부적 설명.
            Txt_CharmExplain.text = "괴물을 퇴치할 수 있다.";

            // 신발 설명.
            Txt_ShoesExplain.text = "투투를 공격할 수 있다.";
        }
        else if (sLanguage.Equals("Japanese"))
        {
            //  음식.
            Txt_Food.text = "食べ物";
            Txt_Item.text = "アイテム";

            //救急薬.
            Txt_MedkitTitle.text = "救急薬";

            //お守り.
            Txt_CharmTitle.text = "お守り";

            //靴.
            Txt_ShoesTitle.text = "靴";

            // 구급약 설명.
            Txt_MedkitExplain.text = "病気のモモを治すことができる。";

            // 부적 설명.
            Txt_CharmExplain.text = "モンスターを退治することができる。";

            // 신발 설명.
            Txt_ShoesExplain.text = "トゥトゥを攻撃することができる。";
        }
        else
        {            
            // 영어가 기본.
            // 음식.
            Txt_Food.text = "Food";
            Txt_Item.text = "Item";

            //의약품.
            Txt_MedkitTitle.text = "Medkit";

            //부적.
            Txt_CharmTitle.text = "Paper Amulet";

            //신발.
            Txt_ShoesTitle.text = "Shoes";

            // 의약품 설명.
            Txt_MedkitExplain.text = "It can cure the sick momo.";

            // 부적 설명.
            Txt_CharmExplain.text = "It can attack monsters.";

            // 신발 설명.
            Txt_ShoesExplain.text = "It can attack enemy UFO.";
        }

        // Needs iLevel and iUpgradePrice, both set earlier in this method.
        ShowCharm();
        ShowShoes();
    }

    //-----------------------------------------------------------
    // Set food UI
    //-----------------------------------------------------------
    public void InitUI()
    {
        
        // Only the second and third columns have lock controls; the first column (suffixes 11, 21,
        // 31) is never locked here.
        if (iLevel < 8) // bakery can buy only level 8
        {
            FoodOff12.SetActive(true);
            FoodLock12.SetActive(true);
            FoodGold12.SetActive(false);
            Btn_Food12.enabled = false;

            FoodOff13.SetActive(true);
            FoodLock13.SetActive(true);
            FoodGold13.SetActive(false);
            Btn_Food13.enabled = false;

            FoodOff22.SetActive(true);
            FoodLock22.SetActive(true);
            FoodGold22.SetActive(false);
            Btn_Food22.enabled = false;

            FoodOff23.SetActive(true);
            FoodLock23.SetActive(true);
            FoodGold23.SetActive(false);
            Btn_Food23.enabled = false;

            FoodOff32.SetActive(true);
            FoodLock32.SetActive(true);
            FoodGold32.SetActive(false);
            Btn_Food32.enabled = false;

            FoodOff33.SetActive(true);
            FoodLock33.SetActive(true);
            FoodGold33.SetActive(false);
            Btn_Food33.enabled = false;
        }
        else if (iLevel >= 8 && iLevel < 15) // dessert can buy only level 15
        {
            // Levels 8 to 14 unlock the second column (12, 22, 32) and keep the third column
            // locked.
            FoodOff12.SetActive(false);
            FoodLock12.SetActive(false);
            FoodGold12.SetActive(true);
            Btn_Food12.enabled = true;

            FoodOff13.SetActive(true);
            FoodLock13.SetActive(true);
            FoodGold13.SetActive(false);
            Btn_Food13.enabled = false;

            FoodOff22.SetActive(false);
            FoodLock22.SetActive(false);
            FoodGold22.SetActive(true);
            Btn_Food22.enabled = true;

            FoodOff23.SetActive(true);
            FoodLock23.SetActive(true);
            FoodGold23.SetActive(false);
            Btn_Food23.enabled = false;

            FoodOff32.SetActive(false);
            FoodLock32.SetActive(false);
            FoodGold32.SetActive(true);
            Btn_Food32.enabled = true;

            FoodOff33.SetActive(true);
            FoodLock33.SetActive(true);
            FoodGold33.SetActive(false);
            Btn_Food33.enabled = false;
        }
        else // level 15
        {
            // Level 15 and above unlocks every food slot.
            FoodOff12.SetActive(false);
            FoodLock12.SetActive(false);
            FoodGold12.SetActive(true);
            Btn_Food12.enabled = true;

            FoodOff13.SetActive(false);
            FoodLock13.SetActive(false);
            FoodGold13.SetActive(true);
            Btn_Food13.enabled = true;

            FoodOff22.SetActive(false);
            FoodLock22.SetActive(false);
            FoodGold22.SetActive(true);
            Btn_Food22.enabled = true;

            FoodOff23.SetActive(false);
            FoodLock23.SetActive(false);
            FoodGold23.SetActive(true);
            Btn_Food23.enabled = true;

            FoodOff32.SetActive(false);
            FoodLock32.SetActive(false);
            FoodGold32.SetActive(true);
            Btn_Food32.enabled = true;

            FoodOff33.SetActive(false);
            FoodLock33.SetActive(false);
            FoodGold33.SetActive(true);
            Btn_Food33.enabled = true;
        }
    }

    //-----------------------------------------------------------
    // Show Charm Item
    //-----------------------------------------------------------
    private void ShowCharm()
    {
        // Grade 1 matches none of these branches, so the image keeps whatever sprite it already
        // has.
        int v_iCharm = S_Singleton.GetCharm();
        
        if (v_iCharm == 2)
        {
            Img_Charm.sprite = Spr_ImagesUI[95];
        }
        else if (v_iCharm == 3)
        {
            Img_Charm.sprite = Spr_ImagesUI[96];
        }
        else if (v_iCharm == 4)
        {
            Img_Charm.sprite = Spr_ImagesUI[97];
        }
        else if (v_iCharm == 5)
        {
            Img_Charm.sprite = Spr_ImagesUI[98];
        }

        // Shown as a plain number, so grade 1 displays as 1 even though the price format would
        // blank out a zero.
        Txt_CharmGrade.text = v_iCharm.ToString();

        if (v_iCharm != iUpgradeMax)
        {
            // After an upgrade this refreshes the label with the price of the next grade, for
            // example going from grade 2 to 3 changes it from 100,000 to 300,000.
            Txt_Charm.text = string.Format("{0:#,###}", iUpgradePrice[v_iCharm - 1]);
        }

        // Shown by default and then hidden by the first matching rule below, so only one rule ever
        // applies.
        GO_CharmPrice.SetActive(true);

        // Grade g needs level 5 + 4 × (g − 1) to show its price: 5, 9, 13 and 17 for grades 1 to
        // 4.
        if (v_iCharm == 1 && iLevel < 5)
        {
            GO_CharmPrice.SetActive(false);
        }
        else if (v_iCharm == 2 && iLevel < 9)
        {
            GO_CharmPrice.SetActive(false);
        }
        else if (v_iCharm == 3 && iLevel < 13)
        {
            GO_CharmPrice.SetActive(false);
        }
        else if (v_iCharm == 4 && iLevel < 17)
        {
            // At grade 4 with level 17 or more, the next rule still hides the price until
            // GetBgUpgrade(2) returns true; the level check comes first, so both conditions must
            // hold.
            GO_CharmPrice.SetActive(false);
        }
        else if (v_iCharm == 4 && !S_Singleton.GetBgUpgrade(2))
        {
            // 투투 업그레이드가 되야 구매가능
            GO_CharmPrice.SetActive(false);
        }
        else if (v_iCharm == iUpgradeMax)
        {
            // Grade 5 needs no price shown because it cannot be upgraded further.
            GO_CharmPrice.SetActive(false);
        }
    }

    //-----------------------------------------------------------
    // Show Shoes Item
    //-----------------------------------------------------------
    private void ShowShoes()
    {
        // Same sprite, label and level-threshold rules as ShowCharm, but without the extra
        // GetBgUpgrade condition at grade 4.
        int v_iShoes = S_Singleton.GetShoes();

        if (v_iShoes == 2)
        {
            Img_Shoes.sprite = Spr_ImagesUI[100];
        }
        else if (v_iShoes == 3)
        {
            Img_Shoes.sprite = Spr_ImagesUI[101];
        }
        else if (v_iShoes == 4)
        {
            Img_Shoes.sprite = Spr_ImagesUI[102];
        }
        else if (v_iShoes == 5)
        {
            Img_Shoes.sprite = Spr_ImagesUI[103];
        }

        Txt_ShoesGrade.text = v_iShoes.ToString();
        if (v_iShoes != iUpgradeMax)
        {
            Txt_Shoes.text = string.Format("{0:#,###}", iUpgradePrice[v_iShoes - 1]);
        }

        GO_ShoesPrice.SetActive(true);
        if (v_iShoes == 1 && iLevel < 5)
        {
            GO_ShoesPrice.SetActive(false);
        }
        else if (v_iShoes == 2 && iLevel < 9)
        {
            GO_ShoesPrice.SetActive(false);
        }
        else if (v_iShoes == 3 && iLevel < 13)
        {
            GO_ShoesPrice.SetActive(false);
        }
        else if (v_iShoes == 4 && iLevel < 17)
        {
            GO_ShoesPrice.SetActive(false);
        }
        else if (v_iShoes == iUpgradeMax)
        {
            GO_ShoesPrice.SetActive(false);
        }
    }

    //-----------------------------------------------------------
    // Food tab
    //-----------------------------------------------------------
    public void OnTabFood()
    {
        // The selected tab gets sprite 11 and the other tab sprite 10; OnTabItem swaps them back.
        SC_Sounds.PlayClick();

        Img_FoodTab.sprite = Spr_ImagesUI[11];
        Img_ItemTab.sprite = Spr_ImagesUI[10];

        GO_Food.SetActive(true);
        GO_Item.SetActive(false);
    }

    //-----------------------------------------------------------
    // Item tab
    //-----------------------------------------------------------
    public void OnTabItem()
    {
        SC_Sounds.PlayClick();

        Img_FoodTab.sprite = Spr_ImagesUI[10];
        Img_ItemTab.sprite = Spr_ImagesUI[11];

        GO_Food.SetActive(false);
        GO_Item.SetActive(true);
    }

    //-----------------------------------------------------------
    // OnClick Close
    //-----------------------------------------------------------
    public void OnClickClose()
    {
        SC_Sounds.PlayClick();

        // Same close sequence as the Escape branch in Update.
        GO_Window.transform.DOScale(Vector3.zero, 0.4f).SetEase(Ease.InBack).SetUpdate(true);
        GO_Window.GetComponent<Image>().DOFade(0, 0.4f).SetEase(Ease.InOutExpo).OnComplete(CallbackShowOff).SetUpdate(true);
    }

    //-----------------------------------------------------------
    // Callback show off
    //-----------------------------------------------------------
    public void CallbackShowOff()
    {
        // Runs after the close tweens; sets Time.timeScale back to 1, resumes looping sound and
        // clears the store popup flag so Escape no longer targets this window.
        GC_Controller.ShowItems();
        Time.timeScale = 1;
        SC_Sounds.ResumeLoopSound();
        S_Singleton.SetShowStorePopup(false);
        GO_Window.SetActive(false);
    }

    //-----------------------------------------------------------
    // On Click Food11
    //-----------------------------------------------------------
    public void OnClickFood11()
    {
        // Each food handler follows the same order: refuse with code 1 when the stored count is at
        // the cap, refuse with code 0 when cached money is below the price, otherwise play the
        // sound, save count + 1 and charge.
        int n = S_Singleton.GetFood11();
        if (n == iItemMax)
        {
            IC_Controller.FailBuyItem(1);
            return;
        }

        if (iMoney < iPriceFood1)
        {
            IC_Controller.FailBuyItem(0);
            return;
        }

        SC_Sounds.PlayBuy();

        // Variant 0 makes fSuccessBuy charge the base price of the column passed to it, here 400.
        iFood = 0;
        // The count is saved before money is deducted; the money check above makes sure
        // fSuccessBuy can cover the price.
        S_Singleton.SaveFood11(n + 1);
        fSuccessBuy(0);
    }
    //-----------------------------------------------------------
    // On Click Food12
    //-----------------------------------------------------------
    public void OnClickFood12()
    {
        int n = S_Singleton.GetFood12();
        if (n == iItemMax)
        {
            IC_Controller.FailBuyItem(1);
            return;
        }

        if (iMoney < iPriceFood2)
        {
            IC_Controller.FailBuyItem(0);
            return;
        }

        SC_Sounds.PlayBuy();

        iFood = 0;
        S_Singleton.SaveFood12(n + 1);
        fSuccessBuy(1);
    }
    //-----------------------------------------------------------
    // On Click Food13
    //-----------------------------------------------------------
    public void OnClickFood13()
    {
        int n = S_Singleton.GetFood13();
        if (n == iItemMax)
        {
            IC_Controller.FailBuyItem(1);
            return;
        }

        if (iMoney < iPriceFood3)
        {
            IC_Controller.FailBuyItem(0);
            return;
        }

        SC_Sounds.PlayBuy();

        iFood = 0;
        S_Singleton.SaveFood13(n + 1);
        fSuccessBuy(2);
    }
    //-----------------------------------------------------------
    // On Click Food21
    //-----------------------------------------------------------
    public void OnClickFood21()
    {
        int n = S_Singleton.GetFood21();
        if (n == iItemMax)
        {
            IC_Controller.FailBuyItem(1);
            return;
        }

        // Variant 1 of the first column costs 400 + 100 = 500; fSuccessBuy reaches the same 500
        // through iFood = 1 and case 0.
        if (iMoney < (iPriceFood1 + 100))
        {
            IC_Controller.FailBuyItem(0);
            return;
        }

        SC_Sounds.PlayBuy();

        // Must be set before fSuccessBuy reads it; a stale value would charge the wrong variant.
        iFood = 1;
        S_Singleton.SaveFood21(n + 1);
        fSuccessBuy(0);
    }
    //-----------------------------------------------------------
    // On Click Food22
    //-----------------------------------------------------------
    public void OnClickFood22()
    {
        int n = S_Singleton.GetFood22();
        if (n == iItemMax)
        {
            IC_Controller.FailBuyItem(1);
            return;
        }

        if (iMoney < (iPriceFood2 + 300))
        {
            IC_Controller.FailBuyItem(0);
            return;
        }

        SC_Sounds.PlayBuy();

        iFood = 1;
        S_Singleton.SaveFood22(n + 1);
        fSuccessBuy(1);
    }
    //-----------------------------------------------------------
    // On Click Food23
    //-----------------------------------------------------------
    public void OnClickFood23()
    {
        int n = S_Singleton.GetFood23();
        if (n == iItemMax)
        {
            IC_Controller.FailBuyItem(1);
            return;
        }

        if (iMoney < (iPriceFood3 + 1000))
        {
            IC_Controller.FailBuyItem(0);
            return;
        }

        SC_Sounds.PlayBuy();

        iFood = 1;
        S_Singleton.SaveFood23(n + 1);
        fSuccessBuy(2);
    }
    //-----------------------------------------------------------
    // On Click Food31
    //-----------------------------------------------------------
    public void OnClickFood31()
    {
        int n = S_Singleton.GetFood31();
        if (n == iItemMax)
        {
            IC_Controller.FailBuyItem(1);
            return;
        }

        if (iMoney < (iPriceFood1 + 200))
        {
            IC_Controller.FailBuyItem(0);
            return;
        }

        SC_Sounds.PlayBuy();

        iFood = 2;
        S_Singleton.SaveFood31(n + 1);
        fSuccessBuy(0);
    }
    //-----------------------------------------------------------
    // On Click Food32
    //-----------------------------------------------------------
    public void OnClickFood32()
    {
        int n = S_Singleton.GetFood32();
        if (n == iItemMax)
        {
            IC_Controller.FailBuyItem(1);
            return;
        }

        if (iMoney < (iPriceFood2+500))
        {
            IC_Controller.FailBuyItem(0);
            return;
        }

        SC_Sounds.PlayBuy();

        iFood = 2;
        S_Singleton.SaveFood32(n + 1);
        fSuccessBuy(1);
    }
    //-----------------------------------------------------------
    // On Click Food33
    //-----------------------------------------------------------
    public void OnClickFood33()
    {
        int n = S_Singleton.GetFood33();
        if (n == iItemMax)
        {
            IC_Controller.FailBuyItem(1);
            return;
        }

        if (iMoney < (iPriceFood3 + 2000))
        {
            IC_Controller.FailBuyItem(0);
            return;
        }

        SC_Sounds.PlayBuy();

        iFood = 2;
        S_Singleton.SaveFood33(n + 1);
        fSuccessBuy(2);
    }

    //-----------------------------------------------------------
    // On Click Medkit
    //-----------------------------------------------------------
    public void OnClickMedkit()
    {
        // Follows the food pattern but does not set iFood, because fSuccessBuy case 3 charges
        // iMedkit directly.
        int n = S_Singleton.GetMedkit();
        if (n == iItemMax)
        {
            IC_Controller.FailBuyItem(1);
            return;
        }

        if (iMoney < iMedkit)
        {
            IC_Controller.FailBuyItem(0);
            return;
        }

        SC_Sounds.PlayBuy();

        // Uses the level-based price cached in SetItems, so a level change is only picked up on
        // the next SetItems.
        S_Singleton.SaveMedkit(n + 1);
        fSuccessBuy(3);
    }

    //-----------------------------------------------------------
    // On Click Charm
    //-----------------------------------------------------------
    public void OnClickCharm()
    {
        // The grade comes fresh from the Singleton, so the max and price checks use the saved
        // grade, not the one shown on screen.
        int v_iCharm = S_Singleton.GetCharm();

        // 부적 Max
        if (v_iCharm == iUpgradeMax)
        {
            IC_Controller.FailBuyItem(2);
            return;
        }

        // 돈확인
        if (iMoney < iUpgradePrice[v_iCharm - 1])
        {
            // Code 0 is the same failure code used for not enough money on food and medkit.
            IC_Controller.FailBuyItem(0);
            return;
        }

        SC_Sounds.PlayUpgrade();
        // Switches on index 0 of GO_UpgradeEffect; nothing in this class turns it off again.
        GO_UpgradeEffect[0].SetActive(true);

        // Must run before SaveCharm, since fSuccessBuy reads the grade again to find the price;
        // for example at grade 2 it charges 100000, while saving 3 first would charge 300000.
        fSuccessBuy(4);

        // upgrade
        v_iCharm = v_iCharm + 1;
        // Stored grade goes up by one, at most to iUpgradeMax, since grade 5 was refused above.
        S_Singleton.SaveCharm(v_iCharm);

        // Refreshes sprite, grade text, next price and price visibility for the new grade.
        ShowCharm();
    }

    //-----------------------------------------------------------
    // On Click Shoes
    //-----------------------------------------------------------
    public void OnClickShoes()
    {
        int v_iShoes = S_Singleton.GetShoes();

        // 신발 Max
        if (v_iShoes == iUpgradeMax)
        {
            IC_Controller.FailBuyItem(2);
            return;
        }

        // 돈확인
        if (iMoney < iUpgradePrice[v_iShoes - 1])
        {
            IC_Controller.FailBuyItem(0);
            return;
        }

        SC_Sounds.PlayUpgrade();
        // Index 1 of GO_UpgradeEffect belongs to shoes.
        GO_UpgradeEffect[1].SetActive(true);

        // Same ordering rule as the charm: charge at the old grade, then save the raised grade.
        fSuccessBuy(5);

        // upgrade
        v_iShoes = v_iShoes + 1;
        S_Singleton.SaveShoes(v_iShoes);

        ShowShoes();
    }

    //-----------------------------------------------------------
    // success buy
    //-----------------------------------------------------------
    private void fSuccessBuy(int iParam)
    {
        // Works out the price from the item code (0 to 2 food columns, 3 medkit, 4 charm, 5
        // shoes), deducts it from the cached money, saves it and updates the money label; a code
        // outside 0 to 5 leaves the price at 0.
        int iPrice = 0;

        switch (iParam)
        {
            case 0:
                // iFood picks the variant within a column, for example iFood 2 in case 0 gives 400
                // + 200 = 600, the same amount OnClickFood31 checked.
                if (iFood == 1)
                {
                    iPrice = iPriceFood1 + 100;
                }
                else if (iFood == 2)
                {
                    iPrice = iPriceFood1 + 200;
                }
                else
                {
                    iPrice = iPriceFood1;
                }
                break;
            case 1:
                if (iFood == 1)
                {
                    iPrice = iPriceFood2 + 300;
                }
                else if (iFood == 2)
                {
                    iPrice = iPriceFood2 + 500;
                }
                else
                {
                    iPrice = iPriceFood2;
                }
                break;
            case 2:
                if (iFood == 1)
                {
                    iPrice = iPriceFood3 + 1000;
                }
                else if (iFood == 2)
                {
                    iPrice = iPriceFood3 + 2000;
                }
                else
                { 
                    iPrice = iPriceFood3;
                }
                break;
            case 3:
                // The medkit price is the level-based value cached by SetItems.
                iPrice = iMedkit;
                break;
            case 4:
                // Reads the grade before the caller saves the upgrade, so this is the price of the
                // current grade.
                int v_iCharm = S_Singleton.GetCharm();
                iPrice = iUpgradePrice[v_iCharm - 1];
                break;
            case 5:
                int v_iShoes = S_Singleton.GetShoes();
                iPrice = iUpgradePrice[v_iShoes - 1];
                break;
        }

        // Every caller has already checked that iMoney is at least this price, so the result does
        // not drop below zero.
        iMoney = iMoney - iPrice;
        S_Singleton.SaveMoney(iMoney);
        // The "#,###" format gives an empty string for zero, so zero is written out directly; for
        // example 12500 shows as 12,500.
        if (iMoney == 0)
        {
            Txt_Money.text = "0";
        }
        else
        {
            Txt_Money.text = string.Format("{0:#,###}", iMoney);
        }
    }
}
