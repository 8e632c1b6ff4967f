using UnityEngine;

/// <summary>
/// 각종 게임 이펙트 스크립트
/// </summary>
public class GameEffect : MonoBehaviour {

    /// <summary>
    /// 레벨업 이펙트 오브젝트
    /// </summary>
    public GameObject GO_LevelUp;
    /// <summary>
    /// 전장 이펙트 오브젝트
    /// </summary>
    public GameObject GO_EMP;
    /// <summary>
    /// 모모 박스 별 이펙트 오브젝트
    /// </summary>
    public GameObject GO_MomoBoxStar1, GO_MomoBoxStar2;
    /// <summary>
    /// 모모 업그레이드 이펙트 오브젝트
    /// </summary>
    public GameObject GO_Upgrade;

    /// <summary>
    /// 게임 컨트롤러 스크립트
    /// </summary>
    public GameController GC_Controller;

    /// <summary>
    /// 파기 시 메모리에서 제외
    /// </summary>
    private void OnDestroy()
    {
        GO_LevelUp = null;
        GO_EMP = null;
        GO_MomoBoxStar1 = null;
        GO_MomoBoxStar2 = null;
        GO_Upgrade = null;

        GC_Controller = null;
    }

    /// <summary>
    /// 레벨업 이펙트 비활성화 (이벤트)
    /// 레벨업 시 호출
    /// </summary>
    public void LevelUpHide()
    {
        // Hide the effect first, then let the controller apply the level-up, so the level-up logic
        // runs only once the effect has finished.
        GO_LevelUp.SetActive(false);
        GC_Controller.LevelUp();
    }

    /// <summary>
    /// 전장 이펙트 비활성화 (이벤트)
    /// </summary>
    public void EMPHide()
    {
        // The battle starts only after this effect is hidden. Until this event fires, the battle
        // is not started from here.
        GO_EMP.SetActive(false);
        GC_Controller.BattleStart();
    }

    /// <summary>
    /// 모모 박스 별 이펙트1 비활성화 (이벤트)
    /// </summary>
    public void MomoBoxStar1Hide()
    {
        GO_MomoBoxStar1.SetActive(false);
    }
    /// <summary>
    /// 모모 박스 별 이펙트2 비활성화 (이벤트)
    /// </summary>
    public void MomoBoxStar2Hide()
    {
        GO_MomoBoxStar2.SetActive(false);
    }

    /// <summary>
    /// 모모 업그레이드 이펙트 비활성화 (이벤트)
    /// </summary>
    public void UpgradeHide()
    {
        GO_Upgrade.SetActive(false);
    }
}
