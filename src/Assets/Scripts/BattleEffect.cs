/*
 * Hides the hit, explosion and ghost effect objects on request. After an explosion, it calls the
 * destroy routine of one enemy, chosen by an index set through SetType.
 */
using UnityEngine;

public class BattleEffect : MonoBehaviour
{
    /// <summary>
    /// Shared by PostExplosion and PostQExplosion. SetType must run first, and the index must fit
    /// whichever array the called method uses: Enemies has five entries and QEnemies three.
    /// </summary>
    private int iType;

    public Enemy[] Enemies;
    public QEnemy[] QEnemies;
    public GameObject GO_Hit;
    public GameObject GO_Explosion;
    public GameObject GO_QExplosion;
    public GameObject GO_GhostLeft;
    public GameObject GO_GhostRight;

    void OnDestroy()
    {
        for (int i = 0; i < 5; i++)
        {
            Enemies[i] = null;
        }
        for (int i = 0; i < 3; i++)
        {
            QEnemies[i] = null;
        }
        GO_Hit = null;
        GO_Explosion = null;
        GO_QExplosion = null;
        GO_GhostLeft = null;
        GO_GhostRight = null;
    }

    public void SetType(int iParam)
    {
        iType = iParam;
    }

    public void HideHit()
    {
        GO_Hit.SetActive(false);
    }

    public void HideExplosion()
    {
        GO_Explosion.SetActive(false);
    }

    public void HideQExplosion()
    {
        GO_QExplosion.SetActive(false);
    }

    public void PostExplosion()
    {
        Enemies[iType].DestroyedEnemy();
    }

    public void PostQExplosion()
    {
        QEnemies[iType].DestroyedQEnemy();
    }

    public void CallbackHideGhostLeft()
    {
        GO_GhostLeft.SetActive(false);
    }

    public void CallbackHideGhostRight()
    {
        GO_GhostRight.SetActive(false);
    }
}
