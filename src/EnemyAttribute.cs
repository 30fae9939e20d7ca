/*
 * Plain per-enemy stat fields with no behaviour of their own.
 */
using UnityEngine;

public class EnemyAttribute : MonoBehaviour
{
	public int enemy_level;
	
	public int enemy_hp;
	
	public int enemy_damage;
	
	public int enemy_range;
	
	public float enemy_speed;
}
