/*
 * Shows a status popup for one of eight characters: its localized name, a portrait reflecting
 * sickness or hunger, hunger and chak sliders, and liked and disliked food icons. SetChar must
 * store the index before the object is enabled, because OnEnable calls LoadChar, which reads it;
 * OnDisable hides that portrait and clears the flags so the next opening starts fresh. Closing, by
 * button or Escape, shrinks and fades the window, then CallbackShowOff restores time scale,
 * resumes looping sound and clears the singleton's popup flag. The bye button opens the farewell
 * window only when the game controller reports more than one character.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class StatusController : MonoBehaviour {
    private Singleton S_Singleton;

    public SoundsController SC_Sounds;
    public ByeController B_Controller;
    public GameController GC_Controller;
    public InfoController IC_Controller;
    
    /// <summary>
    /// Sprite sheets loaded once in Awake; LoadChar picks from them by position, so the order of
    /// the loaded sprites fixes which image each index shows.
    /// </summary>
    private Sprite[] Spr_ImagesStatus;
    private Sprite[] Spr_ImagesUI;

    public GameObject GO_Panel;
	public GameObject GO_Window;
    public GameObject GO_WindowBye;

    /// <summary>
    /// Holds the SystemLanguage enum name, such as "Korean" or "Japanese"; any other value falls
    /// back to the English labels.
    /// </summary>
    private string sLanguage;
    private int iChar;

    public GameObject[] GO_Img_Momo;

	public Text Txt_Name;
    public GameObject GO_Sick;
    public GameObject GO_Hungry;
    public Text Txt_Sick;
    public Text Txt_Hungry;

    public Character[] GO_Char;

    public Slider Sli_Chak;
    public Slider Sli_Hungry;

    /// <summary>
    /// Set only by LoadChar and reset in OnDisable, so they describe the character currently shown.
    /// </summary>
    private bool bDisease;
    private bool bHungry;

    public Image Img_FoodLike1;
    public Image Img_FoodLike2;
    public Image Img_FoodLike3;
    public Image Img_FoodDislike1;
    public Image Img_FoodDislike2;
    public Image Img_FoodDislike3;

    public GameObject GO_Bye;
    public GameObject GO_AdultWindow;

    void Awake(){
        S_Singleton = Singleton.instance;

        sLanguage = Application.systemLanguage.ToString();

        // Both sub-windows start hidden; OnClickBye opens the bye window.
        GO_WindowBye.SetActive(false);
        GO_AdultWindow.SetActive(false);

        Spr_ImagesStatus = Resources.LoadAll<Sprite>("Img_Status&Battle/Status");
        Spr_ImagesUI = Resources.LoadAll<Sprite>("Img_UI/UI");
    }

    void OnDestroy(){
        S_Singleton = null;
        SC_Sounds = null;
        B_Controller = null;
        GC_Controller = null;
        IC_Controller = null;
        GO_Panel = null;
        GO_Window = null;
        GO_WindowBye = null;

        // Clears the first eight entries of each array, matching the eight character indices
        // LoadChar handles.
        for(int i=0; i<8; i++){
            GO_Img_Momo[i] = null;
            GO_Char[i] = null;
        }

        Txt_Name = null;
        GO_Sick = null;
        GO_Hungry = null;
        Txt_Sick = null;
        Txt_Hungry = null;
        Sli_Chak = null;
        Sli_Hungry = null;

        Img_FoodLike1 = null;
        Img_FoodLike2 = null;
        Img_FoodLike3 = null;
        Img_FoodDislike1 = null;
        Img_FoodDislike2 = null;
        Img_FoodDislike3 = null;

        GO_Bye = null;
        GO_AdultWindow = null;
    }

    void OnEnable(){
        LoadChar();

        GO_Panel.SetActive(true);
    }

    void OnDisable(){
        GO_Panel.SetActive(false);

        // Hides only the portrait at the current index, so iChar must not change while the popup
        // is open or the earlier portrait stays visible.
        GO_Img_Momo[iChar].SetActive(false);
		GO_Sick.SetActive(false);
		GO_Hungry.SetActive(false);

        bDisease = false;
        bHungry = false;
    }

	void Update () {
        // Escape closes this popup only when it is the topmost one: status showing and neither the
        // info nor the bye popup over it.
        if(!(bool)S_Singleton.GetShowInfoPopup() && !(bool)S_Singleton.GetShowByePopup() && (bool)S_Singleton.GetShowStatusPopup()){
            if(Input.GetKeyDown(KeyCode.Escape)){
                SC_Sounds.PlayClick();

                // SetUpdate(true) runs the tweens on unscaled time, so they play even while
                // Time.timeScale is 0; the fade's completion calls CallbackShowOff, which sets it
                // back to 1.
                GO_Window.transform.DOScale(Vector3.zero, 0.4f).SetEase(Ease.InBack).SetUpdate(true);
                GO_Window.GetComponent<Image>().DOFade(0f, 0.4f).SetEase(Ease.Linear).OnComplete(CallbackShowOff).SetUpdate(true);
            }
        }
    }

    public void SetChar(int iParam){
        iChar = iParam;
	}

	/// <summary>
	/// Fills every part of the popup for iChar, which must be 0–7: name and status labels by
	/// language, then the flags, portrait, sliders, food icons and bye button.
	/// </summary>
	void LoadChar(){
        // 언어에 따른 이름 표시 변경 //
        
        if(sLanguage.Equals("Korean")){
            if(iChar == 0){ Txt_Name.text = "하하"; }
            else if(iChar == 1){ Txt_Name.text = "미미"; }
            else if(iChar == 2){ Txt_Name.text = "카카"; }
            else if(iChar == 3){ Txt_Name.text = "후후"; }
            else if(iChar == 4){ Txt_Name.text = "나나"; }
            else if(iChar == 5){ Txt_Name.text = "비비"; }
            else if(iChar == 6){ Txt_Name.text = "바바"; }
            else if(iChar == 7){ Txt_Name.text = "키키"; }
            
            Txt_Sick.text = "아픔";
            Txt_Hungry.text = "배고픔";
        }else if(sLanguage.Equals("Japanese")){
            if(iChar == 0){ Txt_Name.text = "ハハ"; }
            else if(iChar == 1){ Txt_Name.text = "ミミ"; }
            else if(iChar == 2){ Txt_Name.text = "カカ"; }
            else if(iChar == 3){ Txt_Name.text = "フフ"; }
            else if(iChar == 4){ Txt_Name.text = "ナナ"; }
            else if(iChar == 5){ Txt_Name.text = "ビビ"; }
            else if(iChar == 6){ Txt_Name.text = "ババ"; }
            else if(iChar == 7){ Txt_Name.text = "キキ"; }
            
            Txt_Sick.text = "病気";
            Txt_Hungry.text = "ペコペコ";
        }else{
            if(iChar == 0){ Txt_Name.text = "HAHA"; }
            else if(iChar == 1){ Txt_Name.text = "MIMI"; }
            else if(iChar == 2){ Txt_Name.text = "KAKA"; }
            else if(iChar == 3){ Txt_Name.text = "HUHU"; }
            else if(iChar == 4){ Txt_Name.text = "NANA"; }
            else if(iChar == 5){ Txt_Name.text = "BIBI"; }
            else if(iChar == 6){ Txt_Name.text = "BABA"; }
            else if(iChar == 7){ Txt_Name.text = "KIKI"; }
            
            Txt_Sick.text = "Sick";
            Txt_Hungry.text = "Hungry";
        }
        
        GO_Img_Momo[iChar].SetActive(true);

        // Sickness and hunger are checked independently, so both badges can show at once; a hunger
        // value under 30 counts as hungry.
        if(GO_Char[iChar].GetDisease()){
            bDisease = true;
            GO_Sick.SetActive(true);
        }

        if(GO_Char[iChar].GetHungry() < 30){
            bHungry = true;
            GO_Hungry.SetActive(true);
        }

        // Each character owns three consecutive status sprites: normal at 3*iChar, sick at
        // 3*iChar+1, hungry at 3*iChar+2. Sickness takes priority over hunger, so character 2
        // shows sprite 7 when sick, 8 when only hungry and 6 otherwise.
        if(bDisease){
            if(iChar == 0){
                GO_Img_Momo[iChar].GetComponent<Image>().sprite = Spr_ImagesStatus[1];
            }else if(iChar == 1){
                GO_Img_Momo[iChar].GetComponent<Image>().sprite = Spr_ImagesStatus[4];
            }else if(iChar == 2){
                GO_Img_Momo[iChar].GetComponent<Image>().sprite = Spr_ImagesStatus[7];
            }else if(iChar == 3){
                GO_Img_Momo[iChar].GetComponent<Image>().sprite = Spr_ImagesStatus[10];
            }else if(iChar == 4){
                GO_Img_Momo[iChar].GetComponent<Image>().sprite = Spr_ImagesStatus[13];
            }else if(iChar == 5){
                GO_Img_Momo[iChar].GetComponent<Image>().sprite = Spr_ImagesStatus[16];
            }else if(iChar == 6){
                GO_Img_Momo[iChar].GetComponent<Image>().sprite = Spr_ImagesStatus[19];
            }else if(iChar == 7){
                GO_Img_Momo[iChar].GetComponent<Image>().sprite = Spr_ImagesStatus[22];
            }
		}else if(bHungry){
            if(iChar == 0){
                GO_Img_Momo[iChar].GetComponent<Image>().sprite = Spr_ImagesStatus[2];
            }else if(iChar == 1){
                GO_Img_Momo[iChar].GetComponent<Image>().sprite = Spr_ImagesStatus[5];
            }else if(iChar == 2){
                GO_Img_Momo[iChar].GetComponent<Image>().sprite = Spr_ImagesStatus[8];
            }else if(iChar == 3){
                GO_Img_Momo[iChar].GetComponent<Image>().sprite = Spr_ImagesStatus[11];
            }else if(iChar == 4){
                GO_Img_Momo[iChar].GetComponent<Image>().sprite = Spr_ImagesStatus[14];
            }else if(iChar == 5){
                GO_Img_Momo[iChar].GetComponent<Image>().sprite = Spr_ImagesStatus[17];
            }else if(iChar == 6){
                GO_Img_Momo[iChar].GetComponent<Image>().sprite = Spr_ImagesStatus[20];
            }else if(iChar == 7){
                GO_Img_Momo[iChar].GetComponent<Image>().sprite = Spr_ImagesStatus[23];
            }
		}else{
            if(iChar == 0){
                GO_Img_Momo[iChar].GetComponent<Image>().sprite = Spr_ImagesStatus[0];
            }else if(iChar == 1){
                GO_Img_Momo[iChar].GetComponent<Image>().sprite = Spr_ImagesStatus[3];
            }else if(iChar == 2){
                GO_Img_Momo[iChar].GetComponent<Image>().sprite = Spr_ImagesStatus[6];
            }else if(iChar == 3){
                GO_Img_Momo[iChar].GetComponent<Image>().sprite = Spr_ImagesStatus[9];
            }else if(iChar == 4){
                GO_Img_Momo[iChar].GetComponent<Image>().sprite = Spr_ImagesStatus[12];
            }else if(iChar == 5){
                GO_Img_Momo[iChar].GetComponent<Image>().sprite = Spr_ImagesStatus[15];
            }else if(iChar == 6){
                GO_Img_Momo[iChar].GetComponent<Image>().sprite = Spr_ImagesStatus[18];
            }else if(iChar == 7){
                GO_Img_Momo[iChar].GetComponent<Image>().sprite = Spr_ImagesStatus[21];
            }
		}

        Sli_Hungry.value = GO_Char[iChar].GetHungry();
		Sli_Chak.value = GO_Char[iChar].GetChak();

        // Food values 0, 1 and 2 select UI sprites 0–2, 3–5 and 6–8 respectively; any other value
        // leaves the icons from the previous opening unchanged.
        if(GO_Char[iChar].GetFoodLike() == 0){
            Img_FoodLike1.sprite = Spr_ImagesUI[0];
            Img_FoodLike2.sprite = Spr_ImagesUI[1];
            Img_FoodLike3.sprite = Spr_ImagesUI[2];
        }else if(GO_Char[iChar].GetFoodLike() == 1){
            Img_FoodLike1.sprite = Spr_ImagesUI[3];
            Img_FoodLike2.sprite = Spr_ImagesUI[4];
            Img_FoodLike3.sprite = Spr_ImagesUI[5];
        }else if(GO_Char[iChar].GetFoodLike() == 2){
            Img_FoodLike1.sprite = Spr_ImagesUI[6];
            Img_FoodLike2.sprite = Spr_ImagesUI[7];
            Img_FoodLike3.sprite = Spr_ImagesUI[8];
        }
        
        if(GO_Char[iChar].GetFoodDislike() == 0){
            Img_FoodDislike1.sprite = Spr_ImagesUI[0];
            Img_FoodDislike2.sprite = Spr_ImagesUI[1];
            Img_FoodDislike3.sprite = Spr_ImagesUI[2];
        }else if(GO_Char[iChar].GetFoodDislike() == 1){
            Img_FoodDislike1.sprite = Spr_ImagesUI[3];
            Img_FoodDislike2.sprite = Spr_ImagesUI[4];
            Img_FoodDislike3.sprite = Spr_ImagesUI[5];
        }else if(GO_Char[iChar].GetFoodDislike() == 2){
            Img_FoodDislike1.sprite = Spr_ImagesUI[6];
            Img_FoodDislike2.sprite = Spr_ImagesUI[7];
            Img_FoodDislike3.sprite = Spr_ImagesUI[8];
        }

        // The bye button appears only when CalcChapter returns exactly 100.
        if(S_Singleton.CalcChapter() == 100){
            GO_Bye.SetActive(true);
        }else{
            GO_Bye.SetActive(false);
        }
    }

    public void OnClickClose(){
        SC_Sounds.PlayClick();

        GO_Window.transform.DOScale(Vector3.zero, 0.4f).SetEase(Ease.InBack).SetUpdate(true);
        GO_Window.GetComponent<Image>().DOFade(0f, 0.4f).SetEase(Ease.Linear).OnComplete(CallbackShowOff).SetUpdate(true);
    }

    /// <summary>
    /// Restores normal time, resumes looping sound and clears the status flag, which also stops
    /// Update from handling Escape for this popup; the window is deactivated last, after its close
    /// tween has finished.
    /// </summary>
    public void CallbackShowOff(){
        Time.timeScale = 1f;
        SC_Sounds.ResumeLoopSound();

        S_Singleton.SetShowStatusPopup(false);

        GO_Window.SetActive(false);
    }

    public void OnClickBye(){
        // Needs more than one character; otherwise the info controller reports the failure and the
        // bye window stays closed.
        if(GC_Controller.GetMomoCount() > 1){
            SC_Sounds.PlayClick();

            // Marking the bye popup as shown makes Update ignore Escape here while the farewell
            // window is on top.
            S_Singleton.SetShowByePopup(true);
            B_Controller.SetMomo(iChar);
            GO_WindowBye.SetActive(true);
        }else{
            IC_Controller.FailByeMomo();
        }
    }
}
