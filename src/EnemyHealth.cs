using UnityEngine;

public class EnemyHealth : MonoBehaviour
{
	public int enemy_type;
}
