// Small replacement for the first-person player and its weapon scripts, not their code: the state
// that InputControl reads.
using UnityEngine;

public class FPSPlayer : MonoBehaviour
{
	public WeaponBehavior WeaponBehaviorComponent;
	public bool restarting;
}

public class WeaponBehavior : MonoBehaviour
{
	public int ammo;
	public int bulletsLeft;
}
