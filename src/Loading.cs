/*
 * Deactivates its own GameObject three seconds after each time it is enabled, using a coroutine.
 */
using UnityEngine;
using System.Collections;


public class Loading : MonoBehaviour {

	void OnEnable () {
		StartCoroutine (LoadingCoroutine ());
	}
	IEnumerator LoadingCoroutine(){
		yield return new WaitForSeconds (3);
		this.gameObject.SetActive(false);
	}   
}
