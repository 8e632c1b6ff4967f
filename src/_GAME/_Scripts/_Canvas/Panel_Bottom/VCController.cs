/*
 * Shows a popup of twelve buttons that unlock with the player's level. Each enable relocks all
 * twelve, then SetupVC maps the level to a count and unlocks that many from the start of the
 * arrays. Closing by button or Escape scales and fades the window on unscaled time, then restores
 * the time scale, the loop sound and the popup flag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;

public class VCController : MonoBehaviour
{
    Singleton S_Singleton;
    public SoundsController SC_Sounds;

    public GameObject GO_Panel;
    public GameObject GO_Window;
    public Button[] Btn_VC;
    public GameObject[] GO_Lock;

    void Awake()
    {
        S_Singleton = Singleton.instance;
    }

    void OnDestroy()
    {
        S_Singleton = null;
        SC_Sounds = null;
        GO_Panel = null;
        GO_Window = null;
        // Btn_VC and GO_Lock must each hold at least twelve entries.
        for(int i = 0; i < 12; i++) {
            Btn_VC[i] = null;
            GO_Lock[i] = null;
        }
    }

    void OnEnable()
    {
        SetupVC();
        GO_Panel.SetActive(true);
    }

    void OnDisable()
    {
        GO_Panel.SetActive(false);
    }

    void Update()
    {
        if ((bool)S_Singleton.GetShowVCPopup() &&
            Input.GetKeyDown(KeyCode.Escape))
        {
            SC_Sounds.PlayClick();

            GO_Window.transform.DOScale(Vector3.zero, 0.4f).SetEase(Ease.InBack).SetUpdate(true);
            // The 0.4 s fade's completion drives the close; the scale tween runs alongside it with
            // no callback.
            GO_Window.GetComponent<Image>().DOFade(0f, 0.4f).SetEase(Ease.Linear).SetUpdate(true).OnComplete(CallbackShowOff);
        }
    }

    public void OnClickClose()
    {
        SC_Sounds.PlayClick();

        GO_Window.transform.DOScale(Vector3.zero, 0.4f).SetEase(Ease.InBack).SetUpdate(true);
        GO_Window.GetComponent<Image>().DOFade(0f, 0.4f).SetEase(Ease.Linear).SetUpdate(true).OnComplete(CallbackShowOff);
    }

    public void CallbackShowOff()
    {
        Time.timeScale = 1f;
        SC_Sounds.ResumeLoopSound();
        S_Singleton.SetShowVCPopup(false);
        GO_Window.SetActive(false);
    }

    void SetupVC()
    {
        for(int i = 0; i < 12; i++)
        {
            // Disabling the Button component, rather than deactivating its object, leaves the
            // button visible under its lock overlay while it stops responding to clicks.
            Btn_VC[i].enabled = false;
            GO_Lock[i].SetActive(true);
        }

        int iLevel = (int)S_Singleton.GetLevel();
        int iVC = 0;

        // Levels map in steps. For example, level 8 gives 4, level 10 gives 6 and level 20 gives
        // 12. Any level below 3 gives 1. A level above 20 matches no branch, so iVC stays 0 and
        // all twelve stay locked.
        if (iLevel < 3)
        {
            iVC = 1;
        } else if (iLevel >= 3 && iLevel < 5) {
            iVC = 2;
        } else if (iLevel >= 5 && iLevel < 7) {
            iVC = 3;
        } else if (iLevel >= 7 && iLevel < 9) {
            iVC = 4;
        } else if (iLevel == 9) {
            iVC = 5;
        } else if (iLevel == 10) {
            iVC = 6;
        } else if (iLevel >= 11 && iLevel < 13) {
            iVC = 7;
        } else if (iLevel >= 13 && iLevel < 15) {
            iVC = 8;
        } else if (iLevel >= 15 && iLevel < 17) {
            iVC = 9;
        } else if (iLevel >= 17 && iLevel < 19) {
            iVC = 10;
        } else if (iLevel == 19) {
            iVC = 11;
        } else if (iLevel == 20) {
            iVC = 12;
        }

        // Unlocks the first iVC entries, indices 0 to iVC-1.
        for (int i = 0; i < iVC; i++)
        {
            Btn_VC[i].enabled = true;
            GO_Lock[i].SetActive(false);
        }
    }
}
