/*
 * Sets the player's scale to one uniform size on all three axes.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
	public void CheckAndSetupPlayerSize(float size){
		transform.localScale = new Vector3(size, size, size);
	}
}
