/*
 * Runs the popup that asks whether to say goodbye to a momo. OnEnable shows the panel and grows
 * the window in, and SetMomo records which momo the answer is about. Yes hands that momo to
 * AdultController and opens its window, while No, or Escape, shrinks the window away and then
 * clears the bye flag in Singleton. Every tween here runs on unscaled time, so it plays even while
 * Time.timeScale is 0.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

// 모모와 작별 팝업 (StatusController.GO_WindowBye)
public class ByeController : MonoBehaviour {
    private Singleton S_Singleton;

    public SoundsController SC_Sounds;
    public AdultController AC_Controller;

    public GameObject GO_Panel;
    public GameObject GO_Window;
    public GameObject GO_AdultWindow; // AdultController's window (its GO_Window)

    private int iMomo;

    void Awake(){
        S_Singleton = Singleton.instance;
    }

    void OnDestroy(){
        S_Singleton = null;
        SC_Sounds = null;
        AC_Controller = null;
        GO_Panel = null;
        GO_Window = null;
        GO_AdultWindow = null;
    }

    void OnEnable(){
        GO_Panel.SetActive(true);

        // 닫을 때 줄인 창을 다시 연다
        GO_Window.transform.localScale = Vector3.zero;
        GO_Window.transform.DOScale(1f, 0.4f).SetEase(Ease.OutBack).SetUpdate(true);
        GO_Window.GetComponent<Image>().DOFade(1f, 0.4f).SetEase(Ease.Linear).SetUpdate(true);
    }

    void OnDisable(){
        GO_Panel.SetActive(false);
    }

    void Update(){
        // Escape answers No only while this popup is the top one: an open info or adult popup
        // keeps the key from reaching it.
        if(!(bool)S_Singleton.GetShowInfoPopup() && !(bool)S_Singleton.GetShowAdultPopup() && (bool)S_Singleton.GetShowByePopup()){
            if(Input.GetKeyDown(KeyCode.Escape)){
                OnClickNo();
            }
        }
    }

    // StatusController.OnClickBye
    public void SetMomo(int iParam){
        iMomo = iParam;
    }

    // button : 예 (어른 창을 열고, 열리면 일러스트를 보여준다)
    public void OnClickYes(){
        // Refuses a second Yes while the adult window is open; the flag is set just below, before
        // any tween starts, so repeated clicks during the 0.4 s opening are refused as well.
        if((bool)S_Singleton.GetShowAdultPopup()){
            return;
        }
        SC_Sounds.PlayClick();

        S_Singleton.SetShowAdultPopup(true);
        // Passes the momo before the adult window is activated, so AdultController already holds
        // the index when its window appears and when CallbackShowIllur runs.
        AC_Controller.SetMomo(iMomo);
        GO_AdultWindow.SetActive(true);

        // CallbackShowIllur closes this window, the status window and their flags
        GO_AdultWindow.transform.localScale = Vector3.zero;
        GO_AdultWindow.transform.DOScale(1f, 0.4f).SetEase(Ease.OutBack).SetUpdate(true).OnComplete(AC_Controller.CallbackShowIllur);
        GO_AdultWindow.GetComponent<Image>().DOFade(1f, 0.4f).SetEase(Ease.Linear).SetUpdate(true);
    }

    // button : 아니오
    public void OnClickNo(){
        // No is ignored while the adult window is open, so it cannot shrink this window from under
        // it.
        if((bool)S_Singleton.GetShowAdultPopup()){
            return;
        }
        SC_Sounds.PlayClick();

        GO_Window.transform.DOScale(Vector3.zero, 0.4f).SetEase(Ease.InBack).SetUpdate(true);
        GO_Window.GetComponent<Image>().DOFade(0f, 0.4f).SetEase(Ease.Linear).OnComplete(CallbackShowOff).SetUpdate(true);
    }

    public void CallbackShowOff(){
        // The bye flag stays true for the whole 0.4 s fade and only drops here, once the window is
        // gone.
        S_Singleton.SetShowByePopup(false);
        GO_Window.SetActive(false);
    }
}
