/*
 * Runs one scene of a creature-raising game as a single MonoBehaviour. Start reads saved progress
 * from the shared Singleton, hides every window and effect, places the creatures and launches
 * long-running coroutines. Update then routes touches to gold collection, status windows,
 * slingshot-style attacks and quick-enemy hits. Money, experience and level are kept in obscured
 * ints and saved to the Singleton when they change, while a coroutine flushes PlayerPrefs every
 * ten seconds. Timed events (quests, raids, the roaming store, gold boxes, building income and
 * timed enemy items) are string-named coroutines that restart one another, so renaming or stopping
 * one breaks its chain. Shared flags such as bEnemy, bQuest, bAttackReady and bQuestVC decide
 * which input and events are allowed, and AL_Adult, AL_Position and AL_Captured track which
 * creatures are grown, on screen and seized.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Other components call back into the public methods to report animation ends, wins and item
/// drops. Every public reference must be wired in the scene. The per-creature arrays must hold at
/// least eight entries, because OnDestroy walks eight slots. The coin pools, raid enemies and enemy
/// item icons must each hold five entries, and the quick-enemy array three.
/// </summary>
public class GameController : MonoBehaviour {
    private Singleton S_Singleton;
    public SoundsController SC_Sounds;
    /// <summary>
    /// Background grade 1..3 of the current stage, set by SetBackground. Grades 2 and 3 enable the
    /// box and GoldBox events and decide the gold box payout.
    /// </summary>
    private int iBackgroundLevel = 1;
    /// <summary>
    /// Set to -90 while the banner is shown and to 0 after PurchasedNoAds. It is added to the
    /// fly-to targets of enemy item icons.
    /// </summary>
    private int iADLayout;
    /// <summary>
    /// Set to -40 on display rate 2, otherwise 0. It shifts the warning, quest, voice experience,
    /// building money and enemy item targets.
    /// </summary>
    private int iDisplayY;
    private Sprite[] Spr_ImagesUI;
    private Sprite[] Spr_ImagesBox;
    private Sprite[] Spr_ImagesQuest;
    public GameObject GO_Background1;
    public GameObject GO_Background2;
    public Image Img_Background;
    public GameObject GO_BackgroundObject1;
    public GameObject GO_BackgroundObject2;
    public GameObject GO_BackgroundObject3;
    public GameObject GO_Level;
    public GameObject GO_Money;
    public Text Txt_Level;
    public Slider Sli_Exp;
    public GameObject GO_InAppButton;
    public GameObject GO_InAppWindow;
    public GameObject GO_TipWindow;
    public GameObject GO_SettingWindow;
    public Slider Sli_MoneyGauge;
    /// <summary>
    /// Stays true until the MoneyGauge coroutine empties its slider. Only chapters 100 and above
    /// run that coroutine, so elsewhere it never turns false.
    /// </summary>
    private bool bMoneyGauge = true;
    public GameObject GO_StausWindow;
    public StatusController SC_Status;
    public GameObject GO_StoreWindow;
    public GameObject GO_BuildWindow;
    public GameObject GO_VCWindow;
    public GameObject GO_AlbumWindow;
    public GameObject GO_InfoWindow;
    public GameObject GO_Next;
    public GameObject GO_Travel;
    public GameObject GO_TravelWindow;
    /// <summary>
    /// Used to put alpha back to 1 on images and texts before each fade tween, because the fades
    /// only change alpha.
    /// </summary>
    private Color C_AlphaOrigin;
    private ObscuredInt iChapter;
    private ObscuredInt iMoney;
    private ObscuredInt iLevel;
    private ObscuredInt iLevelMax;
    public GameObject GO_LevelUpEffect;
    private ObscuredInt iExp;
    /// <summary>
    /// Cumulative thresholds: level L ends at iExpLevelUp[L - 1] total experience. For example,
    /// level 1 ends at 400 and level 2 at 1,400.
    /// </summary>
    private int[] iExpLevelUp;
    /// <summary>
    /// Slot whose experience popup DisappearExp last scheduled; -1 before any.
    /// </summary>
    private int iBeforeMomoExp = -1;
    /// <summary>
    /// Number of creature slots in use, taken from the Singleton. Every per-creature loop stops at
    /// this bound.
    /// </summary>
    private int iMaxChar;
    /// <summary>
    /// The per-creature arrays share one slot index 0..7, in the same order as the collider names
    /// checked in Update, DragOn and ShowStatus.
    /// </summary>
    public GameObject[] GO_Momo;
    public Character[] C_Momo;
    public GameObject[] GO_Momo_Image;
    public GameObject[] GO_Momo_Shadow;
    public GameObject[] GO_Momo_Attack;
    public GameObject[] GO_Momo_ChangeAttack;
    public GameObject[] GO_Momo_ChangeMomo;
    public GameObject[] GO_Slime;
    public GameObject[] GO_Slime_Shadow;
    public GameObject[] GO_Momo_Exp;
    public Text[] Txt_Momo_Exp;
    /// <summary>
    /// Kept equal to AL_Position.Count by InitMomoData and SetMomoCount. Update sorts draw order
    /// only when it is above 1.
    /// </summary>
    private int iCharacterCount;
    private GameObject GO_TempPosition;
    private int iSortPosition;
    /// <summary>
    /// Adult creatures that are present and not captured. Gold taps, quests, raids and captures all
    /// read this list.
    /// </summary>
    private System.Collections.ArrayList AL_Adult = new System.Collections.ArrayList();
    /// <summary>
    /// Creatures on screen, sorted again every frame for draw order.
    /// </summary>
    private System.Collections.ArrayList AL_Position = new System.Collections.ArrayList();
    /// <summary>
    /// Orders AL_Position by world y; see SortOfYAxis at the end of the class.
    /// </summary>
    private System.Collections.IComparer I_compare = new SortOfYAxis();
    public GameObject GO_RStore;
    public GameObject GO_RStoreWindow;
    private Vector3 V_RStorePosition;
    private bool bRstore;
    /// <summary>
    /// True while a store visit is scheduled or running after a raid. PostEnemy starts a new Rstore
    /// coroutine only while it is false.
    /// </summary>
    private bool bRstoreReady;
    public GameObject GO_Warning;
    private Vector3 V_WarningPosition;
    public GameObject GO_EMP;
    /// <summary>
    /// True from EnemyReady until a raid or quick fight ends. It blocks gold collection, status
    /// taps and the quest timer.
    /// </summary>
    private bool bEnemy;
    /// <summary>
    /// True while the player may aim creatures in a kind 0 raid.
    /// </summary>
    private bool bAttackReady;
    /// <summary>
    /// Per slot, true from launch until MomoAttackCheck clears it.
    /// </summary>
    private bool[] bAttacking;
    /// <summary>
    /// Slot selected for aiming, or -1 when none is selected.
    /// </summary>
    private int iAttackChar = -1;
    /// <summary>
    /// Aim state: 0 idle, 1 pressed, 2 aiming, 3 released and ready to launch.
    /// </summary>
    private int iFirePhase;
    private Vector3 V_StartPosition;
    private Vector3 V_EndPosition;
    /// <summary>
    /// Slots seized in the current raid, in capture order. CapturingMomo walks through them with
    /// iCapturedIndex.
    /// </summary>
    private System.Collections.ArrayList AL_Captured = new System.Collections.ArrayList();
    private int iCapturedIndex;
    /// <summary>
    /// Money taken by StealMoney in the current fight. WinTEnemy pays it back.
    /// </summary>
    private int iStolenMoney;
    /// <summary>
    /// Slot attacked by a quick enemy.
    /// </summary>
    private int iTargetMomo;
    public GameObject GO_FearMark;
    private Vector3 V_FearMarkPosition;
    public GameObject GO_GhostEffectLeft;
    public GameObject GO_GhostEffectRight;
    /// <summary>
    /// Raid kind: 0 is the enemy the player aims creatures at, 1 is the quick enemy tapped
    /// directly.
    /// </summary>
    private int iEnemy;
    /// <summary>
    /// Type within the kind. It selects the GO_Enemy or GO_QEnemy entry, the experience reward and
    /// the number of captures.
    /// </summary>
    private int iEnemyType;
    /// <summary>
    /// Seconds left for each of the five timed enemy items; a value above 0 means the item is
    /// active.
    /// </summary>
    private int[] iEnemyItem;
    private Vector3 V_EnemyItemScale;
    private int iEnemyItemSelected;
    public GameObject[] GO_Enemy;
    public GameObject[] GO_QEnemy;
    public GameObject GO_Enemy_Exp;
    private Vector3 V_Enemy_Exp;
    private Vector3 V_Enemy_Item;
    public Text Txt_Enemy_Exp;
    public GameObject GO_EnemyItem;
    public GameObject[] GO_EnemyItemIcon;
    public GameObject[] GO_StunEffect;
    public GameObject[] GO_Teleffect;
    public GameObject GO_Arrow;
    public GameObject[] GO_AttackEffect;
    private Vector3 V_ArrowPosition;
    private int iEulerAngle;
    private Vector3 V_EulerAngle;
    private Vector3 V_MomoPosition;
    public Text Txt_Money;
    /// <summary>
    /// Pointer held down, as reported by OnTouching.
    /// </summary>
    private bool bTouched;
    /// <summary>
    /// False while CollectGold runs, so Update cannot start a second copy.
    /// </summary>
    private bool bGoldReady = true;
    public GameObject GO_GoldOff;
    /// <summary>
    /// Next coin to use in each creature's five-coin pool.
    /// </summary>
    private int[] iCurrentGoldIndex;
    public GameObject[] GO_Gold1;
    public GameObject[] GO_Gold2;
    public GameObject[] GO_Gold3;
    public GameObject[] GO_Gold4;
    public GameObject[] GO_Gold5;
    public GameObject[] GO_Gold6;
    public GameObject[] GO_Gold7;
    public GameObject[] GO_Gold8;
    private Vector3 V_GoldPosition;
    public GameObject GO_MomoBox;
    public Image Img_MomoBox;
    public GameObject GO_GoldbarEffect;
    public GameObject GO_Goldbar1;
    public GameObject GO_Goldbar2;
    private Vector3 V_GoldBarOrig;
    private Vector3 V_GoldBarDest;
    public GameObject GO_BoxEffect1;
    public GameObject GO_BoxEffect2;
    public GameObject GO_Item1;
    public GameObject GO_Item2;
    public GameObject GO_Item3;
    public Text Txt_ItemNum1;
    public Text Txt_ItemNum2;
    public Text Txt_ItemNum3;
    /// <summary>
    /// Held counts of the ten items, refreshed by ShowItems.
    /// </summary>
    private int[] MyItem;
    /// <summary>
    /// Indexes of the items with a nonzero count, in index order. The item bar cuts pages of three
    /// from this list.
    /// </summary>
    private System.Collections.ArrayList AL_Item = new System.Collections.ArrayList();
    private int iCurrentItemScreen = 0;
    /// <summary>
    /// Creature slot accepted by DragOn, or -1 when none is.
    /// </summary>
    private int iDragItemMomo = -1;
    /// <summary>
    /// Dragged icon slot 0..2 on the current page.
    /// </summary>
    private int iDragItem = -1;
    /// <summary>
    /// Item index resolved at drop time. CalcExp reads it for the taste check.
    /// </summary>
    private int iUsedItem = -1;
    private Vector3 V_Touch;
    private RaycastHit2D[] R_Hit;
    public GameObject GO_Quest;
    public Image Img_Quest;
    public Slider Sli_Quest;
    public GameObject GO_Correct;
    public GameObject GO_Incorrect;
    /// <summary>
    /// True while a quest is shown.
    /// </summary>
    private bool bQuest;
    /// <summary>
    /// Command number 1..12 the quest asks for, or 0 when there is no quest.
    /// </summary>
    private int iQuest;
    private Vector3 V_BigScale;
    /// <summary>
    /// True while a voice-command result plays out. It stops gold collection during that time.
    /// </summary>
    private bool bQuestVC;
    public GameObject GO_VoiceExp;
    public Text Txt_VoiceExp;
    /// <summary>
    /// Number of creatures that responded to the last command; VCExp multiplies its reward by it.
    /// </summary>
    private int iMomoVCCount;
    public GameObject GO_BuildingMoney;
    public Text Txt_BuildingMoney;
    /// <summary>
    /// Building income waiting to be paid.
    /// </summary>
    private int iBuildingMoney;
    /// <summary>
    /// Ticks of EarnBuildingMoney since the last payout.
    /// </summary>
    private int iBuildingCheckTime;
    public GameObject GO_LoadPanel;
    private Vector3 V_OrginVector;
    /// <summary>
    /// Drop threshold out of the 101 outcomes of Random.Range(0, 101).
    /// </summary>
    private int iEnemyItemRate = 31;
    /// <summary>
    /// Turns false after InAppInitFailed, which reroutes the in-app button.
    /// </summary>
    private bool bInappInit = true;
    private string sInappInitFail = string.Empty;

    //this is Start method of MonoBehaviour
    private void Start(){
        // Keeps the screen awake and turns off multi-touch, so Input.mousePosition and the
        // single-pointer checks in Update follow one finger.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Input.multiTouchEnabled = false;

        // Caches the shared Singleton, which supplies saved progress and receives every save
        // below.
        S_Singleton = Singleton.instance;

        // The sprite sheets are loaded once, and later code picks from them by fixed index. In the
        // UI sheet, items use 0..9, voice badges 30..41, warnings 56..57 and enemy drops 63..67.
        // The box sheet holds indexes 0..3 for the two box grades at rest and during a gold event.
        Spr_ImagesUI = Resources.LoadAll<Sprite>("Img_UI/UI");
        Spr_ImagesBox = Resources.LoadAll<Sprite>("Img_MomoBox/Etc");
        Spr_ImagesQuest = Resources.LoadAll<Sprite>("Img_Quest/Quest");

        //Admob
        if (!S_Singleton.GetNoAds()){
            // When the Singleton has not yet marked ads as shown, it marks them and initialises
            // the interstitial. After that, each scene start shows the interstitial. In both cases
            // the banner layout is applied.
            if (!S_Singleton.GetShowAdmob()){
                S_Singleton.SetShowAdmob(true);
                S_Singleton.InitInterAD();
            } else {
                S_Singleton.ShowInterstitialAD();
            }
            ShowAd();
        }

        // On display rate 2, several HUD elements are shifted 40 units down; otherwise iDisplayY
        // stays 0.
        if (S_Singleton.GetDisplayRate() == 2){ iDisplayY = -40; }

        // Every window, effect and popup starts hidden. The code below re-enables only the ones
        // the chapter and saved state call for.
        GO_LevelUpEffect.SetActive(false);
        GO_MomoBox.SetActive(false);
        GO_GoldbarEffect.SetActive(false);
        GO_Goldbar1.SetActive(false);
        GO_Goldbar2.SetActive(false);
        GO_BoxEffect1.SetActive(false);
        GO_BoxEffect2.SetActive(false);
        GO_InAppWindow.SetActive(false);
        GO_TipWindow.SetActive(false);
        GO_SettingWindow.SetActive(false);
        GO_RStore.SetActive(false);
        GO_StausWindow.SetActive(false);
        GO_StoreWindow.SetActive(false);
        GO_RStoreWindow.SetActive(false);
        GO_BuildWindow.SetActive(false);
        GO_VCWindow.SetActive(false);
        GO_AlbumWindow.SetActive(false);
        GO_InfoWindow.SetActive(false);
        GO_Next.SetActive(false);
        GO_Travel.SetActive(false);
        GO_TravelWindow.SetActive(false);
        GO_Arrow.SetActive(false);
        GO_EMP.SetActive(false);
        GO_Enemy_Exp.SetActive(false);
        GO_FearMark.SetActive(false);
        GO_GhostEffectLeft.SetActive(false);
        GO_GhostEffectRight.SetActive(false);
        GO_LoadPanel.SetActive(false);
        GO_Correct.SetActive(false);
        GO_Incorrect.SetActive(false);
        GO_Quest.SetActive(false);
        GO_VoiceExp.SetActive(false);
        GO_BuildingMoney.SetActive(false);
        GO_EnemyItem.SetActive(false);


        // Loads progress. iMaxChar bounds every per-creature loop in this class, so the inspector
        // arrays must be at least that long.
        iChapter = S_Singleton.CalcChapter();
        iMaxChar = (int)S_Singleton.GetMaxCount();
        iMoney = S_Singleton.GetMoney();
        iLevel = S_Singleton.GetLevel();
        iExp = S_Singleton.GetExp();

        iExpLevelUp = new int[20];
        iExpLevelUp[0] = 400;
        iExpLevelUp[1] = 1400;
        iExpLevelUp[2] = 3400;
        iExpLevelUp[3] = 6900;
        iExpLevelUp[4] = 12900;
        iExpLevelUp[5] = 22000;
        iExpLevelUp[6] = 35000;
        iExpLevelUp[7] = 54000;
        iExpLevelUp[8] = 82000;
        iExpLevelUp[9] = 121000;
        iExpLevelUp[10] = 173000;
        iExpLevelUp[11] = 239000;
        iExpLevelUp[12] = 320000;
        iExpLevelUp[13] = 418000;
        iExpLevelUp[14] = 580000;
        iExpLevelUp[15] = 810000;
        iExpLevelUp[16] = 1110000;
        iExpLevelUp[17] = 1490000;
        iExpLevelUp[18] = 1960000;

        // Must run after the table is filled, because CalcLevel reads it to lift stored experience
        // up to the floor of the saved level.
        CalcLevel();

        // Level cap per chapter band. Chapter 11 caps at 2, chapter 12 at 4, and other chapters
        // below 20 at 5. Chapters 21..29 cap at 8, rising by three per band up to 17 for 51..59.
        // Any other chapter value falls to the last branch and caps at 20.
        if (iChapter == 11){
            iLevelMax = 2;
        } else if (iChapter == 12){
            iLevelMax = 4;
        } else if (iChapter < 20){
            iLevelMax = 5;
        } else if (iChapter > 20 && iChapter < 30){
            iLevelMax = 8;
        } else if (iChapter > 30 && iChapter < 40){
            iLevelMax = 11;
        } else if (iChapter > 40 && iChapter < 50){
            iLevelMax = 14;
        } else if (iChapter > 50 && iChapter < 60){
            iLevelMax = 17;
        } else {
            iLevelMax = 20;
        }

        // V_BigScale is the starting pop-in size of the quest result marks, and the gold bar rises
        // from (15, 15) to (15, 60). The zero vectors are working storage that gets overwritten
        // before each use.
        V_BigScale = new Vector3(1.5f, 1.5f, 1f);
        V_EnemyItemScale = new Vector3(1f, 1f, 1f);
        V_GoldBarOrig = new Vector3(15f, 15f, 0f);
        V_GoldBarDest = new Vector3(15f, 60f, 0f);
        V_OrginVector = V_StartPosition = V_EndPosition = V_GoldPosition = V_ArrowPosition = V_EulerAngle = V_MomoPosition = new Vector3(0f, 0f, 0f);
        V_RStorePosition = V_FearMarkPosition = V_Enemy_Item = V_Enemy_Exp = new Vector3(0f, 0f, 0f);
        C_AlphaOrigin = new Color(255f, 255f, 255f, 1f);
        // Per-creature state is sized by iMaxChar. bWalkCheck is the 4 x 3 grid of walk targets
        // shared through SetMomoWalk, and every cell starts free.
        iCurrentGoldIndex = new int[iMaxChar];
        bAttacking = new bool[iMaxChar];
        bWalkCheck = new bool[4, 3];
        for (int i = 0; i < 4; i++){
            for (int j = 0; j < 3; j++){
                bWalkCheck[i, j] = false;
            }
        }
        // The warning banner waits off screen at x -1000. It slides to 0 when a raid starts and
        // leaves toward 1000, and its height includes the display offset.
        V_WarningPosition = new Vector3(-1000f, (350 + iDisplayY));
        GO_Warning.transform.localPosition = V_WarningPosition;
        GO_Warning.SetActive(false);

        // These popups keep their scene height plus the display offset, while x is forced to a
        // fixed value.
        GO_Quest.transform.localPosition = new Vector3(0f, GO_Quest.transform.localPosition.y + iDisplayY);
        GO_VoiceExp.transform.localPosition = new Vector3(-100f, GO_VoiceExp.transform.localPosition.y + iDisplayY);
        GO_BuildingMoney.transform.localPosition = new Vector3(-100, GO_BuildingMoney.transform.localPosition.y + iDisplayY);

        // On stage 2 with display rate 2, one decoration is moved to (285, 285).
        if ((int)S_Singleton.GetStage() == 2 && S_Singleton.GetDisplayRate() == 2){ GO_BackgroundObject2.transform.localPosition = new Vector3(285f, 285f); }

        // Every creature slot starts hidden and reset; InitMomoData then reveals the saved slots
        // that are present.
        for (int i = 0; i < iMaxChar; i++){
            GO_Momo_Attack[i].SetActive(false);
            GO_Momo_Exp[i].SetActive(false);
            GO_Momo[i].SetActive(false);
            iCurrentGoldIndex[i] = 0;
            bAttacking[i] = false;
            GO_StunEffect[i].SetActive(false);
            GO_Teleffect[i].SetActive(false);
        }

        // Chapter 100 shows the travel button, the listed chapters show the next-chapter button,
        // and every other chapter shows neither.
        if (iChapter == 100){
            GO_Travel.SetActive(true);
        } else if (iChapter == 11 || iChapter == 12 || iChapter == 13 || iChapter == 21 || iChapter == 31 || iChapter == 41 || iChapter == 51 || iChapter == 111 || iChapter == 121){
            GO_Next.SetActive(true);
        } else {
            GO_Travel.SetActive(false);
            GO_Next.SetActive(false);
        }

        // Applies the stage background. When the grade is above 1, it also starts the box effects
        // and the GoldBox timer.
        SetBackground();

        // Each creature owns a pool of five coin objects, which ShowGold reuses in a ring.
        for (int j = 0; j < 5; j++){
            GO_Gold1[j].SetActive(false);
            GO_Gold2[j].SetActive(false);
            GO_Gold3[j].SetActive(false);
            GO_Gold4[j].SetActive(false);
            GO_Gold5[j].SetActive(false);
            GO_Gold6[j].SetActive(false);
            GO_Gold7[j].SetActive(false);
            GO_Gold8[j].SetActive(false);
        }
        // All five raid enemies and three quick enemies start hidden; CallbackBattleReady picks
        // which one a fight uses.
        for (int k = 0; k < 5; k++){
            GO_Enemy[k].SetActive(false);
        }
        for (int l = 0; l < 3; l++){
            GO_QEnemy[l].SetActive(false);
        }

        // The "#,###" format turns 0 into an empty string, so zero is written out by hand.
        if (iMoney == 0){
            Txt_Money.text = "0"; /* money text */
        } else {
            Txt_Money.text = string.Format("{0:#,###}", iMoney);
        }

        // Called with no amount, CalcExp only redraws the bar and level text from the saved
        // experience.
        CalcExp(0, 0); //exp text
        InitMomoData();

        // Ten item counts: nine foods in three groups of three, plus a medkit at index 9.
        MyItem = new int[10];
        ShowItems();

        // Restores the enemy item icons from their saved remaining seconds. If any slot is above
        // zero, the countdown coroutine resumes.
        iEnemyItem = new int[5];
        for (int i = 0; i < 5; i++){
            GO_EnemyItemIcon[i].SetActive(false);
            iEnemyItem[i] = S_Singleton.GetEnemyItem(i);
            if (iEnemyItem[i] > 0){
                GO_EnemyItemIcon[i].SetActive(true);
            }
        }


        if (iEnemyItem[0] > 0 || iEnemyItem[1] > 0 || iEnemyItem[2] > 0 || iEnemyItem[3] > 0 || iEnemyItem[4] > 0){
            StartCoroutine("EnemyItem");
        }

        // Starts the timers. The Enemy and Quest loops exit on their own when their preconditions
        // fail, and later events such as SetAdult, PostEnemy or CallbackQuestHide start them
        // again.
        StartCoroutine("GameSave");
        StartCoroutine("Enemy");
        StartCoroutine("Quest");
        // Only chapters 100 and above limit gold income with the money gauge.
        if (iChapter >= 100){
            StartCoroutine("MoneyGauge");
        }
        // The roaming store runs only after chapter 20, and building income only after chapter 30.
        if (iChapter > 20){
            StartCoroutine("Rstore");
        }

        if (iChapter > 30){
            BuildingMoney();
        }
        // With auto-tip on, the tip window opens at once, which pauses the game.
        if (S_Singleton.GetAutoTip()){
            OnClickTip();
        }
    }

    //this is OnDestroy method of MonoBehaviour
    private void OnDestroy(){
        // Drops references when the scene unloads. The fixed loops assume eight creature slots,
        // five coins, five enemies, five item icons and three quick enemies, whatever iMaxChar is.
        S_Singleton = null;
        SC_Sounds = null;
        GO_Background1 = null;
        GO_Background2 = null;
        Img_Background = null;
        GO_BackgroundObject1 = null;
        GO_BackgroundObject2 = null;
        GO_BackgroundObject3 = null;
        GO_Level = null;
        GO_Money = null;
        Txt_Level = null;
        Sli_Exp = null;
        GO_InAppButton = null;
        GO_InAppWindow = null;
        GO_TipWindow = null;
        GO_SettingWindow = null;
        Sli_MoneyGauge = null;
        GO_GoldOff = null;
        for (int i = 0; i < 5; i++){
            GO_Gold1[i] = null;
            GO_Gold2[i] = null;
            GO_Gold3[i] = null;
            GO_Gold4[i] = null;
            GO_Gold5[i] = null;
            GO_Gold6[i] = null;
            GO_Gold7[i] = null;
            GO_Gold8[i] = null;
        }
        GO_StausWindow = null;
        SC_Status = null;
        GO_StoreWindow = null;
        GO_BuildWindow = null;
        GO_VCWindow = null;
        GO_AlbumWindow = null;
        GO_InfoWindow = null;
        GO_Next = null;
        GO_Travel = null;
        GO_TravelWindow = null;
        GO_LevelUpEffect = null;
        for (int i = 0; i < 8; i++){
            GO_Momo[i] = null;
            C_Momo[i] = null;
            GO_Momo_Image[i] = null;
            GO_Momo_Shadow[i] = null;
            GO_Momo_Attack[i] = null;
            GO_Momo_ChangeAttack[i] = null;
            GO_Momo_ChangeMomo[i] = null;
            GO_Slime[i] = null;
            GO_Slime_Shadow[i] = null;
            GO_Momo_Exp[i] = null;
            Txt_Momo_Exp[i] = null;
            GO_StunEffect[i] = null;
            GO_Teleffect[i] = null;
            GO_AttackEffect[i] = null;
        }
        GO_RStore = null;
        GO_RStoreWindow = null;
        GO_Warning = null;
        GO_EMP = null;
        GO_FearMark = null;
        GO_GhostEffectLeft = null;
        GO_GhostEffectRight = null;
        for (int i = 0; i < 5; i++){
            GO_Enemy[i] = null;
        }
        for (int i = 0; i < 3; i++){
            GO_QEnemy[i] = null;
        }
        GO_Enemy_Exp = null;
        Txt_Enemy_Exp = null;
        GO_Arrow = null;
        Txt_Money = null;
        GO_MomoBox = null;
        Img_MomoBox = null;
        GO_GoldbarEffect = null;
        GO_Goldbar1 = null;
        GO_Goldbar2 = null;
        GO_BoxEffect1 = null;
        GO_BoxEffect2 = null;
        GO_Item1 = null;
        GO_Item2 = null;
        GO_Item3 = null;
        Txt_ItemNum1 = null;
        Txt_ItemNum2 = null;
        Txt_ItemNum3 = null;
        GO_Quest = null;
        Img_Quest = null;
        Sli_Quest = null;
        GO_Correct = null;
        GO_Incorrect = null;
        GO_VoiceExp = null;
        Txt_VoiceExp = null;
        GO_BuildingMoney = null;
        Txt_BuildingMoney = null;
        GO_LoadPanel = null;
        GO_EnemyItem = null;
        for (int i = 0; i < 5; i++){
            GO_EnemyItemIcon[i] = null;
        }
    }

    //this is game save coroutine
    private IEnumerator GameSave(){
        while (true){
            // WaitForSeconds uses scaled time, so no flush happens while a popup holds timeScale
            // at 0.
            yield return new WaitForSeconds(10f);

            PlayerPrefs.Save();
        }
    }

    //this is ShowAd method
    private void ShowAd(){
        // Shows the banner, then moves the level and money panels, the five enemy item icons and
        // the store and build windows 90 units down. iADLayout keeps that offset for the item
        // fly-to targets in CallbackEnemyItemMove.
        Vector3 V_Pos = new Vector3(0, 0);
        S_Singleton.ShowBannerAD();

        iADLayout = -90;
        V_Pos = GO_Level.transform.localPosition;
        V_Pos.y += iADLayout;
        GO_Level.transform.localPosition = V_Pos;

        V_Pos = GO_Money.transform.localPosition;
        V_Pos.y += iADLayout;
        GO_Money.transform.localPosition = V_Pos;

        for (int i = 0; i < 5; i++){
            V_Pos = GO_EnemyItemIcon[i].transform.localPosition;
            V_Pos.y += iADLayout;
            GO_EnemyItemIcon[i].transform.localPosition = V_Pos;
        }

        V_Pos = GO_StoreWindow.transform.localPosition;
        V_Pos.y += iADLayout;
        GO_StoreWindow.transform.localPosition = V_Pos;

        V_Pos = GO_BuildWindow.transform.localPosition;
        V_Pos.y += iADLayout;
        GO_BuildWindow.transform.localPosition = V_Pos;
    }

    //this is a callback method to receive NoAds
    public void PurchasedNoAds(){
        // Hides the banner and moves the same elements back up by 90, reversing ShowAd. iADLayout
        // returns to 0, so later item icon targets use the unshifted height.
        S_Singleton.HideBannerAD();

        iADLayout = 0;
        int iLayout = 90;
        Vector3 V_Pos = new Vector3(0, 0);

        V_Pos = GO_Level.transform.localPosition;
        V_Pos.y += iLayout;
        GO_Level.transform.localPosition = V_Pos;

        V_Pos = GO_Money.transform.localPosition;
        V_Pos.y += iLayout;
        GO_Money.transform.localPosition = V_Pos;

        for (int i = 0; i < 5; i++){
            V_Pos = GO_EnemyItemIcon[i].transform.localPosition;
            V_Pos.y += iLayout;
            GO_EnemyItemIcon[i].transform.localPosition = V_Pos;
        }

        V_Pos = GO_StoreWindow.transform.localPosition;
        V_Pos.y += iLayout;
        GO_StoreWindow.transform.localPosition = V_Pos;

        V_Pos = GO_BuildWindow.transform.localPosition;
        V_Pos.y += iLayout;
        GO_BuildWindow.transform.localPosition = V_Pos;
    }

    //momo set
    private void InitMomoData(){
        // Slots are 1-based in the Singleton (GetSlime(i + 1)) but 0-based in the arrays. Each
        // saved creature that has not disappeared is shown, counted and added to AL_Position for
        // depth sorting.
        for (int i = 0; i < iMaxChar; i++){
            if (S_Singleton.GetSlime(i + 1)){
                C_Momo[i].SetCharacter(i);
                if (!C_Momo[i].GetDisappeared()){
                    GO_Momo[i].SetActive(true);
                    iCharacterCount++;

                    AL_Position.Add(GO_Momo[i]);
                    // A chak of 30 or more means adult. An adult plays the hungry animation when
                    // hunger is under 30, the sick one when diseased, otherwise its base
                    // animation. It then restarts its behaviour and joins AL_Adult.
                    if (C_Momo[i].GetChak() >= 30){
                        if (C_Momo[i].GetHungry() < 30){
                            C_Momo[i].SetAnimation(16);
                        } else if (C_Momo[i].GetDisease()){
                            C_Momo[i].SetAnimation(2);
                        } else {
                            C_Momo[i].PlayBaseAnimation();
                        }
                        C_Momo[i].RestartCoroutine();

                        AL_Adult.Add(GO_Momo[i]);
                    } else {
                        // Below 30 the creature is shown as a slime with its own behaviour
                        // coroutine and is not added to AL_Adult.
                        GO_Momo_Image[i].SetActive(false);
                        GO_Momo_Shadow[i].SetActive(false);
                        GO_Slime[i].SetActive(true);
                        GO_Slime_Shadow[i].SetActive(true);
                        GO_Slime[i].GetComponent<Slime>().PlayBaseAnimation();
                        C_Momo[i].RestartSlimeCoroutine();
                    }

                }
            }
        }
    }

    //set background
    public void SetBackground(){
        // Stage N reads its own grade with GetBgGrade(N - 1). Grades 1 and 2 pick the first two
        // images and anything else the third, with more decoration objects switched on as the
        // grade rises. A stage outside 1..8 changes nothing and keeps the previous
        // iBackgroundLevel.
        switch ((int)S_Singleton.GetStage()){
            case 1:
                GO_BackgroundObject1.SetActive(false);
                if ((int)S_Singleton.GetBgGrade(0) == 1){
                    Img_Background.sprite = Resources.Load<Sprite>("Img_Background/Theme1/BG_11");
                    iBackgroundLevel = 1;
                } else if ((int)S_Singleton.GetBgGrade(0) == 2){
                    Img_Background.sprite = Resources.Load<Sprite>("Img_Background/Theme1/BG_12");
                    iBackgroundLevel = 2;
                } else {
                    Img_Background.sprite = Resources.Load<Sprite>("Img_Background/Theme1/BG_13");
                    iBackgroundLevel = 3;
                    GO_BackgroundObject1.SetActive(true);
                }
                break;
            case 2:
                GO_BackgroundObject1.SetActive(false);
                GO_BackgroundObject2.SetActive(false);
                if ((int)S_Singleton.GetBgGrade(1) == 1){
                    Img_Background.sprite = Resources.Load<Sprite>("Img_Background/Theme2/BG_21");
                    iBackgroundLevel = 1;
                } else if ((int)S_Singleton.GetBgGrade(1) == 2){
                    GO_BackgroundObject1.SetActive(true);
                    Img_Background.sprite = Resources.Load<Sprite>("Img_Background/Theme2/BG_22");
                    iBackgroundLevel = 2;
                } else {
                    GO_BackgroundObject1.SetActive(true);
                    GO_BackgroundObject2.SetActive(true);
                    Img_Background.sprite = Resources.Load<Sprite>("Img_Background/Theme2/BG_23");
                    iBackgroundLevel = 3;
                }
                break;
            case 3:
                GO_BackgroundObject1.SetActive(false);
                if ((int)S_Singleton.GetBgGrade(2) == 1){
                    Img_Background.sprite = Resources.Load<Sprite>("Img_Background/Theme3/BG_31");
                    iBackgroundLevel = 1;
                } else if ((int)S_Singleton.GetBgGrade(2) == 2){
                    Img_Background.sprite = Resources.Load<Sprite>("Img_Background/Theme3/BG_32");
                    iBackgroundLevel = 2;
                } else {
                    GO_BackgroundObject1.SetActive(true);
                    Img_Background.sprite = Resources.Load<Sprite>("Img_Background/Theme3/BG_33");
                    iBackgroundLevel = 3;
                }
                break;
            case 4:
                GO_BackgroundObject1.SetActive(false);
                GO_BackgroundObject2.SetActive(false);
                if ((int)S_Singleton.GetBgGrade(3) == 1){
                    Img_Background.sprite = Resources.Load<Sprite>("Img_Background/Theme4/BG_41");
                    iBackgroundLevel = 1;
                } else if ((int)S_Singleton.GetBgGrade(3) == 2){
                    GO_BackgroundObject2.SetActive(true);
                    Img_Background.sprite = Resources.Load<Sprite>("Img_Background/Theme4/BG_42");
                    iBackgroundLevel = 2;
                } else {
                    GO_BackgroundObject1.SetActive(true);
                    GO_BackgroundObject2.SetActive(true);
                    Img_Background.sprite = Resources.Load<Sprite>("Img_Background/Theme4/BG_43");
                    iBackgroundLevel = 3;
                }
                break;
            case 5:
                GO_BackgroundObject1.SetActive(false);
                GO_BackgroundObject2.SetActive(false);
                GO_BackgroundObject3.SetActive(false);
                if ((int)S_Singleton.GetBgGrade(4) == 1){
                    Img_Background.sprite = Resources.Load<Sprite>("Img_Background/Theme5/BG_51");
                    iBackgroundLevel = 1;
                } else if ((int)S_Singleton.GetBgGrade(4) == 2){
                    GO_BackgroundObject1.SetActive(true);
                    Img_Background.sprite = Resources.Load<Sprite>("Img_Background/Theme5/BG_52");
                    iBackgroundLevel = 2;
                } else {
                    GO_BackgroundObject1.SetActive(true);
                    GO_BackgroundObject2.SetActive(true);
                    GO_BackgroundObject3.SetActive(true);
                    Img_Background.sprite = Resources.Load<Sprite>("Img_Background/Theme5/BG_53");
                    iBackgroundLevel = 3;
                }
                break;
            case 6:
                GO_BackgroundObject1.SetActive(false);
                if ((int)S_Singleton.GetBgGrade(5) == 1){
                    Img_Background.sprite = Resources.Load<Sprite>("Img_Background/Theme6/BG_61");
                    iBackgroundLevel = 1;
                } else if ((int)S_Singleton.GetBgGrade(5) == 2){
                    Img_Background.sprite = Resources.Load<Sprite>("Img_Background/Theme6/BG_62");
                    iBackgroundLevel = 2;
                } else {
                    GO_BackgroundObject1.SetActive(true);
                    Img_Background.sprite = Resources.Load<Sprite>("Img_Background/Theme6/BG_63");
                    iBackgroundLevel = 3;
                }
                break;
            case 7:
                GO_BackgroundObject1.SetActive(false);
                GO_BackgroundObject2.SetActive(false);
                // Stage 7 also swaps whole background objects: the first for grades 1 and 2, the
                // second for grade 3.
                GO_Background1.SetActive(false);
                GO_Background2.SetActive(false);
                if ((int)S_Singleton.GetBgGrade(6) == 1){
                    GO_Background1.SetActive(true);
                    Img_Background.sprite = Resources.Load<Sprite>("Img_Background/Theme7/BG_71");
                    iBackgroundLevel = 1;
                } else if ((int)S_Singleton.GetBgGrade(6) == 2){
                    GO_Background1.SetActive(true);
                    GO_BackgroundObject1.SetActive(true);
                    Img_Background.sprite = Resources.Load<Sprite>("Img_Background/Theme7/BG_72");
                    iBackgroundLevel = 2;
                } else {
                    GO_Background2.SetActive(true);
                    GO_BackgroundObject2.SetActive(true);
                    Img_Background.sprite = Resources.Load<Sprite>("Img_Background/Theme7/BG_73");
                    iBackgroundLevel = 3;
                }
                break;
            case 8:
                GO_BackgroundObject1.SetActive(false);
                GO_BackgroundObject2.SetActive(false);
                GO_BackgroundObject3.SetActive(false);
                if ((int)S_Singleton.GetBgGrade(7) == 1){
                    Img_Background.sprite = Resources.Load<Sprite>("Img_Background/Theme8/BG_81");
                    iBackgroundLevel = 1;
                } else if ((int)S_Singleton.GetBgGrade(7) == 2){
                    GO_BackgroundObject1.SetActive(true);
                    Img_Background.sprite = Resources.Load<Sprite>("Img_Background/Theme8/BG_82");
                    iBackgroundLevel = 2;
                } else {
                    GO_BackgroundObject1.SetActive(true);
                    GO_BackgroundObject2.SetActive(true);
                    GO_BackgroundObject3.SetActive(true);
                    Img_Background.sprite = Resources.Load<Sprite>("Img_Background/Theme8/BG_83");
                    iBackgroundLevel = 3;
                }
                break;
        }

        // Grades 2 and 3 show the box with its resting sprite. Both box effects are stopped before
        // BoxEffect1 restarts, so repeated calls do not run two effect loops, and the GoldBox
        // timer restarts too.
        if (iBackgroundLevel > 1){
            GO_MomoBox.SetActive(true);
            if (iBackgroundLevel == 2){
                Img_MomoBox.sprite = Spr_ImagesBox[0];
            } else if (iBackgroundLevel == 3){
                Img_MomoBox.sprite = Spr_ImagesBox[2];
            }
            StopCoroutine("BoxEffect1");
            StopCoroutine("BoxEffect2");
            StartCoroutine("BoxEffect1");
            StartGoldQuest();
        }
    }

    //start gold quest
    public void StartGoldQuest(){
        // Stopping by name first keeps at most one GoldBox timer alive. A call while one is
        // waiting restarts its 30..39 second delay.
        StopCoroutine("GoldBox");
        StartCoroutine("GoldBox");
    }

    //calculate level
    private void CalcLevel(){
        // Raises stored experience to the floor of the saved level when it is lower: level L needs
        // at least iExpLevelUp[L - 2]. For example, level 3 with 1,000 experience is raised to
        // 1,400 and saved. Level 1 has no floor.
        if (iLevel < 2){
            return;
        } else {
            for (int i = 0; i < 19; i++){
                if (iLevel == i + 2 && iExp < iExpLevelUp[i]){
                    iExp = iExpLevelUp[i];
                    S_Singleton.SaveExp(iExp);
                }
            }
        }
    }

    //this is a coroutine to show Money Gauge
    private IEnumerator MoneyGauge(){ //Money Gauge value is 0 ~ 420
        // Counts 420 down by one per second of unpaused play, about seven minutes. While timeScale
        // is not 1 it yields every frame without counting.
        Sli_MoneyGauge.value = 420;
        while (Sli_MoneyGauge.value > 0){
            if (Time.timeScale == 1f){
                yield return new WaitForSeconds(1);
                Sli_MoneyGauge.value -= 1;
            } else {
                yield return null;
            }
        }

        // Once empty, the gold-off icon spins endlessly and bMoneyGauge turns false. That stops
        // ClickGold and GoldBox payouts and ends the GoldBox restart chain in CallbackGoldBar.
        SC_Sounds.PlayFail();
        GO_GoldOff.transform.DORotate(new Vector3(0f, 360f, 0), 0.8f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
        bMoneyGauge = false;
    }

    //return bMoneyGauge
    public bool GetMoneyGauge(){
        return bMoneyGauge;
    }

    public void InAppInitFailed(string sParam){
        // Records that in-app setup failed; from then on, OnClickInApp shows this reason instead
        // of opening the in-app window.
        bInappInit = false;
        sInappInitFail = sParam;
    }

    //value true between touch start and end
    public void OnTouching(bool bParam){
        // Update starts CollectGold only while this flag is true, and CollectGold ends as soon as
        // it is cleared.
        bTouched = bParam;
    }

    /// <summary>
    /// Repeats gold collection while the finger stays down and no raid, aiming or voice-command
    /// result is running. On exit it sets bGoldReady back to true, so Update can start the next
    /// round.
    /// </summary>
    private IEnumerator CollectGold(){
        // The flag flips on each 0.1 second tick, so ClickGold fires on the first tick and every
        // second one after, giving one payout per 0.2 seconds of holding.
        bool bGoldAvailable = true;
        while (bTouched && bAttackReady == false && bEnemy == false && bQuestVC == false){
            if(bGoldAvailable){
                ClickGold();
                bGoldAvailable = false;
            } else {
                bGoldAvailable = true;
            }
            yield return new WaitForSeconds(0.1f);
        }
        bGoldReady = true;
    }

    //this is update method of MonoBehaviour
    private void Update(){
        // Escape opens settings only when no popup flag in the Singleton is set, so the back key
        // never stacks settings over an open window.
        if (S_Singleton.GetShowInAppPopup() == false && S_Singleton.GetShowOptionPopup() == false && S_Singleton.GetShowStatusPopup() == false && S_Singleton.GetShowStorePopup() == false && S_Singleton.GetShowBuildPopup() == false
            && S_Singleton.GetShowVCPopup() == false && S_Singleton.GetShowAlbumPopup() == false && S_Singleton.GetShowInfoPopup() == false && S_Singleton.GetShowBuyPopup() == false && S_Singleton.GetShowByePopup() == false
            && S_Singleton.GetShowAdultPopup() == false && S_Singleton.GetShowTravelPopup() == false && S_Singleton.GetShowRStorePopup() == false && S_Singleton.GetShowTipPopup() == false && Input.GetKeyDown(KeyCode.Escape)){
            OnClickSettings();
        }

        // AL_Position is ordered by ascending world y, and the first entry gets the highest
        // sortingOrder, so creatures lower on screen draw in front. For example, three creatures
        // at y -2, 0 and 1 get orders 2, 1 and 0.
        if (iCharacterCount > 1){
            AL_Position.Sort(I_compare);
            iSortPosition = iCharacterCount - 1;

            for (int i = 0; i < iCharacterCount; i++){
                GO_TempPosition = (GameObject) AL_Position[i];
                GO_TempPosition.GetComponent<Canvas>().sortingOrder = iSortPosition;
                iSortPosition--;
            }
        }

        //when player touches empty space, gold is collected while touching
        if (EventSystem.current.currentSelectedGameObject == null && Time.timeScale == 1f && bAttackReady == false && bEnemy == false && bTouched && bGoldReady){ 
            // Gold collection starts only when the touch hits no 2D collider and no UI element is
            // selected. bGoldReady blocks a second CollectGold until the first one ends.
            V_Touch = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            R_Hit = Physics2D.RaycastAll(V_Touch, Vector2.zero);

            if(R_Hit.Length == 0){
                bGoldReady = false;
                StartCoroutine("CollectGold");
            }
        }

        //when player touches q enemy, attack it
        if (Input.GetMouseButtonDown(0) && EventSystem.current.currentSelectedGameObject == null && Time.timeScale == 1f && bEnemy && iEnemy == 1){
            // In a quick-enemy fight (iEnemy 1), a tap whose first hit is one of the three
            // quick-enemy images counts as a hit.
            V_Touch = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            R_Hit = Physics2D.RaycastAll(V_Touch, Vector2.zero);
            if (R_Hit.Length > 0){
                if (R_Hit[0].collider.name == "Image_QEnemy01" || R_Hit[0].collider.name == "Image_QEnemy02" || R_Hit[0].collider.name == "Image_QEnemy03"){
                    OnClickAttack();
                }
            }
        }

        //when player click character, raycast is detected and show status window
        if (Input.GetMouseButtonDown(0) && EventSystem.current.currentSelectedGameObject == null && Time.timeScale == 1f && bAttackReady == false && bEnemy == false){
            // Outside a raid, a tap whose first hit is a creature image opens that creature's
            // status window.
            V_Touch = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            R_Hit = Physics2D.RaycastAll(V_Touch, Vector2.zero);
            if (R_Hit.Length > 0){
                if (R_Hit[0].collider.name == "Image_Haha" || R_Hit[0].collider.name == "Image_Mimi" || R_Hit[0].collider.name == "Image_Kaka" || R_Hit[0].collider.name == "Image_Huhu" || R_Hit[0].collider.name == "Image_Nana"
                    || R_Hit[0].collider.name == "Image_Bibi" || R_Hit[0].collider.name == "Image_Baba" || R_Hit[0].collider.name == "Image_Kiki") {
                    ShowStatus(R_Hit[0]);
                }
            }
        } else if (Input.GetMouseButtonDown(0) && EventSystem.current.currentSelectedGameObject == null && Time.timeScale == 1f && bAttackReady && bEnemy && iFirePhase == 0){
            // In a raid with aiming allowed and nothing being aimed (phase 0), touching a
            // creature's attack image selects that slot and stores its position for the arrow.
            V_Touch = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            R_Hit = Physics2D.RaycastAll(V_Touch, Vector2.zero);

            //when player touches an attacking character, select it
            if (R_Hit.Length > 0){
                if (R_Hit[0].collider.name == "Image_Haha_Attack"){
                    V_ArrowPosition = GO_Momo[0].transform.localPosition;
                    iAttackChar = 0;
                } else if (R_Hit[0].collider.name == "Image_Mimi_Attack"){
                    V_ArrowPosition = GO_Momo[1].transform.localPosition;
                    iAttackChar = 1;
                } else if (R_Hit[0].collider.name == "Image_Kaka_Attack"){
                    V_ArrowPosition = GO_Momo[2].transform.localPosition;
                    iAttackChar = 2;
                } else if (R_Hit[0].collider.name == "Image_Huhu_Attack"){
                    V_ArrowPosition = GO_Momo[3].transform.localPosition;
                    iAttackChar = 3;
                } else if (R_Hit[0].collider.name == "Image_Nana_Attack"){
                    V_ArrowPosition = GO_Momo[4].transform.localPosition;
                    iAttackChar = 4;
                } else if (R_Hit[0].collider.name == "Image_Bibi_Attack"){
                    V_ArrowPosition = GO_Momo[5].transform.localPosition;
                    iAttackChar = 5;
                } else if (R_Hit[0].collider.name == "Image_Baba_Attack"){
                    V_ArrowPosition = GO_Momo[6].transform.localPosition;
                    iAttackChar = 6;
                } else if (R_Hit[0].collider.name == "Image_Kiki_Attack"){
                    V_ArrowPosition = GO_Momo[7].transform.localPosition;
                    iAttackChar = 7;
                }

                // A captured creature cannot be launched: if the chosen slot is listed in
                // AL_Captured, the selection falls back to -1.
                for (int i = 0; i < AL_Captured.Count; i++){
                    if (iAttackChar == (int)AL_Captured[i]){
                        iAttackChar = -1;
                    }
                }
                
                // Phase 1 records the touch point as the drag origin and places the arrow 30 units
                // below the creature.
                if(iAttackChar > -1){ //it means that the momo is able to attack
                    iFirePhase = 1;
                    V_StartPosition = V_Touch;
                    V_ArrowPosition.y -= 30f;
                    GO_Arrow.transform.localPosition = V_ArrowPosition;
                }
            }
        }

        // Runs the aim phases: 1 waits for a downward pull, 2 aims, 3 launches. Each frame
        // compares the pointer with V_StartPosition in world units.
        if(EventSystem.current.currentSelectedGameObject == null && Time.timeScale == 1f && bAttackReady && bEnemy && iFirePhase > 0){ //attacking is ready because enemy appeared
            V_EndPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            if (Input.GetMouseButton(0) && iFirePhase == 1){ //when player dragging the momo to down, the arrow appeared
                // A pull of more than 0.5 world units down shows the arrow with zero rotation and
                // enters aiming.
                if(V_StartPosition.y - V_EndPosition.y > 0.5f){
                    GO_Arrow.SetActive(true);
                    GO_Arrow.transform.eulerAngles = V_OrginVector;
                    iFirePhase = 2;
                }
            } else if (Input.GetMouseButton(0) && iFirePhase == 2){ //when player dragging the momo to left/rigth direction, the arrow duration angle calculate and rotate arrow and momo together
                // Each horizontal move of more than 0.2 units turns arrow and creature by 7
                // degrees, then resets the origin x so the next 0.2 units turns again. The z angle
                // is read in 0..360 and mapped to -180..180. A step that would pass -65 is refused
                // and the previous V_EulerAngle is applied again, so aim stays within -63..63.
                // Four left steps from 0 give -28.
                if(V_StartPosition.x - V_EndPosition.x > 0.2f){
                    iEulerAngle = (int)GO_Arrow.transform.eulerAngles.z;
                    if (iEulerAngle > 180){ iEulerAngle -= 360; }
                    if (iEulerAngle - 7 > -65) {
                        V_EulerAngle = GO_Arrow.transform.eulerAngles;
                        V_EulerAngle.z = iEulerAngle - 7;
                    }
                    V_StartPosition.x = V_EndPosition.x; //when player dragging the momo to left
                    GO_Arrow.transform.eulerAngles = V_EulerAngle;
                    GO_Momo_Attack[iAttackChar].transform.eulerAngles = V_EulerAngle;
                } else if (V_StartPosition.x - V_EndPosition.x < -0.2f){
                    iEulerAngle = (int)GO_Arrow.transform.eulerAngles.z;
                    if (iEulerAngle > 180){ iEulerAngle -= 360; }
                    if (iEulerAngle + 7 < 65){
                        V_EulerAngle = GO_Arrow.transform.eulerAngles;
                        V_EulerAngle.z = iEulerAngle + 7;
                    }
                    V_StartPosition.x = V_EndPosition.x; //when player dragging the momo to right
                    GO_Arrow.transform.eulerAngles = V_EulerAngle;
                    GO_Momo_Attack[iAttackChar].transform.eulerAngles = V_EulerAngle;
                }
            } else if (Input.GetMouseButtonUp(0) && iFirePhase == 2){ //when player drops the momo, the firing start and arrow hides
                iFirePhase = 3;
                GO_Momo_Shadow[iAttackChar].SetActive(false);
                GO_Arrow.SetActive(false);
                GO_AttackEffect[iAttackChar].SetActive(true);
                SC_Sounds.PlayKick();
            } else if (Input.GetMouseButtonUp(0) && iFirePhase == 1){ //when player cancels dragging the momo, the firing stop and sets default
                iFirePhase = 0;
                iAttackChar = -1;
            }
        }

        // Each launch runs in its own coroutine, so several creatures can be in flight while the
        // player selects another.
        if(iFirePhase == 3){ //when this phase, momo shows trace effect and moves quickly until it leaves the game display
            StartCoroutine("MomoAttacking", iAttackChar);
            iFirePhase = 0;
            iAttackChar = -1;
        }

    }

    //momo attacking coroutine
    private IEnumerator MomoAttacking(int iParam){
        // Speed in local units per second depends on the shoe grade: 1500 by default, then 1800,
        // 2100, 2400 or 3000 for grades 2 to 5. Any other grade keeps 1500.
        int iChar = iParam;
        bAttacking[iChar] = true;
        int iAttackSpeed = 1500;
        int iShoes = (int)S_Singleton.GetShoes();

        if (iShoes == 2){
            iAttackSpeed = 1800;
        } else if (iShoes == 3 ){
            iAttackSpeed = 2100;
        } else if (iShoes == 4){
            iAttackSpeed = 2400;
        } else if (iShoes == 5){
            iAttackSpeed = 3000;
        }

        // Moves along the arrow's current up direction each frame until x leaves -800..800 or y
        // reaches 1200. It then hides the attack form and starts reloading.
        while (GO_Momo_Attack[iChar].transform.localPosition.x < 800f && GO_Momo_Attack[iChar].transform.localPosition.x > -800f && GO_Momo_Attack[iChar].transform.localPosition.y < 1200f) {
            GO_Momo_Attack[iChar].transform.localPosition += GO_Arrow.transform.up * Time.deltaTime * iAttackSpeed;
            yield return new WaitForEndOfFrame();
        }
        GO_AttackEffect[iChar].SetActive(false);
        GO_Momo_Attack[iChar].SetActive(false);
        StartCoroutine("MomoReloading", iChar);
    }

    //momo reloading coroutine, change momo angle appropriately to start running to attack enemy
    private IEnumerator MomoReloading(int iParam){
        int iChar = iParam;
        // The sign of the arrow's angle picks the side the creature re-enters from. A positive
        // angle places it at x -500, and zero or negative at x 500; height is unchanged.
        float fRotationCheck = GO_Arrow.transform.eulerAngles.z;
        if (fRotationCheck > 180f) {
            fRotationCheck -= 360f;
        }
        V_MomoPosition = GO_Momo[iChar].transform.localPosition;
        if(fRotationCheck > 0f){
            V_MomoPosition.x = -500f;
        } else {
            V_MomoPosition.x = 500f;
        }
        GO_Momo[iChar].transform.localPosition = V_MomoPosition;
        GO_Momo_Image[iChar].SetActive(true);
        GO_Momo_Shadow[iChar].SetActive(true);
        // Polls every 0.1 seconds until the Animator on the re-enabled image is initialised, and
        // only then calls RunForAttack.
        while (GO_Momo_Image[iChar].GetComponent<Animator>().isInitialized == false){
            yield return new WaitForSeconds(0.1f);
        }
        C_Momo[iChar].RunForAttack();
    }

    //momo attack check method, this method is called when momo run complete to attack enemy
    public void MomoAttackCheck(int iParam){
        // Clears the in-flight flag. If the raid is still on, the creature switches back to its
        // attack form for another shot; otherwise it returns to its base animation.
        int iChar = iParam;
        bAttacking[iChar] = false;
        if (bEnemy){
            SC_Sounds.PlayChange();
            GO_Momo_ChangeAttack[iChar].SetActive(true);
        } else {
            C_Momo[iChar].PlayBaseAnimation();
        }
    }

    /// <summary>
    /// Occupancy of the 4 x 3 grid of walk targets: true means a creature has claimed that cell.
    /// CallbackBattleReady clears it before each fight.
    /// </summary>
    private bool[,] bWalkCheck;
    //momo walk check method
    public void SetMomoWalk(int iMomo, int iX, int iY){
        // Frees the cell the creature just left before drawing a new one, so at least that cell is
        // free and the retry loop below always ends.
        bWalkCheck[iX, iY] = false; //last activity available
        // Upper bounds are exclusive, so x falls in 0..3 and y in 0..2, matching the grid.
        int iWalkX = UnityEngine.Random.Range(0, 4);
        int iWalkY = UnityEngine.Random.Range(0, 3);

        while (bWalkCheck[iWalkX, iWalkY]){
            iWalkX = UnityEngine.Random.Range(0, 4);
            iWalkY = UnityEngine.Random.Range(0, 3);
        }
        bWalkCheck[iWalkX, iWalkY] = true; //unusable activity
        C_Momo[iMomo].PlayWalk(iWalkX, iWalkY);
    }

    public void ShowItems(){ //show owned items, three per screen
        // Reloads the counts from the Singleton, then lists in AL_Item the indexes of items held
        // at least once. Page p shows entries 3p..3p+2 of that list in the three slots, and each
        // slot's sprite index equals its item index.
        MyItem[0] = (int)S_Singleton.GetFood11();
        MyItem[1] = (int)S_Singleton.GetFood12();
        MyItem[2] = (int)S_Singleton.GetFood13();
        MyItem[3] = (int)S_Singleton.GetFood21();
        MyItem[4] = (int)S_Singleton.GetFood22();
        MyItem[5] = (int)S_Singleton.GetFood23();
        MyItem[6] = (int)S_Singleton.GetFood31();
        MyItem[7] = (int)S_Singleton.GetFood32();
        MyItem[8] = (int)S_Singleton.GetFood33();
        MyItem[9] = (int)S_Singleton.GetMedkit();

        AL_Item.Clear();
        for (int i = 0; i < 10; i++){
            if (MyItem[i] > 0){
                AL_Item.Add(i);
            }
        }

        GO_Item1.SetActive(false);
        GO_Item2.SetActive(false);
        GO_Item3.SetActive(false);

        // With nothing owned, all three slots stay hidden. If the current page starts past the end
        // of the list, for example after its last item was used, the loop does not run and the
        // slots also stay hidden.
        if (AL_Item.Count == 0){
            return;
        } else {
            int iViewCount = 0;
            int iOrder = 0;
            // For example, holding items 0, 4, 5 and 9 and viewing page 1 shows only item 9, in
            // slot one.
            for (int i = (iCurrentItemScreen * 3); i < AL_Item.Count; i++){
                iOrder = (int)AL_Item[i];
                if (iViewCount == 0){
                    GO_Item1.SetActive(true);
                    Txt_ItemNum1.text = MyItem[iOrder].ToString();
                    if (iOrder == 0){
                        GO_Item1.GetComponent<Image>().sprite = Spr_ImagesUI[0];
                    } else if (iOrder == 1){
                        GO_Item1.GetComponent<Image>().sprite = Spr_ImagesUI[1];
                    } else if (iOrder == 2){
                        GO_Item1.GetComponent<Image>().sprite = Spr_ImagesUI[2];
                    } else if (iOrder == 3){
                        GO_Item1.GetComponent<Image>().sprite = Spr_ImagesUI[3];
                    } else if (iOrder == 4){
                        GO_Item1.GetComponent<Image>().sprite = Spr_ImagesUI[4];
                    } else if (iOrder == 5){
                        GO_Item1.GetComponent<Image>().sprite = Spr_ImagesUI[5];
                    } else if (iOrder == 6){
                        GO_Item1.GetComponent<Image>().sprite = Spr_ImagesUI[6];
                    } else if (iOrder == 7){
                        GO_Item1.GetComponent<Image>().sprite = Spr_ImagesUI[7];
                    } else if (iOrder == 8){
                        GO_Item1.GetComponent<Image>().sprite = Spr_ImagesUI[8];
                    } else if (iOrder == 9){
                        GO_Item1.GetComponent<Image>().sprite = Spr_ImagesUI[9];
                    }
                    iViewCount++;
                } else if (iViewCount == 1){
                    GO_Item2.SetActive(true);
                    Txt_ItemNum2.text = MyItem[iOrder].ToString();
                    if (iOrder == 0){
                        GO_Item2.GetComponent<Image>().sprite = Spr_ImagesUI[0];
                    } else if (iOrder == 1){
                        GO_Item2.GetComponent<Image>().sprite = Spr_ImagesUI[1];
                    } else if (iOrder == 2){
                        GO_Item2.GetComponent<Image>().sprite = Spr_ImagesUI[2];
                    } else if (iOrder == 3){
                        GO_Item2.GetComponent<Image>().sprite = Spr_ImagesUI[3];
                    } else if (iOrder == 4){
                        GO_Item2.GetComponent<Image>().sprite = Spr_ImagesUI[4];
                    } else if (iOrder == 5){
                        GO_Item2.GetComponent<Image>().sprite = Spr_ImagesUI[5];
                    } else if (iOrder == 6){
                        GO_Item2.GetComponent<Image>().sprite = Spr_ImagesUI[6];
                    } else if (iOrder == 7){
                        GO_Item2.GetComponent<Image>().sprite = Spr_ImagesUI[7];
                    } else if (iOrder == 8){
                        GO_Item2.GetComponent<Image>().sprite = Spr_ImagesUI[8];
                    } else if (iOrder == 9){
                        GO_Item2.GetComponent<Image>().sprite = Spr_ImagesUI[9];
                    }
                    iViewCount++;
                } else if (iViewCount == 2){
                    GO_Item3.SetActive(true);
                    Txt_ItemNum3.text = MyItem[iOrder].ToString();
                    if (iOrder == 0){
                        GO_Item3.GetComponent<Image>().sprite = Spr_ImagesUI[0];
                    } else if (iOrder == 1){
                        GO_Item3.GetComponent<Image>().sprite = Spr_ImagesUI[1];
                    } else if (iOrder == 2){
                        GO_Item3.GetComponent<Image>().sprite = Spr_ImagesUI[2];
                    } else if (iOrder == 3){
                        GO_Item3.GetComponent<Image>().sprite = Spr_ImagesUI[3];
                    } else if (iOrder == 4){
                        GO_Item3.GetComponent<Image>().sprite = Spr_ImagesUI[4];
                    } else if (iOrder == 5){
                        GO_Item3.GetComponent<Image>().sprite = Spr_ImagesUI[5];
                    } else if (iOrder == 6){
                        GO_Item3.GetComponent<Image>().sprite = Spr_ImagesUI[6];
                    } else if (iOrder == 7){
                        GO_Item3.GetComponent<Image>().sprite = Spr_ImagesUI[7];
                    } else if (iOrder == 8){
                        GO_Item3.GetComponent<Image>().sprite = Spr_ImagesUI[8];
                    } else if (iOrder == 9){
                        GO_Item3.GetComponent<Image>().sprite = Spr_ImagesUI[9];
                    }
                    iViewCount++;
                } else {
                    break;
                }
            }
        }


    }

    //item icon click and activate dragging
    public void DragOn(string sItem, string sName){
        // The icon name gives the slot 0..2 on the current page, and AL_Item turns page and slot
        // into an item index.
        if (sItem.Equals("Image_Item1")){
            iDragItem = 0;
        } else if (sItem.Equals("Image_Item2")){
            iDragItem = 1;
        } else if (sItem.Equals("Image_Item3")){
            iDragItem = 2;
        }

        // The medkit (index 9) accepts any creature image, while food needs a creature whose
        // IsEatAvailable is true. A name that matches nothing leaves iDragItemMomo at -1, which no
        // branch of DropItem accepts.
        if ((int)AL_Item[iCurrentItemScreen * 3 + iDragItem] == 9){
            if (sName.Equals("Image_Haha")){
                iDragItemMomo = 0;
            } else if (sName.Equals("Image_Mimi")){
                iDragItemMomo = 1;
            } else if (sName.Equals("Image_Kaka")){
                iDragItemMomo = 2;
            } else if (sName.Equals("Image_Huhu")){
                iDragItemMomo = 3;
            } else if (sName.Equals("Image_Nana")){
                iDragItemMomo = 4;
            } else if (sName.Equals("Image_Bibi")){
                iDragItemMomo = 5;
            } else if (sName.Equals("Image_Baba")){
                iDragItemMomo = 6;
            } else if (sName.Equals("Image_Kiki")){
                iDragItemMomo = 7;
            } 
        } else if (sName.Equals("Image_Haha") && C_Momo[0].IsEatAvailable()){
            iDragItemMomo = 0;
        } else if (sName.Equals("Image_Mimi") && C_Momo[1].IsEatAvailable()){
            iDragItemMomo = 1;
        } else if (sName.Equals("Image_Kaka") && C_Momo[2].IsEatAvailable()){
            iDragItemMomo = 2;
        } else if (sName.Equals("Image_Huhu") && C_Momo[3].IsEatAvailable()){
            iDragItemMomo = 3;
        } else if (sName.Equals("Image_Nana") && C_Momo[4].IsEatAvailable()){
            iDragItemMomo = 4;
        } else if (sName.Equals("Image_Bibi") && C_Momo[5].IsEatAvailable()){
            iDragItemMomo = 5;
        } else if (sName.Equals("Image_Baba") && C_Momo[6].IsEatAvailable()){
            iDragItemMomo = 6;
        } else if (sName.Equals("Image_Kiki") && C_Momo[7].IsEatAvailable()){
            iDragItemMomo = 7;
        }
    }

    //item icon drag off method
    public void DragOff(string sName){
        // For food, the creature under the pointer plays its drag-off animation; the medkit has
        // none. Both drag indexes then reset.
        if ((int)AL_Item[iCurrentItemScreen * 3 + iDragItem] != 9){
            if (sName.Equals("Image_Haha")){
                C_Momo[0].PlayDragOffAnimation();
            } else if (sName.Equals("Image_Mimi")){
                C_Momo[1].PlayDragOffAnimation();
            } else if (sName.Equals("Image_Kaka")){
                C_Momo[2].PlayDragOffAnimation();
            } else if (sName.Equals("Image_Huhu")){
                C_Momo[3].PlayDragOffAnimation();
            } else if (sName.Equals("Image_Nana")){
                C_Momo[4].PlayDragOffAnimation();
            } else if (sName.Equals("Image_Bibi")){
                C_Momo[5].PlayDragOffAnimation();
            } else if (sName.Equals("Image_Baba")){
                C_Momo[6].PlayDragOffAnimation();
            } else if (sName.Equals("Image_Kiki")){
                C_Momo[7].PlayDragOffAnimation();
            } 
        }
        iDragItemMomo = -1;
        iDragItem = -1;
    }

    //item icon drop method
    public void DropItem(string sName){
        // Resolves the dragged item again from page and slot. The drop counts only on the creature
        // DragOn accepted, and the medkit also needs that creature to be sick, which Health cures.
        bool bCheck = false;
        iUsedItem = (int)AL_Item[iCurrentItemScreen * 3 + iDragItem];
        if (iUsedItem == 9){
            if (sName.Equals("Image_Haha") && iDragItemMomo == 0 && C_Momo[0].GetDisease()){
                C_Momo[0].Health();
                bCheck = true;
            } else if (sName.Equals("Image_Mimi") && iDragItemMomo == 1 && C_Momo[1].GetDisease()){
                C_Momo[1].Health();
                bCheck = true;
            } else if (sName.Equals("Image_Kaka") && iDragItemMomo == 2 && C_Momo[2].GetDisease()){
                C_Momo[2].Health();
                bCheck = true;
            } else if (sName.Equals("Image_Huhu") && iDragItemMomo == 3 && C_Momo[3].GetDisease()){
                C_Momo[3].Health();
                bCheck = true;
            } else if (sName.Equals("Image_Nana") && iDragItemMomo == 4 && C_Momo[4].GetDisease()){
                C_Momo[4].Health();
                bCheck = true;
            } else if (sName.Equals("Image_Bibi") && iDragItemMomo == 5 && C_Momo[5].GetDisease()){
                C_Momo[5].Health();
                bCheck = true;
            } else if (sName.Equals("Image_Baba") && iDragItemMomo == 6 && C_Momo[6].GetDisease()){
                C_Momo[6].Health();
                bCheck = true;
            } else if (sName.Equals("Image_Kiki") && iDragItemMomo == 7 && C_Momo[7].GetDisease()){
                C_Momo[7].Health();
                bCheck = true;
            } 
        } else if (sName.Equals("Image_Haha") && iDragItemMomo == 0){
            C_Momo[0].PlayEat();
            bCheck = true;
        } else if (sName.Equals("Image_Mimi") && iDragItemMomo == 1){
            C_Momo[1].PlayEat();
            bCheck = true;
        } else if (sName.Equals("Image_Kaka") && iDragItemMomo == 2){
            C_Momo[2].PlayEat();
            bCheck = true;
        } else if (sName.Equals("Image_Huhu") && iDragItemMomo == 3){
            C_Momo[3].PlayEat();
            bCheck = true;
        } else if (sName.Equals("Image_Nana") && iDragItemMomo == 4){
            C_Momo[4].PlayEat();
            bCheck = true;
        } else if (sName.Equals("Image_Bibi") && iDragItemMomo == 5){
            C_Momo[5].PlayEat();
            bCheck = true;
        } else if (sName.Equals("Image_Baba") && iDragItemMomo == 6){
            C_Momo[6].PlayEat();
            bCheck = true;
        } else if (sName.Equals("Image_Kiki") && iDragItemMomo == 7){
            C_Momo[7].PlayEat();
            bCheck = true;
        }

        // On success the count is saved one lower and experience is granted by tier. The position
        // inside each group of three gives tier 1, 2 or 3 (items 0, 3 and 6 are tier 1), and the
        // medkit is tier 4. The groups differ only in sound: item 4 plays drinking and grants tier
        // 2.
        if (bCheck){
            if(iUsedItem == 0){
                SC_Sounds.PlayEatingFruit();
                S_Singleton.SaveFood11(MyItem[0] - 1);
                CalcExp(iDragItemMomo, 1);
            } else if (iUsedItem == 1){
                SC_Sounds.PlayEatingFruit();
                S_Singleton.SaveFood12(MyItem[1] - 1);
                CalcExp(iDragItemMomo, 2);
            } else if (iUsedItem == 2){
                SC_Sounds.PlayEatingFruit();
                S_Singleton.SaveFood13(MyItem[2] - 1);
                CalcExp(iDragItemMomo, 3);
            } else if (iUsedItem == 3){
                SC_Sounds.PlayDrinking();
                S_Singleton.SaveFood21(MyItem[3] - 1);
                CalcExp(iDragItemMomo, 1);
            } else if (iUsedItem == 4){
                SC_Sounds.PlayDrinking();
                S_Singleton.SaveFood22(MyItem[4] - 1);
                CalcExp(iDragItemMomo, 2);
            } else if (iUsedItem == 5){
                SC_Sounds.PlayDrinking();
                S_Singleton.SaveFood23(MyItem[5] - 1);
                CalcExp(iDragItemMomo, 3);
            } else if (iUsedItem == 6){
                SC_Sounds.PlayEatingSnack();
                S_Singleton.SaveFood31(MyItem[6] - 1);
                CalcExp(iDragItemMomo, 1);
            } else if (iUsedItem == 7){
                SC_Sounds.PlayEatingSnack();
                S_Singleton.SaveFood32(MyItem[7] - 1);
                CalcExp(iDragItemMomo, 2);
            } else if (iUsedItem == 8){
                SC_Sounds.PlayEatingSnack();
                S_Singleton.SaveFood33(MyItem[8] - 1);
                CalcExp(iDragItemMomo, 3);
            } else if (iUsedItem == 9){
                S_Singleton.SaveMedkit(MyItem[9] - 1);
                CalcExp(iDragItemMomo, 4);
            }
            // Redraws the bar so a used-up item leaves the list; the current page number is not
            // changed.
            ShowItems();
        }
        // Both drag indexes reset whether or not the drop counted.
        iDragItemMomo = -1;
        iDragItem = -1;
    }

    //callback slime again to momo when momo becomes a slime when hungry
    public void ShowSlimes(int iParam){
        // Brings a slot back as a slime. The adult and attack images are hidden, the slime is
        // placed at (0, -50), the disappeared flag is cleared and slime behaviour restarts. The
        // slot then rejoins AL_Position for depth sorting.
        GO_Momo[iParam].SetActive(true);
        GO_Momo_Image[iParam].SetActive(false);
        GO_Momo_Attack[iParam].SetActive(false);
        GO_Momo_Shadow[iParam].SetActive(false);
        GO_Slime[iParam].SetActive(true);
        GO_Slime_Shadow[iParam].SetActive(true);
        GO_Slime[iParam].transform.localPosition = new Vector3(0f, -50f);
        C_Momo[iParam].SetDisappeared(false);
        C_Momo[iParam].RestartSlimeCoroutine();

        SetMomoCount(iParam, true);
    }

    //this method returns AL_Adult count, it is used to manage number of Adult momos
    public int GetAdultCount(){
        // Captured creatures are out of AL_Adult until WinEnemy returns them, so this count drops
        // during a raid.
        return AL_Adult.Count;
    }

    //building money calcualte method
    public void BuildingMoney(){
        // Income runs when any of the nine properties is owned or the stage 7 background is at
        // grade 3. Restarting by name keeps a single loop, and because the tick counter is a
        // field, a restart keeps its progress.
        bool bCheck = false;
        for(int i = 0;i < 9;i++){
            if(S_Singleton.GetProperty(i)){
                bCheck = true;
            }
        }
        if((int)S_Singleton.GetBgGrade(6) == 3){
            bCheck = true;
        }
        if (bCheck){
            StopCoroutine("EarnBuildingMoney");
            StartCoroutine("EarnBuildingMoney");
        }
    }

    //building money calcualte coroutine
    private IEnumerator EarnBuildingMoney(){ 
        // Ticks every 5 scaled seconds and pays on every tenth tick, first after 45 seconds and
        // then every 50. Each owned property i adds 1000 × (i + 1), and stage 7 at grade 3 adds
        // 5000. For example, properties 0 and 2 plus grade 3 give 1000 + 3000 + 5000 = 9000.
        while(true){
            iBuildingCheckTime++;
            if (iBuildingCheckTime == 10){
                iBuildingCheckTime = 0;
                for(int i = 0;i < 9;i++){
                    if (S_Singleton.GetProperty(i)){
                        iBuildingMoney += 1000 * (i + 1);
                    }
                }
                if ((int)S_Singleton.GetBgGrade(6) == 3){
                    iBuildingMoney += 5000;
                }
                // The popup is skipped during a quest or fight, but the money is still paid;
                // CalcMoney case 4 takes the accumulated sum and zeroes it.
                if (iBuildingMoney > 0){
                    if (!bQuest && !bEnemy){
                        ShowBuildingMoney(iBuildingMoney);
                    }
                    StartCoroutine("CalcMoney", 4);
                }
            }
            yield return new WaitForSeconds(5);
        }
    }

    //this method shows building money popup and fades it out
    private void ShowBuildingMoney(int iParam){
        // Shows "+ N G" at full alpha, then fades the text after 1.9 seconds and the image after 2
        // seconds, each over 0.2 seconds. The end of the text fade hides the popup.
        Txt_BuildingMoney.text = "+ " + string.Format("{0:#,###}", iParam) + "G";
        GO_BuildingMoney.GetComponent<Image>().color = C_AlphaOrigin;
        Txt_BuildingMoney.color = Color.yellow;
        SC_Sounds.PlayLevelUpPopup();
        GO_BuildingMoney.SetActive(true);
        GO_BuildingMoney.GetComponent<Image>().DOFade(0f, 0.2f).SetDelay(2f).SetEase(Ease.Linear);
        Txt_BuildingMoney.DOFade(0f, 0.2f).SetDelay(1.9f).SetEase(Ease.Linear).OnComplete(CallbackBuildingMoney);
    }

    //hide building money popup
    private void CallbackBuildingMoney(){
        GO_BuildingMoney.SetActive(false);
    }

    //rstore appears when a momo has disappeared
    private IEnumerator Rstore(){
        // Parks the store above the screen at (180, 900) and waits 30 scaled seconds. It then
        // flies in to y 420, but only if no raid is running and at least one creature slot is
        // marked disappeared.
        V_RStorePosition.x = 180f;
        V_RStorePosition.y = 900f;
        GO_RStore.transform.localPosition = V_RStorePosition;
        yield return new WaitForSeconds(30);

        if (bEnemy){
            // Clearing bRstoreReady lets PostEnemy start this coroutine again after the raid.
            bRstoreReady = false; //Rstore not working now
            yield break;
        } else {
            for (int i = 0; i < iMaxChar; i++){
                if (C_Momo[i].GetDisappeared()){
                    SC_Sounds.PlayEnemyFly();
                    // While bRstore is true the Enemy loop stays off; CallbackRstoreEnd restarts
                    // it.
                    bRstore = true;
                    V_RStorePosition.y = 420f;
                    GO_RStore.SetActive(true);
                    GO_RStore.transform.DOLocalMove(V_RStorePosition, 2f).SetEase(Ease.OutBack).OnComplete(CallbackRstore).SetAutoKill(true);
                    yield break;
                }
            }
            bRstoreReady = false; //no momo disappeared, Rstore not coming
        }
    }

    //callback after rstore arrived
    private void CallbackRstore(){
        StartCoroutine("RstoreSelling");
    }

    //rstore hovers for a while and then leaves
    private IEnumerator RstoreSelling(){
        // Bobs between 420 and 480 on a 4 second yoyo for 10 scaled seconds. It then kills that
        // loop so it cannot fight the exit tween, and flies back up to 900.
        V_RStorePosition.y = 480f;
        GO_RStore.transform.DOLocalMove(V_RStorePosition, 4f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
        yield return new WaitForSeconds(10);
        GO_RStore.transform.DOKill();
        V_RStorePosition.y = 900f;
        GO_RStore.transform.DOLocalMove(V_RStorePosition, 2f).SetEase(Ease.InBack).OnComplete(CallbackRstoreEnd).SetAutoKill(true);
    }

    //rstore end method
    private void CallbackRstoreEnd(){
        // Clears both flags and restarts Enemy, whose loop ended while the store was present.
        SC_Sounds.StopEnemyFly();

        bRstore = false;
        bRstoreReady = false;
        StartCoroutine("Enemy");
    }

    //return random adult momo
    private int RandomAdult(int iRandom){
        // Turns an AL_Adult index into a creature slot using the GameObject's name; an unknown
        // name gives -1.
        GameObject temp = (GameObject) AL_Adult[iRandom];
        string sName = temp.name;

        if (sName == "Haha") {
            return 0;
        } else if (sName == "Mimi") {
            return 1;
        } else if (sName == "Kaka") {
            return 2;
        } else if (sName == "Huhu") {
            return 3;
        } else if (sName == "Nana") {
            return 4;
        } else if (sName == "Bibi") {
            return 5;
        } else if (sName == "Baba") {
            return 6;
        } else if (sName == "Kiki") {
            return 7;
        }

        return -1;
    }

    //set adult momo
    public void SetAdult(int iParam, bool bAdd){
        string sName = string.Empty;
        // Adding starts Quest when the first adult appears and Enemy when the second does, because
        // Quest runs with one adult and Enemy needs more than one.
        if (bAdd){
            AL_Adult.Add(GO_Momo[iParam]);
            if (AL_Adult.Count == 1){
                StartCoroutine("Quest");
            }

            if (AL_Adult.Count == 2){
                StartCoroutine("Enemy");
            }
        } else {
            // Removal maps the slot to its object name and removes the matching entries. When the
            // last adult goes, an open quest is hidden and reset so Quest can start again later.
            if (iParam == 0) {
                sName = "Haha";
            } else if (iParam == 1) {
                sName = "Mimi";
            } else if (iParam == 2) {
                sName = "Kaka";
            } else if (iParam == 3) {
                sName = "Huhu";
            } else if (iParam == 4) {
                sName = "Nana";
            } else if (iParam == 5) {
                sName = "Bibi";
            } else if (iParam == 6) {
                sName = "Baba";
            } else if (iParam == 7) {
                sName = "Kiki";
            }

            GameObject Temp;
            for (int i = 0; i < AL_Adult.Count; i++){
                Temp = (GameObject) AL_Adult[i];
                if(sName.Equals(Temp.name)){
                    AL_Adult.RemoveAt(i);
                }
            }

            if (AL_Adult.Count == 0 && bQuest){
                GO_Correct.SetActive(false);
                GO_Incorrect.SetActive(false);
                GO_Quest.SetActive(false);
                iQuest = 0;
                bQuest = false;
            }
        }
    }

    //this method activate momo when momo disappeared
    public void SetMomoCount(int iParam, bool bAdd){
        string sName = string.Empty;
        // Keeps AL_Position and iCharacterCount in step. Adding appends the slot's object;
        // removing drops entries whose name matches the slot.
        if (bAdd){
            AL_Position.Add(GO_Momo[iParam]);
            iCharacterCount++;
        } else {
            if (iParam == 0) {
                sName = "Haha";
            } else if (iParam == 1) {
                sName = "Mimi";
            } else if (iParam == 2) {
                sName = "Kaka";
            } else if (iParam == 3) {
                sName = "Huhu";
            } else if (iParam == 4) {
                sName = "Nana";
            } else if (iParam == 5) {
                sName = "Bibi";
            } else if (iParam == 6) {
                sName = "Baba";
            } else if (iParam == 7) {
                sName = "Kiki";
            }

            GameObject Temp;
            for (int i = 0; i < AL_Position.Count; i++){
                Temp = (GameObject) AL_Position[i];
                if(sName.Equals(Temp.name)){
                    AL_Position.RemoveAt(i);
                    iCharacterCount--;
                }
            }
        }
    }

    //this method returns iCharacterCount which is number of momos
    public int GetMomoCount(){
        return iCharacterCount;
    }

    //do animation for gold quest
    private IEnumerator BoxEffect1(){
        // Waits 4..7 whole seconds, shows the first effect and hands over to BoxEffect2. That
        // coroutine shows the second effect one second later and hands back, so the pair loops
        // until SetBackground stops both.
        int iRandom = Random.Range(4, 8);
        yield return new WaitForSeconds(iRandom);
        GO_BoxEffect1.SetActive(true);
        StartCoroutine("BoxEffect2");
    }

    //do animation for gold quest
    private IEnumerator BoxEffect2(){
        yield return new WaitForSeconds(1f);
        GO_BoxEffect2.SetActive(true);
        StartCoroutine("BoxEffect1");
    }

    //gold quest coroutine
    private IEnumerator GoldBox(){
        // Runs one gold event. After 30..39 scaled seconds it ends early if the money gauge is
        // empty or there is no box. Otherwise it switches the box to its active sprite and, a
        // second later, raises the gold bar for the box grade, which fades at 2.2 seconds and
        // calls CallbackGoldBar.
        int iRandomTime = Random.Range(30, 40);
        yield return new WaitForSeconds(iRandomTime);

        if (!bMoneyGauge || iBackgroundLevel < 2){
            yield break;
        }

        SC_Sounds.PlayOpen();
        if (iBackgroundLevel == 2){
            Img_MomoBox.sprite = Spr_ImagesBox[1];
        } else if (iBackgroundLevel == 3){
            Img_MomoBox.sprite = Spr_ImagesBox[3];
        }
        yield return new WaitForSeconds(1f);

        SC_Sounds.PlayQuestClear();
        GO_GoldbarEffect.SetActive(true);
        GO_Goldbar1.transform.localPosition = V_GoldBarOrig;
        GO_Goldbar2.transform.localPosition = V_GoldBarOrig;
        GO_Goldbar1.GetComponent<Image>().color = C_AlphaOrigin;
        GO_Goldbar2.GetComponent<Image>().color = C_AlphaOrigin;

        if (iBackgroundLevel == 2){
            GO_Goldbar1.SetActive(true);
            GO_Goldbar1.transform.DOLocalMove(V_GoldBarDest, 1f).SetEase(Ease.Linear).SetDelay(1f).SetAutoKill(true);
            GO_Goldbar1.GetComponent<Image>().DOFade(0f, 0.3f).SetEase(Ease.Linear).SetDelay(2.2f).OnComplete(CallbackGoldBar).SetAutoKill(true);
        } else {
            GO_Goldbar2.SetActive(true);
            GO_Goldbar2.transform.DOLocalMove(V_GoldBarDest, 1f).SetEase(Ease.Linear).SetDelay(1f).SetAutoKill(true);
            GO_Goldbar2.GetComponent<Image>().DOFade(0f, 0.3f).SetEase(Ease.Linear).SetDelay(2.2f).OnComplete(CallbackGoldBar).SetAutoKill(true);
        }
    }

    //gold quest animation
    public void CallbackGoldBar(){
        // Pays 1000 + 50 × level for grade 2 or 2000 + 100 × level for grade 3, which is 1,500 or
        // 3,000 at level 10. It then hides the bars, returns the box to its resting sprite and
        // restarts GoldBox while the gauge lasts.
        if (iBackgroundLevel == 2){
            StartCoroutine("CalcMoney", 2);
        } else {
            StartCoroutine("CalcMoney", 3);
        }
        GO_GoldbarEffect.SetActive(false);
        GO_Goldbar1.SetActive(false);
        GO_Goldbar2.SetActive(false);
        SC_Sounds.PlayClose();
        if (iBackgroundLevel == 2){
            Img_MomoBox.sprite = Spr_ImagesBox[0];
        } else {
            Img_MomoBox.sprite = Spr_ImagesBox[2];
        }

        if (bMoneyGauge){
            StartGoldQuest();
        }
    }

    //on click inapp button
    public void OnClickInApp(){
        // Opening a window follows one order: freeze time, pause looping audio, play the click,
        // set the Singleton popup flag that Update checks for Escape, then show the window. When
        // setup failed, the stored reason goes to the InfoController instead.
        if (bInappInit){
            Time.timeScale = 0f;
            SC_Sounds.PauseLoopSound();
            SC_Sounds.PlayClick();
            S_Singleton.SetShowInAppPopup(true);
            GO_InAppWindow.SetActive(true);
        } else {
            GO_InfoWindow.GetComponent<InfoController>().FailInitInapp(sInappInitFail);
        }
    }

    //on click tip button
    public void OnClickTip(){
        // Start also calls this when auto-tip is on.
        Time.timeScale = 0f;
        SC_Sounds.PauseLoopSound();
        SC_Sounds.PlayClick();
        S_Singleton.SetShowTipPopup(true);
        GO_TipWindow.SetActive(true);
    }

    //on click setting button
    public void OnClickSettings(){
        // Update also calls this when Escape is pressed with no popup open.
        Time.timeScale = 0f;
        SC_Sounds.PauseLoopSound();
        SC_Sounds.PlayClick();
        S_Singleton.SetShowOptionPopup(true);
        GO_SettingWindow.SetActive(true);
    }

    //on click store button
    public void OnClickStore(){
        Time.timeScale = 0f;
        SC_Sounds.PauseLoopSound();
        SC_Sounds.PlayClick();
        S_Singleton.SetShowStorePopup(true);
        GO_StoreWindow.SetActive(true);

    }

    //on click Rstore button
    public void OnClickRStore(){
        Time.timeScale = 0f;
        SC_Sounds.PauseLoopSound();
        SC_Sounds.PlayClick();
        S_Singleton.SetShowRStorePopup(true);
        GO_RStoreWindow.SetActive(true);
    }

    //on click build button
    public void OnClickBuild(){
        Time.timeScale = 0f;
        SC_Sounds.PauseLoopSound();
        SC_Sounds.PlayClick();
        S_Singleton.SetShowBuildPopup(true);
        GO_BuildWindow.SetActive(true);
    }

    //on click vc button
    public void OnClickVC(){
        Time.timeScale = 0f;
        SC_Sounds.PauseLoopSound();
        SC_Sounds.PlayClick();
        S_Singleton.SetShowVCPopup(true);
        GO_VCWindow.SetActive(true);
    }

    //on click album button
    public void OnClickAlbum(){
        Time.timeScale = 0f;
        SC_Sounds.PauseLoopSound();
        SC_Sounds.PlayClick();
        S_Singleton.SetShowAlbumPopup(true);
        GO_AlbumWindow.SetActive(true);
    }

    //on click next button
    public void OnClickNext(){
        // Unlike the window buttons, this does not freeze time before handing over to the
        // InfoController.
        SC_Sounds.PlayClick();
        GO_InfoWindow.GetComponent<InfoController>().NextInit();
    }

    //on click travel button
    public void OnClickTravel(){
        Time.timeScale = 0f;
        SC_Sounds.PauseLoopSound();
        SC_Sounds.PlayClick();
        S_Singleton.SetShowTravelPopup(true);
        GO_TravelWindow.SetActive(true);
    }

    //on click item next button
    public void OnClickItemNext(){
        SC_Sounds.PlayClick();
        // The page count is the item count divided by three, rounded up. With 7 items that gives
        // pages 0..2, and Next does nothing on page 2.
        int iTemp = AL_Item.Count / 3;
        int iCheck = AL_Item.Count % 3;
        int iMax = 0;

        if (iCheck > 0){
            iMax = iTemp + 1;
        } else {
            iMax = iTemp;
        }

        if (iCurrentItemScreen + 1 < iMax){
            iCurrentItemScreen++;
            ShowItems();
        }
    }

    //on click item prev button
    public void OnClickItemPrev(){
        SC_Sounds.PlayClick();
        // Page 0 is the floor; stepping back redraws the bar.
        if (iCurrentItemScreen == 0){
            return;
        } else {
            iCurrentItemScreen--;
            ShowItems();
        }
    }

    //this method handles gold activated
    private void ClickGold(){
        // With no adults or an empty money gauge, there are no coins and no money.
        if (AL_Adult.Count == 0 || !bMoneyGauge){
            return;
        } else {
            SC_Sounds.PlayMoney();
            GameObject GO_Temp;
            // Each adult gets one coin from its own pool, placed 20 units above it. A single
            // CalcMoney call afterwards pays for all adults at once.
            for (int i = 0; i < AL_Adult.Count; i++){
                GO_Temp = (GameObject) AL_Adult[i];
                V_GoldPosition = GO_Temp.transform.localPosition;
                V_GoldPosition.y = V_GoldPosition.y + 20f;

                switch (GO_Temp.name) {
                    case "Haha":
                        ShowGold(GO_Gold1[iCurrentGoldIndex[0]], 0);
                        break;
                    case "Mimi":
                        ShowGold(GO_Gold2[iCurrentGoldIndex[1]], 1);
                        break;
                    case "Kaka":
                        ShowGold(GO_Gold3[iCurrentGoldIndex[2]], 2);
                        break;
                    case "Huhu":
                        ShowGold(GO_Gold4[iCurrentGoldIndex[3]], 3);
                        break;
                    case "Nana":
                        ShowGold(GO_Gold5[iCurrentGoldIndex[4]], 4);
                        break;
                    case "Bibi":
                        ShowGold(GO_Gold6[iCurrentGoldIndex[5]], 5);
                        break;
                    case "Baba":
                        ShowGold(GO_Gold7[iCurrentGoldIndex[6]], 6);
                        break;
                    case "Kiki":
                        ShowGold(GO_Gold8[iCurrentGoldIndex[7]], 7);
                        break;
                }
            }
            StartCoroutine("CalcMoney", 0);
        }
    }

    //animation for gold coin
    private void ShowGold(GameObject GO_Gold, int iMomo){
        // The index is captured before the ring advances, so the fade callback hides the same
        // coin. Both tweens use SetUpdate(true) and keep running while timeScale is 0.
        int iIndex = iCurrentGoldIndex[iMomo];

        GO_Gold.SetActive(true);
        GO_Gold.transform.localPosition = V_GoldPosition;
        GO_Gold.GetComponent<Image>().color = Color.white;
        GO_Gold.transform.DOLocalMoveY(V_GoldPosition.y + 100f, 0.2f).SetEase(Ease.Linear).SetUpdate(true);
        GO_Gold.GetComponent<Image>().DOFade(0f, 0.2f).SetDelay(0.1f).SetEase(Ease.Linear).OnComplete(() => CallbackGoldShowOff(iMomo, iIndex)).SetUpdate(true);

        // Ring index over five coins: after 4 it wraps to 0, so a sixth coin reuses the first one.
        iCurrentGoldIndex[iMomo] = iCurrentGoldIndex[iMomo] + 1;
        if (iCurrentGoldIndex[iMomo] > 4){
            iCurrentGoldIndex[iMomo] = 0;
        }
    }

    //disable show gold again
    private void CallbackGoldShowOff(int iMomo, int iIndex){
        // Hides the coin chosen by creature slot and captured index.
        switch (iMomo) {
            case 0:
                GO_Gold1[iIndex].SetActive(false);
                break;
            case 1:
                GO_Gold2[iIndex].SetActive(false);
                break;
            case 2:
                GO_Gold3[iIndex].SetActive(false);
                break;
            case 3:
                GO_Gold4[iIndex].SetActive(false);
                break;
            case 4:
                GO_Gold5[iIndex].SetActive(false);
                break;
            case 5:
                GO_Gold6[iIndex].SetActive(false);
                break;
            case 6:
                GO_Gold7[iIndex].SetActive(false);
                break;
            case 7:
                GO_Gold8[iIndex].SetActive(false);
                break;
        }
    }

    //calculate money value coroutine
    private IEnumerator CalcMoney(int iParam){
        // Reloads money from the Singleton before adding, so overlapping payouts each add to the
        // latest saved total.
        int iBeforeMoney = (iMoney = S_Singleton.GetMoney());
        int iAddMoney = 100;

        // Amounts by source: 0 is a gold tap paying (15 + 4 × level) per adult, 1 returns stolen
        // money, 2 and 3 are the gold box grades, and 4 is building income. Any other value pays
        // 100. For example, level 3 with two adults gives (15 + 12) × 2 = 54.
        switch (iParam) {
            case 0:
                iAddMoney = (15 + ((int)iLevel * 4)) * AL_Adult.Count;
                break;
            case 1:
                iAddMoney = iStolenMoney;
                iStolenMoney = 0;
                break;
            case 2:
                iAddMoney = 1000 + ((int)iLevel * 50);
                break;
            case 3:
                iAddMoney = 2000 + ((int)iLevel * 100);
                break;
            case 4:
                iAddMoney = iBuildingMoney;
                iBuildingMoney = 0;
                break;
        }

        // An active enemy item in slot 3 doubles only tap gold, so 54 becomes 108.
        if(iParam == 0 && S_Singleton.GetEnemyItem(3) > 0){ //gold doubling item from defeated enemy
            iAddMoney *= 2;
        }
        // The new total is saved at once; the loop below only animates the display.
        iMoney += iAddMoney;
        S_Singleton.SaveMoney(iMoney);
        // Each frame the display moves 10 × deltaTime of the gap, truncated to int. At 60 frames
        // per second, going from 1,000 to 1,054 first shows 1,009. When truncation stops progress
        // the loop breaks, and the exact total is written after it.
        while (iBeforeMoney < iMoney) {
            int iTempMoney = iBeforeMoney;
            iBeforeMoney = (int)Mathf.Lerp(iBeforeMoney, iMoney, Time.deltaTime * 10);
            Txt_Money.text = string.Format("{0:#,###}", iBeforeMoney);
            yield return new WaitForEndOfFrame();
            if (iTempMoney == iBeforeMoney) {
                break;
            }
        }
        Txt_Money.text = string.Format("{0:#,###}", iMoney);
    }

    //this method handle player clicked character and render character according player clicked character
    private void ShowStatus(RaycastHit2D R_Hit){
        // Tells the status window which creature was touched, then freezes time and opens it. An
        // unknown name returns without pausing.
        if (R_Hit.collider.name == "Image_Haha") {
            SC_Status.SetChar(0);
        } else if (R_Hit.collider.name == "Image_Mimi") {
            SC_Status.SetChar(1);
        } else if (R_Hit.collider.name == "Image_Kaka") {
            SC_Status.SetChar(2);
        } else if (R_Hit.collider.name == "Image_Huhu") {
            SC_Status.SetChar(3);
        } else if (R_Hit.collider.name == "Image_Nana") {
            SC_Status.SetChar(4);
        } else if (R_Hit.collider.name == "Image_Bibi") {
            SC_Status.SetChar(5);
        } else if (R_Hit.collider.name == "Image_Baba") {
            SC_Status.SetChar(6);
        } else if (R_Hit.collider.name == "Image_Kiki") {
            SC_Status.SetChar(7);
        } else {
            return;
        }

        Time.timeScale = 0f;
        SC_Sounds.PauseLoopSound();
        S_Singleton.SetShowStatusPopup(true);

        SC_Sounds.PlayClick();
        GO_StausWindow.SetActive(true);
    }

    //this method calculate EXP
    private void CalcExp(int iMomo, int iParam){
        int iBeforeExp = 0;
        int iNextExp = 0;
        int iAddExp = 0;
        float fExpBar = 0f;
        int iTaste = 0;

        // A nonzero iParam grants experience for an item use by creature iMomo; 0 only redraws the
        // bar. If the popup last scheduled to hide belongs to this creature, the pending
        // DisappearExp is stopped so the new popup is not hidden early.
        if (iParam != 0){
            if (iMomo == iBeforeMomoExp){
                StopCoroutine("DisappearExp");
            }
            GO_Momo_Exp[iMomo].SetActive(false);

            // Base amounts: tier 1 gives 70, tier 2 gives 350, tier 3 gives 1700, and tier 4
            // (medkit) gives 50 × level.
            if (iParam == 1){
                iAddExp = 70;
            } else if (iParam == 2){
                iAddExp = 350;
            } else if (iParam == 3){
                iAddExp = 1700;
            } else if (iParam == 4){
                iAddExp = (int)(100 * (int)iLevel * 0.5f);
            }

            // Food groups by item index are 0..2, 3..5 and 6..8, matching like and dislike values
            // 0, 1 and 2. A liked group gives 1.5× with yellow text, a disliked group 0.5× with
            // cyan, and like is checked first. For example, tier 3 liked gives 2,550 and tier 2
            // disliked gives 175.
            if (iParam >= 1 && iParam <= 3){
                if (C_Momo[iMomo].GetFoodLike() == 0 && iUsedItem < 3){
                    iAddExp = (int)(iAddExp * 1.5f);
                    C_Momo[iMomo].Feed(0, iUsedItem);
                    iTaste = 1;
                } else if (C_Momo[iMomo].GetFoodLike() == 1 && iUsedItem >= 3 && iUsedItem < 6){
                    iAddExp = (int)(iAddExp * 1.5f);
                    C_Momo[iMomo].Feed(0, iUsedItem);
                    iTaste = 1;
                } else if (C_Momo[iMomo].GetFoodLike() == 2 && iUsedItem >= 6 && iUsedItem < 9){
                    iAddExp = (int)(iAddExp * 1.5f);
                    C_Momo[iMomo].Feed(0, iUsedItem);
                    iTaste = 1;
                } else if (C_Momo[iMomo].GetFoodDislike() == 0 && iUsedItem < 3){
                    iAddExp = (int)(iAddExp * 0.5f);
                    C_Momo[iMomo].Feed(1, iUsedItem);
                    iTaste = 2;
                } else if (C_Momo[iMomo].GetFoodDislike() == 1 && iUsedItem >= 3 && iUsedItem < 6){
                    iAddExp = (int)(iAddExp * 0.5f);
                    C_Momo[iMomo].Feed(1, iUsedItem);
                    iTaste = 2;
                } else if (C_Momo[iMomo].GetFoodDislike() == 2 && iUsedItem >= 6 && iUsedItem < 9){
                    iAddExp = (int)(iAddExp * 0.5f);
                    C_Momo[iMomo].Feed(1, iUsedItem);
                    iTaste = 2;
                } else {
                    C_Momo[iMomo].Feed(2, iUsedItem);
                    iTaste = 0;
                }
            }

            // At the level cap the creature has already been fed above, but no experience or popup
            // follows.
            if (iLevel == iLevelMax){
                return;
            }

            iExp += iAddExp;
            S_Singleton.SaveExp(iExp);

            Txt_Momo_Exp[iMomo].text = "XP +" + string.Format("{0:#,###}", iAddExp);
            if (iTaste == 0) {
                Txt_Momo_Exp[iMomo].color = Color.white;
            } else if (iTaste == 1) {
                Txt_Momo_Exp[iMomo].color = Color.yellow;
            } else if (iTaste == 2) {
                Txt_Momo_Exp[iMomo].color = Color.cyan;
            }

            GO_Momo_Exp[iMomo].transform.localPosition = V_OrginVector;
            GO_Momo_Exp[iMomo].SetActive(true);
            // Only one level can be gained per call; experience beyond the threshold carries into
            // the next band.
            if (iExp >= iExpLevelUp[iLevel - 1]) {
                iLevel++;
                S_Singleton.SaveLevel(iLevel);
                SC_Sounds.PlayLevelUp();
                GO_LevelUpEffect.SetActive(true);

            }
        }

        // The bar percent is integer arithmetic inside the current band. Level 3 with 2,400 total
        // sits in the band 1,400..3,400, giving 100 × 1,000 / 2,000 = 50. Level 1 measures from 0,
        // and level 20 shows 100.
        iNextExp = iExpLevelUp[iLevel - 1];
        if (iLevel == 1){
            fExpBar = 100 * (int)iExp / iNextExp;
        } else if (iLevel == 20){ //visual of level max is 100
            fExpBar = 100;
        } else {
            iBeforeExp = iExpLevelUp[iLevel - 2];
            fExpBar = 100 * ((int)iExp - iBeforeExp) / (iNextExp - iBeforeExp);
        }

        // A gain is animated through ShowExp; a pure redraw sets the slider and level text at
        // once.
        if (iAddExp > 0){
            StartCoroutine("ShowExp", fExpBar);
        } else {
            Sli_Exp.value = fExpBar;
            Txt_Level.text = iLevel.ToString();
        }
    }

    //calculate battle EXP
    private void CalcBattleExp(){
        // Battle rewards stop at the level cap.
        if (iLevel == iLevelMax){
            return;
        }

        int iBeforeExp = 0;
        int iNextExp = 0;
        int iAddExp = 0;
        float fExpBar = 0f;

        // Raid enemies (kind 0) give 300, 500, 1500, 2000 or 3000 by type, and quick enemies (kind
        // 1) give 200, 1000 or 3000. Then 50 × level is added, so kind 0 type 2 at level 6 gives
        // 1,500 + 300 = 1,800.
        if (iEnemy == 0){
            if (iEnemyType == 0) {
                iAddExp = 300;
            } else if (iEnemyType == 1) {
                iAddExp = 500;
            } else if (iEnemyType == 2) {
                iAddExp = 1500;
            } else if (iEnemyType == 3) {
                iAddExp = 2000;
            } else if (iEnemyType == 4) {
                iAddExp = 3000;
            }
        } else if (iEnemyType == 0) {
            iAddExp = 200;
        } else if (iEnemyType == 1) {
            iAddExp = 1000;
        } else if (iEnemyType == 2) {
            iAddExp = 3000;
        }

        iAddExp += (int)iLevel * 50;
        iExp += iAddExp;
        S_Singleton.SaveExp(iExp);

        // The popup starts at the point given by SetEnemyExp and rises 100 units. V_Enemy_Exp
        // keeps the raised value until SetEnemyExp sets it again.
        Txt_Enemy_Exp.text = "XP +" + string.Format("{0:#,###}", iAddExp);
        GO_Enemy_Exp.SetActive(true);
        GO_Enemy_Exp.transform.localPosition = V_Enemy_Exp;
        V_Enemy_Exp.y += 100f;
        GO_Enemy_Exp.transform.DOLocalMove(V_Enemy_Exp, 0.5f).SetEase(Ease.OutQuad).SetAutoKill(true).OnComplete(CallbackBattleExp);

        if(iExp >= iExpLevelUp[iLevel - 1]){
            iLevel++;
            S_Singleton.SaveLevel(iLevel);
            SC_Sounds.PlayLevelUp();
            GO_LevelUpEffect.SetActive(true);
        }

        // The bar percent is taken inside the band of the current level, as in CalcExp, and
        // animated by ShowExp.
        iNextExp = iExpLevelUp[iLevel - 1];
        iBeforeExp = iExpLevelUp[iLevel - 2];
        fExpBar = 100 * ((int)iExp - iBeforeExp) / (iNextExp - iBeforeExp);

        StartCoroutine("ShowExp", fExpBar);
    }

    //show exp bar percent
    private IEnumerator ShowExp(float fExp){
        // fExp is the target percent. A target at or above the current bar and under 100 means no
        // level change, so the bar eases up. Any other target is treated as a level up: the bar
        // fills to 100, then restarts from 0.
        int iBeforeExp = (int)Sli_Exp.value;
        int iTempExp = 0;

        if(iBeforeExp <= fExp && fExp < 100){ //when no level up
            while (iBeforeExp < fExp) {
                iTempExp = iBeforeExp;
                // Each frame the bar moves 10 × deltaTime of the gap, truncated to int. When
                // truncation stalls it, the loop stops and the exact target is set.
                iBeforeExp = (int)Mathf.Lerp(iBeforeExp, fExp, Time.deltaTime * 10);
                Sli_Exp.value = iBeforeExp;
                yield return new WaitForEndOfFrame();
                if (iTempExp == iBeforeExp) {
                    break;
                }
            }
            Sli_Exp.value = fExp;
        } else { //when level up
            while (iBeforeExp <= 100) { //EXP bar getting max 100 and new bar set 0
                iTempExp = iBeforeExp;
                iBeforeExp = (int)Mathf.Lerp(iBeforeExp, 100f, Time.deltaTime * 10);
                Sli_Exp.value = iBeforeExp;
                yield return new WaitForEndOfFrame();
                if (iTempExp == iBeforeExp) {
                    break;
                }
            }

            // At level 20 the bar stays full.
            if (iLevel == iLevelMax && iLevelMax == 20){ //visual of level max is 100
                Sli_Exp.value = 100;
                Txt_Level.text = iLevel.ToString();
                yield break;
            }

            Sli_Exp.value = 0;
            iBeforeExp = 0;
            Txt_Level.text = iLevel.ToString();
            // Reaching a cap below 20 pins experience to the threshold just crossed and leaves the
            // bar at 0, so the total cannot grow past the cap's entry value.
            if(iLevel == iLevelMax){ //if last next level, EXP sets base on level before

                iExp = iExpLevelUp[iLevel - 2];
                S_Singleton.SaveExp(iExp);
                yield break;
            } else { //show next level
                // Below the cap, the bar eases from 0 to the share already reached in the new
                // band.
                while(iBeforeExp < fExp){
                    iTempExp = iBeforeExp;
                    iBeforeExp = (int)Mathf.Lerp(iBeforeExp, fExp, Time.deltaTime * 10);
                    Sli_Exp.value = iBeforeExp;
                    yield return new WaitForEndOfFrame();
                    if (iTempExp == iBeforeExp) {
                        break;
                    }
                }
                Sli_Exp.value = fExp;
            }
        }
    }

    //this method set momo exp
    public void CallbackExp(int iMomo){
        // Called when a creature's experience popup finishes; the popup hides 0.5 scaled seconds
        // later.
        StartCoroutine("DisappearExp", iMomo);
    }

    //show exp value method
    private IEnumerator DisappearExp(int iParam){
        // Records the slot so CalcExp knows whose pending hide to stop.
        iBeforeMomoExp = iParam;
        yield return new WaitForSeconds(0.5f);
        GO_Momo_Exp[iParam].SetActive(false);
    }

    //set battle exp value method
    public void CallbackBattleExp(){
        StartCoroutine("DisappearBattleExp");
    }

    //show battle exp value method
    private IEnumerator DisappearBattleExp(){
        yield return new WaitForSeconds(0.5f);
        GO_Enemy_Exp.SetActive(false);
    }

    //display next level popup
    public void LevelUp(){
        // Levels 3 and 5, and every level from 7 to 20, open the level-up message; other levels
        // show nothing.
        if (iLevel == 3 || iLevel == 5 || iLevel == 7 || iLevel == 8 || iLevel == 9 || iLevel == 10 || iLevel == 11 || iLevel == 12 || iLevel == 13 || iLevel == 14 || iLevel == 15 || iLevel == 16 || iLevel == 17 || iLevel == 18 || iLevel == 19 || iLevel == 20){
            GO_InfoWindow.GetComponent<InfoController>().LevelUP();
        }
    }

    //next method
    public void NextChapter(){
        // For the listed chapters, auto-tip is turned on so the next scene opens its tip window
        // from Start.
        if (S_Singleton.CalcChapter() == 12 || S_Singleton.CalcChapter() == 13 || S_Singleton.CalcChapter() == 14 || S_Singleton.CalcChapter() == 22 || S_Singleton.CalcChapter() == 52 || S_Singleton.CalcChapter() == 111){
            S_Singleton.SetAutoTip(true);
        }

        // Unlocks are saved before the scene changes, with 1-based Singleton slots. Chapter 12
        // unlocks slot 2, sets creature 1 with chak 28 and grants three medkits. Chapters 14, 22,
        // 32 and 42 unlock slots 3 to 6. Chapters 111 and 121 also save a background upgrade and
        // unlock slots 7 and 8.
        if (S_Singleton.CalcChapter() == 12){
            S_Singleton.SaveSlime(2);
            C_Momo[1].InitData(1, true);
            S_Singleton.SaveCharChak(1, 28);
            S_Singleton.SaveMedkit(3);
        }
        if (S_Singleton.CalcChapter() == 14){
            S_Singleton.SaveSlime(3);
            C_Momo[2].InitData(2, false);
        }
        if (S_Singleton.CalcChapter() == 22){
            S_Singleton.SaveSlime(4);
            C_Momo[3].InitData(3, false);
        }
        if (S_Singleton.CalcChapter() == 32){
            S_Singleton.SaveSlime(5);
            C_Momo[4].InitData(4, false);
        }
        if (S_Singleton.CalcChapter() == 42){
            S_Singleton.SaveSlime(6);
            C_Momo[5].InitData(5, false);
        }
        if (S_Singleton.CalcChapter() == 111){
            S_Singleton.SaveBgUpgrade(1);
            S_Singleton.SaveSlime(7);
            C_Momo[6].InitData(6, false);
        }
        if (S_Singleton.CalcChapter() == 121){
            S_Singleton.SaveBgUpgrade(2);
            S_Singleton.SaveSlime(8);
            C_Momo[7].InitData(7, false);
        }

        // Fades the load panel in over one second, then CallbackNextChapter loads the next scene.
        GO_LoadPanel.SetActive(true);
        GO_LoadPanel.GetComponent<Image>().DOFade(1f, 1f).SetAutoKill(true).SetEase(Ease.Linear).OnComplete(CallbackNextChapter);
    }

    //callback method of next method
    private void CallbackNextChapter(){
        // Reads the chapter again and loads its scene. A chapter with no case loads nothing, and
        // the panel stays up.
        iChapter = S_Singleton.CalcChapter();
        switch ((int)iChapter){
            case 12:
                SceneManager.LoadScene("02.Ch1_2");
                break;
            case 13:
                SceneManager.LoadScene("03.Ch1_3");
                break;
            case 14:
                SceneManager.LoadScene("04.Ch1_4");
                break;
            case 22:
                SceneManager.LoadScene("06.Ch2_2");
                break;
            case 32:
                SceneManager.LoadScene("08.Ch3_2");
                break;
            case 42:
                SceneManager.LoadScene("10.Ch4_2");
                break;
            case 52:
                SceneManager.LoadScene("12.Ch5_2");
                break;
            case 111:
                SceneManager.LoadScene("14.Ep1_1");
                break;
            case 112:
                SceneManager.LoadScene("15.Ep1_2");
                break;
            case 121:
                SceneManager.LoadScene("16.Ep2_1");
                break;
            case 122:
                SceneManager.LoadScene("17.Ep2_2");
                break;
        }
    }

    //return method of momo after getting adult
    public void MomoReturn(int iParam){
        // Takes a slot out of play: it is hidden, marked disappeared and removed from AL_Adult and
        // AL_Position. With no adult left, the looping sound stops.
        GO_Momo_Image[iParam].SetActive(false);
        GO_Momo_Shadow[iParam].SetActive(false);
        C_Momo[iParam].SetDisappeared(true);
        GO_Momo[iParam].SetActive(false);

        SetAdult(iParam, false);
        SetMomoCount(iParam, false);
        if (AL_Adult.Count == 0){
            SC_Sounds.StopLoopSound();
        }
    }

    //on click vc button method
    public void OnClickVCButton(int iParam){
        SC_Sounds.PlayClick();
        // The closing tweens use SetUpdate(true) because time is frozen while the window is open;
        // the end of the fade resumes the game.
        GO_VCWindow.transform.DOScale(Vector3.zero, 0.4f).SetEase(Ease.InBack).SetUpdate(true);
        GO_VCWindow.GetComponent<Image>().DOFade(0f, 0.4f).SetEase(Ease.Linear).OnComplete(() => CallbackVCShowOff(iParam)).SetUpdate(true);
    }

    //close vc
    public void CallbackVCShowOff(int iParam){
        // Resumes time and audio, clears the popup flag and plays the chosen command's clip. Any
        // value outside 1..11 plays the twelfth clip.
        Time.timeScale = 1f;
        SC_Sounds.ResumeLoopSound();
        S_Singleton.SetShowVCPopup(false);
        GO_VCWindow.SetActive(false);

        if (iParam == 1){
            SC_Sounds.PlayVC1();
        } else if (iParam == 2){
            SC_Sounds.PlayVC2();
        } else if (iParam == 3){
            SC_Sounds.PlayVC3();
        } else if (iParam == 4){
            SC_Sounds.PlayVC4();
        } else if (iParam == 5){
            SC_Sounds.PlayVC5();
        } else if (iParam == 6){
            SC_Sounds.PlayVC6();
        } else if (iParam == 7){
            SC_Sounds.PlayVC7();
        } else if (iParam == 8){
            SC_Sounds.PlayVC8();
        } else if (iParam == 9){
            SC_Sounds.PlayVC9();
        } else if (iParam == 10){
            SC_Sounds.PlayVC10();
        } else if (iParam == 11){
            SC_Sounds.PlayVC11();
        } else {
            SC_Sounds.PlayVC12();
        }

        // Outside a raid and with at least one adult, bQuestVC holds off gold collection while the
        // result plays out. Commands other than 6 and 12 also mark voice commands unavailable
        // until they are re-enabled.
        if (!bEnemy && AL_Adult.Count != 0){
            bQuestVC = true;
            if (iParam != 6 && iParam != 12){
                S_Singleton.SetVCAvailable(false);
            }

            StartCoroutine("VoiceCommandResult", iParam);
        }
    }

    //this is a coroutine to control quest
    private IEnumerator Quest(){ //wait for 30 ~ 40 seconds
        // Counts a random 30..40 seconds down in 5 second waits, then opens a quest if voice
        // commands are available, otherwise keeps waiting in 5 second steps. For example, 33
        // reaches 0 after seven waits, 35 seconds.
        float fStandardTime = 5f;
        int iQuestRemainTime = Random.Range(30, 41);

        // The loop ends when a raid or quest starts, no adult is left or the level cap is reached.
        // QuestReady sets bQuest before returning, so the loop exits on its next check, and
        // SetAdult, PostEnemy and the quest callbacks start it again.
        while (!bEnemy && !bQuest && AL_Adult.Count > 0 && iLevel < iLevelMax){
            if(iQuestRemainTime == 0 && (bool)S_Singleton.GetVCAvailable()){
                QuestReady();
            } else {
                iQuestRemainTime -= 5;
                if (iQuestRemainTime < 0){
                    iQuestRemainTime = 0;
                }

                yield return new WaitForSeconds(fStandardTime);
            }
        }
    }

    //activate quest to handler
    private void QuestReady(){
        // The number of possible commands grows with level, from 1 below level 3 to 12 at level
        // 20. At level 6 it is 3, so the sprite index is 0..2 and iQuest becomes 1..3 after the
        // increment, matching the voice command numbers.
        bQuest = true;
        int iMaxQuestCount = 0;

        if ((int)iLevel < 3){
            iMaxQuestCount = 1;
        } else if ((int)iLevel >= 3 && (int)iLevel < 5){
            iMaxQuestCount = 2;
        } else if ((int)iLevel >= 5 && (int)iLevel < 7){
            iMaxQuestCount = 3;
        } else if ((int)iLevel >= 7 && (int)iLevel < 9){
            iMaxQuestCount = 4;
        } else if ((int)iLevel == 9){
            iMaxQuestCount = 5;
        } else if ((int)iLevel == 10){
            iMaxQuestCount = 6;
        } else if ((int)iLevel >= 11 && (int)iLevel < 13){
            iMaxQuestCount = 7;
        } else if ((int)iLevel >= 13 && (int)iLevel < 15){
            iMaxQuestCount = 8;
        } else if ((int)iLevel >= 15 && (int)iLevel < 17){
            iMaxQuestCount = 9;
        } else if ((int)iLevel >= 17 && (int)iLevel < 19){
            iMaxQuestCount = 10;
        } else if ((int)iLevel == 19){
            iMaxQuestCount = 11;
        } else if ((int)iLevel == 20){            
            iMaxQuestCount = 12;
        }
        iQuest = Random.Range(0, iMaxQuestCount);
        Img_Quest.sprite = Spr_ImagesQuest[iQuest];
        iQuest++;
        SC_Sounds.PlayQuest();
        Sli_Quest.value = Sli_Quest.maxValue;
        GO_Quest.SetActive(true);
    }

    //quest start
    public void CallbackQuestStart(){
        // Starts the countdown only while a quest is open.
        if(iQuest > 0) {
            StartCoroutine("QuestStart");
        }
    }

    //quest start coroutine
    private IEnumerator QuestStart(){
        int iMomoAvailable = 0;
        // Drains the slider by 0.1 every 0.1 scaled seconds, so a full slider lasts maxValue
        // seconds. Each tick counts shown creatures that are fed, healthy and adult. With none,
        // the quest is withdrawn and Quest restarted, and this loop ends on its next check.
        while(Sli_Quest.value > 0f && bQuest){ //quest time left
            iMomoAvailable = 0;
            for(int i = 0;i < iMaxChar;i++){
                if (GO_Momo_Image[i].activeInHierarchy && bCheckQuest(C_Momo[i])){
                    iMomoAvailable++;
                }
            }
            if (iMomoAvailable == 0){//adults do not have hungry, or they are sick, cancel quest
                GO_Quest.SetActive(false);
                bQuest = false;
                iQuest = 0;
                StartCoroutine("Quest");
            }
            Sli_Quest.value -= 0.1f;
            yield return new WaitForSeconds(0.1f);
        }

        // When time runs out, CheckQuest(-1) is called, which never matches and shows the wrong
        // mark.
        if (bQuest) {
            if (Sli_Quest.value < 0f) {
                Sli_Quest.value = 0f;
            }
            if (Sli_Quest.value == 0f) {
                CheckQuest(-1);
            }
        }
    }

    //check momo method
    private bool bCheckQuest(Character CMomo){
        // Eligible for a quest when hunger is 30 or more, the creature is not sick, and it is
        // adult.
        if (CMomo.GetHungry() >= 30 && !CMomo.GetDisease() && CMomo.GetAdult()){
            return true;
        }
        return false;
    }

    //check momo
    private bool bCheckVC(Character CMomo){
        // Same test as bCheckQuest, plus animation state 0 or 1, so a creature busy with another
        // action ignores the command.
        if (CMomo.GetHungry() >= 30){
            if (CMomo.GetAnimaion() == 0 || CMomo.GetAnimaion() == 1){
                if (!CMomo.GetDisease() && CMomo.GetAdult()){
                    return true;
                }
            }
        }
        return false;
    }

    //Voice command result coroutine
    private IEnumerator VoiceCommandResult(int iParam){
        // Stops the quest countdown so this command's result decides the quest.
        if(bQuest){ //quest avtivated
            StopCoroutine("QuestStart");
        }

        iMomoVCCount = 0;

        // Waits for the command's clip on audio source 15 + command to finish, then starts the
        // matching animation on every eligible shown creature. Command n uses animation n + 2,
        // except 6 and 12, which call SetChangeAnimation with 0 and 1. Command 4 waits on source
        // 19 and plays animation 6.
        if (iParam == 1){
            while (SC_Sounds.GetComponents<AudioSource>()[16].isPlaying) {
                yield return new WaitForEndOfFrame();
            }
            for (int i = 0; i < iMaxChar; i++) {
                if (GO_Momo_Image[i].activeInHierarchy && bCheckVC(C_Momo[i])) {
                    iMomoVCCount++;
                    C_Momo[i].SetAnimation(3);
                }
            }
        } else if (iParam == 2){
            while (SC_Sounds.GetComponents<AudioSource>()[17].isPlaying) {
                yield return new WaitForEndOfFrame();
            }
            for (int i = 0; i < iMaxChar; i++) {
                if (GO_Momo_Image[i].activeInHierarchy && bCheckVC(C_Momo[i])) {
                    iMomoVCCount++;
                    C_Momo[i].SetAnimation(4);
                }
            }
        } else if (iParam == 3){
            while (SC_Sounds.GetComponents<AudioSource>()[18].isPlaying) {
                yield return new WaitForEndOfFrame();
            }
            for (int i = 0; i < iMaxChar; i++) {
                if (GO_Momo_Image[i].activeInHierarchy && bCheckVC(C_Momo[i])) {
                    iMomoVCCount++;
                    C_Momo[i].SetAnimation(5);
                }
            }
        } else if (iParam == 4){
            while (SC_Sounds.GetComponents<AudioSource>()[19].isPlaying) {
                yield return new WaitForEndOfFrame();
            }
            for (int i = 0; i < iMaxChar; i++) {
                if (GO_Momo_Image[i].activeInHierarchy && bCheckVC(C_Momo[i])) {
                    iMomoVCCount++;
                    C_Momo[i].SetAnimation(6);
                }
            }
        } else if (iParam == 5){
            while (SC_Sounds.GetComponents<AudioSource>()[20].isPlaying) {
                yield return new WaitForEndOfFrame();
            }
            for (int i = 0; i < iMaxChar; i++) {
                if (GO_Momo_Image[i].activeInHierarchy && bCheckVC(C_Momo[i])) {
                    iMomoVCCount++;
                    C_Momo[i].SetAnimation(7);
                }
            }
        } else if (iParam == 6){
            while (SC_Sounds.GetComponents<AudioSource>()[21].isPlaying) {
                yield return new WaitForEndOfFrame();
            }
            for (int i = 0; i < iMaxChar; i++) {
                if (GO_Momo_Image[i].activeInHierarchy && bCheckVC(C_Momo[i])) {
                    iMomoVCCount++;
                    C_Momo[i].SetChangeAnimation(0);
                }
            }
        } else if (iParam == 7){
            while (SC_Sounds.GetComponents<AudioSource>()[22].isPlaying) {
                yield return new WaitForEndOfFrame();
            }
            for (int i = 0; i < iMaxChar; i++) {
                if (GO_Momo_Image[i].activeInHierarchy && bCheckVC(C_Momo[i])) {
                    iMomoVCCount++;
                    C_Momo[i].SetAnimation(8);
                }
            }
        } else if (iParam == 8){
            while (SC_Sounds.GetComponents<AudioSource>()[23].isPlaying) {
                yield return new WaitForEndOfFrame();
            }
            for (int i = 0; i < iMaxChar; i++) {
                if (GO_Momo_Image[i].activeInHierarchy && bCheckVC(C_Momo[i])) {
                    iMomoVCCount++;
                    C_Momo[i].SetAnimation(9);
                }
            }
        } else if (iParam == 9){
            while (SC_Sounds.GetComponents<AudioSource>()[24].isPlaying) {
                yield return new WaitForEndOfFrame();
            }
            for (int i = 0; i < iMaxChar; i++) {
                if (GO_Momo_Image[i].activeInHierarchy && bCheckVC(C_Momo[i])) {
                    iMomoVCCount++;
                    C_Momo[i].SetAnimation(10);
                }
            }
        } else if (iParam == 10){
            while (SC_Sounds.GetComponents<AudioSource>()[25].isPlaying) {
                yield return new WaitForEndOfFrame();
            }
            for (int i = 0; i < iMaxChar; i++) {
                if (GO_Momo_Image[i].activeInHierarchy && bCheckVC(C_Momo[i])) {
                    iMomoVCCount++;
                    C_Momo[i].SetAnimation(11);
                }
            }
        } else if (iParam == 11){
            while (SC_Sounds.GetComponents<AudioSource>()[26].isPlaying) {
                yield return new WaitForEndOfFrame();
            }
            for (int i = 0; i < iMaxChar; i++) {
                if (GO_Momo_Image[i].activeInHierarchy && bCheckVC(C_Momo[i])) {
                    iMomoVCCount++;
                    C_Momo[i].SetAnimation(12);
                }
            }
        } else if (iParam == 12){
            while (SC_Sounds.GetComponents<AudioSource>()[27].isPlaying) {
                yield return new WaitForEndOfFrame();
            }
            for (int i = 0; i < iMaxChar; i++) {
                if (GO_Momo_Image[i].activeInHierarchy && bCheckVC(C_Momo[i])) {
                    iMomoVCCount++;
                    C_Momo[i].SetChangeAnimation(1);
                }
            }
        }

        // With at least one responder, the effect and quest check follow, and bQuestVC stays set
        // until QuestVCInit clears it. With none, commands are re-enabled, and an open quest is
        // dropped and its timer restarted.
        if (iMomoVCCount > 0){
            VCEffect(iParam);
        } else {
            bQuestVC = false;
            S_Singleton.SetVCAvailable(true);

            if (bQuest){
                GO_Quest.SetActive(false);
                bQuest = false;
                iQuest = 0;
                StartCoroutine("Quest");
            }
        }
    }

    //voice command effect
    private void VCEffect(int iVC){
        // Plays the command's effect sound, then checks the command against the open quest.
        switch(iVC){
            case 1:
                SC_Sounds.PlayHi();
                break;
            case 2:
                SC_Sounds.PlayBounce();
                break;
            case 3:
                SC_Sounds.PlaySmile();
                break;
            case 4:
                SC_Sounds.PlayDash();
                break;
            case 5:
                SC_Sounds.PlayJoy();
                break;
            case 6:
                SC_Sounds.PlayBig();
                break;
            case 7:
                SC_Sounds.PlayDown();
                break;
            case 8:
                // Command 8 plays the lead song only if slot 0 is fed, healthy and adult, and a
                // background track if any other slot is.
                bool bSongBackground = false;
                if (C_Momo[0].GetHungry() >= 30 && !C_Momo[0].GetDisease() && C_Momo[0].GetAdult()){
                    SC_Sounds.PlaySong();
                }

                for (int i = 1; i < iMaxChar; i++){
                    if (C_Momo[i].GetHungry() >= 30 && !C_Momo[i].GetDisease() && C_Momo[i].GetAdult()){
                        bSongBackground = true;
                    }
                }
                if (bSongBackground){
                    SC_Sounds.PlaySongBackground();
                }
                break;
            case 9:
                SC_Sounds.PlaySpin();
                break;
            case 10:
                SC_Sounds.PlayFly();
                break;
            case 11:
                SC_Sounds.PlayDance();
                break;
            case 12:
                SC_Sounds.PlaySmall();
                break;
        }

        if (bQuest){
            CheckQuest(iVC);
        }
    }


    //check quest
    private void CheckQuest(int iVC){
        // iQuest (1..12) is compared with the command. The result mark pops from 1.5× to normal
        // size over 0.2 seconds, then CallbackQuest runs.
        if(iQuest == iVC){
            GO_Correct.transform.localScale = V_BigScale;
            GO_Correct.SetActive(true);
            GO_Correct.transform.DOScale(1, 0.2f).SetEase(Ease.OutQuad).OnComplete(() => CallbackQuest(0)).SetAutoKill(true);
            SC_Sounds.PlayQuestClear();
        } else {
            GO_Incorrect.transform.localScale = V_BigScale;
            GO_Incorrect.SetActive(true);
            GO_Incorrect.transform.DOScale(1, 0.2f).SetEase(Ease.OutQuad).OnComplete(() => CallbackQuest(1)).SetAutoKill(true);
            SC_Sounds.PlayQuestFail();
        }
    }

    //callback quest
    private void CallbackQuest(int iParam){
        StartCoroutine("CallbackQuestHide", iParam);
    }

    //hide quest
    private IEnumerator CallbackQuestHide(int iParam){
        // After 0.5 seconds the mark and quest hide, and 0.1 seconds later a correct answer grants
        // experience. The quest state then resets and both Quest and Enemy restart, since the
        // Enemy loop stopped while the quest was open.
        yield return new WaitForSeconds(0.5f);
        if (iParam == 0){
            GO_Correct.SetActive(false);
        } else {
            GO_Incorrect.SetActive(false);
        }
        GO_Quest.SetActive(false);

        yield return new WaitForSeconds(0.1f);

        if (iParam == 0){ //when voice command is corrected
            VCExp(iQuest);
        }

        iQuest = 0;
        bQuest = false;
        StartCoroutine("Quest");
        StartCoroutine("Enemy");
    }

    //give exp because voice command is corrected
    private void VCExp(int iVC){
        // No reward at the level cap.
        if (iLevel == iLevelMax){
            return;
        }

        switch (iVC) {
            case 1:
                GO_VoiceExp.GetComponent<Image>().sprite = Spr_ImagesUI[30];
                break;
            case 2:
                GO_VoiceExp.GetComponent<Image>().sprite = Spr_ImagesUI[31];
                break;
            case 3:
                GO_VoiceExp.GetComponent<Image>().sprite = Spr_ImagesUI[32];
                break;
            case 4:
                GO_VoiceExp.GetComponent<Image>().sprite = Spr_ImagesUI[33];
                break;
            case 5:
                GO_VoiceExp.GetComponent<Image>().sprite = Spr_ImagesUI[34];
                break;
            case 6:
                GO_VoiceExp.GetComponent<Image>().sprite = Spr_ImagesUI[35];
                break;
            case 7:
                GO_VoiceExp.GetComponent<Image>().sprite = Spr_ImagesUI[36];
                break;
            case 8:
                GO_VoiceExp.GetComponent<Image>().sprite = Spr_ImagesUI[37];
                break;
            case 9:
                GO_VoiceExp.GetComponent<Image>().sprite = Spr_ImagesUI[38];
                break;
            case 10:
                GO_VoiceExp.GetComponent<Image>().sprite = Spr_ImagesUI[39];
                break;
            case 11:
                GO_VoiceExp.GetComponent<Image>().sprite = Spr_ImagesUI[40];
                break;
            case 12:
                GO_VoiceExp.GetComponent<Image>().sprite = Spr_ImagesUI[41];
                break;
        }

        int iBeforeExp = 0;
        int iNextExp = 0;
        float fExpBar = 0f;

        // The reward is 20 × level for each creature that responded, so level 5 with three
        // responders gives 300.
        int iAddExp = 20 * (int)iLevel;
        iAddExp *= iMomoVCCount;
        iExp += iAddExp;
        S_Singleton.SaveExp(iExp);

        Txt_VoiceExp.text = "XP +" + string.Format("{0:#,###}", iAddExp);
        GO_VoiceExp.GetComponent<Image>().color = C_AlphaOrigin;
        Txt_VoiceExp.color = C_AlphaOrigin;
        SC_Sounds.PlayVCExp();
        GO_VoiceExp.SetActive(true);

        // The badge fades after 2 seconds and the text after 1.9; the end of the text fade hides
        // the popup.
        GO_VoiceExp.GetComponent<Image>().DOFade(0f, 0.2f).SetDelay(2f).SetEase(Ease.Linear);
        Txt_VoiceExp.DOFade(0f, 0.2f).SetDelay(1.9f).SetEase(Ease.Linear).OnComplete(CallbackVCExp);

        // The level check and band percent work as in CalcExp, animated by ShowExp.
        if (iExp >= iExpLevelUp[iLevel - 1]){
            iLevel++;
            S_Singleton.SaveLevel(iLevel);
            SC_Sounds.PlayLevelUp();
            GO_LevelUpEffect.SetActive(true);
        }

        iNextExp = iExpLevelUp[iLevel - 1];
        if (iLevel == 1){
            fExpBar = 100 * (int)iExp / iNextExp;
        } else {
            iBeforeExp = iExpLevelUp[iLevel - 2];
            fExpBar = 100 * ((int)iExp - iBeforeExp) / (iNextExp - iBeforeExp);
        }

        StartCoroutine("ShowExp", fExpBar);
    }

    //hide voice command exp popup
    public void CallbackVCExp(){
        GO_VoiceExp.SetActive(false);
    }

    //init for quest
    public void QuestVCInit(){
        // Clears the voice-command lock set in CallbackVCShowOff, so gold collection can resume.
        bQuestVC = false;
    }

    //returns battle state
    public bool GetEnemy(){
        return bEnemy;
    }

    //this is a coroutine to control enemy
    private IEnumerator Enemy(){ //wait for at least 50 ~ 60 seconds
        // Counts a random 50..60 seconds down in 10 second waits, then starts a raid if voice
        // commands are available. For example, 57 reaches 0 after six waits, 60 seconds.
        int iStandardTime = 10;
        int iEnemyRemainTime = Random.Range(50, 61);

        // Runs only with no roaming store, no raid, no quest (unless at the level cap, where
        // quests stop), more than one adult and a chapter above 12. EnemyReady sets bEnemy before
        // its first yield, so this loop exits right after starting it.
        while(bRstore == false && bEnemy == false && (bQuest == false || iLevel == iLevelMax) && AL_Adult.Count > 1 && iChapter > 12){
            if(iEnemyRemainTime == 0 && (bool)S_Singleton.GetVCAvailable()){
                StartCoroutine("EnemyReady");
            } else {
                iEnemyRemainTime -= iStandardTime;
                if (iEnemyRemainTime < 0){
                    iEnemyRemainTime = 0;
                }

                yield return new WaitForSeconds(iStandardTime);
            }
        }
    }

    //enemy ready coroutine
    private IEnumerator EnemyReady(){
        // Opens a raid: bEnemy blocks gold, status taps and quests, and the stolen money and
        // capture list are reset.
        bEnemy = true;
        iStolenMoney = 0;
        AL_Captured.Clear();
        iCapturedIndex = 0;

        // Kind 0 is possible only after chapter 20 with more than two adults; otherwise the raid
        // is kind 1, the quick enemy.
        if ((int)iChapter > 20 && AL_Adult.Count > 2){ //enemy kind is random
            iEnemy = Random.Range(0, 2);
        } else {
            iEnemy = 1;
        }

        if (iEnemy == 0){
            GO_Warning.GetComponent<Image>().sprite = Spr_ImagesUI[56];
        } else {
            GO_Warning.GetComponent<Image>().sprite = Spr_ImagesUI[57];
        }

        GO_Warning.SetActive(true);

        // Visible creatures are forced out of their current action before the warning slides to
        // the centre.
        for(int i = 0;i < iMaxChar;i++){
            if (GO_Momo_Image[i].activeSelf){
                C_Momo[i].ForceChange();
            }
        }

        V_WarningPosition.x = 0;
        GO_Warning.transform.DOLocalMove(V_WarningPosition, 0.3f).SetEase(Ease.OutBack).OnComplete(CallbackWarningStop).SetAutoKill(true);
        yield return new WaitForSeconds(0.1f);

        SC_Sounds.PlaySwing();
    }

    //callback enemy
    public void CallbackWarningStop(){
        StartCoroutine("WarningStop");
    }

    //enemy appers
    private IEnumerator WarningStop(){
        // Blinks the warning twice, one second per cycle, waits 0.5 seconds and slides it off to x
        // 1000, which leads to CallbackBattleReady.
        SC_Sounds.PlayWarning();
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < 2; i++){
            GO_Warning.GetComponent<Image>().DOFade(0f, 0.3f).SetEase(Ease.Linear).SetAutoKill(true);
            GO_Warning.GetComponent<Image>().DOFade(1f, 0.3f).SetDelay(0.5f).SetEase(Ease.Linear).SetAutoKill(true);
            yield return new WaitForSeconds(1f);
        }
        yield return new WaitForSeconds(0.5f);

        V_WarningPosition.x = 1000;
        GO_Warning.transform.DOLocalMove(V_WarningPosition, 0.3f).SetEase(Ease.InBack).OnComplete(CallbackBattleReady).SetAutoKill(true);
        yield return new WaitForSeconds(0.1f);

        SC_Sounds.PlaySwing();
    }

    //battle stars from callback
    private void CallbackBattleReady(){
        // Puts the warning back at x -1000, ready for the next raid.
        V_WarningPosition.x = -1000f;
        GO_Warning.transform.localPosition = V_WarningPosition;
        GO_Warning.SetActive(false);

        for(int i = 0;i < iMaxChar;i++){ //hide stun effect which appeared before battle
            bAttacking[i] = false;
            GO_StunEffect[i].SetActive(false);
        }

        for(int i = 0;i < 4;i++){
            for(int j = 0;j < 3;j++){
                bWalkCheck[i, j] = false;
            }
        }

        // Kind 0 types depend on chapter and adult count. Before chapter 30 only type 0 occurs,
        // 30..39 gives 0..1, and 40..49 gives 0..3 with more than four adults. From chapter 50 it
        // is 1..4 with more than five adults. Kind 1 is 0 before chapter 30, else 0..1, or 0..2
        // once background upgrade 2 is owned.
        if (iEnemy == 0){
            if (iChapter < 30){
                iEnemyType = 0;
            } else if (iChapter >= 30 && iChapter < 40){
                iEnemyType = Random.Range(0, 2);
            } else if (iChapter >= 40 && iChapter < 50){
                if (AL_Adult.Count > 4){
                    iEnemyType = Random.Range(0, 4);
                } else {
                    iEnemyType = Random.Range(0, 2);
                }
            } else if (iChapter >= 50){
                if (AL_Adult.Count > 5){
                    iEnemyType = Random.Range(1, 5);
                } else if (AL_Adult.Count > 4){
                    iEnemyType = Random.Range(0, 4);
                } else {
                    iEnemyType = Random.Range(0, 2);
                }
            }
        } else {
            if (iChapter < 30){
                iEnemyType = 0;
            } else if (S_Singleton.GetBgUpgrade(2)){
                iEnemyType = Random.Range(0, 3);
            } else {
                iEnemyType = Random.Range(0, 2);
            }
        }

        // Quick-enemy images start each fight white; DamagedQEnemyColor briefly tints them red on
        // hits.
        if (iEnemy == 1){
            GO_QEnemy[0].GetComponent<Image>().color = Color.white;
            GO_QEnemy[1].GetComponent<Image>().color = Color.white;
            GO_QEnemy[2].GetComponent<Image>().color = Color.white;
        }

        // Kind 0 types 0, 2 and 4 first show the EMP effect, while types 1 and 3 go straight to
        // BattleStart. Kind 1 types 0 and 1 attack one target, and type 2 is the boss.
        if (iEnemy == 0){
            if (iEnemyType == 0 || iEnemyType == 2 || iEnemyType == 4){
                GO_EMP.SetActive(true);
                SC_Sounds.PlayEMP();
            } else {
                BattleStart();
            }
        } else if (iEnemy == 1) {
            if (iEnemyType == 0 || iEnemyType == 1) {
                QBattleStart();
            } else if (iEnemyType == 2) {
                QABattleStart();
            }
        }
    }

    //battlestart method
    public void BattleStart(){
        // Enables aiming and turns every visible adult into its attack form with its behaviour
        // coroutines stopped. It then hands the type to the Enemy component.
        bAttackReady = true;
        for (int i = 0; i < iMaxChar; i++){
            if (GO_Momo[i].activeSelf && C_Momo[i].GetAdult()){
                SC_Sounds.PlayChange();
                C_Momo[i].MomoStopCoroutines();
                GO_Momo_ChangeAttack[i].SetActive(true);
                GO_Momo_Shadow[i].SetActive(true);
            }
        }

        GO_Enemy[iEnemyType].GetComponent<Enemy>().SetEnemy(iEnemyType);
        // Types 0, 2 and 4 seize one, two and three adults.
        if (iEnemyType == 0) {
            MomoCaptured();
        } else if (iEnemyType == 2) {
            MomoCaptured();
            MomoCaptured();
        } else if (iEnemyType == 4) {
            MomoCaptured();
            MomoCaptured();
            MomoCaptured();
        }
    }

    //insert captured momo
    private void MomoCaptured(){
        // Moves a random adult from AL_Adult into AL_Captured and shows its stun effect. Until
        // WinEnemy returns it, the creature cannot be aimed and earns no gold.
        int iRandom = Random.Range(0, AL_Adult.Count);
        int iCaptured = RandomAdult(iRandom);
        AL_Adult.RemoveAt(iRandom);
        AL_Captured.Add(iCaptured);
        GO_StunEffect[iCaptured].SetActive(true);
    }

    //capturing momo method
    public void CaptureMomo(){
        // Each call handles the next captured creature in capture order.
        StartCoroutine("CapturingMomo");
    }

    //capturing momo, Animation start
    private IEnumerator CapturingMomo(){
        int iCaptured = (int)AL_Captured[iCapturedIndex];
        iCapturedIndex++;

        // After 2 seconds, nothing happens if the capturing enemy is already gone. Otherwise the
        // creature fades to 0.3 alpha over one second with the teleport effect.
        yield return new WaitForSeconds(2f);

        if (iEnemyType == 0 && !GO_Enemy[iEnemyType].activeSelf){
            yield break;
        } else if (iEnemyType == 2 && !GO_Enemy[iEnemyType].activeSelf){
            yield break;
        } else if (iEnemyType == 4 && !GO_Enemy[iEnemyType].activeSelf){
            yield break;
        } else {
            GO_Teleffect[iCaptured].SetActive(true);
            GO_Momo_Attack[iCaptured].GetComponent<Image>().DOFade(0.3f, 1f).SetEase(Ease.Linear).OnComplete(() => CallbackTeleport(iCaptured));
        }
    }

    //capturing momo, callback Animation end
    public void CallbackTeleport(int iParam){
        // If the enemy is still present, the creature leaves play: it is hidden, marked
        // disappeared and removed from depth sorting. Alpha is restored either way.
        GO_Teleffect[iParam].SetActive(false);
        SC_Sounds.PlayTeleport();
        GO_StunEffect[iParam].SetActive(false);

        if (GO_Enemy[iEnemyType].activeSelf){
            GO_Momo_Attack[iParam].SetActive(false);
            GO_Momo_Shadow[iParam].SetActive(false);
            C_Momo[iParam].SetDisappeared(true);
            GO_Momo[iParam].SetActive(false);
            SetMomoCount(iParam, false);
        }
        GO_Momo_Attack[iParam].GetComponent<Image>().color = C_AlphaOrigin;
    }

    //stolen money
    public void StealMoney(){
        // Type 1 takes 10% and type 3 takes 15% of saved money, truncated, so 12,345 loses 1,234
        // at 10%. Other types steal 0, and WinTEnemy pays the amount back.
        iMoney = S_Singleton.GetMoney();
        if (iEnemyType == 1){
            iStolenMoney = (int)(iMoney * 0.1f);
        } else if (iEnemyType == 3){
            iStolenMoney = (int)(iMoney * 0.15f);
        }
        iMoney -= iStolenMoney;
        S_Singleton.SaveMoney(iMoney);
        Txt_Money.text = string.Format("{0:#,###}", iMoney);
    }

    //set enemy exp
    public void SetEnemyExp(Vector3 V_Param){
        // Both the experience popup and any item drop start from this point.
        V_Enemy_Item = V_Enemy_Exp = V_Param;
    }

    //win enemy
    public void WinEnemy(){
        // For capturing types, every captured slot rejoins AL_Adult. Slots already teleported away
        // are shown again, their stun is cleared and they are registered again for sorting.
        int iPosition = -1;
        if (iEnemyType == 0 || iEnemyType == 2 || iEnemyType == 4){
            for(int i = 0;i < AL_Captured.Count; i++){
                iPosition = (int)AL_Captured[i];
                AL_Adult.Add(GO_Momo[iPosition]);
                if (!GO_Momo[iPosition].activeSelf){
                    C_Momo[iPosition].SetDisappeared(false);
                    GO_Momo[iPosition].SetActive(true);
                    GO_Momo_Attack[iPosition].SetActive(true);
                    GO_Momo_Shadow[iPosition].SetActive(true);
                    GO_StunEffect[iPosition].SetActive(false);
                    SetMomoCount(iPosition, true);
                }
            }
        }

        CalcBattleExp();
        // Random.Range(0, 101) yields 0..100, so an item drops on 31 of 101 outcomes.
        int iRandom = Random.Range(0, 101);
        if (iRandom < iEnemyItemRate){
            ShowEnemyItem();
        }
        PostEnemy();
    }

    //win tenemy
    public void WinTEnemy(){
        // Pays back any stolen money through CalcMoney case 1.
        if (iStolenMoney > 0){
            StartCoroutine("CalcMoney", 1);
        }

        CalcBattleExp();
        int iRandom = Random.Range(0, 101);
        if (iRandom < iEnemyItemRate){
            ShowEnemyItem();
        }
        PostEnemy();
    }

    //post enemy
    public void PostEnemy(){
        // Ends the raid: aiming is switched off, the timers restart, and visible adults that are
        // not in flight change back. A creature still flying is finished by MomoAttackCheck, which
        // then sees bEnemy false.
        GO_Arrow.SetActive(false);
        bAttackReady = false;
        iAttackChar = -1;
        iFirePhase = 0;
        bEnemy = false;
        StartCoroutine("Enemy");
        StartCoroutine("Quest");
        for(int i = 0; i < iMaxChar;i++){
            if (GO_Momo[i].activeSelf && C_Momo[i].GetAdult() && (bAttacking[i] == false)) {
                SC_Sounds.PlayChange();
                GO_Momo_ChangeMomo[i].SetActive(true);
            }
        }

        // StartAnimation restores animations and behaviour one second later.
        StartCoroutine("StartAnimation");

        // Schedules a new store visit if none is pending.
        if (!bRstoreReady){
            bRstoreReady = true;
            StartCoroutine("Rstore");
        }
    }

    //start animation
    private IEnumerator StartAnimation(){
        // After one second, each visible creature not in flight plays its hungry, sick or idle
        // state. Every present creature then restarts its adult or slime behaviour.
        yield return new WaitForSeconds(1f);
        for(int i = 0;i < iMaxChar;i++){
            if(GO_Momo[i].activeSelf && (bAttacking[i] == false)){
                if(C_Momo[i].GetHungry() < 30){
                    C_Momo[i].SetBattleAnimation(16);
                } else if (C_Momo[i].GetDisease()){
                    C_Momo[i].SetBattleAnimation(2);
                } else{
                    C_Momo[i].PlayIdle();
                }
            }
            if (GO_Momo[i].activeSelf && C_Momo[i].GetDisappeared() == false){
                if(C_Momo[i].GetChak() >= 30){
                    C_Momo[i].RestartCoroutine();
                } else {
                    C_Momo[i].RestartSlimeCoroutine();
                }
            }
        }
    }

    //battle start method from small enemy
    private void QBattleStart(){
        // Picks one random adult as the quick enemy's target.
        int iRandom = Random.Range(0, AL_Adult.Count);
        iTargetMomo = RandomAdult(iRandom);

        StartCoroutine("ShowTargetMark");
    }

    //show mark(=!) when battle start
    private IEnumerator ShowTargetMark(){
        // Places the mark 10 units right of the target and 90..120 units above it, depending on
        // the slot. The mark shows for one second while the target is afraid, then the quick enemy
        // heads for the target's position.
        V_FearMarkPosition = GO_Momo[iTargetMomo].transform.localPosition;
        V_FearMarkPosition.x += 10f;
        if (iTargetMomo == 2 || iTargetMomo == 7){
            V_FearMarkPosition.y += 120f;
        } else if (iTargetMomo == 3 || iTargetMomo == 4){
            V_FearMarkPosition.y += 100f;
        } else if (iTargetMomo == 5 || iTargetMomo == 6) {
            V_FearMarkPosition.y += 110f;
        } else {
            V_FearMarkPosition.y += 90f;
        }

        GO_FearMark.transform.localPosition = V_FearMarkPosition;
        GO_FearMark.SetActive(true);
        C_Momo[iTargetMomo].Fear();
        yield return new WaitForSeconds(1f);

        GO_FearMark.SetActive(false);
        GO_QEnemy[iEnemyType].GetComponent<QEnemy>().SetQEnemy(iEnemyType, GO_Momo[iTargetMomo].transform.localPosition);
    }

    //dameged by qenemy attack
    public void QEnemyAttack(){
        // An active enemy item in slot 2 blocks this damage.
        if (S_Singleton.GetEnemyItem(2) > 0){
            return;
        }
        C_Momo[iTargetMomo].MomoDamaged();
    }

    //momos attacked by qenemy
    public void QEnemyAllAttack(){
        // Damages every visible adult; no item check is made here.
        for(int i = 0;i < iMaxChar;i++){
            if (GO_Momo[i].activeSelf && C_Momo[i].GetAdult()){
                C_Momo[i].MomoDamaged();
            }
        }
    }

    //click q enemy image to hit it
    public void OnClickAttack(){
        // Flashes the current quick enemy red for 0.1 seconds and reports the hit to it.
        SC_Sounds.PlayCharm();
        StartCoroutine("DamagedQEnemyColor");
        GO_QEnemy[iEnemyType].GetComponent<QEnemy>().DamagedQEnemy();
    }

    //q enemy color
    private IEnumerator DamagedQEnemyColor(){
        if (iEnemyType == 0) {
            GO_QEnemy[0].GetComponent<Image>().color = Color.red;
        } else if (iEnemyType == 1) {
            GO_QEnemy[1].GetComponent<Image>().color = Color.red;
        } else {
            GO_QEnemy[2].GetComponent<Image>().color = Color.red;
        }
        yield return new WaitForSeconds(0.1f);
        if (iEnemyType == 0) {
            GO_QEnemy[0].GetComponent<Image>().color = Color.white;
        } else if (iEnemyType == 1) {
            GO_QEnemy[1].GetComponent<Image>().color = Color.white;
        } else {
            GO_QEnemy[2].GetComponent<Image>().color = Color.white;
        }
    }

    //win qenemy
    public void WinQEnemy(){
        // Uses the same reward and drop chance as WinEnemy; recovery waits one second in
        // EnemyQRestart.
        CalcBattleExp();
        int iRandom = Random.Range(0, 101);
        if (iRandom < iEnemyItemRate){
            ShowEnemyItem();
        }
        PostQEnemy();
    }

    //win qbosss
    public void WinQBoss(){
        CalcBattleExp();
        int iRandom = Random.Range(0, 101);
        if (iRandom < iEnemyItemRate){
            ShowEnemyItem();
        }
        PostQAEnemy();
    }

    //q battle start from q enemy
    private void QABattleStart(){
        // Every adult slot that is not sick shows fear, whether or not it is visible, then the
        // boss starts.
        for(int i = 0;i < iMaxChar;i++){
            if(C_Momo[i].GetAdult() && C_Momo[i].GetDisease() == false){
                C_Momo[i].Fear();
            }
        }

        GO_QEnemy[iEnemyType].GetComponent<QEnemy>().SetQBoss();
    }

    //p enemy
    public void PostQEnemy(){
        StartCoroutine("EnemyQRestart");
    }

    //p enemy
    private IEnumerator EnemyQRestart(){
        // After one second the raid flag clears and the timers restart. The target returns to its
        // hungry, sick or idle state, and present creatures restart their behaviour.
        yield return new WaitForSeconds(1f);
        bEnemy = false;
        StartCoroutine("Enemy");
        StartCoroutine("Quest");
        if (C_Momo[iTargetMomo].GetHungry() < 30){
            C_Momo[iTargetMomo].SetBattleAnimation(16);
        } else if (C_Momo[iTargetMomo].GetDisease()){
            C_Momo[iTargetMomo].SetBattleAnimation(2);
        } else{
            C_Momo[iTargetMomo].PlayIdle();
        }

        for (int i = 0; i < iMaxChar; i++) {
            if (C_Momo[i].GetDisappeared() == false && GO_Momo[i].activeSelf) {
                if (C_Momo[i].GetChak() >= 30) {
                    C_Momo[i].RestartCoroutine();
                } else {
                    C_Momo[i].RestartSlimeCoroutine();
                }
            }
        }
    }

    //p enemy
    public void PostQAEnemy(){
        StartCoroutine("EnemyQARestart");
    }

    //p enemy
    private IEnumerator EnemyQARestart(){
        // Boss recovery restarts the timers and leaves the animations to StartAnimation.
        yield return new WaitForSeconds(1f);
        bEnemy = false;
        StartCoroutine("Enemy");
        StartCoroutine("Quest");

        StartCoroutine("StartAnimation");
    }

    //enemy item
    private void ShowEnemyItem(){
        SC_Sounds.PlayEnemyItem();
        // Picks one of five items and gives it 180 seconds, both saved and local; a repeat drop of
        // an active item resets its time. The drop appears at the enemy point and bounces 50 units
        // down, then CallbackEnemyItemMove flies it to its icon.
        iEnemyItemSelected = UnityEngine.Random.Range(0, 5);
        switch (iEnemyItemSelected) {
            case 0:
                GO_EnemyItem.GetComponent<Image>().sprite = Spr_ImagesUI[63];
                break;
            case 1:
                GO_EnemyItem.GetComponent<Image>().sprite = Spr_ImagesUI[64];
                break;
            case 2:
                GO_EnemyItem.GetComponent<Image>().sprite = Spr_ImagesUI[65];
                break;
            case 3:
                GO_EnemyItem.GetComponent<Image>().sprite = Spr_ImagesUI[66];
                break;
            case 4:
                GO_EnemyItem.GetComponent<Image>().sprite = Spr_ImagesUI[67];
                break;
        }
        S_Singleton.SaveEnemyItem(iEnemyItemSelected, 180);
        iEnemyItem[iEnemyItemSelected] = 180;
        GO_EnemyItem.transform.localScale = V_EnemyItemScale;
        GO_EnemyItem.transform.localPosition = V_Enemy_Item;
        GO_EnemyItem.SetActive(true);

        V_Enemy_Item.y -= 50f;
        GO_EnemyItem.transform.DOLocalMove(V_Enemy_Item, 1f).SetEase(Ease.OutBack).OnComplete(CallbackEnemyItemMove).SetAutoKill(true);
    }

    //enemy callback item
    private void CallbackEnemyItemMove(){
        // Icon targets: slots 0..2 sit on the upper row at x 200, 260 and 320, slots 3..4 on the
        // lower row at 230 and 290. Both rows shift with the banner and display offsets, so slot 3
        // with the banner and rate 2 lands at y 540 - 90 - 40 = 410.
        switch (iEnemyItemSelected) {
            case 0:
                V_Enemy_Item.x = 200f;
                V_Enemy_Item.y = 595 + iADLayout;
                break;
            case 1:
                V_Enemy_Item.x = 260f;
                V_Enemy_Item.y = 595 + iADLayout;
                break;
            case 2:
                V_Enemy_Item.x = 320f;
                V_Enemy_Item.y = 595 + iADLayout;
                break;
            case 3:
                V_Enemy_Item.x = 230f;
                V_Enemy_Item.y = 540 + iADLayout;
                break;
            case 4:
                V_Enemy_Item.x = 290f;
                V_Enemy_Item.y = 540 + iADLayout;
                break;
        }

        V_Enemy_Item.y += iDisplayY;
        GO_EnemyItem.transform.DOLocalMove(V_Enemy_Item, 0.5f).SetEase(Ease.InQuad).OnComplete(CallbackEnemyItemShow).SetAutoKill(true);
        // The drop shrinks to half size during its 0.5 second flight.
        GO_EnemyItem.transform.DOScale(0.5f, 0.5f).SetEase(Ease.Linear).SetAutoKill(true);
    }

    //enemy item callback show item
    private void CallbackEnemyItemShow(){
        // Shows the icon and restarts the countdown by name, so only one EnemyItem loop runs.
        SC_Sounds.PlaySwing();
        GO_EnemyItemIcon[iEnemyItemSelected].SetActive(true);
        GO_EnemyItem.SetActive(false);
        StopCoroutine("EnemyItem");
        StartCoroutine("EnemyItem");
    }

    //item duration
    private IEnumerator EnemyItem(){
        // Every scaled second, each active slot loses a second and saves it, and at 4 seconds left
        // its blink coroutine starts. Frozen time from popups pauses the countdown, and the loop
        // ends once all five reach 0.
        while (iEnemyItem[0] > 0 || iEnemyItem[1] > 0 || iEnemyItem[2] > 0 || iEnemyItem[3] > 0 || iEnemyItem[4] > 0){
            yield return new WaitForSeconds(1f);
            if (iEnemyItem[0] > 0){
                iEnemyItem[0]--;
                S_Singleton.SaveEnemyItem(0, iEnemyItem[0]);
                if (iEnemyItem[0] == 4){
                    StartCoroutine("EnemyItemOff1");
                }
            }

            if (iEnemyItem[1] > 0){
                iEnemyItem[1]--;
                S_Singleton.SaveEnemyItem(1, iEnemyItem[1]);
                if (iEnemyItem[1] == 4){
                    StartCoroutine("EnemyItemOff2");
                }
            }

            if (iEnemyItem[2] > 0){
                iEnemyItem[2]--;
                S_Singleton.SaveEnemyItem(2, iEnemyItem[2]);
                if (iEnemyItem[2] == 4){
                    StartCoroutine("EnemyItemOff3");
                }
            }

            if (iEnemyItem[3] > 0){
                iEnemyItem[3]--;
                S_Singleton.SaveEnemyItem(3, iEnemyItem[3]);
                if (iEnemyItem[3] == 4){
                    StartCoroutine("EnemyItemOff4");
                }
            }

            if (iEnemyItem[4] > 0){
                iEnemyItem[4]--;
                S_Singleton.SaveEnemyItem(4, iEnemyItem[4]);
                if (iEnemyItem[4] == 4){
                    StartCoroutine("EnemyItemOff5");
                }
            }
        }
    }

    //item duration item0
    private IEnumerator EnemyItemOff1(){
        // Blinks the icon, hidden for 0.3 seconds and shown for 0.5, while 1..4 seconds remain. At
        // 0 it hides; if a new drop raised the time, it stays shown.
        bool bShowIcon = false;
        while (iEnemyItem[0] > 0 && iEnemyItem[0] <= 4){
            if (bShowIcon){
                bShowIcon = false;
                GO_EnemyItemIcon[0].SetActive(true);
                yield return new WaitForSeconds(0.5f);
            } else {
                bShowIcon = true;
                GO_EnemyItemIcon[0].SetActive(false);
                yield return new WaitForSeconds(0.3f);
            }
        }
        if (iEnemyItem[0] == 0){
            GO_EnemyItemIcon[0].SetActive(false);
        } else {
            GO_EnemyItemIcon[0].SetActive(true);
        }
    }

    //item duration item1
    private IEnumerator EnemyItemOff2(){
        // Same blink as EnemyItemOff1, for slot 1.
        bool bShowIcon = false;
        while (iEnemyItem[1] > 0 && iEnemyItem[1] <= 4){
            if (bShowIcon){
                bShowIcon = false;
                GO_EnemyItemIcon[1].SetActive(true);
                yield return new WaitForSeconds(0.5f);
            } else {
                bShowIcon = true;
                GO_EnemyItemIcon[1].SetActive(false);
                yield return new WaitForSeconds(0.3f);
            }
        }
        if (iEnemyItem[1] == 0){
            GO_EnemyItemIcon[1].SetActive(false);
        } else {
            GO_EnemyItemIcon[1].SetActive(true);
        }
    }

    //item duration item2
    private IEnumerator EnemyItemOff3(){
        // Same blink as EnemyItemOff1, for slot 2.
        bool bShowIcon = false;
        while (iEnemyItem[2] > 0 && iEnemyItem[2] <= 4){
            if (bShowIcon){
                bShowIcon = false;
                GO_EnemyItemIcon[2].SetActive(true);
                yield return new WaitForSeconds(0.5f);
            } else {
                bShowIcon = true;
                GO_EnemyItemIcon[2].SetActive(false);
                yield return new WaitForSeconds(0.3f);
            }
        }
        if (iEnemyItem[2] == 0){
            GO_EnemyItemIcon[2].SetActive(false);
        } else {
            GO_EnemyItemIcon[2].SetActive(true);
        }
    }

    //item duration item3
    private IEnumerator EnemyItemOff4(){
        // Same blink as EnemyItemOff1, for slot 3.
        bool bShowIcon = false;
        while (iEnemyItem[3] > 0 && iEnemyItem[3] <= 4){
            if (bShowIcon){
                bShowIcon = false;
                GO_EnemyItemIcon[3].SetActive(true);
                yield return new WaitForSeconds(0.5f);
            } else {
                bShowIcon = true;
                GO_EnemyItemIcon[3].SetActive(false);
                yield return new WaitForSeconds(0.3f);
            }
        }
        if (iEnemyItem[3] == 0){
            GO_EnemyItemIcon[3].SetActive(false);
        } else {
            GO_EnemyItemIcon[3].SetActive(true);
        }
    }

    //item duration item4
    private IEnumerator EnemyItemOff5(){
        // Same blink as EnemyItemOff1, for slot 4.
        bool bShowIcon = false;
        while (iEnemyItem[4] > 0 && iEnemyItem[4] <= 4){
            if (bShowIcon) {
                bShowIcon = false;
                GO_EnemyItemIcon[4].SetActive(true);
                yield return new WaitForSeconds(0.5f);
            } else {
                bShowIcon = true;
                GO_EnemyItemIcon[4].SetActive(false);
                yield return new WaitForSeconds(0.3f);
            }
        }
        if (iEnemyItem[4] == 0){
            GO_EnemyItemIcon[4].SetActive(false);
        } else {
            GO_EnemyItemIcon[4].SetActive(true);
        }
    }

    //sort game objects by their y position
    private class SortOfYAxis : System.Collections.IComparer {
        /// <summary>
        /// Compares world y in ascending order. Both arguments must be GameObjects, which is what
        /// AL_Position holds.
        /// </summary>
        int System.Collections.IComparer.Compare(object x, object y){
            GameObject GO_X = (GameObject)x;
            GameObject GO_Y = (GameObject)y;
            Vector3 V_Position = GO_X.transform.position;
            return V_Position.y.CompareTo(GO_Y.transform.position.y);
        }
    }
}
