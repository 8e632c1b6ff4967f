using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

// 팁 창 (GameController.GO_TipWindow): GameController.OnClickTip 이 열고, 닫기 버튼이 닫는다
public class TipController : MonoBehaviour
{
    private Singleton S_Singleton;
    public SoundsController SC_Sounds;
    public GameObject GO_Window;

    void Start()
    {
        S_Singleton = Singleton.instance;
    }

    void OnDestroy()
    {
        S_Singleton = null;
        SC_Sounds = null;
        GO_Window = null;
    }

    public void OnClickClose()
    {
        SC_Sounds.PlayClick();
        GO_Window.transform.DOScale(Vector3.zero, 0.4f).SetUpdate(true).SetEase(Ease.InBack);
        GO_Window.GetComponent<Image>().DOFade(0f, 0.4f).SetEase(Ease.Linear).SetUpdate(true).OnComplete(CallbackShowOff);
    }

    public void CallbackShowOff()
    {
        Time.timeScale = 1f;
        SC_Sounds.ResumeLoopSound();
        S_Singleton.SetShowTipPopup(false);
        S_Singleton.SetAutoTip(false); // shown once; NextChapter sets it again for the new chapters' tips
        GO_Window.SetActive(false);
    }
}
