/*
 * Records an enemy's type and, when the enemy is clicked while the controller's missile-mode
 * toggle is on, shows its SightObj aiming mark.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyHealth : MonoBehaviour
{
	public int enemy_type;
	
	//武器模式下点击敌人，显示瞄准标记，选为激光武器的目标
	void OnMouseDown(){
		GameController gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
		
		if(gameController.MissileModeSwitch.GetComponent<Toggle>().isOn){
			transform.FindChild("SightObj").GetComponent<MeshRenderer>().enabled = true;
		}
	}
}
