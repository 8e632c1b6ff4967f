/*
 * Forwards trigger hits to enemies: a collider tagged Enemy01 through Enemy05 damages Enemies slot
 * 0 through 4, passing the collider's local position.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class CheckAttack : MonoBehaviour 
{
	public Enemy[] Enemies;

	void OnDestroy()
	{
		for(int i = 0; i < 5; i++)
		{
			Enemies[i] = null;	
		}
	}

	/// <summary>
	/// Colliders with any other tag are ignored.
	/// </summary>
	void OnTriggerEnter2D(Collider2D col)
	{
		if(col.tag == "Enemy01")
		{
			Enemies[0].DamagedEnemy(col.transform.localPosition);
		}
		else if(col.tag == "Enemy02")
		{
			Enemies[1].DamagedEnemy(col.transform.localPosition);
		}
		else if(col.tag == "Enemy03")
		{
			Enemies[2].DamagedEnemy(col.transform.localPosition);
		}
		else if(col.tag == "Enemy04")
		{
			Enemies[3].DamagedEnemy(col.transform.localPosition);
		}
		else if(col.tag == "Enemy05")
		{
			Enemies[4].DamagedEnemy(col.transform.localPosition);
		}
	}
}
