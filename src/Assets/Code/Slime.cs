/*
 * Makes a slime alternate between idling and walking to random points, driven by coroutines. The
 * Animator integer "state" is the shared switch: each phase sets it, and every coroutine rereads
 * it at each step and ends once it no longer matches, so starting one phase retires the other's
 * timers. Idle lasts 1–3 seconds and walking 3–6, each handing off to the other. Enabling restarts
 * the loop at a random phase, and disabling stops all coroutines.
 */
using UnityEngine;
using System.Collections;

public class Slime : MonoBehaviour {
	private enum State { Idle, Move };

    public SoundsController SC_Sounds;

    private Animator A_State;

	private float fIdleTime;
	private float fWalkTime;
	private float fMoveSpeed = 60f;

	/// <summary>
	/// Bounds for random destination x and y in local space; the integer Random.Range excludes the
	/// upper bound, so picks fall in -260..230.
	/// </summary>
	private int iMin = -260;
	private int iMax = 231;

    public GameObject GO_Slime;
	public Transform Tr_Slime;
	private Vector3 V_Destination;
	private Vector3 V_Rotation;

	void Awake(){
        A_State = this.GetComponent<Animator>();

        V_Destination = V_Rotation = new Vector3(0f, 0f);
	}

    void OnDestroy(){
        SC_Sounds = null;
        GO_Slime = null;
        Tr_Slime = null;
    }

	void OnEnable(){
        PlayBaseAnimation();
	}

	void OnDisable(){
		StopAllCoroutines ();
	}

	public void PlayBaseAnimation(){
		int iRand = Random.Range (0, 2);

		if (iRand == 0) {
			PlayIdle ();
		} else {
			PlayWalk ();
		}
	}

	public void PlayIdle(){
		fIdleTime = Random.Range (1f, 3f);

		A_State.SetInteger ("state", (int)State.Idle);
		StartCoroutine ("CheckTimeIdle");
	}

	IEnumerator CheckTimeIdle(){
		float fTime = 0f;
		float fTimeDuration = 0.1f;

		// Counts in 0.1 s ticks, so a 2.35 s idle runs 24 ticks, about 2.4 s.
		while (fTime < fIdleTime) {
			if (A_State.GetInteger ("state") == (int)State.Idle) {
				fTime += fTimeDuration;
				yield return new WaitForSeconds (fTimeDuration);
			} else {
				break;
			}
		}

		if (A_State.GetInteger ("state") == (int)State.Idle) {
			PlayWalk ();
		}
	}

	public void PlayWalk(){
		fWalkTime = Random.Range (3f, 6f);

		A_State.SetInteger ("state", (int)State.Move);
		StartCoroutine ("Move");
		StartCoroutine ("CheckTimeMove");
	}

	IEnumerator Move(){
		V_Destination.x = Random.Range (iMin, iMax);
		V_Destination.y = Random.Range (iMin, iMax);

		// Faces the travel direction: y rotation 0 when the target lies to the left, 180 when it
		// lies to the right or directly above or below.
		if (Tr_Slime.localPosition.x > V_Destination.x) {
			V_Rotation.x = 0f;
			V_Rotation.y = 0f;
		} else {
			V_Rotation.x = 0f;
			V_Rotation.y = 180f;
		}

		GO_Slime.transform.eulerAngles = V_Rotation;

		while (A_State.GetInteger("state") == (int)State.Move) {
			// Arriving within 0.1 units picks a new target and keeps walking until CheckTimeMove
			// switches to Idle.
			if (Vector3.Distance (Tr_Slime.localPosition, V_Destination) < 0.1f) {
				V_Destination.x = Random.Range (iMin, iMax);
				V_Destination.y = Random.Range (iMin, iMax);

				if (Tr_Slime.localPosition.x > V_Destination.x) {
					V_Rotation.x = 0f;
					V_Rotation.y = 0f;
				} else {
					V_Rotation.x = 0f;
					V_Rotation.y = 180f;
				}

				GO_Slime.transform.eulerAngles = V_Rotation;
			} else {
				Tr_Slime.localPosition = Vector3.MoveTowards (Tr_Slime.localPosition, V_Destination, fMoveSpeed * Time.deltaTime);
			}

			yield return new WaitForEndOfFrame ();
		}
	}

	IEnumerator CheckTimeMove(){
		float fTime = 0;
		float fTimeDuration = 0.1f;

		while (fTime < fWalkTime) {
			if (A_State.GetInteger ("state") == (int)State.Move) {
				fTime += fTimeDuration;
				yield return new WaitForSeconds (fTimeDuration);
			} else {
				break;
			}
		}

		if (A_State.GetInteger ("state") == (int)State.Move) {
			PlayIdle ();
		}
	}

    public void SlimeStopCoroutines(){
        StopAllCoroutines();
    }

    public void PlaySlimeJump(){
        SC_Sounds.PlaySlimeJump();
    }
}
