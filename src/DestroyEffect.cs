/*
 * Destroys its own GameObject three seconds after Start, so an effect placed in the scene removes
 * itself.
 */
using UnityEngine;
using System.Collections;

public class DestroyEffect : MonoBehaviour {
	// Use this for initialization
	void Start () {
		StartCoroutine (DestroyObject ());
	}

	private IEnumerator DestroyObject(){
		yield return new WaitForSeconds(3);

		Destroy (gameObject);
	}
}
