/*
 * Drives one quest enemy chosen from GO_QuestEnemy by index: SetQEnemy spawns type 0 or 1 with
 * level-scaled HP, and SetQBoss spawns type 2 at a random side. Each spawn starts a coroutine that
 * waits for the enemy's Animator, then runs its movement and attack. iEnemyType and iHP are shared
 * by every later call, so a Set method must run first. DamagedQEnemy subtracts charm-scaled damage
 * and shows the explosion at zero HP. DestroyedQEnemy and HideEnemy report the outcome to
 * GameController, and the timed steps recheck iHP so a dead enemy stops acting.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class QEnemy : MonoBehaviour
{
	/// <summary>
	/// Integer values written to the Animator's "state" parameter: Moving 0, Attack 1, Escape 2.
	/// </summary>
	private enum State
	{
		Moving,
		Attack,
		Escape
	}

	private Singleton S_Singleton;

	public SoundsController SC_Sounds;

	public GameController GC_Controller;

	private int iHP;

	/// <summary>
	/// Starts at -1 and indexes GO_QuestEnemy, so SetQEnemy or SetQBoss must set it before any
	/// method that uses it.
	/// </summary>
	private int iEnemyType = -1;

	public GameObject GO_HitEffect;

	public GameObject GO_ExplosionQEffect;

	/// <summary>
	/// Index 0 and 1 are regular enemies and index 2 is the boss, matching iEnemyType.
	/// </summary>
	public GameObject[] GO_QuestEnemy;

	private Animator A_State;

	/// <summary>
	/// Set to the spawn point for the hit effect, then overwritten with the enemy's current
	/// position when it dies.
	/// </summary>
	private Vector3 V_BattleEffect;

	private Vector3 V_EnemyPosition;

	/// <summary>
	/// Keeps the spawn point so QEnemy02 can compute its landing height.
	/// </summary>
	private Vector3 V_Momo;

	/// <summary>
	/// Applied as the boss's localScale; the sign of x mirrors the sprite toward its direction of
	/// travel.
	/// </summary>
	private Vector3 V_GhostRotation;

	/// <summary>
	/// Opaque white, restored to the boss Image after its fade-out so the next spawn is visible.
	/// </summary>
	private Color C_Original;

	public GameObject GO_GhostEffectLeft;

	public GameObject GO_GhostEffectRight;

	private void Awake()
	{
		this.S_Singleton = Singleton.instance;
		this.A_State = base.GetComponentInChildren<Animator>();
		this.V_EnemyPosition = (this.V_Momo = (this.V_BattleEffect = new Vector3(0f, 0f)));
		this.V_GhostRotation = new Vector3(1f, 1f);
		this.C_Original = new Color(1f, 1f, 1f, 1f);
	}

	private void OnDestroy()
	{
		this.S_Singleton = null;
		this.SC_Sounds = null;
		this.GC_Controller = null;
		this.GO_HitEffect = null;
		this.GO_ExplosionQEffect = null;
		for (int i = 0; i < 3; i++)
		{
			this.GO_QuestEnemy[i] = null;
		}
		this.GO_GhostEffectLeft = null;
		this.GO_GhostEffectRight = null;
	}

	public void AnimationMoving()
	{
		this.A_State.SetInteger("state", (int)State.Moving);
	}

	public void AnimationAttack()
	{
		this.A_State.SetInteger("state", (int)State.Attack);
	}

	public void AttackDamage()
	{
		this.SC_Sounds.PlayHit();
		this.GO_HitEffect.transform.localPosition = this.V_BattleEffect;
		this.GO_HitEffect.SetActive(true);
		this.GC_Controller.QEnemyAttack();
	}

	public void EscapeEnemy()
	{
		// Type 0 plays its escape animation, and type 1 flies up to y 800 over 1 s before
		// HideEnemy. The boss leaves through the fade in AllAttack instead.
		if (this.iEnemyType == 0)
		{
			this.A_State.SetInteger("state", (int)State.Escape);
		}
		else if (this.iEnemyType == 1)
		{
			this.V_EnemyPosition = this.GO_QuestEnemy[this.iEnemyType].transform.localPosition;
			this.V_EnemyPosition.y = 800f;
			this.GO_QuestEnemy[this.iEnemyType].transform.DOLocalMove(this.V_EnemyPosition, 1f, false).SetEase(Ease.InBack).OnComplete(this.HideEnemy)
				.SetAutoKill(true);
		}
	}

	/// <summary>
	/// Reached from the escape tween or the boss fade; the boss reports PostQAEnemy and the others
	/// report PostQEnemy.
	/// </summary>
	public void HideEnemy()
	{
		this.GO_QuestEnemy[this.iEnemyType].SetActive(false);
		if (this.iEnemyType == 2)
		{
			this.GC_Controller.PostQAEnemy();
		}
		else
		{
			this.GC_Controller.PostQEnemy();
		}
	}

	public void SetQEnemy(int iParam, Vector3 V_Position)
	{
		// HP example at level 2: type 0 gets 320 + 2*150 = 620, and type 1 gets 1800 + 300 = 2100.
		int iLevel = (int)this.S_Singleton.GetLevel();
		this.iEnemyType = iParam;
		// V_Momo and V_BattleEffect keep the raw spawn point, while V_EnemyPosition is offset per
		// type below.
		this.V_EnemyPosition = (this.V_Momo = (this.V_BattleEffect = V_Position));
		this.GO_HitEffect.GetComponent<BattleEffect>().SetType(this.iEnemyType);
		this.GO_ExplosionQEffect.GetComponent<BattleEffect>().SetType(this.iEnemyType);
		if (this.iEnemyType == 0)
		{
			this.iHP = 320 + iLevel * 150;
			// Type 0 appears 60 units right of and 20 below the given point.
			this.V_EnemyPosition.x = this.V_EnemyPosition.x + 60f;
			this.V_EnemyPosition.y = this.V_EnemyPosition.y - 20f;
		}
		else if (this.iEnemyType == 1)
		{
			this.iHP = 1800 + iLevel * 150;
			// Type 1 keeps the spawn x but starts high at y 720; QEnemy02 then drops it toward the
			// spawn point.
			this.V_EnemyPosition.y = 720f;
		}
		this.GO_QuestEnemy[this.iEnemyType].transform.localPosition = this.V_EnemyPosition;
		this.GO_QuestEnemy[this.iEnemyType].SetActive(true);
		if (this.iEnemyType == 0)
		{
			base.StartCoroutine("QEnemy01");
		}
		else if (this.iEnemyType == 1)
		{
			base.StartCoroutine("QEnemy02");
		}
	}

	public void SetQBoss()
	{
		this.iEnemyType = 2;
		this.GO_ExplosionQEffect.GetComponent<BattleEffect>().SetType(this.iEnemyType);
		// The integer Random.Range excludes its maximum, so this gives 0 or 1 (left or right), and
		// the next call gives y from -200 to 200. Boss HP is fixed and not level-scaled.
		int iRand = Random.Range(0, 2);
		this.iHP = 14000;
		if (iRand == 0)
		{
			this.V_EnemyPosition.x = 600f;
		}
		else
		{
			this.V_EnemyPosition.x = -600f;
		}
		iRand = Random.Range(-200, 201);
		this.V_EnemyPosition.y = iRand;
		this.GO_QuestEnemy[this.iEnemyType].transform.localPosition = this.V_EnemyPosition;
		this.GO_QuestEnemy[this.iEnemyType].SetActive(true);
		base.StartCoroutine("QEnemy03");
	}

	public void DamagedQEnemy()
	{
		// Example: charm 3 gives 150 per hit, so the 14000-HP boss needs 94 hits.
		int iDamage = 50 * (int)this.S_Singleton.GetCharm();
		this.iHP -= iDamage;
		if (this.iHP <= 0)
		{
			// Uses the enemy's current transform because it may have moved since spawning.
			this.V_BattleEffect = this.GO_QuestEnemy[this.iEnemyType].transform.localPosition;
			this.GC_Controller.SetEnemyExp(this.V_BattleEffect);
			this.GO_ExplosionQEffect.transform.localPosition = this.V_BattleEffect;
			this.GO_ExplosionQEffect.SetActive(true);
		}
	}

	public void DestroyedQEnemy()
	{
		this.GO_QuestEnemy[this.iEnemyType].SetActive(false);
		this.SC_Sounds.PlayChange();
		if (this.iEnemyType != 2)
		{
			this.GC_Controller.WinQEnemy();
		}
		else
		{
			this.GC_Controller.WinQBoss();
		}
	}

	/// <summary>
	/// Polls the just-activated enemy's Animator each frame until it is initialized, then moves it
	/// and attacks 3 s later if it is still alive.
	/// </summary>
	private IEnumerator QEnemy01()
	{
		while (!this.GO_QuestEnemy[this.iEnemyType].GetComponent<Animator>().isInitialized)
		{
			yield return new WaitForEndOfFrame();
		}
		this.AnimationMoving();
		yield return new WaitForSeconds(3f);
		if (this.iHP > 0)
		{
			this.AnimationAttack();
		}
	}

	private IEnumerator QEnemy02()
	{
		// Landing target is 60 above the spawn y, so the enemy falls from 720 with an elastic 2 s
		// ease.
		this.V_EnemyPosition.y = this.V_Momo.y + 60f;
		while (!this.GO_QuestEnemy[this.iEnemyType].GetComponent<Animator>().isInitialized)
		{
			yield return new WaitForEndOfFrame();
		}
		this.AnimationMoving();
		this.GO_QuestEnemy[this.iEnemyType].transform.DOLocalMove(this.V_EnemyPosition, 2f, false).SetEase(Ease.OutElastic).OnComplete(this.CallbackQEnemy02)
			.SetAutoKill(true);
	}

	private void CallbackQEnemy02()
	{
		base.StartCoroutine("QEnemy02Attack");
	}

	/// <summary>
	/// Runs after the landing tween and attacks 3 s later only if HP remains.
	/// </summary>
	private IEnumerator QEnemy02Attack()
	{
		yield return new WaitForSeconds(3f);
		if (this.iHP > 0)
		{
			this.AnimationAttack();
		}
	}

	private IEnumerator QEnemy03()
	{
		while (!this.GO_QuestEnemy[this.iEnemyType].GetComponent<Animator>().isInitialized)
		{
			yield return new WaitForEndOfFrame();
		}
		this.AnimationMoving();
		this.SC_Sounds.PlayGhost();
		// Wander budget of 15 s spent on hops of 1 or 2 s each; a 2 s hop on the last second
		// overshoots, so wandering lasts 15 or 16 s.
		int iExploreTime = 15;
		int iXPosition = 0;
		int iYPosition = 0;
		int iMoveTime = 0;
		while (iExploreTime > 0)
		{
			iXPosition = Random.Range(-250, 251);
			iYPosition = Random.Range(-220, 221);
			iMoveTime = Random.Range(1, 3);
			// Mirrors the sprite when the new target lies to the right of its current position.
			if (iXPosition > this.V_EnemyPosition.x)
			{
				this.V_GhostRotation.x = -1f;
			}
			else
			{
				this.V_GhostRotation.x = 1f;
			}
			this.GO_QuestEnemy[this.iEnemyType].transform.localScale = this.V_GhostRotation;
			this.V_EnemyPosition.x = iXPosition;
			this.V_EnemyPosition.y = iYPosition;
			this.GO_QuestEnemy[this.iEnemyType].transform.DOLocalMove(this.V_EnemyPosition, iMoveTime, false).SetEase(Ease.InOutBack).SetAutoKill(true);
			iExploreTime -= iMoveTime;
			// Waiting for the hop's own duration keeps tweens from overlapping.
			yield return new WaitForSeconds(iMoveTime);
		}
		// The final move to (0, 200) reuses the last hop's duration, and facing depends on which
		// side of centre the boss ends up.
		if (0f > this.V_EnemyPosition.x)
		{
			this.V_GhostRotation.x = -1f;
		}
		else
		{
			this.V_GhostRotation.x = 1f;
		}
		this.GO_QuestEnemy[this.iEnemyType].transform.localScale = this.V_GhostRotation;
		this.V_EnemyPosition.x = 0f;
		this.V_EnemyPosition.y = 200f;
		this.GO_QuestEnemy[this.iEnemyType].transform.DOLocalMove(this.V_EnemyPosition, iMoveTime, false).SetEase(Ease.InOutBack).OnComplete(this.CallbackAllAttack)
			.SetAutoKill(true);
	}

	private void CallbackAllAttack()
	{
		if (this.iHP > 0)
		{
			base.StartCoroutine("AllAttack");
		}
	}

	/// <summary>
	/// Timeline: attack animation, 3 s, ghost effects, 4 s, QEnemyAllAttack, 2 s, then a 2 s fade
	/// to escape. Each stage rechecks HP so a killed boss stops partway.
	/// </summary>
	private IEnumerator AllAttack()
	{
		this.AnimationAttack();
		yield return new WaitForSeconds(3f);
		if (this.iHP > 0)
		{
			this.SC_Sounds.PlayGhost();
			this.GO_GhostEffectLeft.SetActive(true);
			this.GO_GhostEffectRight.SetActive(true);
			yield return new WaitForSeconds(4f);
			if (this.iHP > 0)
			{
				this.GC_Controller.QEnemyAllAttack();
			}
			yield return new WaitForSeconds(2f);
			if (this.iHP > 0)
			{
				this.GO_QuestEnemy[this.iEnemyType].GetComponent<Image>().DOFade(0f, 2f).SetEase(Ease.Linear).OnComplete(this.CallbackGhostEscape)
					.SetAutoKill(true);
			}
		}
	}

	private void CallbackGhostEscape()
	{
		this.HideEnemy();
		// Alpha is reset only after HideEnemy has deactivated the object.
		this.GO_QuestEnemy[this.iEnemyType].GetComponent<Image>().color = this.C_Original;
	}
}
