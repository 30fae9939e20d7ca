/*
 * Tracks the player's health and refills it to the starting value, mirroring it on the 2XSlider.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerHealth : MonoBehaviour
{
	public int startingHealth = 100;
	
	public float currentHealth = 100;
	
	//补满血量并显示在血条上
	public void IniBloodBar(bool ifauto){
		currentHealth = startingHealth;
		
		GameObject.Find("2XSlider").GetComponent<Slider>().value = currentHealth;
	}
}
