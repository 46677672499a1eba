// Small replacement for the character damage script, not its code: a hit takes its damage off the
// character's hit points.
using UnityEngine;

public class DamageManager : MonoBehaviour
{
	public float hitPoints = 100f;

	public void ApplyDamage(float damage, Vector3 direction, Vector3 attackerPosition, Transform attacker, bool isPlayer, bool isExplosion, Rigidbody hitBody, float force)
	{
		hitPoints -= damage;
		Debug.Log($"{name} takes {damage} damage, {hitPoints} hit points left");
	}
}
