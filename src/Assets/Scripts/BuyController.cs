/*
 * Shows one building's name, and either its price or its owned state, in the purchase popup, and
 * buys it. BuildController calls SetBuilding with an index from 0 to 8 before the window opens,
 * and OnEnable grows the window in. OnClickBuy checks ownership and money, then saves the new
 * money and property in Singleton and refreshes BuildController's money text and property display.
 * Closing by the button, by Escape or after a purchase shrinks and fades the window on unscaled
 * time and clears the buy flag when the fade ends.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

// 부동산 구매 팝업 (BuildController.GO_WindowBuy)
public class BuyController : MonoBehaviour
{
    private Singleton S_Singleton;

    public SoundsController SC_Sounds;
    public BuildController BC_Controller;
    public InfoController IC_Controller;

    public GameObject GO_Panel;
    public GameObject GO_Window;
    public Text Txt_Name;
    public Text Txt_Price;

    /// <summary>
    /// The SystemLanguage name as a string; only "Korean" and "Japanese" get their own texts, and
    /// every other language falls back to English.
    /// </summary>
    private string sLanguage;
    /// <summary>
    /// Indexes both iPrice and the name arrays in GetName, so it must lie from 0 to 8 or those
    /// lookups throw.
    /// </summary>
    private int iBuilding;

    // 건물 가격 (수입: 50초마다 1000 * (n + 1) G, GameController.EarnBuildingMoney)
    private int[] iPrice = { 100000, 250000, 450000, 700000, 1000000, 1400000, 1900000, 2500000, 3200000 };

    void Awake()
    {
        S_Singleton = Singleton.instance;
        sLanguage = Application.systemLanguage.ToString();
    }

    void OnDestroy()
    {
        S_Singleton = null;
        SC_Sounds = null;
        BC_Controller = null;
        IC_Controller = null;
        GO_Panel = null;
        GO_Window = null;
        Txt_Name = null;
        Txt_Price = null;
    }

    void OnEnable()
    {
        GO_Panel.SetActive(true);

        // 닫을 때 줄인 창을 다시 연다
        GO_Window.transform.localScale = Vector3.zero;
        GO_Window.transform.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack).SetUpdate(true);
        GO_Window.GetComponent<Image>().DOFade(1f, 0.4f).SetEase(Ease.Linear).SetUpdate(true);
    }

    void OnDisable()
    {
        GO_Panel.SetActive(false);
    }

    void Update()
    {
        // Escape closes the popup only when no info popup lies over it.
        if (!(bool)S_Singleton.GetShowInfoPopup() && (bool)S_Singleton.GetShowBuyPopup())
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                OnClickClose();
            }
        }
    }

    // BuildController.OnClickBuilding1 ~ 9
    // (창이 열리기 전에 불리므로 Awake 전일 수 있다)
    public void SetBuilding(int iParam)
    {
        S_Singleton = Singleton.instance;
        sLanguage = Application.systemLanguage.ToString();
        iBuilding = iParam;
        ShowBuilding();
    }

    private void ShowBuilding()
    {
        Txt_Name.text = GetName(iBuilding);

        if (S_Singleton.GetProperty(iBuilding))
        {
            if (sLanguage.Equals("Korean"))
                Txt_Price.text = "보유중";
            else if (sLanguage.Equals("Japanese"))
                Txt_Price.text = "所有中";
            else
                Txt_Price.text = "Owned";
        }
        else
        {
            // For example, index 5 gives 1400000, shown as "1,400,000" with the current culture's
            // group separator.
            Txt_Price.text = string.Format("{0:#,###}", iPrice[iBuilding]);
        }
    }

    // button : 구매
    public void OnClickBuy()
    {
        int iMoney;

        // Pressing Buy on a building already owned just closes the popup and charges nothing.
        if (S_Singleton.GetProperty(iBuilding)) // 이미 보유
        {
            OnClickClose();
            return;
        }

        iMoney = (int)S_Singleton.GetMoney();

        // Equal money is enough: 100000 G buys building 0 and leaves exactly 0.
        if (iMoney < iPrice[iBuilding])
        {
            IC_Controller.FailBuyItem(0);
        }
        else
        {
            SC_Sounds.PlayBuy();
            iMoney -= iPrice[iBuilding];
            S_Singleton.SaveMoney(iMoney);
            S_Singleton.SaveProperty(iBuilding);
            // The "#,###" format turns 0 into an empty string, so zero is written out literally.
            if (iMoney == 0)
            {
                BC_Controller.Txt_Money.text = "0";
            }
            else
            {
                BC_Controller.Txt_Money.text = string.Format("{0:#,###}", iMoney);
            }
            // Runs after SaveProperty, so BuildController reads the new ownership.
            BC_Controller.SetProperty();

            GO_Window.transform.DOScale(Vector3.zero, 0.4f).SetEase(Ease.InBack).SetUpdate(true);
            // No click sound plays on this path; PlayBuy above takes its place.
            GO_Window.GetComponent<Image>().DOFade(0f, 0.4f).SetEase(Ease.Linear).SetUpdate(true).OnComplete(CallbackShowOff);
        }
    }

    // button : 닫기
    public void OnClickClose()
    {
        SC_Sounds.PlayClick();
        GO_Window.transform.DOScale(Vector3.zero, 0.4f).SetEase(Ease.InBack).SetUpdate(true);
        GO_Window.GetComponent<Image>().DOFade(0f, 0.4f).SetEase(Ease.Linear).SetUpdate(true).OnComplete(CallbackShowOff);
    }

    public void CallbackShowOff()
    {
        S_Singleton.SetShowBuyPopup(false);
        GO_Window.SetActive(false);
    }

    /// <summary>
    /// Each array follows the same order as iPrice, so one index names and prices the same
    /// building.
    /// </summary>
    private string GetName(int iParam)
    {
        if (sLanguage.Equals("Korean"))
        {
            string[] sName = { "오두막집", "고급주택", "슈퍼마켓", "종탑", "학교", "펜션", "고층빌딩", "헬스클럽", "메이플웍스" };
            return sName[iParam];
        }
        else if (sLanguage.Equals("Japanese"))
        {
            string[] sName = { "小屋", "高級住宅", "スーパーマーケット", "鐘塔", "学校", "ペンション", "高層ビル", "ジム", "メイプルワークス" };
            return sName[iParam];
        }
        else
        {
            string[] sName = { "Cottage", "Luxury House", "Supermarket", "Bell Tower", "School", "Pension", "Skyscraper", "Health Club", "Maple Works" };
            return sName[iParam];
        }
    }
}
