/*
 * Holds an enemy's score value and spawns a copy of its reward at a given point.
 */
using UnityEngine;

public class DestroyByContact : MonoBehaviour
{
	public int scoreValue;
	
	public GameObject reward;
	
	//在指定位置掉落奖励
	public void GetReward(Vector3 position){
		Instantiate(reward, position, Quaternion.identity);
	}
}
