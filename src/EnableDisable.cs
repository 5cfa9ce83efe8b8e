/*
 * Hides the renderers in this object and its children, and its collider, half a second after it
 * leaves view if it is still unseen then. It shows them again as soon as it becomes visible.
 */
using UnityEngine;
using System.Collections;

public class EnableDisable : MonoBehaviour {
	private bool isVisible = true;

	// Use this for initialization
	void Start () {
	}

	void OnBecameVisible() {
		ChangeVisibility(true);
	}
	
	void OnBecameInvisible () {
		StartCoroutine(ConfirmChangeVisibility());
	}

	private IEnumerator ConfirmChangeVisibility(){
		yield return new WaitForSeconds(0.5f);
		if (GetComponent<Renderer>().isVisible == false) {
			ChangeVisibility(false);
		}
	}

	private void ChangeVisibility(bool visible){
		if(isVisible != visible){
			isVisible = visible;

			foreach (Renderer rend in gameObject.GetComponentsInChildren<Renderer>()) {
				rend.enabled = visible;
			}

			GetComponent<Collider>().enabled = visible;
		}
		// The loop also covers this object's own renderer, so this line turns it back on after a
		// hide, leaving only the child renderers and the collider off.
		GetComponent<Renderer>().enabled = true;
	}
}
