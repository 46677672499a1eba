/*
 * Flies a bullet with its own child camera toward a chosen target in slow motion, then damages the
 * target on contact with a collider tagged "Flesh". setTargetObject must be called first, because
 * FixedUpdate and OnAnimationCompleteEvent read the stored hit and targetEnemy. An animation event
 * with state 1 starts the flight. Contact then either calls TargetHit or destroys the object, and
 * OnDestroy calls TargetHit if no hit was recorded yet. TargetHit passes the damage fields to
 * DamageManager, raises events and tweens Time.timeScale through SetTimeScale.
 */
using UnityEngine;
using System;

public class Bullet : MonoBehaviour {
	private Camera cam;
	public GameObject targetEnemy;
	public float bulletSpeed = 40f;
	private bool isDestroyMe;
	private float speed;
	public float camStopDistance;

	[HideInInspector]
	public float damageAmt;
	[HideInInspector]
	public Vector3 directionArg;
	[HideInInspector]
	public Vector3 playerPos;
	[HideInInspector]
	public Transform myTransform;
	[HideInInspector]
	public bool isPlayer;
	[HideInInspector]
	public bool isExplosion;

	private bool isTargetHit;

	public event Action OnBulletCollision_Event;
	public event Action OnBulletDestroy_Event;
	public event Action AnimationCompleteEvent;

	public delegate void TimeScaleNormal();
	public delegate void EnableGamePlay (GameObject cam);

	public static event TimeScaleNormal OnTimeScaleNormal;
	public static event EnableGamePlay OnEnableGamePlay;

	private bool startBulletMovement;
	private bool startBulletScale;
	private Collider target;
	public GameObject bulletMesh;
	public GameObject prefab_unscaledTimer;
	public GameObject bulletTailObject;
	DamageManager targetCharacter;
	private RaycastHit hit;
	bool isGamePaused;
	bool isGameOver;
	
	// Use this for initialization
	void Start () {
		// Worked cases: level 1 or 14 gives 600, level 3 gives 750, level 12 gives 850 because the
		// third branch catches it first, level 13 gives 900 and level 15 gives 1300; a level such
		// as 17 keeps the inspector value.
		if (SessionManager.currentLevel < 2 || SessionManager.currentLevel == 14) {
			bulletSpeed = 600f;
		} else if (SessionManager.currentLevel <= 5) {
			bulletSpeed = 750f;
		} else if (SessionManager.currentLevel <= 8 || SessionManager.currentLevel == 12) {
			bulletSpeed = 850f;
		} else if (SessionManager.currentLevel < 12 || SessionManager.currentLevel == 13 || SessionManager.currentLevel == 16) {
			bulletSpeed = 900f;
		} else if (SessionManager.currentLevel == 15) {
			bulletSpeed = 1300f;
		}
		// Assumes child 0 is the mesh and child 1 holds the camera; bulletMesh is overwritten here
		// even if set in the inspector.
		cam = transform.GetChild (1).GetComponent<Camera>();
		bulletMesh = transform.GetChild (0).gameObject;
		Physics.IgnoreLayerCollision (11, 26);
		speed = bulletSpeed;
		// Slow motion lasts until the second tween in TargetHit brings the time scale back to 1,
		// or on a miss until OnDestroy does.
		Time.timeScale = 0.3f;
	}
	
	void FixedUpdate () {
		if (!isDestroyMe) {
			if (hit.collider != null) {
				// 2 * position - hit.point is the point mirrored away from the target, so forward
				// faces away; the velocity below runs along negative z, which heads toward the hit
				// point.
				transform.LookAt (2 * transform.position - hit.point);
			}

	
			if (startBulletMovement) {
				// The speed chosen below applies from the next step: with bulletSpeed 600 the
				// bullet runs at 3750 until it is within camStopDistance, then 1200, and the
				// camera is left behind where it was detached.
				GetComponent<Rigidbody> ().velocity = transform.TransformDirection (new Vector3 (0, 0, -speed * Time.deltaTime));
				if (Vector3.Distance (transform.position, targetEnemy.transform.position) < camStopDistance) {
					cam.transform.parent = null;
					speed = bulletSpeed * 2f;
				} else {
					speed = bulletSpeed * 6.25f;
				}
				if (bulletTailObject != null && !bulletTailObject.activeInHierarchy) {
					bulletTailObject.SetActive (true);
				}
			}
		}
	}
	
	public void setTargetObject(RaycastHit hit_)
	{
		hit = hit_;
		// hit_.collider must be non-null; targetEnemy is read every FixedUpdate once movement
		// starts.
		targetEnemy = hit.collider.gameObject;
	}

	void OnCollisionEnter(Collision collision)
	{
		target = collision.collider;
		if (!isDestroyMe && collision.collider.transform.tag == "Flesh") {
			TargetHit (collision.collider);
		} else if (!isDestroyMe) {
			// Destroying here still reaches TargetHit through OnDestroy, with the stored target
			// collider.
			Destroy (transform.gameObject);
		}
	}

	void OnTriggerEnter(Collider other)
	{
		target = other;
		// Raised for every trigger contact, before the tag check and the isDestroyMe guard.
		if (OnTimeScaleNormal !=null) {
			OnTimeScaleNormal ();
		}
		if (!isDestroyMe && other.transform.tag == "Flesh") {
			TargetHit (other);
		} else if (!isDestroyMe) {
			if (OnBulletCollision_Event != null) {
				OnBulletCollision_Event ();
			}
			Destroy (transform.gameObject);
		}
	}

	private UnscaledTimer CreateUnscaledTimer(float delay_)
	{
		GameObject timerObj = Instantiate (prefab_unscaledTimer,  Vector3.zero, Quaternion.identity);
		timerObj.transform.parent = transform;
		UnscaledTimer timer = (UnscaledTimer)timerObj.GetComponent ("UnscaledTimer");
		timer.SetTimeDuration (delay_);
		return timer;
		
	}

	public void TargetHit(Collider collider)
	{
		isTargetHit = true;
		// Stops FixedUpdate steering and makes any later contact do nothing.
		isDestroyMe = true;
		transform.GetComponent<Rigidbody> ().isKinematic = true;
		if (bulletTailObject != null) {
			bulletTailObject.SetActive (false);
		}


		// Without a targetEnemy, no damage or events are sent, but the meshes are still removed
		// and the tweens still run.
		if (targetEnemy) {
			GetComponent<Animation> ().Stop ();
			targetCharacter = targetEnemy.GetComponent<DamageManager> ();
			targetCharacter.ApplyDamage (damageAmt, directionArg, playerPos, myTransform, isPlayer, isExplosion, null, 0f);
			bulletMesh.SetActive (false);
			if (OnBulletCollision_Event != null) {
				OnBulletCollision_Event ();
			}
			if (OnEnableGamePlay != null) {
				OnEnableGamePlay (cam.gameObject);
			}
		}
		MeshRenderer[] bulletRender = transform.GetComponentsInChildren<MeshRenderer> ();
		for (int i = 0; i < bulletRender.Length; i++) {
			Destroy (bulletRender [i].gameObject, 3f);
		}
		// Both tweens ignore the time scale, so they still advance while the game is almost frozen
		// at 0.01.
		iTween.ValueTo (transform.gameObject, iTween.Hash ("from", Time.timeScale, "to", 0.01f, "time", 0.3f, "onupdate", "SetTimeScale", "ignoretimescale", true));
		iTween.ValueTo (transform.gameObject, iTween.Hash ("from", 0.3f,"to", 1, "delay", 1.4f, "time", 0.05f, "onupdate", "SetTimeScale", "ignoretimescale", true));
	}

	// Receives each value of the time scale tweens in TargetHit.
	public void SetTimeScale(float value)
	{
		Time.timeScale = value;
	}

	public void OnAnimationCompleteEvent(int state)
	{
		// Any other state only sets startBulletScale.
		if(state == 1){
			startBulletMovement = true;
			transform.LookAt (2 * transform.position - hit.collider.transform.position);
			if (transform.GetComponent<BoxCollider> ()) {
				transform.GetComponent<BoxCollider> ().enabled = true;
			}
			if(AnimationCompleteEvent != null){
				AnimationCompleteEvent ();
			}
			
		}else{
			startBulletScale = true;
		}
	}

	void OnDestroy()
	{
		// isTargetHit keeps TargetHit from running twice. On a miss the tweens that TargetHit starts
		// end with this object, so the time scale is set back here.
		if (!isTargetHit && target) {
			TargetHit (target);
			Time.timeScale = 1f;
		}
		// Raised on every destruction, hit or miss.
		if (OnBulletDestroy_Event != null) {
			OnBulletDestroy_Event ();
		}

	}
}
