/*
 * Drives one pet character through its saved stats, its growth and hunger values, and its
 * animations. SetCharacter loads per-type stats and saved hunger, growth value (iChak) and flags
 * from the shared Singleton, then RestartCoroutine starts timed loops that lower hunger and move
 * the growth value, saving each change back. A growth value of 30 or above means adult and below
 * 30 means slime, and crossing that line calls ChangeSlime or ChangeMomo. Behaviour runs through
 * the Animator's integer "state" parameter: movement and timer coroutines poll it and stop when it
 * changes. Most timed actions end in PlayBaseAnimation, which picks idle or asks GameController
 * for a walk.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;

public class Character : MonoBehaviour
{
    /// <summary>
    /// Per-character values persisted through the Singleton; iChak is the growth value whose 30
    /// threshold separates adult from slime, and iHungry runs from 0 to 100 and counts as hungry
    /// below 30.
    /// </summary>
    private ObscuredBool bAdult = true, bDisappeared = false, bDisease = false;
    private ObscuredInt iCharacter = 0, iFoodLike = 0, iFoodDislike = 0, iHungry = 50, iChak = 40;
    private ObscuredFloat fIdleTime = 0.0f;
	/// <summary>
	/// Base movement speed in local units per second; Run and the attack dash double it, Spin
	/// halves it and Fly triples it.
	/// </summary>
	private float fWalkSpeed = 80.0f;
	private Singleton S_Singleton;
	public SoundsController SC_Sounds;
	private Animator A_State;
	private Transform Tr_Momo;
	public GameObject GO_Momo;
	private Vector3 V_Position, V_Destination, V_Rotation;
	public GameController GC_Controller;
	private bool bDragOffItemAnimation = false;
	public GameObject GO_TransSlime, GO_TransAdult;
	/// <summary>
	/// Last walk cell indices, kept so PlayBaseAnimation and CheckTimeIdle can pass them back to
	/// GameController.SetMomoWalk.
	/// </summary>
	private int iWalkIndexX, iWalkIndexY;
	private int[] iWalkX, iWalkY;
	/// <summary>
	/// Bounds for random Run, Spin, Fly and attack targets: each axis is drawn from iMin to -iMin
	/// inclusive, so x spans -270..270 (-300..300 after Awake widens it) and y spans -200..200.
	/// </summary>
	private int iMinX = -270, iMinY = -200;

    /// <summary>
    /// Values must match the Animator's integer "state" parameter; SetAnimation treats anything
    /// above Walk as a busy action.
    /// </summary>
    private enum State	{Idle = 0, Walk = 1, Ill = 2, Hi = 3, Jump = 4, Smile = 5, Run = 6, Joy = 7, Down = 8, Song = 9, Spin = 10, Fly = 11, Dance = 12, EatWait = 13, Eat = 14, Health = 15, Hungry = 16, Fear = 17};

	void Awake()
	{
		S_Singleton = Singleton.instance;
		A_State = GetComponentInChildren<Animator>();
		Tr_Momo = GetComponent<Transform>();
		V_Position = V_Destination = V_Rotation = new Vector3(0, 0);
		// Centres of a 4 by 3 grid of walk cells, indexed by PlayWalk.
		iWalkX = new int[] {-230, -75, 75, 230};
		iWalkY = new int[] {-150, 50, 180};
		// A positive display rate widens the horizontal roam range by 30 on each side, because the
		// bounds are used symmetrically.
		if(S_Singleton.GetDisplayRate() > 0){
			iMinX -= 30;
		}
	}

	void OnDestroy()
	{
		S_Singleton = null;
		SC_Sounds = null;
		GO_Momo = null;
		GC_Controller = null;
		GO_TransSlime = null;
		GO_TransAdult = null;
	}

	/// <summary>
	/// Sets per-type speed and liked and disliked food, then loads saved disease, hunger, growth
	/// and disappeared flag; adulthood comes from the saved growth value, so a saved 29 gives a
	/// slime. Ids outside 0..7 keep the previous speed and food values.
	/// </summary>
	public void SetCharacter(ObscuredInt iParam)
	{
		iCharacter = iParam;
		if(iParam == 0)
		{
			fWalkSpeed = 80.0f;
			iFoodLike = 0;
			iFoodDislike = 2;
		}
		else if(iParam == 1)
		{
			fWalkSpeed = 70.0f;
			iFoodLike = 2;
			iFoodDislike = 1;
		}
		else if(iParam == 2)
		{
			fWalkSpeed = 90.0f;
			iFoodLike = 1;
			iFoodDislike = 0;	
		}
		else if(iParam == 3)
		{
			fWalkSpeed = 50.0f;
			iFoodLike = 0;
			iFoodDislike = 1;	
		}
		else if(iParam == 4)
		{
			fWalkSpeed = 80.0f;
			iFoodLike = 2;
			iFoodDislike = 0;	
		}
		else if(iParam == 5)
		{
			fWalkSpeed = 90.0f;
			iFoodLike = 1;
			iFoodDislike = 0;	
		}
		else if(iParam == 6)
		{
			fWalkSpeed = 70.0f;
			iFoodLike = 1;
			iFoodDislike = 2;	
		}
		else if(iParam == 7)
		{
			fWalkSpeed = 110.0f;
			iFoodLike = 0;
			iFoodDislike = 1;	
		}
		bDisease = S_Singleton.GetCharDisease(iCharacter);
		iHungry = S_Singleton.GetCharHungry(iCharacter);
		iChak = S_Singleton.GetCharChak(iCharacter);
		bDisappeared = S_Singleton.GetCharDisappeared(iCharacter);
		if(iChak >= 30)
		{
			bAdult = true;
		}
		else
		{
			bAdult = false;
		}
	}

	/// <summary>
	/// Hungry exits at once when the growth value is below 30, so slimes only need Chak, which is
	/// all RestartSlimeCoroutine starts.
	/// </summary>
	public void RestartCoroutine()
	{
		StartCoroutine("Hungry");
		StartCoroutine("Chak");
	}

	public void RestartSlimeCoroutine()
	{
		StartCoroutine("Chak");
	}

	/// <summary>
	/// Resets a pet and writes it to the Singleton: slimes start at growth 20, adults at 40, both
	/// with hunger 50, no disease and not disappeared. Food preferences are not set here.
	/// </summary>
	public void InitData(ObscuredInt iParam, ObscuredBool bSlime)
	{
		iCharacter = iParam;
		if(iParam == 0)
		{
			fWalkSpeed = 80.0f;
		}
		else if(iParam == 1)
		{
			fWalkSpeed = 70.0f;
		}
		else if(iParam == 2)
		{
			fWalkSpeed = 90.0f;	
		}
		else if(iParam == 3)
		{
			fWalkSpeed = 50.0f;	
		}
		else if(iParam == 4)
		{
			fWalkSpeed = 80.0f;	
		}
		else if(iParam == 5)
		{
			fWalkSpeed = 90.0f;	
		}
		else if(iParam == 6)
		{
			fWalkSpeed = 70.0f;	
		}
		else if(iParam == 7)
		{
			fWalkSpeed = 110.0f;	
		}
		if(bSlime == true)
		{
			bAdult = false;
			iChak = 20;
		}
		else
		{
			bAdult = true;
			iChak = 40;
		}
		bDisappeared = false;
		bDisease = false;
		iHungry = 50;

		S_Singleton.SaveCharDisease(iCharacter, bDisease);
		S_Singleton.SaveCharChak(iCharacter, iChak);
		S_Singleton.SaveCharHungry(iCharacter, iHungry);
		S_Singleton.SaveCharDisappeared(iCharacter, bDisappeared);
	}

	public int GetFoodLike()
	{
		return iFoodLike;
	}

	public int GetFoodDislike()
	{
		return iFoodDislike;
	}

	/// <summary>
	/// Lowers hunger by one per tick while no enemy is present and the pet is adult. Enemy item 0
	/// stretches the tick from 3 to 5 seconds, so hunger 50 lasts about 150 or 250 seconds. Each
	/// tick is saved.
	/// </summary>
	IEnumerator Hungry()
	{
		int iEnemyItem = 0;
		while(!GC_Controller.GetEnemy() && iChak >= 30)
		{
			if(S_Singleton.GetEnemyItem(0) > 0)
			{
				iEnemyItem = 2;
			}
			else
			{
				iEnemyItem = 0;
			}
			yield return new WaitForSeconds(3 + iEnemyItem);
			if(iHungry > 0)
			{
				iHungry--;
			}
			if(iHungry < 0)
			{
				iHungry = 0;
			}
			// Checking the current state avoids re-setting it every tick; SetAnimation also
			// ignores the request while a non-idle, non-walk action plays.
			if(iHungry < 30 && GetAnimaion() != (int)State.Hungry){
				SetAnimation((int)State.Hungry);	
			}
			S_Singleton.SaveCharHungry(iCharacter, iHungry);
		}
	}

	/// <summary>
	/// Adds hunger by food tier: foods 0, 3 and 6 give 10, foods 1, 4 and 7 give 20, any other
	/// gives 40. iParam 0 multiplies by 1.5 and iParam 1 by 0.5 with truncation. For example, food
	/// 2 with iParam 0 gives 60. The total caps at 100.
	/// </summary>
	public void Feed(int iParam, int iFood)
	{
		int iAmount = 0;
		if(iFood == 0 || iFood == 3 || iFood == 6)
		{
			iAmount = 10;	
		}
		else if(iFood == 1 || iFood == 4 || iFood == 7)
		{
			iAmount = 20;	
		}
		else
		{
			iAmount = 40;	
		}
		if(iParam == 0)
		{
			iAmount = (int)(iAmount * 1.5f);
		}
		else if(iParam == 1)
		{
			iAmount = (int)(iAmount * 0.5f);
		}
		iHungry += iAmount;
		if(iHungry > 100)
		{
			iHungry = 100;	
		}
	}

	/// <summary>
	/// Every 5 seconds while no enemy is present, hungry or diseased pets lose 3 growth, and
	/// otherwise every fourth tick adds 1, or 2 with enemy item 4. Growth is capped by player
	/// level: 69 below level 17, 89 for levels 17 to 19, 100 from 20. It is floored at 0 and saved
	/// each tick.
	/// </summary>
	IEnumerator Chak()
	{
		int iLevel = 0, iChakCheck = 0, iEnemyItem = 0;
		while(!GC_Controller.GetEnemy())
		{
			yield return new WaitForSeconds(5.0f);
			// Re-checks after the wait so an enemy that appeared during it stops changes at once.
			if(GC_Controller.GetEnemy())
			{
				yield break;	
			}
			if(iHungry < 30 || bDisease == true)
			{
				iChak = iChak - 3;	
			}
			else
			{
				iChakCheck++;
				// A healthy pet gains 1 growth per 20 seconds, while a hungry or ill pet loses 3
				// per 5 seconds.
				if(iChakCheck == 4)
				{
					iChakCheck = 0;
					if(S_Singleton.GetEnemyItem(4) > 0)
					{
						iEnemyItem = 1;
					}
					else
					{
						iEnemyItem = 0;
					}
					iChak += (1 + iEnemyItem);
				}
			}
			iLevel = S_Singleton.GetLevel();
			if(iLevel < 17)
			{
				if(iChak >= 70)
				{
					iChak = 69;
				}
			}
			else if(iLevel >= 17 && iLevel < 20)
			{
				if(iChak >= 90)
				{
					iChak = 89;	
				}
			}
			else
			{
				if(iChak > 100)
				{
					iChak = 100;	
				}	
			}
			if(iChak < 0)
			{
				iChak = 0;	
			}
			// ChangeSlime stops all coroutines and starts a new Chak loop; ChangeMomo restarts
			// Hungry, which had ended when growth fell below 30.
			if(bAdult == true && iChak < 30)
			{
				ChangeSlime();	
			}
			else if(bAdult == false && iChak >= 30)
			{
				ChangeMomo();
			}
			S_Singleton.SaveCharChak(iCharacter, iChak);
		}
	}

	public int GetChak()
	{
		return iChak;
	}

	public int GetHungry()
	{
		return iHungry;
	}

	public void SetAdult(bool bParam)
	{
		bAdult = bParam;	
	}

	public bool GetAdult()
	{
		return bAdult;
	}	

	public void SetDisappeared(bool bParam)
	{
		bDisappeared = bParam;
		S_Singleton.SaveCharDisappeared(iCharacter, bDisappeared);
	}

	public bool GetDisappeared()
	{
		return bDisappeared;	
	}

	public bool GetDisease()
	{
		return bDisease;	
	}

    /// <summary>
    /// Idles for a random 3 to 6 seconds; CheckTimeIdle then requests the next walk unless another
    /// state took over.
    /// </summary>
    public void PlayIdle()
    {
        fIdleTime = Random.Range(3.0f, 6.0f);
        A_State.SetInteger("state", (int)State.Idle);
        StartCoroutine("CheckTimeIdle");
    }

    /// <summary>
    /// Targets the grid cell (iX, iY) with up to 20 units of jitter per axis; cell (0, 2) lands
    /// within x -250..-210 and y 160..200. Indices must lie within 0..3 and 0..2.
    /// </summary>
    public void PlayWalk(int iX, int iY)
    {
        iWalkIndexX = iX;
        iWalkIndexY = iY;
        V_Destination.x = iWalkX[iWalkIndexX];
        V_Destination.x += Random.Range(-20, 21);
        V_Destination.y = iWalkY[iWalkIndexY];
        V_Destination.y += Random.Range(-20, 21);
        A_State.SetInteger("state", (int)State.Walk);
        StartCoroutine("Walk");
    }

    /// <summary>
    /// Only idle, walking or hungry pets accept food. Acceptance switches to EatWait and arms
    /// PlayDragOffAnimation, so the check itself changes state.
    /// </summary>
    public bool IsEatAvailable()
    {
        if (A_State.GetInteger("state") == (int)State.Idle || A_State.GetInteger("state") == (int)State.Walk 
            || A_State.GetInteger("state") == (int)State.Hungry)
        {
            A_State.SetInteger("state", (int)State.EatWait);
            bDragOffItemAnimation = true;
            return true;
        }
        else
        {
            bDragOffItemAnimation = false;
            return false;
        }
    }

    /// <summary>
    /// The flag is cleared first so repeated calls do nothing; hungry pets return to the Hungry
    /// pose instead of a random base action.
    /// </summary>
    public void PlayDragOffAnimation()
    {
        if (bDragOffItemAnimation == true)
        {
            bDragOffItemAnimation = false;
			if(iHungry < 30)
			{
				 A_State.SetInteger("state", (int)State.Hungry);
			}
			else
			{
            	PlayBaseAnimation();
			}
        }
    }

    public void PlayEat()
    {
        A_State.SetInteger("state", (int)State.Eat);
        StartCoroutine("EatTime");
    }

    /// <summary>
    /// Eating lasts 2.5 seconds before returning to idle.
    /// </summary>
    IEnumerator EatTime()
    {
        yield return new WaitForSeconds(2.5f);
        PlayIdle();
    }

    /// <summary>
    /// Cures disease, saves the change, plays the joy sound and shows the Health state.
    /// </summary>
    public void Health()
    {
        bDisease = false;
        S_Singleton.SaveCharDisease(iCharacter, bDisease);
        SC_Sounds.PlayJoy();
        A_State.SetInteger("state", (int)State.Health);
    }

    public void SetAnimation(int iParam)
    {
        if(A_State.GetInteger("state") > (int)State.Walk) // 대기(0), 걷기(1) 이 아니고 다른 액션일때.
        {
            return;
        }
        A_State.SetInteger("state", iParam);
        if(iParam == (int)State.Smile) // 미소
        {
            StartCoroutine("CheckTimeSmile");
        }
        else if(iParam == (int)State.Run) // 달리기
        {
            // Run and Spin start a mover that polls the state, plus a timer that ends the action
            // through PlayBaseAnimation, which also ends the mover.
            StartCoroutine("Run");
            StartCoroutine("CheckTimeRun");
        }
        else if(iParam == (int)State.Song) // 노래 하기
        {
            StartCoroutine("CheckTimeSong");                
        }
        else if(iParam == (int)State.Spin) // 회전 반복
        {
            StartCoroutine("Spin");
            StartCoroutine("CheckTimeSpin");
        }
        else if (iParam == (int)State.Fly) // 날개짓
        {
			StartCoroutine("CheckTimeFly");
        }
        else if (iParam == (int)State.Dance) // 춤추는
        {
            StartCoroutine("CheckTimeDance");
        }
    }

	/// <summary>
	/// Battle states apply only to adults; slimes keep their current animation.
	/// </summary>
	public void SetBattleAnimation(int iParam)
	{
		if(bAdult == true)
		{
			A_State.SetInteger("state", iParam);
		}		
	}

    /// <summary>
    /// Only healthy, fed adults change size: 0 grows to 1.2 and 1 shrinks to 0.5 over half a
    /// second, and each tween notifies GameController on completion. Stopping the earlier timer
    /// first makes a second change restart the 15-second countdown back to 0.8.
    /// </summary>
    public void SetChangeAnimation(int iParam)
    {
        if(iHungry < 30 || bDisease == true || bAdult == false)
        {
            return;
        }
        StopCoroutine("CheckTimeChange");
        if(iParam == 0) 
        {
            gameObject.transform.DOScale(1.2f, 0.5f).SetEase(Ease.InOutElastic).OnComplete(CallbackVCInit).SetAutoKill(true);
        }
        else if(iParam == 1)
        {
            gameObject.transform.DOScale(0.5f, 0.5f).SetEase(Ease.InOutElastic).OnComplete(CallbackVCInit).SetAutoKill(true);
        }
        StartCoroutine("CheckTimeChange");
    }

    public void CallbackVCInit()
    {
        GC_Controller.QuestVCInit();
    }

	public int GetAnimaion()
	{
		return A_State.GetInteger("state");
	}

    /// <summary>
    /// Re-enables VC availability and notifies the controller, then picks idle or walk with even
    /// odds, because Random.Range(0, 2) yields 0 or 1; a walk passes the last cell indices to
    /// GameController.
    /// </summary>
    public void PlayBaseAnimation()
    {
        S_Singleton.SetVCAvailable(true);
        CallbackVCInit();
        int iTemp = Random.Range(0, 2);
        if(iTemp == 0)
        {
            PlayIdle();   
        }
        else
        {
            GC_Controller.SetMomoWalk((int)iCharacter, iWalkIndexX, iWalkIndexY);
        }
    }

    /// <summary>
    /// Polls every 0.1 seconds so an interrupting action ends the wait early; only a pet still idle
    /// afterwards asks for a walk.
    /// </summary>
    IEnumerator CheckTimeIdle()
    {
        float fTime = 0.0f;
        float fTimeDuration = 0.1f;
        while(fTime < fIdleTime && A_State.GetInteger("state") == (int)State.Idle)
        {
            fTime += fTimeDuration;
            yield return new WaitForSeconds(fTimeDuration);    
        }
        if(A_State.GetInteger("state") == (int)State.Idle)
        {
            GC_Controller.SetMomoWalk((int)iCharacter, iWalkIndexX, iWalkIndexY);   
        }
    }

    /// <summary>
    /// Faces the target with yaw 0 when it lies to the left and 180 otherwise. It then steps toward
    /// the target each frame; arriving within 0.1 units switches to idle, which ends this loop.
    /// </summary>
    IEnumerator Walk()
    {
        if(Tr_Momo.localPosition.x > V_Destination.x)
        {
            V_Rotation.x = 0;
            V_Rotation.y = 0;
        }
        else
        {
            V_Rotation.x = 0;
            V_Rotation.y = 180;
        }
        GO_Momo.transform.eulerAngles = V_Rotation;
        while(A_State.GetInteger("state") == (int)State.Walk)
        {
            if(Vector3.Distance(Tr_Momo.localPosition, V_Destination) < 0.1f)
            {
                PlayIdle();
            }
            else
            {
                Tr_Momo.localPosition = Vector3.MoveTowards(Tr_Momo.localPosition, V_Destination, fWalkSpeed * Time.deltaTime);
            }
            yield return new WaitForEndOfFrame();    
        }
    }

    IEnumerator CheckTimeSmile()
    {
        float fTime = 2.8f;
        yield return new WaitForSeconds(fTime);
        SC_Sounds.StopSmile();
        PlayBaseAnimation();
    }

    /// <summary>
    /// Roams at double speed between random points in the bounds, picking a new point and facing on
    /// each arrival, until the state leaves Run.
    /// </summary>
    IEnumerator Run()
    {
        V_Destination.x = Random.Range(iMinX, iMinX * -1 + 1);
        V_Destination.y = Random.Range(iMinY, iMinY * -1 + 1);
        if(Tr_Momo.localPosition.x > V_Destination.x)
        {
            V_Rotation.x = 0;
            V_Rotation.y = 0;
        }
        else
        {
            V_Rotation.x = 0;
            V_Rotation.y = 180;
        }
        GO_Momo.transform.eulerAngles = V_Rotation;
        while(A_State.GetInteger("state") == (int)State.Run)
        {
            if(Vector3.Distance(Tr_Momo.localPosition, V_Destination) < 0.1f)
            {
                V_Destination.x = Random.Range(iMinX, iMinX * -1 + 1);
                V_Destination.y = Random.Range(iMinY, iMinY * -1 + 1);
                if(Tr_Momo.localPosition.x > V_Destination.x)
                {
                    V_Rotation.x = 0;
                    V_Rotation.y = 0;
                }
                else
                {
                    V_Rotation.x = 0;
                    V_Rotation.y = 180;
                }
                GO_Momo.transform.eulerAngles = V_Rotation;
            }
            else
            {
                Tr_Momo.localPosition = Vector3.MoveTowards(Tr_Momo.localPosition, V_Destination, fWalkSpeed * 2 * Time.deltaTime);
            }
            yield return new WaitForEndOfFrame();    
        }
    }

    /// <summary>
    /// Run lasts 5 seconds; Smile (2.8), Song (6.2), Spin (4) and Dance (8) follow the same
    /// pattern.
    /// </summary>
    IEnumerator CheckTimeRun()
    {
        float fTime = 5.0f;
        yield return new WaitForSeconds(fTime);
        SC_Sounds.StopDash();
        PlayBaseAnimation();
    }

	public void RunForAttack()
	{
		StartCoroutine("MovingAttack");	
	}
	
	/// <summary>
	/// Dashes to a random x at double speed, or quadruple with enemy item 1, then reports to
	/// GameController.MomoAttackCheck. It does not poll the state, so only arrival or stopping the
	/// coroutine ends it.
	/// </summary>
	IEnumerator MovingAttack()
	{
		A_State.SetInteger("state", (int)State.Run);
        V_Destination.x = Random.Range(iMinX, iMinX * -1 + 1);
        // Keeping the current y makes the dash a straight horizontal line.
        V_Destination.y = Tr_Momo.localPosition.y;
        if(Tr_Momo.localPosition.x > V_Destination.x)
        {
            V_Rotation.x = 0;
            V_Rotation.y = 0;
        }
        else
        {
            V_Rotation.x = 0;
            V_Rotation.y = 180;
        }
        GO_Momo.transform.eulerAngles = V_Rotation;
		int iEnemyItem = 1;
        while(Vector3.Distance(Tr_Momo.localPosition, V_Destination) > 0.1f)
        {
			if(S_Singleton.GetEnemyItem(1) > 0)
			{
				iEnemyItem = 2;
			}
			else
			{
				iEnemyItem = 1;
			}
            Tr_Momo.localPosition = Vector3.MoveTowards(Tr_Momo.localPosition, V_Destination, fWalkSpeed * 2 * iEnemyItem * Time.deltaTime);
            yield return new WaitForEndOfFrame();    
		}
		GC_Controller.MomoAttackCheck(iCharacter);
	}

    IEnumerator CheckTimeSong()
    {
        float fTime = 6.2f;
        yield return new WaitForSeconds(fTime);
        PlayBaseAnimation();
    }

    /// <summary>
    /// Moves like Run but at half speed and without turning to face the target.
    /// </summary>
    IEnumerator Spin()
    {
        V_Destination.x = Random.Range(iMinX, iMinX * -1 + 1);
        V_Destination.y = Random.Range(iMinY, iMinY * -1 + 1);
        while(A_State.GetInteger("state") == (int)State.Spin)
        {
            if(Vector3.Distance(Tr_Momo.localPosition, V_Destination) < 0.1f)
            {
                V_Destination.x = Random.Range(iMinX, iMinX * -1 + 1);
                V_Destination.y = Random.Range(iMinY, iMinY * -1 + 1);
            }
            else
            {
                Tr_Momo.localPosition = Vector3.MoveTowards(Tr_Momo.localPosition, V_Destination, fWalkSpeed * 0.5f * Time.deltaTime);
            }
            yield return new WaitForEndOfFrame();    
        }
    }

    IEnumerator CheckTimeSpin()
    {
        float fTime = 4.0f;
        yield return new WaitForSeconds(fTime);
        SC_Sounds.StopSpin();
        PlayBaseAnimation();
    }

    /// <summary>
    /// Moves the second Image found on this object or its children, one unit per frame. iParam 1
    /// lifts it to y 120; any other value lowers it to a per-type landing height (-5 by default, 15
    /// for types 2 and 3, 25 for 5 and 6, 35 for 7).
    /// </summary>
    IEnumerator FlyReady(int iParam)
    {
        Image Img_Character = GetComponentsInChildren<Image>()[1];
        V_Position.x = Img_Character.transform.localPosition.x;
        V_Position.y = Img_Character.transform.localPosition.y;
        int iLandPosition = -5;
        if((int)iCharacter == 2 || (int)iCharacter == 3)
        {
            iLandPosition = 15;
        }
        else if((int)iCharacter == 5 || (int)iCharacter == 6)
        {
            iLandPosition = 25;
        }
        else if((int)iCharacter == 7)
        {
            iLandPosition = 35;   
        }
        if(iParam == 1)
        {
            while(V_Position.y < 120)
            {
                V_Position.y += 1.0f;
                Img_Character.transform.localPosition = V_Position;
                yield return new WaitForEndOfFrame(); 
            }  
        }
        else
        {
            while(V_Position.y > iLandPosition)
            {
                V_Position.y -= 1.0f;
                Img_Character.transform.localPosition = V_Position;
                yield return new WaitForEndOfFrame(); 
            }  
            // Snapping removes the fractional overshoot left by stepping in whole units.
            V_Position.y = iLandPosition;
           Img_Character.transform.localPosition = V_Position; 
        }
    }

    /// <summary>
    /// Roams at triple speed for exactly 300 frames regardless of state, so its duration depends on
    /// frame rate.
    /// </summary>
    IEnumerator Fly()
    {
        int i = 0;
        V_Destination.x = Random.Range(iMinX, iMinX * -1 + 1);
        V_Destination.y = Random.Range(iMinY, iMinY * -1 + 1);
        while(i < 300)
        {
            if(Vector3.Distance(Tr_Momo.localPosition, V_Destination) < 0.1f)
            {
                V_Destination.x = Random.Range(iMinX, iMinX * -1 + 1);
                V_Destination.y = Random.Range(iMinY, iMinY * -1 + 1);
            }
            else
            {
                Tr_Momo.localPosition = Vector3.MoveTowards(Tr_Momo.localPosition, V_Destination, fWalkSpeed * 3 * Time.deltaTime);
            }
            i++;
            yield return new WaitForEndOfFrame();    
        }
    }

    /// <summary>
    /// Lift, roam and landing run in order, each awaited before the next starts.
    /// </summary>
    IEnumerator CheckTimeFly()
    {
        yield return StartCoroutine("FlyReady", 1);
        yield return StartCoroutine("Fly");
        yield return StartCoroutine("FlyReady", 0);
        SC_Sounds.StopFly();
        PlayBaseAnimation();
    }

    IEnumerator CheckTimeDance()
    {
        float fTime = 8.0f;
        yield return new WaitForSeconds(fTime);
        SC_Sounds.StopDance();
        PlayBaseAnimation();
    }

    /// <summary>
    /// Returns the scale to 0.8 after a size change; ForceChange does the same at once and cancels
    /// this timer.
    /// </summary>
    IEnumerator CheckTimeChange()
    {
        float fTime = 15.0f;
        yield return new WaitForSeconds(fTime);
        gameObject.transform.DOScale(0.8f, 0.3f).SetEase(Ease.Linear).SetAutoKill(true);
    }

    public void ForceChange()
    {
        StopCoroutine("CheckTimeChange");
        gameObject.transform.DOScale(0.8f, 0.3f).SetEase(Ease.Linear).SetAutoKill(true);
    }

	public void MomoStopCoroutines()
	{
		StopAllCoroutines();	
	}

	/// <summary>
	/// Stopping every coroutine also halts the hunger and growth ticks.
	/// </summary>
	public void Fear()
	{
		StopAllCoroutines();
		A_State.SetInteger("state", (int)State.Fear);	
	}

	/// <summary>
	/// Each hit costs 20 growth: 45 falls to 25 and turns the pet into a slime, while 60 falls to
	/// 40 and makes it ill instead.
	/// </summary>
	public void MomoDamaged()
	{
		iChak -= 20;
		if(iChak < 30)
		{
			ChangeSlime();	
		}
		else
		{
			bDisease = true;
			S_Singleton.SaveCharDisease(iCharacter, bDisease);
			A_State.SetInteger("state", (int)State.Ill);
		}
	}

	/// <summary>
	/// Resets to a slime with growth 20 through InitData, shows the transformation object, informs
	/// GameController, and restarts only the growth loop, since Hungry does not run for slimes.
	/// </summary>
	void ChangeSlime()
	{
		MomoStopCoroutines();
		InitData(iCharacter, true);
		SC_Sounds.PlayChange();
		GO_TransSlime.SetActive(true);
		GC_Controller.SetAdult((int)iCharacter, false);
		RestartSlimeCoroutine();
	}

	/// <summary>
	/// Grows to an adult at growth 40, keeping current hunger and disease, and saves the growth
	/// value before starting Hungry.
	/// </summary>
	void ChangeMomo()
	{
		bAdult = true;
		iChak = 40;
		SC_Sounds.PlayChange();
		GO_TransAdult.SetActive(true);
		S_Singleton.SaveCharChak(iCharacter, iChak);
		GC_Controller.SetAdult((int)iCharacter, true);
		StartCoroutine("Hungry");
	}
}
