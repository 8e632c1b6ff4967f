/*
 * Runs one enemy encounter. SetEnemy picks one of five enemy objects and sets its hit points, then
 * MovingUFO or MovingThief runs its behaviour as a coroutine of DOTween moves. Types 0, 2 and 4
 * wander, turn on a beam and capture through the controller, while types 1 and 3 wander, then
 * hover in one spot to steal money. Both end by flying up to y 900, and CallbackEscape reports the
 * escape unless hit points have run out. DamagedEnemy lowers hit points and stops the coroutine at
 * zero; DestroyedEnemy later hides the enemy and reports the win.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;

public class Enemy : MonoBehaviour {
    // Ins
    private Singleton S_Singleton;

    // Sounds
    public SoundsController SC_Sounds;

	// Controller
	public GameController GC_Controller;

	// Settings
	private int iEnemyType = -1, iEnemyBeam;
	/// <summary>
	/// Set by SetEnemy; at or below zero the escape and stealing callbacks do nothing, because
	/// tweens already started can still finish after their coroutine is stopped.
	/// </summary>
	private int iHP;

    // Effect
    public GameObject GO_HitEffect, GO_ExplosionEffect;
	private Vector3 V_BattleEffect;

	// Object
	public GameObject[] GO_Enemy;
	public GameObject[] GO_Beam;
	/// <summary>
	/// Shared target for every move tween; each coroutine overwrites x and y before starting a
	/// move.
	/// </summary>
	private Vector3 V_EnemyPosition;

	void Awake() {
        S_Singleton = Singleton.instance;
		V_BattleEffect = V_EnemyPosition = new Vector3(0, 0, 0);
	}

	void OnDestroy() {
        S_Singleton = null;

        SC_Sounds = null;
        GC_Controller = null;

        GO_HitEffect = GO_ExplosionEffect = null;

        // Clears five enemy and three beam slots, matching enemy types 0 to 4 and beam indices 0
        // to 2.
        for (int i = 0; i < 5; i++) {
			GO_Enemy[i] = null;
		}

		for (int i = 0; i < 3; i++) {
			GO_Beam[i] = null;
		}
	}

	public void SetEnemy(int iParam) {
		iEnemyType = iParam;

        GO_HitEffect.GetComponent<BattleEffect>().SetType(iEnemyType);
        GO_ExplosionEffect.GetComponent<BattleEffect>().SetType(iEnemyType);

        V_EnemyPosition.x = 0;
		V_EnemyPosition.y = 900;

        int iLevel = (int)S_Singleton.GetLevel();

		switch (iEnemyType) {
            case 0 :
				// Hit points grow by 30 per level over a base for each type; type 1 at level 2
				// gets 500 + 60 = 560.
				iHP = 200 + (iLevel * 30);
				break;
			case 1 :
				iHP = 500 + (iLevel * 30);
				break;
			case 2 :
				iHP = 1600 + (iLevel * 30);
				break;
			case 3 :
				iHP = 1200 + (iLevel * 30);
				break;
			case 4 :
				iHP = 2100 + (iLevel * 30);
				break;
		}

        GO_Enemy[iEnemyType].transform.localPosition = V_EnemyPosition;
		GO_Enemy[iEnemyType].SetActive(true);

		if (iEnemyType == 1 || iEnemyType == 3) {
			SC_Sounds.PlayEnemyFly();
		}

		// UFO types 0, 2 and 4 use beams 0, 1 and 2; thief types leave the beam index unchanged.
		if (iEnemyType == 0) {
			iEnemyBeam = 0;
		} else if (iEnemyType == 2) {
			iEnemyBeam = 1;
		} else if (iEnemyType == 4) {
			iEnemyBeam = 2;
		}
	}

	public void CallbackUFO() {
		if (!GC_Controller.GetEnemy())
			return;

		StartCoroutine("MovingUFO");
	}

	IEnumerator MovingUFO() {
        int		iExploreTime = 10, iCaptureTime = 5;
		int		iXPosition = 0, iYPosition = 0, iMoveTime = 0, iLoopCount = 0;

		// The number of explore-and-capture passes grows with the type: 1, 2 or 3.
		if (iEnemyType == 0) {
			iLoopCount = 1;
		} else if (iEnemyType == 2) {
			iLoopCount = 2;
		} else if (iEnemyType == 4) {
			iLoopCount = 3;
		}

		for (int i = 0; i < iLoopCount; i++) {
			// Types 2 and 4 reset both timers on every pass; type 0 keeps the initial 10 s of
			// exploring and 5 s of capture.
			if (iEnemyType == 2) {
				iExploreTime = 6;
				iCaptureTime = 4;

			} else if (iEnemyType == 4) {
				iExploreTime = 4;
				iCaptureTime = 3;
			}

			while (iExploreTime > 0) {
				// Integer Random.Range leaves out the maximum, so x runs from -250 to 250 and y
				// from 350 to 460.
				iXPosition = Random.Range(-250, 251);
				iYPosition = Random.Range(350, 461);
				
				if (iEnemyType == 0) {
					iMoveTime = Random.Range(1, 3);

				} else if (iEnemyType == 2) {
					iMoveTime = Random.Range(3, 6);

				} else if (iEnemyType == 4) {
					iMoveTime = 1;
				}
				
				V_EnemyPosition.x = iXPosition;
				V_EnemyPosition.y = iYPosition;
				
				GO_Enemy[iEnemyType].transform.DOLocalMove(V_EnemyPosition, iMoveTime, false).SetEase(Ease.InOutBack).SetAutoKill(true);
			
				// Exploring stops once the time used reaches the budget; for type 2, moves of 5
				// and 3 s use 8 s of a 6 s budget.
				iExploreTime -= iMoveTime;
				yield return (new WaitForSeconds(iMoveTime));
			}

			GO_Beam[iEnemyBeam].SetActive(true);
			SC_Sounds.PlayAbsorb();
			GC_Controller.CaptureMomo();

			// Each second bobs the enemy 10 units below and then 10 above the hover height, one
			// half-second tween each; at y 400 it goes to 390, then 410.
			while (iCaptureTime > 0) {
				V_EnemyPosition.y = iYPosition - 10;
				GO_Enemy[iEnemyType].transform.DOLocalMove(V_EnemyPosition, 0.5f, false).SetEase(Ease.Linear).SetAutoKill(true);

				V_EnemyPosition.y = iYPosition + 10;
				GO_Enemy[iEnemyType].transform.DOLocalMove(V_EnemyPosition, 0.5f, false).SetDelay(0.5f).SetEase(Ease.Linear).SetAutoKill(true);

				iCaptureTime--;
				yield return (new WaitForSeconds(1));
			}
			
			SC_Sounds.StopAbsorb();
			GO_Beam[iEnemyBeam].SetActive(false);
		}

		// After all passes the UFO flies off, and CallbackEscape runs when the move ends.
		iYPosition = 900;

		V_EnemyPosition.y = iYPosition;
		GO_Enemy[iEnemyType].transform.DOLocalMove(V_EnemyPosition, 2.0f, false).SetEase(Ease.InBack).SetAutoKill(true).OnComplete(CallbackEscape);
	}

	public void DamagedEnemy(Vector3 V_Param) {
		int iDamage = 0;

        int iShoesLevel = (int)S_Singleton.GetShoes();
		// Damage depends only on the shoes level: level 3 deals 150, so a type 0 enemy at level 0,
		// with 200 HP, is beaten on the second hit.
		iDamage = iShoesLevel * 50;

		iHP -= iDamage;
		V_BattleEffect = V_Param;

		if (iHP <= 0) {
			SC_Sounds.PlayExplosion();

			GO_ExplosionEffect.transform.localPosition = V_BattleEffect;
			GO_ExplosionEffect.SetActive(true);

			GC_Controller.SetEnemyExp(V_BattleEffect);

			// Coroutines are stopped by the same names they were started with; tweens already
			// running keep going.
			if (iEnemyType == 0 || iEnemyType == 2 || iEnemyType == 4) {
				StopCoroutine("MovingUFO");	
			} else {
				StopCoroutine("MovingThief");
                StopCoroutine("Stealing");
            }

		} else {
			SC_Sounds.PlayHit();

            GO_HitEffect.transform.localPosition = V_BattleEffect;
			GO_HitEffect.SetActive(true);
		}
	}

	public void DestroyedEnemy() {
		if (iEnemyType == 0 || iEnemyType == 2 || iEnemyType == 4) {
			SC_Sounds.StopAbsorb();
			GO_Beam[iEnemyBeam].SetActive(false);
		} else {
			SC_Sounds.StopEnemyFly();
		}

		GO_Enemy[iEnemyType].SetActive(false);

		if (iEnemyType == 0 || iEnemyType == 2 || iEnemyType == 4) {
			GC_Controller.WinEnemy();
			
		} else {
			GC_Controller.WinTEnemy();
		}
	}

	void CallbackEscape() {
		// Skips the escape report if the enemy was beaten before the flight up ended.
		if (iHP <= 0) return;

		if (iEnemyType == 1 || iEnemyType == 3) {
			SC_Sounds.StopEnemyFly();
		}

		GO_Enemy[iEnemyType].SetActive(false);
		GC_Controller.PostEnemy();
	}

	public void CallbackThief() {
		if (!GC_Controller.GetEnemy())
			return;

		StartCoroutine("MovingThief");
	}

	IEnumerator MovingThief() {
        int		iExploreTime = 10;
		int		iXPosition = 0, iYPosition = 0, iMoveTime = 0;

		GO_Enemy[iEnemyType].GetComponent<Animator>().SetInteger("state", 0);

		while (iExploreTime > 0) {
			iXPosition = Random.Range(-300, 301);
			iYPosition = Random.Range(300, 461);
			
			if (iEnemyType == 1) {
				iMoveTime = Random.Range(2, 4);

			} else if (iEnemyType == 3) {
				iMoveTime = 1;
			}
			
			V_EnemyPosition.x = iXPosition;
			V_EnemyPosition.y = iYPosition;

            GO_Enemy[iEnemyType].transform.DOLocalMove(V_EnemyPosition, iMoveTime, false).SetEase(Ease.InOutBack).SetAutoKill(true);
            
			iExploreTime -= iMoveTime;
			yield return (new WaitForSeconds(iMoveTime));
		}

		V_EnemyPosition.x = 0;
		
		if (iEnemyType == 1) {
			V_EnemyPosition.y = 500;
		} else {
			V_EnemyPosition.y = 460;
		}

        if (S_Singleton.GetDisplayRate() == 2) {
            V_EnemyPosition.y -= 40;
        }

        // Reuses the duration of the last exploring move; the stealing spot is x 0, y 500 for type
        // 1 or 460 otherwise, lowered by 40 when the display rate is 2.
        GO_Enemy[iEnemyType].transform.DOLocalMove(V_EnemyPosition, iMoveTime, false).SetEase(Ease.InOutBack).SetAutoKill(true).OnComplete(CallbackStealing);
	}

	void CallbackStealing() {
		if (iHP <= 0) return;

		StartCoroutine("Stealing");
	}

	IEnumerator Stealing() {
		// Starts from the hover height reached at the end of MovingThief.
		int		iYPosition = (int)V_EnemyPosition.y, iThiefTime = 5;
		GO_Enemy[iEnemyType].GetComponent<Animator>().SetInteger("state", 1);

		while (iThiefTime > 0) {
			V_EnemyPosition.y = iYPosition - 10;
			GO_Enemy[iEnemyType].transform.DOLocalMove(V_EnemyPosition, 0.5f, false).SetEase(Ease.Linear).SetAutoKill(true);

			V_EnemyPosition.y = iYPosition + 10;
			GO_Enemy[iEnemyType].transform.DOLocalMove(V_EnemyPosition, 0.5f, false).SetDelay(0.5f).SetEase(Ease.Linear).SetAutoKill(true);

            iThiefTime--;
			yield return (new WaitForSeconds(1));
		}
		
		GO_Enemy[iEnemyType].GetComponent<Animator>().SetInteger("state", 0);
		// Money is taken only after the full five seconds of hovering; if DamagedEnemy stops this
		// coroutine before then, nothing is stolen.
		GC_Controller.StealMoney();

		iYPosition = 900;

		V_EnemyPosition.y = iYPosition;
		GO_Enemy[iEnemyType].transform.DOLocalMove(V_EnemyPosition, 2.0f, false).SetEase(Ease.InBack).SetAutoKill(true).OnComplete(CallbackEscape);
	}

	public void PlayThiefSound() {
		SC_Sounds.PlayThief();
	}
}
