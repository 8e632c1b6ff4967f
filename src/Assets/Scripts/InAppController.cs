using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// 인앱 처리 스크립트
/// </summary>
public class InAppController : MonoBehaviour, IStoreListener {

    /// <summary>
    /// 싱글톤
    /// </summary>
    private Singleton S_Singleton = null;
    
    /// <summary>
    /// 사운드 처리 스크립트
    /// </summary>
    public SoundsController SC_Sounds;
    /// <summary>
    /// 정보 처리 스크립트
    /// </summary>
    public InfoController IC_Info;

    /// <summary>
    /// 인앱 패널 오브젝트
    /// </summary>
    public GameObject GO_Panel;
    /// <summary>
    /// 인앱 팝업창 오브젝트
    /// </summary>
    public GameObject GO_Window;
    /// <summary>
    /// 리스토어 버튼 오브젝트
    /// </summary>
    public GameObject GO_Restore;

    /// <summary>
    /// 리스토어 버튼 텍스트
    /// </summary>
    public Text Txt_Restore;

    /// <summary>
    /// 게임 컨트롤러 스크립트
    /// </summary>
    public GameController GC_Controller;

    /// <summary>
    /// 인앱 항목 제목 텍스트 (Array, 2)
    /// </summary>
    public Text[] Txt_InAppTitle;
    /// <summary>
    /// 인앱 항목 설명 텍스트 (Array, 2)
    /// </summary>
    public Text[] Txt_InAppExplation;
    /// <summary>
    /// 인앱 항목 제품 가격 텍스트 (Array, 2)
    /// </summary>
    public Text[] Txt_InAppCash;

    /// <summary>
    /// 구매완료 메세지
    /// </summary>
    private string sPurchased = string.Empty;

    /// <summary>
    /// 스토어 컨트롤러
    /// </summary>
    private IStoreController storeController;
    /// <summary>
    /// 스토어 확장 컨티롤러
    /// </summary>
    private IExtensionProvider extensionProvider;
    /// <summary>
    /// 프로덕트 ID
    /// </summary>
    public const string sProductId1 = "syveria.mymomo.noad";  // 광고제거

    /// <summary>
    /// 프로덕트 ID
    /// </summary>
    public const string sProductId2 = "syveria.mymomo.ac1";   // 컨텐츠 추가

    /// <summary>
    /// 액션 델리게이트
    /// </summary>
    private static System.Action<bool> cu;

    /// <summary>
    /// 구매 가능 여부
    /// </summary>
    /// <returns></returns>
    private bool IsInitialized()
    {
        // Both are assigned together in OnInitialized, so both are set or neither is. Until then,
        // buying and restoring do nothing.
        return storeController != null && extensionProvider != null;
    }

    /// <summary>
    /// 초기화
    /// </summary>
    void Awake()
    {
        /// 싱글톤 오브젝트 SingleTon 변수에 입력
        S_Singleton = Singleton.instance;

        // 3, 4 는 아마존, 원스토어
        if (S_Singleton.GetMarket() > 2) return;

        // 애플 스토어가 아니면 리스토어 버튼 숨김
        if (S_Singleton.GetMarket() != 2) GO_Restore.SetActive(false);

        // 인앱 구매 처리 초기화
        InitializePurchasing();
    }

    /// <summary>
    /// 파기 시 메모리에서 제외
    /// </summary>
    void OnDestroy()
    {
        S_Singleton = null;
        SC_Sounds = null;
        GO_Panel = null;
        GO_Window = null;
        GO_Restore = null;
        Txt_Restore = null;

        GC_Controller = null;
    }

    /// <summary>
    /// 활성화 시 호출
    /// </summary>
    void OnEnable()
    {
        GO_Panel.SetActive(true);
        // Rebuilds every label on each enable, using whichever system language is current.
        InitLanguage();
    }

    /// <summary>
    /// 비활성화 시 호출
    /// </summary>
    void OnDisable()
    {
        GO_Panel.SetActive(false);
    }

    /// <summary>
    /// 언어 초기화
    /// </summary>
    private void InitLanguage()
    {
        string language = Application.systemLanguage.ToString();

        // Compares the SystemLanguage enum name. Any language other than Korean or Japanese gets
        // the English texts.
        if (language.Equals("Korean"))
        {
            sPurchased = "구매완료";

            Txt_InAppTitle[0].text = "광고제거";
            Txt_InAppExplation[0].text = "광고를 제거합니다.";

            Txt_InAppTitle[1].text = "컨텐츠 추가";
            // The numbers are concatenated as text, so this shows "2" twice.
            Txt_InAppExplation[1].text = "에피소드 " + 2 + " 개와 모모 " + 2 + " 종이 추가됩니다.";

            Txt_Restore.text = "구매내역 복구";
        }
        else if (language.Equals("Japanese"))
        {
            sPurchased = "購入完了";

            Txt_InAppTitle[0].text = "広告削除";
            Txt_InAppExplation[0].text = "広告を削除します。";

            Txt_InAppTitle[1].text = "コンテンツの追加";
            Txt_InAppExplation[1].text = "エピソード" + 2 + "個とモモ" + 2 + "種が追加されます。";

            Txt_Restore.text = "購入履歴の回復";
        }
        else
        {
            sPurchased = "Purchased";

            Txt_InAppTitle[0].text = "NO Ads";
            Txt_InAppExplation[0].text = "It removes ads.";

            Txt_InAppTitle[1].text = "Additional Contents";
            Txt_InAppExplation[1].text = "Two episodes and two Momo are added.";

            Txt_Restore.text = "Restore Purchase";
        }

        // 이미 구매했으면 비구매 대신 "구매완료" 라는 메세지 보여줌
        if (S_Singleton.GetNoAds())
            Txt_InAppCash[0].text = sPurchased;
        // Only purchased items are overwritten here. Unpurchased items keep whatever price text
        // InitCash last set.
        if (S_Singleton.GetAC1())
            Txt_InAppCash[1].text = sPurchased;
    }

    /// <summary>
    /// 현금 구매 시 표시 가격 초기화
    /// </summary>
    private void InitCash()
    {
        // 광고 제거 초기화
        if (!S_Singleton.GetNoAds())
            Txt_InAppCash[0].text = "" + storeController.products.WithID(sProductId1).metadata.localizedPriceString;
        else
            Txt_InAppCash[0].text = sPurchased;

        // 컨텐츠 추가 초기화
        if (!S_Singleton.GetAC1())
            Txt_InAppCash[1].text = "" + storeController.products.WithID(sProductId2).metadata.localizedPriceString;
        else
            Txt_InAppCash[1].text = sPurchased;
    }

    /// <summary>
    /// 업데이트 (인앱 항목)
    /// 팝업창이 보여져 있을 때 Back 키 누르면 팝업창 숨김
    /// </summary>
    void Update () {
        // Escape is also the Android back key. It is handled only while the popup is flagged as
        // shown.
        if (S_Singleton.GetShowInAppPopup() && Input.GetKeyDown(KeyCode.Escape))
        {
            // 클릭 사운드 재생
            SC_Sounds.PlayClick();
            
            // 팝업창 숨김 연출
            GO_Window.transform.DOScale(new Vector3(0, 0, 0), 0.4f).SetEase(Ease.InBack).SetUpdate(true);
            // SetUpdate(true) lets the tweens run on unscaled time, so they play while the game is
            // paused. Only the fade carries the completion callback.
            GO_Window.GetComponent<Image>().DOFade(0, 0.4f).SetEase(Ease.Linear).OnComplete(CallbackShowOff).SetUpdate(true);
        }
	}

    /// <summary>
    /// 닫기 버튼 (이벤트)
    /// </summary>
    public void OnClickClose()
    {
        // 클릭 사운드 재생
        SC_Sounds.PlayClick();

        // 팝업창 숨김 연출
        GO_Window.transform.DOScale(new Vector3(0, 0, 0), 0.4f).SetEase(Ease.InBack).SetUpdate(true);
        GO_Window.GetComponent<Image>().DOFade(0, 0.4f).SetEase(Ease.Linear).OnComplete(CallbackShowOff).SetUpdate(true);
    }

    /// <summary>
    /// 연출 종료 시 호출
    /// </summary>
    public void CallbackShowOff()
    {
        // 타임스케일 원상복귀
        Time.timeScale = 1;
        // 일시정지 해제
        SC_Sounds.ResumeLoopSound();
        // 팝업창 보여짐 상태 false
        S_Singleton.SetShowInAppPopup(false);
        // Deactivated only after the tween ends, so the close animation stays visible.
        GO_Window.SetActive(false);
    }

    /// <summary>
    /// 인앱 구매처리 초기화
    /// </summary>
    public void InitializePurchasing()
    {
        // Initializing again would register the store listener twice.
        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // 광고제거, 컨텐츠 추가는 비소모성 아이템
        builder.AddProduct(sProductId1, ProductType.NonConsumable);
        // Non-consumable items stay owned in the store account, so they can be restored and are
        // delivered again on restore.
        builder.AddProduct(sProductId2, ProductType.NonConsumable);

        // This runs asynchronously. The result arrives through OnInitialized or
        // OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// 구매 버튼 (이벤트)
    /// </summary>
    /// <param name="iParam"></param>
    public void OnClickBuyProduct(int iParam)
    {
        // 0 is ad removal and 1 is extra content. Any other value does nothing.
        switch(iParam)
        {
            // 광고제거
            case 0:
                // 이미 구매됐으면 무시
                if (S_Singleton.GetNoAds())
                    break;

                BuyProductID(sProductId1);  
                break;

            // 컨텐츠 추가
            case 1:
                if (S_Singleton.GetAC1())
                    break;

                BuyProductID(sProductId2);
                break;
        }
    }

    /// <summary>
    /// 구매 처리
    /// </summary>
    /// <param name="productId"></param>
    public void BuyProductID(string productId)
    {
        // Any exception simply leaves no purchase started, with no message to the player.
        try
        {
            if (IsInitialized())
            {
                Product product = storeController.products.WithID(productId);
                // Unknown or currently unavailable products are ignored.
                if (product != null && product.availableToPurchase)
                {
                    // The outcome arrives later through ProcessPurchase or OnPurchaseFailed.
                    storeController.InitiatePurchase(product);
                }
            }
        }
        catch (System.Exception)
        {
        }
    }

	// 리스토어 버튼 (이벤트)
    public void AppleRestoreProduct()
    {
        // Store controller has been initialized
        if (!IsInitialized())
            return;

        // 리스토어는 애플에서만 필요한 기능이고, 다른 플랫폼에서는 수행x
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // iOS and macOS 
            var apple = extensionProvider.GetExtension<IAppleExtensions>();

            // The result callback is empty. Restored items are delivered through ProcessPurchase,
            // which sets the flags and labels.
            apple.RestoreTransactions((result) =>
            {
            });

            // Runs right away without waiting for the restore, so it reflects only the flags
            // already set.
            InitCash();
        }
    }

    // 스토어 업데이트에 응답하여 호출
    public void OnInitialized(IStoreController sc, IExtensionProvider ep)
    {
        storeController = sc;
        extensionProvider = ep;

        // Localized prices come from store metadata, which exists only after initialization.
        InitCash();
    }

    // 초기화 실패
    public void OnInitializeFailed(InitializationFailureReason reason)
    {
        GC_Controller.InAppInitFailed(reason.ToString());
    }

    // 구매 처리
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Becomes false only when the validator throws IAPSecurityException. Other exceptions
        // escape this method.
        bool validPurchase = true; // Presume valid for platforms with no R.V.
        
        /// 기기 유효성 체크
        var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);

        try
        {
            // The result is unused; only whether validation throws matters.
            var result = validator.Validate(args.purchasedProduct.receipt);
        }
        catch (IAPSecurityException)
        {
            validPurchase = false;
        }

        /// 유효성 체크 통과 시 아래 실행
        if (validPurchase)
        {
            switch (args.purchasedProduct.definition.id)
            {
                case sProductId1:
                    // 이미 구매했으면 무시
                    if (!S_Singleton.GetNoAds())
                    {
                        S_Singleton.SetNoAds(true);
                        Txt_InAppCash[0].text = sPurchased;

                        // The guard means a repeated delivery, such as a restore, notifies the
                        // controller only once.
                        GC_Controller.PurchasedNoAds();
                    }

                    break;

                // 잠금해제 1.  1,2 에피소드 추가, 모모 추가
                case sProductId2:
                    // Has no guard, because setting the flag again on a repeated delivery changes
                    // nothing.
                    S_Singleton.SetAC1(true);
                    Txt_InAppCash[1].text = sPurchased;
                    break;
            }
        }

        // Complete is returned even for an invalid receipt. The store then finishes the
        // transaction without anything being granted.
        return PurchaseProcessingResult.Complete;
    }

    // 구매 실패
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        IC_Info.FailBuyInapp(failureReason.ToString());
    }
}
