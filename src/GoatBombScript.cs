/*
 * A placed bomb counts down on the shared counting label, shows its effect, pushes nearby objects
 * and lets the player place the next bomb. GameController calls Set, then invokes StartCount every
 * second; at zero, StartExplosion fires after 1s, RemoveObject after 1.5s and EndExplosion after
 * 2.5s.
 */
using UnityEngine;
using System.Collections;

public class GoatBombScript : MonoBehaviour {
	
	[HideInInspector]
	public UILabel counterLabel;
	
	public GameObject effect;
	private int counter;
	
	//method to set the initial values
	public void Set() {
		counter = 5;
		counterLabel = GameController.SharedController().countingLabel;
		counterLabel.text = string.Empty + counter;
		effect.SetActive(false);
	}
	
	//called from game controller on invoke
	void StartCount() {
		counter--;
		counterLabel.text = string.Empty + counter;
		SoundManager.SharedController().PlayCountDownSound();
		if(counter == 0) {
			counterLabel.text = string.Empty;
			CancelInvoke("StartCount");
			// Reparenting keeps the effect alive when this bomb is destroyed at 1.5s.
			effect.transform.parent = transform.parent;
			effect.SetActive(true);
			StartCoroutine(RemoveObject(1.5f));
			// Run on GameController because this object's coroutines stop once it is destroyed.
			GameController.SharedController().StartCoroutine(EndExplosion(2.5f));
			StartCoroutine(StartExplosion());
		}
	}
	
	IEnumerator StartExplosion() {
		yield return new WaitForSeconds(1.0f);
		SoundManager.SharedController().PlayExplosionSound();
		ExplosionDamage(GetComponent<Collider>().bounds.center, 20.0f);
	}
	
	void ExplosionDamage(Vector3 center, float radius) {
		Collider[] objects = Physics.OverlapSphere(center, radius);
		for(int i = 0; i < objects.Length; i++) {
			if(objects[i].gameObject != gameObject) {
				if(objects[i].tag != "TerrainTag") {
					// Only objects with ObjectScript or HumanScript, other than the bomb and
					// terrain, receive the push.
					if(objects[i].gameObject.GetComponent<ObjectScript>() 
					|| objects[i].gameObject.GetComponent<HumanScript>()) {
						//send message to the object
						objects[i].SendMessage("AddExplosionForce"
							, transform.position, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}
	}
	
	IEnumerator RemoveObject(float delay) {
		yield return new WaitForSeconds(delay);
		// Re-enables PlaceBomb, which is blocked while this bomb exists.
		GameController.SharedController().TogglePlaceBomb();
		Destroy(gameObject);
	}
	
	//method to end the explosion
	IEnumerator EndExplosion(float delay) {
		yield return new WaitForSeconds(delay);
		Destroy(effect);
	}
}
