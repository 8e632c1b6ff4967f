/*
 * PlayIdle sets the shared Singleton's VC flag available, then runs the assigned Character's VC
 * init callback and idle animation.
 */
using UnityEngine;

public class MomoBaseAni : MonoBehaviour
{
	private Singleton S_Singleton;
	public Character C_Info;

	private void Awake()
	{
		this.S_Singleton = Singleton.instance;
	}

	private void OnDestroy()
	{
		this.S_Singleton = null;
		this.C_Info = null;
	}

	public void PlayIdle()
	{
		this.S_Singleton.SetVCAvailable(true);
		this.C_Info.CallbackVCInit();
		this.C_Info.PlayIdle();
	}
}
