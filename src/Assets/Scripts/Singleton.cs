/*
 * Keeps one game-state object alive across scene loads. It holds player progress, per-character
 * stats, unlocks, audio volumes, popup flags and the banner and interstitial ad objects. Awake
 * keeps a single instance, and Start then calls fInit, which loads every persisted value from
 * ObscuredPrefs with defaults, resets the session-only flags and applies the saved volumes; only
 * after that are the ad views built from the loaded NoAds flag and market. Other scripts read
 * state through the Get methods and change it through the Set and Save methods, each of which
 * updates the obscured field and writes the same key back to ObscuredPrefs. Some of these flush to
 * disk at once with PlayerPrefs.Save, while the rest wait for a later flush such as the one in
 * OnApplicationPause.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The GameObject carrying this component must also carry at least one AudioSource, because fInit
/// takes the first one as the music player and PlayMusic, StopMusic and IsPlayMusic all use it.
/// </summary>
public class Singleton : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance that reaches Awake. Later copies destroy themselves, so once any
    /// Awake has run this points at the surviving object.
    /// </summary>
    public static Singleton instance;

    /// <summary>
    /// Not created in Start. It stays null until the first InitInterAD or ShowInterstitialAD call,
    /// and each InitInterAD destroys the old object and replaces it.
    /// </summary>
    private InterstitialAd interstitial = null;
    /// <summary>
    /// Created in Start only when NoAds is false. Otherwise it stays null, and ShowBannerAD and
    /// HideBannerAD do nothing.
    /// </summary>
    private BannerView bannerView = null;
    /// <summary>
    /// Shared by banner and interstitial loading. Start builds one for the banner, and LoadADInter
    /// overwrites it with a fresh request every time it runs.
    /// </summary>
    private AdRequest request = null;

    /// <summary>
    /// Both stay empty until Start fills them according to iMarket. Start skips that step when
    /// NoAds is set.
    /// </summary>
    private string adUnitIdBanner = string.Empty;
    private string adUnitIdInter = string.Empty;

    /// <summary>
    /// An int field, so it starts at 0. fInit sets it to 1 or 2 only when the rounded width/height
    /// ratio matches one of two strings; any other ratio leaves it unchanged.
    /// </summary>
    private int iDisplayRate;

    /// <summary>
    /// fMusicVolume sets AS_Music.volume directly, while fSoundVolume goes to the global
    /// AudioListener.volume. The two stay independent because the music source ignores the listener
    /// volume.
    /// </summary>
    private ObscuredFloat fMusicVolume;
    private ObscuredFloat fSoundVolume;
    /// <summary>
    /// Assigned in fInit from index 0 of this GameObject's AudioSource components, so the music
    /// methods can be used only after fInit has run.
    /// </summary>
    private AudioSource AS_Music;

    /// <summary>
    /// These popup flags live only in memory. They have setters and getters but no ObscuredPrefs
    /// key, and fInit sets every one back to false.
    /// </summary>
    private ObscuredBool bShowInAppPopup;
    private ObscuredBool bShowOptionPopup;
    private ObscuredBool bShowStatusPopup;
    private ObscuredBool bShowStorePopup;
    private ObscuredBool bShowRStorePopup;
    private ObscuredBool bShowBuildPopup;
    private ObscuredBool bShowVCPopup;
    private ObscuredBool bShowAlbumPopup;
    private ObscuredBool bShowInfoPopup;
    private ObscuredBool bShowBuyPopup;
    private ObscuredBool bShowByePopup;
    private ObscuredBool bShowAdultPopup;
    private ObscuredBool bShowTravelPopup;
    private ObscuredBool bShowTipPopup;
    private ObscuredBool bShowReviewPopup;
    private ObscuredBool bShowStoryListPopup;
    private ObscuredBool bMovieList;

    /// <summary>
    /// Memory-only. fInit sets it to true and only SetVCAvailable changes it afterwards.
    /// </summary>
    private ObscuredBool bVCAvailable;

    /// <summary>
    /// iChapter is not persisted: fInit resets it to 0, and CalcChapter or SaveChapter sets it.
    /// iStage, iMoney, iLevel and iExp are loaded from and saved to prefs.
    /// </summary>
    private ObscuredInt iStage;
    private ObscuredInt iChapter;
    private ObscuredInt iMoney;
    private ObscuredInt iLevel;
    private ObscuredInt iExp;

    private ObscuredBool bAutoTip;

    /// <summary>
    /// Per-character slots numbered 1 to 8. The indexed setters and getters address them with
    /// 0-based indices 0 to 7, so index 2 maps to bDisease3.
    /// </summary>
    private ObscuredBool bDisease1; private ObscuredBool bDisease2; private ObscuredBool bDisease3; private ObscuredBool bDisease4;
    private ObscuredBool bDisease5; private ObscuredBool bDisease6; private ObscuredBool bDisease7; private ObscuredBool bDisease8;

    /// <summary>
    /// When no key is stored, fInit loads 50 as the default for each Hungry value.
    /// </summary>
    private ObscuredInt iHungry1; private ObscuredInt iHungry2; private ObscuredInt iHungry3; private ObscuredInt iHungry4;
    private ObscuredInt iHungry5; private ObscuredInt iHungry6; private ObscuredInt iHungry7; private ObscuredInt iHungry8;

    /// <summary>
    /// When no key is stored, fInit loads 40 as the default for each Chak value.
    /// </summary>
    private ObscuredInt iChak1; private ObscuredInt iChak2; private ObscuredInt iChak3; private ObscuredInt iChak4;
    private ObscuredInt iChak5; private ObscuredInt iChak6; private ObscuredInt iChak7; private ObscuredInt iChak8;

    /// <summary>
    /// Same 0-to-7 indexing as the disease flags. SaveCharDisappeared flushes prefs right away.
    /// </summary>
    private ObscuredBool bDisappeared1; private ObscuredBool bDisappeared2; private ObscuredBool bDisappeared3; private ObscuredBool bDisappeared4;
    private ObscuredBool bDisappeared5; private ObscuredBool bDisappeared6; private ObscuredBool bDisappeared7; private ObscuredBool bDisappeared8;

    /// <summary>
    /// Memory-only. fInit resets it to false and SetShowAdmob is the only other writer.
    /// </summary>
    private ObscuredBool bShowAdmob = false;
    /// <summary>
    /// fInit overwrites this with 0 before Start reads it to choose the ad unit IDs. GetMarket
    /// exposes the same value.
    /// </summary>
    private ObscuredInt iMarket = 0;
    /// <summary>
    /// Persisted under the key "Review". SetReview writes it and flushes right away.
    /// </summary>
    private ObscuredBool bReview = false;

    /// <summary>
    /// iStoryList is persisted with a default of 1 and is what CalcChapter maps to a chapter code.
    /// iStorySelected is kept only in memory.
    /// </summary>
    private ObscuredInt iStoryList = 1;
    private ObscuredInt iStorySelected = 0;

    /// <summary>
    /// Fixed at 8 and never reassigned in this class; other code reads it through GetMaxCount.
    /// </summary>
    private ObscuredInt iMaxCount = 8;

    /// <summary>
    /// Both are persisted and flushed at once by their setters. bNoAds is read only in Start, so
    /// changing it later in the session neither creates nor removes the banner.
    /// </summary>
    private ObscuredBool bNoAds = false;
    private ObscuredBool bAC1 = false;

    /// <summary>
    /// The field initializers matter only until fInit runs, because fInit reloads each value from
    /// prefs with the same default.
    /// </summary>
    private ObscuredInt iCharm = 1;
    private ObscuredInt iShoes = 1;

    /// <summary>
    /// Nine counters laid out as three rows of three. Each has its own Save method, which writes
    /// without an immediate flush.
    /// </summary>
    private ObscuredInt iFood11 = 0; private ObscuredInt iFood12 = 0; private ObscuredInt iFood13 = 0;
    private ObscuredInt iFood21 = 0; private ObscuredInt iFood22 = 0; private ObscuredInt iFood23 = 0;
    private ObscuredInt iFood31 = 0; private ObscuredInt iFood32 = 0; private ObscuredInt iFood33 = 0;

    /// <summary>
    /// Written by SaveMedkit without an immediate flush.
    /// </summary>
    private ObscuredInt iMedkit = 0;

    /// <summary>
    /// A grade per slot with a default of 1. SaveBgGrade1 to SaveBgGrade8 write them, and
    /// GetBgGrade reads them back with a 0-based index.
    /// </summary>
    private ObscuredInt iBackground1 = 1; private ObscuredInt iBackground2 = 1; private ObscuredInt iBackground3 = 1; private ObscuredInt iBackground4 = 1;
    private ObscuredInt iBackground5 = 1; private ObscuredInt iBackground6 = 1; private ObscuredInt iBackground7 = 1; private ObscuredInt iBackground8 = 1;

    /// <summary>
    /// Three illustration flags per named character. The Save*Illur methods can only set them to
    /// true, so nothing here ever clears a flag once it is set.
    /// </summary>
    private ObscuredBool bHahaIllur1 = false; private ObscuredBool bHahaIllur2 = false; private ObscuredBool bHahaIllur3 = false;
    private ObscuredBool bMimiIllur1 = false; private ObscuredBool bMimiIllur2 = false; private ObscuredBool bMimiIllur3 = false;
    private ObscuredBool bKakaIllur1 = false; private ObscuredBool bKakaIllur2 = false; private ObscuredBool bKakaIllur3 = false;
    private ObscuredBool bHuhuIllur1 = false; private ObscuredBool bHuhuIllur2 = false; private ObscuredBool bHuhuIllur3 = false;
    private ObscuredBool bNanaIllur1 = false; private ObscuredBool bNanaIllur2 = false; private ObscuredBool bNanaIllur3 = false;
    private ObscuredBool bBibiIllur1 = false; private ObscuredBool bBibiIllur2 = false; private ObscuredBool bBibiIllur3 = false;
    private ObscuredBool bBabaIllur1 = false; private ObscuredBool bBabaIllur2 = false; private ObscuredBool bBabaIllur3 = false;
    private ObscuredBool bKikiIllur1 = false; private ObscuredBool bKikiIllur2 = false; private ObscuredBool bKikiIllur3 = false;

    /// <summary>
    /// bSlime1 starts true both here and in fInit's default, and SaveSlime has no case for it.
    /// Slimes 2 to 8 are set by SaveSlime and read by GetSlime using 1-based numbers.
    /// </summary>
    private ObscuredBool bSlime1 = true; private ObscuredBool bSlime2 = false; private ObscuredBool bSlime3 = false; private ObscuredBool bSlime4 = false;
    private ObscuredBool bSlime5 = false; private ObscuredBool bSlime6 = false; private ObscuredBool bSlime7 = false; private ObscuredBool bSlime8 = false;

    /// <summary>
    /// Nine flags addressed with 0-based indices 0 to 8 by SaveProperty and GetProperty, so index 8
    /// maps to bMyProperty9.
    /// </summary>
    private ObscuredBool bMyProperty1 = false; private ObscuredBool bMyProperty2 = false; private ObscuredBool bMyProperty3 = false; private ObscuredBool bMyProperty4 = false;
    private ObscuredBool bMyProperty5 = false; private ObscuredBool bMyProperty6 = false; private ObscuredBool bMyProperty7 = false; private ObscuredBool bMyProperty8 = false;
    private ObscuredBool bMyProperty9 = false;

    /// <summary>
    /// Besides SaveBgUpgrade, CalcChapter also sets bBgUpgrade1 the first time story list 14 is
    /// chosen.
    /// </summary>
    private ObscuredBool bBgUpgrade1 = false; private ObscuredBool bBgUpgrade2 = false; private ObscuredBool bBgUpgrade3 = false;

    /// <summary>
    /// CalcChapter reads these to decide whether story list 16 or 18 maps to its own chapter code
    /// or to 100.
    /// </summary>
    private ObscuredBool bEp1Complete = false; private ObscuredBool bEp2Complete = false;

    /// <summary>
    /// SaveEnemyItem addresses these with indices 0 to 4. GetEnemyItem instead treats any index
    /// other than 1 to 4 as slot 1.
    /// </summary>
    private ObscuredInt iEnemyItem1 = 0; private ObscuredInt iEnemyItem2 = 0; private ObscuredInt iEnemyItem3 = 0; private ObscuredInt iEnemyItem4 = 0; private ObscuredInt iEnemyItem5 = 0;

    /// <summary>
    /// Private by default, so other scripts cannot call new. Unity still creates the component
    /// itself when the scene loads.
    /// </summary>
    Singleton() { }

    /// <summary>
    /// Runs before Start and sets up the single-instance rule used by every other script through
    /// Singleton.instance.
    /// </summary>
    void Awake()
    {
        // The first instance to arrive claims the static reference.
        if (object.ReferenceEquals(Singleton.instance, null))
        {
            Singleton.instance = this;
        }
        else if (!object.ReferenceEquals(Singleton.instance, this))
        {
            // A second copy, such as one from reloading a scene that contains this object, removes
            // its whole GameObject. The return keeps that copy from being marked persistent.
            Destroy(gameObject);
            return;
        }
        // Keeps the surviving object and its AudioSource alive across scene changes, so saved
        // state and playing music carry over.
        DontDestroyOnLoad(this.gameObject);        
    }

    // Use this for initialization
    void Start()
    {
        // Must run first, because bNoAds and iMarket, used just below, are set only inside fInit.
        fInit();

        // With NoAds set, no banner is created and the ID strings stay empty.
        if (!this.bNoAds)
        {
            // After fInit, iMarket is 0, so the else branch supplies the IDs; the value 2 would
            // select a separate pair.
            if (iMarket == 2)
            {
                adUnitIdBanner = "YOUR_MARKET2_BANNER_AD_UNIT_ID";
                adUnitIdInter = "YOUR_MARKET2_INTERSTITIAL_AD_UNIT_ID";
            }
            else
            {
                adUnitIdBanner = "YOUR_BANNER_AD_UNIT_ID";
                adUnitIdInter = "YOUR_INTERSTITIAL_AD_UNIT_ID";
            }

            // Initializes the mobile ads SDK with the banner ID string before any ad object is
            // created or loaded.
            MobileAds.Initialize(adUnitIdBanner);
            // A SmartBanner anchored at the top of the screen, created with the banner unit ID
            // chosen above.
            bannerView = new BannerView(adUnitIdBanner, AdSize.SmartBanner, AdPosition.Top);

            request = new AdRequest.Builder().Build();
            // Starts loading the first banner with the request just built, which is stored in the
            // shared request field.
            bannerView.LoadAd(request);

            // The banner is requested at once but kept hidden, so each scene decides when to
            // reveal it with ShowBannerAD.
            HideBannerAD();
        }
    }

    /// <summary>
    /// Flushes pending ObscuredPrefs writes when the app goes to the background. Setters that skip
    /// PlayerPrefs.Save rely on this, or on another setter's flush, to reach disk; these include
    /// money, exp, food, medkit, volumes, hungry and chak.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
            PlayerPrefs.Save();
    }

    /// <summary>
    /// Loads the whole saved state and applies the frame rate and audio settings. Calling it again
    /// reloads from prefs and also resets the popup flags, iChapter, iMarket, bShowAdmob and
    /// bVCAvailable.
    /// </summary>
    public void fInit()
    {
        // Unity ignores targetFrameRate while vSyncCount is non-zero on platforms that use vSync,
        // so vSync is turned off first to make the 60 fps target apply.
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 60;

        // Overwrites any earlier market value on every call. Start reads it right after to choose
        // the ad unit IDs.
        this.iMarket = 0; // Google

        //16:9 0.56, 14:9 0.63, 3:2 0.67, 16:10 0.63
        float fDisplayRate = (float)Screen.width / (float)Screen.height;

        // Rounds the ratio up to two decimals and formats it with the invariant culture, so the
        // decimal separator is always a dot. For example, 1200x1920 gives 0.625, then 62.5, then
        // 63, which formats as "0.63".
        string sCompare = ((Mathf.Ceil(fDisplayRate * 100) / 100f)).ToString(System.Globalization.CultureInfo.InvariantCulture);
        // Any ratio in (0.62, 0.63] becomes "0.63" and gives 1. For example, 1280x1920 gives
        // 0.6667, which rounds up to "0.67" and gives 2. 1080x1920 gives "0.57" and landscape
        // sizes give values above 1, so neither matches and the field keeps its previous value.
        if (sCompare.Equals("0.63"))
        {
            iDisplayRate = 1;
        }
        else
        if (sCompare.Equals("0.67"))
        {
            iDisplayRate = 2;
        }

        // Each load passes the default for a first launch when no key exists yet. The
        // purchase-style flags below start false and both volumes start at full, 1.0.
        this.bReview = ObscuredPrefs.GetBool("Review", false);
        this.bNoAds = ObscuredPrefs.GetBool("NoAds", false);
        this.bAC1 = ObscuredPrefs.GetBool("AC1", false);

        this.fMusicVolume = ObscuredPrefs.GetFloat("MusicVolume", 1.0f);
        this.fSoundVolume = ObscuredPrefs.GetFloat("SoundVolume", 1.0f);

        // Not read from prefs, so every launch starts at chapter 0 until CalcChapter or
        // SaveChapter runs.
        this.iChapter = 0;

        // A new player starts with story list 1, stage 1, 2500 money, level 1 and 0 exp.
        this.iStoryList = ObscuredPrefs.GetInt("StoryList", 1);
        this.iStage = ObscuredPrefs.GetInt("Stage", 1);
        this.iMoney = ObscuredPrefs.GetInt("Money", 2500);
        this.iLevel = ObscuredPrefs.GetInt("Level", 1);
        this.iExp = ObscuredPrefs.GetInt("Exp", 0);

        // Auto tips default to on until SetAutoTip stores false.
        this.bAutoTip = ObscuredPrefs.GetBool("AutoTip", true);

        // Disease flags use the keys Disease1 to Disease8 and default to false.
        this.bDisease1 = ObscuredPrefs.GetBool("Disease1", false); this.bDisease2 = ObscuredPrefs.GetBool("Disease2", false); this.bDisease3 = ObscuredPrefs.GetBool("Disease3", false); this.bDisease4 = ObscuredPrefs.GetBool("Disease4", false);
        this.bDisease5 = ObscuredPrefs.GetBool("Disease5", false); this.bDisease6 = ObscuredPrefs.GetBool("Disease6", false); this.bDisease7 = ObscuredPrefs.GetBool("Disease7", false); this.bDisease8 = ObscuredPrefs.GetBool("Disease8", false);

        this.iHungry1 = ObscuredPrefs.GetInt("Hungry1", 50); this.iHungry2 = ObscuredPrefs.GetInt("Hungry2", 50); this.iHungry3 = ObscuredPrefs.GetInt("Hungry3", 50); this.iHungry4 = ObscuredPrefs.GetInt("Hungry4", 50);
        this.iHungry5 = ObscuredPrefs.GetInt("Hungry5", 50); this.iHungry6 = ObscuredPrefs.GetInt("Hungry6", 50); this.iHungry7 = ObscuredPrefs.GetInt("Hungry7", 50); this.iHungry8 = ObscuredPrefs.GetInt("Hungry8", 50);

        this.iChak1 = ObscuredPrefs.GetInt("Chak1", 40); this.iChak2 = ObscuredPrefs.GetInt("Chak2", 40); this.iChak3 = ObscuredPrefs.GetInt("Chak3", 40); this.iChak4 = ObscuredPrefs.GetInt("Chak4", 40);
        this.iChak5 = ObscuredPrefs.GetInt("Chak5", 40); this.iChak6 = ObscuredPrefs.GetInt("Chak6", 40); this.iChak7 = ObscuredPrefs.GetInt("Chak7", 40); this.iChak8 = ObscuredPrefs.GetInt("Chak8", 40);

        // Disappeared flags use the keys Disappeared1 to Disappeared8 and default to false.
        this.bDisappeared1 = ObscuredPrefs.GetBool("Disappeared1", false); this.bDisappeared2 = ObscuredPrefs.GetBool("Disappeared2", false);
        this.bDisappeared3 = ObscuredPrefs.GetBool("Disappeared3", false); this.bDisappeared4 = ObscuredPrefs.GetBool("Disappeared4", false);
        this.bDisappeared5 = ObscuredPrefs.GetBool("Disappeared5", false); this.bDisappeared6 = ObscuredPrefs.GetBool("Disappeared6", false);
        this.bDisappeared7 = ObscuredPrefs.GetBool("Disappeared7", false); this.bDisappeared8 = ObscuredPrefs.GetBool("Disappeared8", false);

        // Charm and shoes both start at 1 when no key is stored.
        this.iCharm = ObscuredPrefs.GetInt("Charm", 1);
        this.iShoes = ObscuredPrefs.GetInt("Shoes", 1);

        this.iFood11 = ObscuredPrefs.GetInt("Food11", 0); this.iFood12 = ObscuredPrefs.GetInt("Food12", 0); this.iFood13 = ObscuredPrefs.GetInt("Food13", 0);
        this.iFood21 = ObscuredPrefs.GetInt("Food21", 0); this.iFood22 = ObscuredPrefs.GetInt("Food22", 0); this.iFood23 = ObscuredPrefs.GetInt("Food23", 0);
        this.iFood31 = ObscuredPrefs.GetInt("Food31", 0); this.iFood32 = ObscuredPrefs.GetInt("Food32", 0); this.iFood33 = ObscuredPrefs.GetInt("Food33", 0);

        this.iMedkit = ObscuredPrefs.GetInt("Medkit", 0);

        // Background grades use the keys Background1 to Background8 and default to 1.
        this.iBackground1 = ObscuredPrefs.GetInt("Background1", 1); this.iBackground2 = ObscuredPrefs.GetInt("Background2", 1); this.iBackground3 = ObscuredPrefs.GetInt("Background3", 1); this.iBackground4 = ObscuredPrefs.GetInt("Background4", 1);
        this.iBackground5 = ObscuredPrefs.GetInt("Background5", 1); this.iBackground6 = ObscuredPrefs.GetInt("Background6", 1); this.iBackground7 = ObscuredPrefs.GetInt("Background7", 1); this.iBackground8 = ObscuredPrefs.GetInt("Background8", 1);

        // The illustration keys are the bare character name plus a number, for example "Haha1",
        // with no "Illur" in the key.
        this.bHahaIllur1 = ObscuredPrefs.GetBool("Haha1", false); this.bHahaIllur2 = ObscuredPrefs.GetBool("Haha2", false); this.bHahaIllur3 = ObscuredPrefs.GetBool("Haha3", false);
        this.bMimiIllur1 = ObscuredPrefs.GetBool("Mimi1", false); this.bMimiIllur2 = ObscuredPrefs.GetBool("Mimi2", false); this.bMimiIllur3 = ObscuredPrefs.GetBool("Mimi3", false);
        this.bKakaIllur1 = ObscuredPrefs.GetBool("Kaka1", false); this.bKakaIllur2 = ObscuredPrefs.GetBool("Kaka2", false); this.bKakaIllur3 = ObscuredPrefs.GetBool("Kaka3", false);
        this.bHuhuIllur1 = ObscuredPrefs.GetBool("Huhu1", false); this.bHuhuIllur2 = ObscuredPrefs.GetBool("Huhu2", false); this.bHuhuIllur3 = ObscuredPrefs.GetBool("Huhu3", false);
        this.bNanaIllur1 = ObscuredPrefs.GetBool("Nana1", false); this.bNanaIllur2 = ObscuredPrefs.GetBool("Nana2", false); this.bNanaIllur3 = ObscuredPrefs.GetBool("Nana3", false);
        this.bBibiIllur1 = ObscuredPrefs.GetBool("Bibi1", false); this.bBibiIllur2 = ObscuredPrefs.GetBool("Bibi2", false); this.bBibiIllur3 = ObscuredPrefs.GetBool("Bibi3", false);
        this.bBabaIllur1 = ObscuredPrefs.GetBool("Baba1", false); this.bBabaIllur2 = ObscuredPrefs.GetBool("Baba2", false); this.bBabaIllur3 = ObscuredPrefs.GetBool("Baba3", false);
        this.bKikiIllur1 = ObscuredPrefs.GetBool("Kiki1", false); this.bKikiIllur2 = ObscuredPrefs.GetBool("Kiki2", false); this.bKikiIllur3 = ObscuredPrefs.GetBool("Kiki3", false);

        // Slime1 is the only flag in this group that defaults to true, so a fresh install already
        // owns the first slime.
        this.bSlime1 = ObscuredPrefs.GetBool("Slime1", true); 
        this.bSlime2 = ObscuredPrefs.GetBool("Slime2", false); this.bSlime3 = ObscuredPrefs.GetBool("Slime3", false); this.bSlime4 = ObscuredPrefs.GetBool("Slime4", false); 
        this.bSlime5 = ObscuredPrefs.GetBool("Slime5", false); this.bSlime6 = ObscuredPrefs.GetBool("Slime6", false); this.bSlime7 = ObscuredPrefs.GetBool("Slime7", false); this.bSlime8 = ObscuredPrefs.GetBool("Slime8", false);

        // The property keys drop the "My" prefix: bMyProperty1 is stored under "Property1".
        this.bMyProperty1 = ObscuredPrefs.GetBool("Property1", false); this.bMyProperty2 = ObscuredPrefs.GetBool("Property2", false);
        this.bMyProperty3 = ObscuredPrefs.GetBool("Property3", false); this.bMyProperty4 = ObscuredPrefs.GetBool("Property4", false);
        this.bMyProperty5 = ObscuredPrefs.GetBool("Property5", false); this.bMyProperty6 = ObscuredPrefs.GetBool("Property6", false);
        this.bMyProperty7 = ObscuredPrefs.GetBool("Property7", false); this.bMyProperty8 = ObscuredPrefs.GetBool("Property8", false);
        this.bMyProperty9 = ObscuredPrefs.GetBool("Property9", false);

        this.bBgUpgrade1 = ObscuredPrefs.GetBool("BgUpgrade1", false); this.bBgUpgrade2 = ObscuredPrefs.GetBool("BgUpgrade2", false); this.bBgUpgrade3 = ObscuredPrefs.GetBool("BgUpgrade3", false);

        this.bEp1Complete = ObscuredPrefs.GetBool("Ep1Complete", false); this.bEp2Complete = ObscuredPrefs.GetBool("Ep2Complete", false);

        // Enemy item counts are stored under "Item1" to "Item5", not under names containing
        // "Enemy".
        this.iEnemyItem1 = ObscuredPrefs.GetInt("Item1", 0); this.iEnemyItem2 = ObscuredPrefs.GetInt("Item2", 0);
        this.iEnemyItem3 = ObscuredPrefs.GetInt("Item3", 0); this.iEnemyItem4 = ObscuredPrefs.GetInt("Item4", 0);
        this.iEnemyItem5 = ObscuredPrefs.GetInt("Item5", 0);

        // Session-only flags are reset here instead of loaded, so no popup is considered open
        // after a reload.
        this.bShowAdmob = false;

        this.bShowInAppPopup = false;
        this.bShowOptionPopup = false;
        this.bShowStatusPopup = false;
        this.bShowStorePopup = false;
        this.bShowRStorePopup = false;
        this.bShowBuildPopup = false;
        this.bShowVCPopup = false;
        this.bShowAlbumPopup = false;
        this.bShowInfoPopup = false;
        this.bShowBuyPopup = false;
        this.bShowByePopup = false;
        this.bShowAdultPopup = false;
        this.bShowTravelPopup = false;
        this.bShowTipPopup = false;
        this.bShowReviewPopup = false;
        this.bShowStoryListPopup = false;
        this.bMovieList = false;

        // Set to true at each init; it is memory-only and changed only through SetVCAvailable.
        this.bVCAvailable = true;

        // Music ... AudioSource is 0 index.
        AS_Music = GetComponents<AudioSource>()[0];
        // Making the music ignore AudioListener.volume lets the sound setting scale every other
        // source without touching the music. The AudioSource comes from index 0 of GetComponents,
        // so a GameObject without one makes that indexing throw.
        AS_Music.ignoreListenerVolume = true;

        // Sets the global listener volume from the saved sound setting, which scales every audio
        // source except the music.
        AudioListener.volume = this.fSoundVolume;

        // This is always true right after the assignment above, so the saved music volume is
        // applied here.
        if (AS_Music.ignoreListenerVolume)
            AS_Music.volume = this.fMusicVolume;
    }

    #region Advertisement
    // Shows the ad.
    public void ShowBannerAD()
    {
        // Does nothing when NoAds stopped the banner from being created in Start.
        if (bannerView != null)
            bannerView.Show();
    }

    /// <summary>
    /// Start calls this right after the first load, and scenes call it to take the banner off
    /// screen.
    /// </summary>
    public void HideBannerAD()
    {
        // The same null guard as ShowBannerAD, so hiding is harmless when no banner exists.
        if (bannerView != null)
            bannerView.Hide();
    }

    /// <summary>
    /// Rebuilds the interstitial from adUnitIdInter, wires the close handler and starts loading it.
    /// ShowInterstitialAD calls this when nothing is ready to show.
    /// </summary>
    public void InitInterAD()
    {
        // Destroys the previous ad object before creating a new one, so only the newest
        // interstitial stays wired to ADInterClosed.
        if (interstitial != null)
            interstitial.Destroy();

        interstitial = new InterstitialAd(adUnitIdInter);
        // Reloading when the ad closes means the next ShowInterstitialAD normally finds an ad
        // ready.
        interstitial.OnAdClosed += ADInterClosed;
        LoadADInter();
    }

    /// <summary>
    /// Event handler for OnAdClosed. It queues the next interstitial load as soon as the shown one
    /// is dismissed.
    /// </summary>
    public void ADInterClosed(object sender, System.EventArgs args)
    {
        LoadADInter();
    }

    public void LoadADInter()
    {
        // Builds a fresh request, overwriting the shared field, then loads only if an interstitial
        // object exists.
        request = new AdRequest.Builder().Build();
        if(interstitial != null)
            interstitial.LoadAd(request);
    }

    public void ShowInterstitialAD()
    {
        // Shows an ad only if one is already loaded. Otherwise this call shows nothing and
        // rebuilds the ad, so a later call can succeed once loading finishes.
        if (interstitial != null && interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        else
        {
            InitInterAD();
        }
    }
    #endregion

    // Music
    public void PlayMusic()
    {
        // Chooses the clip from the active scene's name: intro and menu share Main, and story
        // scenes are grouped into Story1 to Story5, with separate Prologue, Epilogue and Ending
        // clips. For example, "09.Ch4_1" loads Music/Story2.
        if (SceneManager.GetActiveScene().name == "01.Intro" || SceneManager.GetActiveScene().name == "02.Menu") { AS_Music.clip = (AudioClip)Resources.Load("Music/Main", typeof(AudioClip)); }
        else if (SceneManager.GetActiveScene().name == "00.Prologue") { AS_Music.clip = (AudioClip)Resources.Load("Music/Prologue", typeof(AudioClip)); }
        else if (SceneManager.GetActiveScene().name == "13.Epilogue") { AS_Music.clip = (AudioClip)Resources.Load("Music/Epilogue", typeof(AudioClip)); }
        else if (SceneManager.GetActiveScene().name == "01.Ch1_1" || SceneManager.GetActiveScene().name == "02.Ch1_2" ||
                SceneManager.GetActiveScene().name == "03.Ch1_3" || SceneManager.GetActiveScene().name == "04.Ch1_4")
            AS_Music.clip = (AudioClip)Resources.Load("Music/Story1", typeof(AudioClip));
        else if (SceneManager.GetActiveScene().name == "05.Ch2_1" || SceneManager.GetActiveScene().name == "06.Ch2_2" || SceneManager.GetActiveScene().name == "09.Ch4_1" || SceneManager.GetActiveScene().name == "10.Ch4_2")
            AS_Music.clip = (AudioClip)Resources.Load("Music/Story2", typeof(AudioClip));
        else if (SceneManager.GetActiveScene().name == "07.Ch3_1" || SceneManager.GetActiveScene().name == "08.Ch3_2" || SceneManager.GetActiveScene().name == "11.Ch5_1")
            AS_Music.clip = (AudioClip)Resources.Load("Music/Story3", typeof(AudioClip));
        else if (SceneManager.GetActiveScene().name == "12.Ch5_2") { AS_Music.clip = (AudioClip)Resources.Load("Music/Ending", typeof(AudioClip)); }
        else if (SceneManager.GetActiveScene().name == "14.Ep1_1" || SceneManager.GetActiveScene().name == "15.Ep1_2") { AS_Music.clip = (AudioClip)Resources.Load("Music/Story4", typeof(AudioClip)); }
        else if (SceneManager.GetActiveScene().name == "16.Ep2_1" || SceneManager.GetActiveScene().name == "17.Ep2_2") { AS_Music.clip = (AudioClip)Resources.Load("Music/Story5", typeof(AudioClip)); }

        // Plays whatever clip is set. A scene name that is not in the list keeps the previous clip
        // and starts it again.
        AS_Music.Play();
    }

    /// <summary>
    /// Like IsPlayMusic, this needs AS_Music to have been assigned by fInit.
    /// </summary>
    public void StopMusic() { AS_Music.Stop(); }

    /// <summary>
    /// Lets callers avoid restarting the music when it is already playing, because PlayMusic always
    /// calls Play.
    /// </summary>
    public bool IsPlayMusic() { return AS_Music.isPlaying; }

    /////////////////////////////////////////////// Save Settings //////////////////////////////////////////////
    public void SetReview(ObscuredBool bParam)
    {
        // Updates the in-memory flag and flushes to disk at once, so the value survives an
        // immediate crash.
        this.bReview = bParam;
        ObscuredPrefs.SetBool("Review", this.bReview); PlayerPrefs.Save();
    }

    public void SetNoAds(ObscuredBool bParam)
    {
        this.bNoAds = bParam;
        // Stored for the next launch; Start reads it only once, so this session's banner is
        // unaffected.
        ObscuredPrefs.SetBool("NoAds", this.bNoAds); PlayerPrefs.Save();
    }

    public void SetAC1(ObscuredBool bParam)
    {
        this.bAC1 = bParam;
        ObscuredPrefs.SetBool("AC1", this.bAC1); PlayerPrefs.Save();
    }
    
    /// <summary>
    /// Applies the new music volume live and stores it.
    /// </summary>
    public void SetMusicVolume(ObscuredFloat fParam)
    { 
        this.fMusicVolume = fParam;

        if (AS_Music.ignoreListenerVolume)
            AS_Music.volume = this.fMusicVolume;

        // Written without PlayerPrefs.Save, so it reaches disk at the next flush, such as
        // OnApplicationPause or another setter that calls Save.
        ObscuredPrefs.SetFloat("MusicVolume", this.fMusicVolume);
    }

    public void SetSoundVolume(ObscuredFloat fParam)
    { 
        this.fSoundVolume = fParam;
        // Changes the global listener volume live; the music source ignores it, so only non-music
        // audio is scaled.
        AudioListener.volume = this.fSoundVolume;
        // Like the music volume, this is stored without an immediate flush.
        ObscuredPrefs.SetFloat("SoundVolume", this.fSoundVolume);
    }

    /// <summary>
    /// Memory-only; fInit sets it back to true on the next init.
    /// </summary>
    public void SetVCAvailable(bool bParam) { this.bVCAvailable = bParam; }

    public void SetShowAdmob(bool bParam) { this.bShowAdmob = bParam; }

    /// <summary>
    /// All popup setters below change memory only; nothing is written to prefs, and fInit clears
    /// every flag.
    /// </summary>
    public void SetShowInAppPopup(ObscuredBool bParam) { this.bShowInAppPopup = bParam; }
    public void SetShowOptionPopup(ObscuredBool bParam) { this.bShowOptionPopup = bParam; }
    public void SetShowStatusPopup(ObscuredBool bParam) { this.bShowStatusPopup = bParam; }
    public void SetShowStorePopup(ObscuredBool bParam) { this.bShowStorePopup = bParam; }
    public void SetShowRStorePopup(ObscuredBool bParam) { this.bShowRStorePopup = bParam; }
    public void SetShowBuildPopup(ObscuredBool bParam) { this.bShowBuildPopup = bParam; }
    public void SetShowVCPopup(ObscuredBool bParam) { this.bShowVCPopup = bParam; }
    public void SetShowAlbumPopup(ObscuredBool bParam) { this.bShowAlbumPopup = bParam; }
    public void SetShowInfoPopup(ObscuredBool bParam) { this.bShowInfoPopup = bParam; }
    public void SetShowBuyPopup(ObscuredBool bParam) { this.bShowBuyPopup = bParam; }
    public void SetShowByePopup(ObscuredBool bParam) { this.bShowByePopup = bParam; }
    public void SetShowAdultPopup(ObscuredBool bParam) { this.bShowAdultPopup = bParam; }
    public void SetShowTravelPopup(ObscuredBool bParam) { this.bShowTravelPopup = bParam; }
    public void SetShowTipPopup(ObscuredBool bParam) { this.bShowTipPopup = bParam; }
    public void SetShowReviewPopup(ObscuredBool bParam) { this.bShowReviewPopup = bParam; }
    public void SetShowStoryListPopup(ObscuredBool bParam) { this.bShowStoryListPopup = bParam; }
    public void SetbMovieList(ObscuredBool bParam) { this.bMovieList = bParam; }

    /// <summary>
    /// Stores and flushes the story list index that CalcChapter later maps to a chapter code.
    /// </summary>
    public void SaveStoryList(ObscuredInt iParam)
    { 
        this.iStoryList = iParam;
        ObscuredPrefs.SetInt("StoryList", this.iStoryList); PlayerPrefs.Save();
    }
    /// <summary>
    /// Kept only in memory and lost on restart.
    /// </summary>
    public void SaveStorySelected(ObscuredInt iParam) { this.iStorySelected = iParam; }
    /// <summary>
    /// Stores and flushes the stage value; fInit reloads it with a default of 1.
    /// </summary>
    public void SaveStage(ObscuredInt iParam)
    {
        this.iStage = iParam;
        ObscuredPrefs.SetInt("Stage", this.iStage); PlayerPrefs.Save();
    }

    /// <summary>
    /// Memory-only, and CalcChapter overwrites it each time it runs.
    /// </summary>
    public void SaveChapter(ObscuredInt iParam) { this.iChapter = iParam; }
    /// <summary>
    /// The money total is replaced, not added to, so callers pass the new balance. It is written
    /// without a flush.
    /// </summary>
    public void SaveMoney(ObscuredInt iParam)
    { 
        this.iMoney = iParam;
        ObscuredPrefs.SetInt("Money", this.iMoney);
    }

    /// <summary>
    /// The level is stored and flushed at once, unlike exp below.
    /// </summary>
    public void SaveLevel(ObscuredInt iParam)
    { 
        this.iLevel = iParam;
        ObscuredPrefs.SetInt("Level", this.iLevel); PlayerPrefs.Save();
    }

    /// <summary>
    /// The exp is replaced and written without a flush, so it depends on a later PlayerPrefs.Save.
    /// </summary>
    public void SaveExp(ObscuredInt iParam)
    { 
        this.iExp = iParam;
        ObscuredPrefs.SetInt("Exp", this.iExp);
    }

    /// <summary>
    /// Stores and flushes the auto-tip setting, which defaults to true on a fresh install.
    /// </summary>
    public void SetAutoTip(ObscuredBool bParam)
    {
        this.bAutoTip = bParam;
        ObscuredPrefs.SetBool("AutoTip", this.bAutoTip); PlayerPrefs.Save();
    }

    /// <summary>
    /// Replaces the stored charm value and flushes at once.
    /// </summary>
    public void SaveCharm(ObscuredInt iParam)
    { 
        this.iCharm = iParam;
        ObscuredPrefs.SetInt("Charm", this.iCharm); PlayerPrefs.Save();
    }

    /// <summary>
    /// Replaces the stored shoes value and flushes at once.
    /// </summary>
    public void SaveShoes(ObscuredInt iParam)
    { 
        this.iShoes = iParam;
        ObscuredPrefs.SetInt("Shoes", this.iShoes); PlayerPrefs.Save();
    }

    /// <summary>
    /// Each food setter replaces one counter and writes its own key without a flush.
    /// </summary>
    public void SaveFood11(ObscuredInt iParam)
    { 
        this.iFood11 = iParam;
        ObscuredPrefs.SetInt("Food11", this.iFood11);
    }

    public void SaveFood12(ObscuredInt iParam)
    { 
        this.iFood12 = iParam;
        ObscuredPrefs.SetInt("Food12", this.iFood12);
    }

    public void SaveFood13(ObscuredInt iParam)
    {
        this.iFood13 = iParam;
        ObscuredPrefs.SetInt("Food13", this.iFood13);
    }

    public void SaveFood21(ObscuredInt iParam)
    { 
        this.iFood21 = iParam;
        ObscuredPrefs.SetInt("Food21", this.iFood21);
    }

    public void SaveFood22(ObscuredInt iParam)
    { 
        this.iFood22 = iParam;
        ObscuredPrefs.SetInt("Food22", this.iFood22);
    }

    public void SaveFood23(ObscuredInt iParam)
    { 
        this.iFood23 = iParam;
        ObscuredPrefs.SetInt("Food23", this.iFood23);
    }

    public void SaveFood31(ObscuredInt iParam)
    { 
        this.iFood31 = iParam;
        ObscuredPrefs.SetInt("Food31", this.iFood31);
    }

    public void SaveFood32(ObscuredInt iParam)
    { 
        this.iFood32 = iParam;
        ObscuredPrefs.SetInt("Food32", this.iFood32);
    }

    public void SaveFood33(ObscuredInt iParam)
    { 
        this.iFood33 = iParam;
        ObscuredPrefs.SetInt("Food33", this.iFood33);
    }

    /// <summary>
    /// Replaces the medkit count and writes it without a flush.
    /// </summary>
    public void SaveMedkit(ObscuredInt iParam)
    { 
        this.iMedkit = iParam;
        ObscuredPrefs.SetInt("Medkit", this.iMedkit);
    }

    /// <summary>
    /// Each background-grade setter stores one slot and flushes at once. GetBgGrade reads the same
    /// slots with indices 0 to 7.
    /// </summary>
    public void SaveBgGrade1(ObscuredInt iParam)
    { 
        this.iBackground1 = iParam;
        ObscuredPrefs.SetInt("Background1", this.iBackground1); PlayerPrefs.Save();
    }

    public void SaveBgGrade2(ObscuredInt iParam)
    { 
        this.iBackground2 = iParam;
        ObscuredPrefs.SetInt("Background2", this.iBackground2); PlayerPrefs.Save();
    }

    public void SaveBgGrade3(ObscuredInt iParam)
    { 
        this.iBackground3 = iParam;
        ObscuredPrefs.SetInt("Background3", this.iBackground3); PlayerPrefs.Save();
    }

    public void SaveBgGrade4(ObscuredInt iParam)
    { 
        this.iBackground4 = iParam;
        ObscuredPrefs.SetInt("Background4", this.iBackground4); PlayerPrefs.Save();
    }

    public void SaveBgGrade5(ObscuredInt iParam)
    { 
        this.iBackground5 = iParam;
        ObscuredPrefs.SetInt("Background5", this.iBackground5); PlayerPrefs.Save();
    }

    public void SaveBgGrade6(ObscuredInt iParam)
    {
        this.iBackground6 = iParam;
        ObscuredPrefs.SetInt("Background6", this.iBackground6); PlayerPrefs.Save();
    }

    public void SaveBgGrade7(ObscuredInt iParam)
    { 
        this.iBackground7 = iParam;
        ObscuredPrefs.SetInt("Background7", this.iBackground7); PlayerPrefs.Save();
    }

    public void SaveBgGrade8(ObscuredInt iParam)
    { 
        this.iBackground8 = iParam;
        ObscuredPrefs.SetInt("Background8", this.iBackground8); PlayerPrefs.Save();
    }

    /// <summary>
    /// Sets flag 1, 2 or 3 to true for iFlag 0, 1 or 2. Any other value changes nothing, but Save
    /// still runs.
    /// </summary>
    public void SaveHahaIllur(ObscuredInt iFlag)
    {
        if (iFlag == 0) { this.bHahaIllur1 = true; ObscuredPrefs.SetBool("Haha1", this.bHahaIllur1); }
        else if (iFlag == 1) { this.bHahaIllur2 = true; ObscuredPrefs.SetBool("Haha2", this.bHahaIllur2); }
        else if (iFlag == 2) { this.bHahaIllur3 = true; ObscuredPrefs.SetBool("Haha3", this.bHahaIllur3); }

        PlayerPrefs.Save();
    }

    /// <summary>
    /// Uses the same 0-to-2 index and set-only rule as SaveHahaIllur, with the keys Mimi1 to Mimi3.
    /// </summary>
    public void SaveMimiIllur(ObscuredInt iFlag)
    {
        if (iFlag == 0) { this.bMimiIllur1 = true; ObscuredPrefs.SetBool("Mimi1", this.bMimiIllur1); }
        else if (iFlag == 1) { this.bMimiIllur2 = true; ObscuredPrefs.SetBool("Mimi2", this.bMimiIllur2); }
        else if (iFlag == 2) { this.bMimiIllur3 = true; ObscuredPrefs.SetBool("Mimi3", this.bMimiIllur3); }

        PlayerPrefs.Save();
    }

    /// <summary>
    /// Uses the same 0-to-2 index and set-only rule, with the keys Kaka1 to Kaka3.
    /// </summary>
    public void SaveKakaIllur(ObscuredInt iFlag)
    {
        if (iFlag == 0) { this.bKakaIllur1 = true; ObscuredPrefs.SetBool("Kaka1", this.bKakaIllur1); }
        else if (iFlag == 1) { this.bKakaIllur2 = true; ObscuredPrefs.SetBool("Kaka2", this.bKakaIllur2); }
        else if (iFlag == 2) { this.bKakaIllur3 = true; ObscuredPrefs.SetBool("Kaka3", this.bKakaIllur3); }

        PlayerPrefs.Save();
    }

    /// <summary>
    /// Uses the same 0-to-2 index and set-only rule, with the keys Huhu1 to Huhu3.
    /// </summary>
    public void SaveHuhuIllur(ObscuredInt iFlag)
    {
        if (iFlag == 0) { this.bHuhuIllur1 = true; ObscuredPrefs.SetBool("Huhu1", this.bHuhuIllur1); }
        else if (iFlag == 1) { this.bHuhuIllur2 = true; ObscuredPrefs.SetBool("Huhu2", this.bHuhuIllur2); }
        else if (iFlag == 2) { this.bHuhuIllur3 = true; ObscuredPrefs.SetBool("Huhu3", this.bHuhuIllur3); }

        PlayerPrefs.Save();
    }

    /// <summary>
    /// Uses the same 0-to-2 index and set-only rule, with the keys Nana1 to Nana3.
    /// </summary>
    public void SaveNanaIllur(ObscuredInt iFlag)
    {
        if (iFlag == 0) { this.bNanaIllur1 = true; ObscuredPrefs.SetBool("Nana1", this.bNanaIllur1); }
        else if (iFlag == 1) { this.bNanaIllur2 = true; ObscuredPrefs.SetBool("Nana2", this.bNanaIllur2); }
        else if (iFlag == 2) { this.bNanaIllur3 = true; ObscuredPrefs.SetBool("Nana3", this.bNanaIllur3); }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Uses the same 0-to-2 index and set-only rule, with the keys Bibi1 to Bibi3.
    /// </summary>
    public void SaveBibiIllur(ObscuredInt iFlag)
    {
        if (iFlag == 0) { this.bBibiIllur1 = true; ObscuredPrefs.SetBool("Bibi1", this.bBibiIllur1); }
        else if (iFlag == 1) { this.bBibiIllur2 = true; ObscuredPrefs.SetBool("Bibi2", this.bBibiIllur2); }
        else if (iFlag == 2) { this.bBibiIllur3 = true; ObscuredPrefs.SetBool("Bibi3", this.bBibiIllur3); }

        PlayerPrefs.Save();
    }

    /// <summary>
    /// Uses the same 0-to-2 index and set-only rule, with the keys Baba1 to Baba3.
    /// </summary>
    public void SaveBabaIllur(ObscuredInt iFlag)
    {
        if (iFlag == 0) { this.bBabaIllur1 = true; ObscuredPrefs.SetBool("Baba1", this.bBabaIllur1); }
        else if (iFlag == 1) { this.bBabaIllur2 = true; ObscuredPrefs.SetBool("Baba2", this.bBabaIllur2); }
        else if (iFlag == 2) { this.bBabaIllur3 = true; ObscuredPrefs.SetBool("Baba3", this.bBabaIllur3); }

        PlayerPrefs.Save();
    }

    /// <summary>
    /// Uses the same 0-to-2 index and set-only rule, with the keys Kiki1 to Kiki3.
    /// </summary>
    public void SaveKikiIllur(ObscuredInt iFlag)
    {
        if (iFlag == 0) { this.bKikiIllur1 = true; ObscuredPrefs.SetBool("Kiki1", this.bKikiIllur1); }
        else if (iFlag == 1) { this.bKikiIllur2 = true; ObscuredPrefs.SetBool("Kiki2", this.bKikiIllur2); }
        else if (iFlag == 2) { this.bKikiIllur3 = true; ObscuredPrefs.SetBool("Kiki3", this.bKikiIllur3); }

        PlayerPrefs.Save();
    }

    /// <summary>
    /// Unlocks a slime by its 1-based number. Unlike most indexed setters, it does not take a
    /// 0-based index.
    /// </summary>
    public void SaveSlime(ObscuredInt iParam)
    {
        // Values 2 to 8 each set one flag to true. Passing 1 or any value outside 2 to 8 changes
        // nothing, since slime 1 is already unlocked by default.
        switch (iParam)
        {
            case 2:
                this.bSlime2 = true;
                ObscuredPrefs.SetBool("Slime2", true);
                break;
            case 3:
                this.bSlime3 = true;
                ObscuredPrefs.SetBool("Slime3", true);
                break;
            case 4:
                this.bSlime4 = true;
                ObscuredPrefs.SetBool("Slime4", true);
                break;
            case 5:
                this.bSlime5 = true;
                ObscuredPrefs.SetBool("Slime5", true);
                break;
            case 6:
                this.bSlime6 = true;
                ObscuredPrefs.SetBool("Slime6", true);
                break;
            case 7:
                this.bSlime7 = true;
                ObscuredPrefs.SetBool("Slime7", true);
                break;
            case 8:
                this.bSlime8 = true;
                ObscuredPrefs.SetBool("Slime8", true);
                break;
        }

        // Flushes even when no case matched, which then only rewrites the existing data.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Maps a 0-based index to a 1-based field and key: 0 sets bMyProperty1 and "Property1", and 8
    /// sets bMyProperty9.
    /// </summary>
    public void SaveProperty(ObscuredInt iParam)
    {
        switch (iParam)
        {
            case 0:
                this.bMyProperty1 = true;
                ObscuredPrefs.SetBool("Property1", true);
                break;
            case 1:
                this.bMyProperty2 = true;
                ObscuredPrefs.SetBool("Property2", true);
                break;
            case 2:
                this.bMyProperty3 = true;
                ObscuredPrefs.SetBool("Property3", true);
                break;
            case 3:
                this.bMyProperty4 = true;
                ObscuredPrefs.SetBool("Property4", true);
                break;
            case 4:
                this.bMyProperty5 = true;
                ObscuredPrefs.SetBool("Property5", true);
                break;
            case 5:
                this.bMyProperty6 = true;
                ObscuredPrefs.SetBool("Property6", true);
                break;
            case 6:
                this.bMyProperty7 = true;
                ObscuredPrefs.SetBool("Property7", true);
                break;
            case 7:
                this.bMyProperty8 = true;
                ObscuredPrefs.SetBool("Property8", true);
                break;
            case 8:
                this.bMyProperty9 = true;
                ObscuredPrefs.SetBool("Property9", true);
                break;
        }

        PlayerPrefs.Save();
    }

    /// <summary>
    /// Index 0 to 2 sets BgUpgrade1 to BgUpgrade3; CalcChapter also calls this with 0.
    /// </summary>
    public void SaveBgUpgrade(ObscuredInt iParam)
    {
        switch (iParam)
        {
            case 0:
                this.bBgUpgrade1 = true;
                ObscuredPrefs.SetBool("BgUpgrade1", true);
                break;
            case 1:
                this.bBgUpgrade2 = true;
                ObscuredPrefs.SetBool("BgUpgrade2", true);
                break;
            case 2:
                this.bBgUpgrade3 = true;
                ObscuredPrefs.SetBool("BgUpgrade3", true);
                break;
        }

        PlayerPrefs.Save();
    }

    /// <summary>
    /// Index 0 marks episode 1 and index 1 marks episode 2 as complete. CalcChapter then sends
    /// story lists 16 and 18 to chapter 100.
    /// </summary>
    public void SaveEpComplete(ObscuredInt iParam)
    {
        switch (iParam)
        {
            case 0:
                this.bEp1Complete = true;
                ObscuredPrefs.SetBool("Ep1Complete", true);
                break;
            case 1:
                this.bEp2Complete = true;
                ObscuredPrefs.SetBool("Ep2Complete", true);
                break;
        }

        PlayerPrefs.Save();
    }

    // Character

    public void SaveCharDisease(ObscuredInt iParam, ObscuredBool bParam)
    {
        // Unlike the unlock setters, this one can both set and clear a flag, because it stores
        // bParam as given. The index runs from 0 to 7.
        switch (iParam)
        {
            case 0:
                this.bDisease1 = bParam;
                ObscuredPrefs.SetBool("Disease1", this.bDisease1);
                break;
            case 1:
                this.bDisease2 = bParam;
                ObscuredPrefs.SetBool("Disease2", this.bDisease2);
                break;
            case 2:
                this.bDisease3 = bParam;
                ObscuredPrefs.SetBool("Disease3", this.bDisease3);
                break;
            case 3:
                this.bDisease4 = bParam;
                ObscuredPrefs.SetBool("Disease4", this.bDisease4);
                break;
            case 4:
                this.bDisease5 = bParam;
                ObscuredPrefs.SetBool("Disease5", this.bDisease5);
                break;
            case 5:
                this.bDisease6 = bParam;
                ObscuredPrefs.SetBool("Disease6", this.bDisease6);
                break;
            case 6:
                this.bDisease7 = bParam;
                ObscuredPrefs.SetBool("Disease7", this.bDisease7);
                break;
            case 7:
                this.bDisease8 = bParam;
                ObscuredPrefs.SetBool("Disease8", this.bDisease8);
                break;
        }

        PlayerPrefs.Save();
    }

    /// <summary>
    /// iParam1 picks the character from 0 to 7 and iParam2 is the new value, which replaces the old
    /// one. It is written without a flush, unlike the disease and disappeared setters.
    /// </summary>
    public void SaveCharHungry(ObscuredInt iParam1, ObscuredInt iParam2)
    {
        switch (iParam1)
        {
            case 0:
                this.iHungry1 = iParam2;
                ObscuredPrefs.SetInt("Hungry1", this.iHungry1);
                break;
            case 1:
                this.iHungry2 = iParam2;
                ObscuredPrefs.SetInt("Hungry2", this.iHungry2);
                break;
            case 2:
                this.iHungry3 = iParam2;
                ObscuredPrefs.SetInt("Hungry3", this.iHungry3);
                break;
            case 3:
                this.iHungry4 = iParam2;
                ObscuredPrefs.SetInt("Hungry4", this.iHungry4);
                break;
            case 4:
                this.iHungry5 = iParam2;
                ObscuredPrefs.SetInt("Hungry5", this.iHungry5);
                break;
            case 5:
                this.iHungry6 = iParam2;
                ObscuredPrefs.SetInt("Hungry6", this.iHungry6);
                break;
            case 6:
                this.iHungry7 = iParam2;
                ObscuredPrefs.SetInt("Hungry7", this.iHungry7);
                break;
            case 7:
                this.iHungry8 = iParam2;
                ObscuredPrefs.SetInt("Hungry8", this.iHungry8);
                break;
        }
    }

    /// <summary>
    /// Uses the same indexing and replace-only rule as SaveCharHungry, and also writes without a
    /// flush.
    /// </summary>
    public void SaveCharChak(ObscuredInt iParam1, ObscuredInt iParam2)
    {
        switch (iParam1)
        {
            case 0:
                this.iChak1 = iParam2;
                ObscuredPrefs.SetInt("Chak1", this.iChak1);
                break;
            case 1:
                this.iChak2 = iParam2;
                ObscuredPrefs.SetInt("Chak2", this.iChak2);
                break;
            case 2:
                this.iChak3 = iParam2;
                ObscuredPrefs.SetInt("Chak3", this.iChak3);
                break;
            case 3:
                this.iChak4 = iParam2;
                ObscuredPrefs.SetInt("Chak4", this.iChak4);
                break;
            case 4:
                this.iChak5 = iParam2;
                ObscuredPrefs.SetInt("Chak5", this.iChak5);
                break;
            case 5:
                this.iChak6 = iParam2;
                ObscuredPrefs.SetInt("Chak6", this.iChak6);
                break;
            case 6:
                this.iChak7 = iParam2;
                ObscuredPrefs.SetInt("Chak7", this.iChak7);
                break;
            case 7:
                this.iChak8 = iParam2;
                ObscuredPrefs.SetInt("Chak8", this.iChak8);
                break;
        }
    }

    /// <summary>
    /// Stores bParam as given, so it can clear a flag, and flushes at once. The index runs from 0
    /// to 7.
    /// </summary>
    public void SaveCharDisappeared(ObscuredInt iParam, ObscuredBool bParam)
    {
        switch (iParam)
        {
            case 0:
                this.bDisappeared1 = bParam;
                ObscuredPrefs.SetBool("Disappeared1", this.bDisappeared1);
                break;
            case 1:
                this.bDisappeared2 = bParam;
                ObscuredPrefs.SetBool("Disappeared2", this.bDisappeared2);
                break;
            case 2:
                this.bDisappeared3 = bParam;
                ObscuredPrefs.SetBool("Disappeared3", this.bDisappeared3);
                break;
            case 3:
                this.bDisappeared4 = bParam;
                ObscuredPrefs.SetBool("Disappeared4", this.bDisappeared4);
                break;
            case 4:
                this.bDisappeared5 = bParam;
                ObscuredPrefs.SetBool("Disappeared5", this.bDisappeared5);
                break;
            case 5:
                this.bDisappeared6 = bParam;
                ObscuredPrefs.SetBool("Disappeared6", this.bDisappeared6);
                break;
            case 6:
                this.bDisappeared7 = bParam;
                ObscuredPrefs.SetBool("Disappeared7", this.bDisappeared7);
                break;
            case 7:
                this.bDisappeared8 = bParam;
                ObscuredPrefs.SetBool("Disappeared8", this.bDisappeared8);
                break;
        }

        PlayerPrefs.Save();
    }

    /// <summary>
    /// iParam1 from 0 to 4 selects Item1 to Item5 and iParam2 replaces the stored count.
    /// Out-of-range indices write nothing but still flush.
    /// </summary>
    public void SaveEnemyItem(ObscuredInt iParam1, ObscuredInt iParam2)
    {
        switch (iParam1)
        {
            case 0:
                this.iEnemyItem1 = iParam2;
                ObscuredPrefs.SetInt("Item1", this.iEnemyItem1);
                break;
            case 1:
                this.iEnemyItem2 = iParam2;
                ObscuredPrefs.SetInt("Item2", this.iEnemyItem2);
                break;
            case 2:
                this.iEnemyItem3 = iParam2;
                ObscuredPrefs.SetInt("Item3", this.iEnemyItem3);
                break;
            case 3:
                this.iEnemyItem4 = iParam2;
                ObscuredPrefs.SetInt("Item4", this.iEnemyItem4);
                break;
            case 4:
                this.iEnemyItem5 = iParam2;
                ObscuredPrefs.SetInt("Item5", this.iEnemyItem5);
                break;
        }

        PlayerPrefs.Save();
    }

    //// Getter Methods //////////////////////////////////////////////
    public ObscuredInt GetMarket() { return iMarket; } // 0 Google 1 Amazon 2 Galaxy
    /// <summary>
    /// Derived in fInit. For example, 1200x1920 gives 1, 1280x1920 gives 2 and 1080x1920 leaves 0.
    /// </summary>
    public int GetDisplayRate() { return iDisplayRate; } // 0 16:9 1 1.8:1 2 3:2 
    public ObscuredBool GetReview() { return bReview; }

    public ObscuredBool GetNoAds() { return bNoAds; }
    public ObscuredBool GetAC1() { return bAC1; }

    public ObscuredFloat GetMusicVolume() { return fMusicVolume; }
    public ObscuredFloat GetSoundVolume() { return fSoundVolume; }

    /// <summary>
    /// Returns the session value that fInit set to true unless SetVCAvailable changed it.
    /// </summary>
    public ObscuredBool GetVCAvailable() { return bVCAvailable; }
    public ObscuredBool GetShowAdmob() { return bShowAdmob; }

    public ObscuredBool GetShowInAppPopup() { return this.bShowInAppPopup; }
    public ObscuredBool GetShowOptionPopup() { return this.bShowOptionPopup; }
    public ObscuredBool GetShowStatusPopup() { return this.bShowStatusPopup; }
    public ObscuredBool GetShowStorePopup() { return this.bShowStorePopup; }
    public ObscuredBool GetShowRStorePopup() { return this.bShowRStorePopup; }
    public ObscuredBool GetShowBuildPopup() { return this.bShowBuildPopup; }
    public ObscuredBool GetShowVCPopup() { return this.bShowVCPopup; }
    public ObscuredBool GetShowAlbumPopup() { return this.bShowAlbumPopup; }
    public ObscuredBool GetShowInfoPopup() { return this.bShowInfoPopup; }
    public ObscuredBool GetShowBuyPopup() { return this.bShowBuyPopup; }
    public ObscuredBool GetShowByePopup() { return this.bShowByePopup; }
    public ObscuredBool GetShowAdultPopup() { return this.bShowAdultPopup; }
    public ObscuredBool GetShowTravelPopup() { return this.bShowTravelPopup; }
    public ObscuredBool GetShowTipPopup() { return this.bShowTipPopup; }
    public ObscuredBool GetShowReviewPopup() { return this.bShowReviewPopup; }
    public ObscuredBool GetShowStoryListPopup() { return this.bShowStoryListPopup; }
    public ObscuredBool GetMovieList() { return this.bMovieList; }

    /// <summary>
    /// The story list is persisted, while the story selection is memory-only and returns 0 until
    /// SaveStorySelected runs.
    /// </summary>
    public ObscuredInt GetStoryList() { return this.iStoryList; }
    public ObscuredInt GetStorySelected() { return this.iStorySelected; }
    public ObscuredInt GetStage() { return iStage; }
    /// <summary>
    /// Returns 0 until CalcChapter or SaveChapter has run in this session.
    /// </summary>
    public ObscuredInt GetChapter() { return iChapter; }
    public ObscuredInt GetMoney() { return iMoney; }
    public ObscuredInt GetLevel() { return iLevel; }
    public ObscuredInt GetExp() { return iExp; }
    public ObscuredBool GetAutoTip() { return bAutoTip; }
    public ObscuredInt GetCharm() { return iCharm; }
    public ObscuredInt GetShoes() { return iShoes; }
    /// <summary>
    /// Always returns the fixed value 8 from the field initializer.
    /// </summary>
    public ObscuredInt GetMaxCount() { return iMaxCount; }

    public ObscuredInt GetFood11() { return iFood11; }
    public ObscuredInt GetFood12() { return iFood12; }
    public ObscuredInt GetFood13() { return iFood13; }

    public ObscuredInt GetFood21() { return iFood21; }
    public ObscuredInt GetFood22() { return iFood22; }
    public ObscuredInt GetFood23() { return iFood23; }

    public ObscuredInt GetFood31() { return iFood31; }
    public ObscuredInt GetFood32() { return iFood32; }
    public ObscuredInt GetFood33() { return iFood33; }

    public ObscuredInt GetMedkit() { return iMedkit; }

    /// <summary>
    /// Indices 0 to 6 pick slots 1 to 7; every other value, including negative ones, falls through
    /// to iBackground8.
    /// </summary>
    public ObscuredInt GetBgGrade(ObscuredInt iParam)
    {
        return iParam == 0 ? iBackground1 : iParam == 1 ? iBackground2 : iParam == 2 ? iBackground3 : iParam == 3 ? iBackground4 :
                                 iParam == 4 ? iBackground5 : iParam == 5 ? iBackground6 : iParam == 6 ? iBackground7 : iBackground8;
    }

    /// <summary>
    /// The getters below treat any index other than 0 or 1 as the third flag; for example, 5
    /// returns bHahaIllur3.
    /// </summary>
    public ObscuredBool GetHahaIllur(int iParam) { return iParam == 0 ? bHahaIllur1 : iParam == 1 ? bHahaIllur2 : bHahaIllur3; }

    public ObscuredBool GetMimiIllur(int iParam) { return iParam == 0 ? bMimiIllur1 : iParam == 1 ? bMimiIllur2 : bMimiIllur3; }

    public ObscuredBool GetKakaIllur(int iParam) { return iParam == 0 ? bKakaIllur1 : iParam == 1 ? bKakaIllur2 : bKakaIllur3; }

    public ObscuredBool GetHuhuIllur(int iParam) { return iParam == 0 ? bHuhuIllur1 : iParam == 1 ? bHuhuIllur2 : bHuhuIllur3; }

    public ObscuredBool GetNanaIllur(int iParam) { return iParam == 0 ? bNanaIllur1 : iParam == 1 ? bNanaIllur2 : bNanaIllur3; }

    public ObscuredBool GetBibiIllur(int iParam) { return iParam == 0 ? bBibiIllur1 : iParam == 1 ? bBibiIllur2 : bBibiIllur3; }

    public ObscuredBool GetBabaIllur(int iParam) { return iParam == 0 ? bBabaIllur1 : iParam == 1 ? bBabaIllur2 : bBabaIllur3; }

    public ObscuredBool GetKikiIllur(int iParam) { return iParam == 0 ? bKikiIllur1 : iParam == 1 ? bKikiIllur2 : bKikiIllur3; }

    /// <summary>
    /// Uses 1-based numbers like SaveSlime. Any value outside 1 to 7, including 0, returns bSlime8.
    /// </summary>
    public bool GetSlime(ObscuredInt iParam)
    {
        return iParam == 1 ? bSlime1 : iParam == 2 ? bSlime2 : iParam == 3 ? bSlime3 : iParam == 4 ? bSlime4 :
               iParam == 5 ? bSlime5 : iParam == 6 ? bSlime6 : iParam == 7 ? bSlime7 : bSlime8;
    }

    /// <summary>
    /// Indices 0 to 7 pick flags 1 to 8; everything else returns bMyProperty9.
    /// </summary>
    public bool GetProperty(ObscuredInt iParam)
    {
        return iParam == 0 ? bMyProperty1 : iParam == 1 ? bMyProperty2 : iParam == 2 ? bMyProperty3 :
                               iParam == 3 ? bMyProperty4 : iParam == 4 ? bMyProperty5 : iParam == 5 ? bMyProperty6 :
                               iParam == 6 ? bMyProperty7 : iParam == 7 ? bMyProperty8 : bMyProperty9;
    }

    /// <summary>
    /// Index 0 or 1 picks upgrade 1 or 2; any other value returns bBgUpgrade3.
    /// </summary>
    public bool GetBgUpgrade(ObscuredInt iParam)
    {
        return iParam == 0 ? bBgUpgrade1 : iParam == 1 ? bBgUpgrade2 : bBgUpgrade3;
    }

    /// <summary>
    /// Only index 0 reads episode 1; every other value reads episode 2.
    /// </summary>
    public bool GetEpComplete(ObscuredInt iParam) { return iParam == 0 ? bEp1Complete : bEp2Complete; }

    /// <summary>
    /// Indices 0 to 6 pick characters 1 to 7; every other value returns bDisease8. The same
    /// fall-through applies to the hungry, chak and disappeared getters below.
    /// </summary>
    public bool GetCharDisease(ObscuredInt iParam)
    {
        return iParam == 0 ? bDisease1 : iParam == 1 ? bDisease2 : iParam == 2 ? bDisease3 : iParam == 3 ? bDisease4 : iParam == 4 ? bDisease5 : iParam == 5 ? bDisease6 : iParam == 6 ? bDisease7 : bDisease8;
    }

    /// <summary>
    /// Indices 0 to 6 pick iHungry1 to iHungry7; anything else returns iHungry8.
    /// </summary>
    public int GetCharHungry(ObscuredInt iParam)
    {
        return iParam == 0 ? iHungry1 : iParam == 1 ? iHungry2 : iParam == 2 ? iHungry3 : iParam == 3 ? iHungry4 : iParam == 4 ? iHungry5 : iParam == 5 ? iHungry6 : iParam == 6 ? iHungry7 : iHungry8;
    }

    /// <summary>
    /// Indices 0 to 6 pick iChak1 to iChak7; anything else returns iChak8.
    /// </summary>
    public int GetCharChak(ObscuredInt iParam)
    {
        return iParam == 0 ? iChak1 : iParam == 1 ? iChak2 : iParam == 2 ? iChak3 : iParam == 3 ? iChak4 : iParam == 4 ? iChak5 : iParam == 5 ? iChak6 : iParam == 6 ? iChak7 : iChak8;
    }

    /// <summary>
    /// Indices 0 to 6 pick bDisappeared1 to bDisappeared7; anything else returns bDisappeared8.
    /// </summary>
    public bool GetCharDisappeared(ObscuredInt iParam)
    {
        return iParam == 0 ? bDisappeared1 : iParam == 1 ? bDisappeared2 : iParam == 2 ? bDisappeared3 : iParam == 3 ? bDisappeared4 : iParam == 4 ? bDisappeared5 : iParam == 5 ? bDisappeared6 : iParam == 6 ? bDisappeared7 : bDisappeared8;
    }

    /// <summary>
    /// Unlike the other getters, the default falls to the first slot: 1 to 4 pick items 2 to 5,
    /// while 0 or any other value returns iEnemyItem1.
    /// </summary>
    public int GetEnemyItem(ObscuredInt iParam)
    {
        return iParam == 1 ? iEnemyItem2 : iParam == 2 ? iEnemyItem3 : iParam == 3 ? iEnemyItem4 : iParam == 4 ? iEnemyItem5 : iEnemyItem1;
    }

    /// <summary>
    /// Turns the stored story list index into a chapter code, saves it in iChapter and returns it.
    /// Some branches also change persisted state.
    /// </summary>
    public int CalcChapter()
    {
        // Reads the persisted story list, which defaults to 1. Index 1 and anything unlisted leave
        // the code at 0.
        int iIndex = (int)GetStoryList();
        int iParam = 0;

        // Story lists 2 to 13 map to codes whose tens digit rises from 1 to 5 with a second digit
        // after it; for example, 6 gives 21 and 9 gives 32. List 14 gives 100 and, the first time,
        // saves BgUpgrade1 through SaveBgUpgrade(0). Lists 16 and 18 give 100 once their episode
        // is complete, and 112 or 122 before that.
        if (iIndex == 2) { iParam = 11; } 
        else if (iIndex == 3) { iParam = 12; } 
        else if (iIndex == 4) { iParam = 13; }
        else if (iIndex == 5) { iParam = 14; }
        else if (iIndex == 6) { iParam = 21; }
        else if (iIndex == 7) { iParam = 22; }
        else if (iIndex == 8) { iParam = 31; }
        else if (iIndex == 9) { iParam = 32; }
        else if (iIndex == 10) { iParam = 41; }
        else if (iIndex == 11) { iParam = 42; }
        else if (iIndex == 12) { iParam = 51; }
        else if (iIndex == 13) { iParam = 52; }
        else if (iIndex == 14) { iParam = 100; if (!GetBgUpgrade(0)) SaveBgUpgrade(0); }
        else if (iIndex == 15) { iParam = 111; }
        else if (iIndex == 16) { if (bEp1Complete) { iParam = 100; } else { iParam = 112; } }
        else if (iIndex == 17) { iParam = 121; }
        else if (iIndex == 18) { if (bEp2Complete) { iParam = 100; } else { iParam = 122; } }

        // Storing the result lets GetChapter return it later without calling CalcChapter again,
        // until fInit resets the value to 0.
        iChapter = iParam;
        return iParam;
    }
}
