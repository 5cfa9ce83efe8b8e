/*
 * Runs a plane that starts its hoMove path one second after spawn, is knocked away when the Player
 * enters its trigger, and returns to its start five seconds later to fly again. A hit is reported
 * to GoatController, stops hoMove, turns the trigger into a solid gravity body and pushes the
 * plane away from the Player's position. Reset restores position, rotation, trigger state and hit
 * flags, then restarts the path.
 */
using UnityEngine;
using System.Collections;

public class PlaneScript : MonoBehaviour {

	bool isBeingHit=false;
	bool isExploding=false;
	Vector3 explosionPosition;
	Vector3 startingPosition;
	float force=0;

	bool canCheckForHit=true;

	void Start () {
		startingPosition=transform.position;
		StartCoroutine(StartPlane(1));
	}

	void FixedUpdate () {
		if(isExploding && GetComponent<Rigidbody>())
		{
			GetComponent<Rigidbody>().AddExplosionForce(force,explosionPosition, 10);
		}
	}

	void OnTriggerEnter(Collider other){
		if(other.gameObject.CompareTag("Player") && canCheckForHit)
		{
			canCheckForHit=false;
			GoatController.SharedController().Hit(transform.name);
			isBeingHit=true;
			if(gameObject.GetComponent("hoMove"))
			{
				gameObject.GetComponent<hoMove>().Stop();
				GetComponent<Rigidbody>().useGravity=true;
				GetComponent<Collider>().isTrigger=false;
			}
			AddExplosionForce(other.transform.position);
			StartCoroutine(Reset());
		}
	}

	IEnumerator StartPlane(float delay){
		yield return new WaitForSeconds(delay);
		// Skips starting the path if a hit arrived during the delay.
		if(!isBeingHit)
		{
			(gameObject.GetComponent("hoMove") as hoMove).StartMove();
		}
	}

	public void PlaySound(){
		if(gameObject.GetComponent<AudioSource>())
			gameObject.GetComponent<AudioSource>().Play();
	}

	void AddExplosionForce(Vector3 pos){
		// Force 150 within radius 10, applied on every physics step for 2 seconds.
		force=150;
		isExploding=true;
		explosionPosition=pos;
		StartCoroutine(ToggleExplosion());
	}

	IEnumerator Reset(){
		yield return new WaitForSeconds(5);
		transform.position=startingPosition;
		isBeingHit=false;
		canCheckForHit=true;
		isExploding=false;
		GetComponent<Rigidbody>().useGravity=false;
		GetComponent<Collider>().isTrigger=true;
		transform.eulerAngles=new Vector3(0,0,0);
		StartCoroutine(StartPlane(1));
	}
	
	IEnumerator ToggleExplosion(){
		yield return new WaitForSeconds(2);
		isExploding=false;
	}
	
	IEnumerator ToggleHit(){
		yield return new WaitForSeconds(1);
		canCheckForHit=true;
	}
}
