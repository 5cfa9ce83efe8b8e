/*
 * Drives one car of a train group back and forth along its local x axis. After startTime seconds,
 * MoveTrain turns the car into a gravity-free trigger with frozen constraints, and FixedUpdate
 * then sets a velocity of 30 units per second; an end script calls Stop(true) to pause the car and
 * flip its direction. When the Player touches any car, every car in the parent group gets
 * Stop(false) and falls under physics. Five seconds later one of them spawns a new train group and
 * destroys the old one.
 */
using UnityEngine;
using System.Collections;

public class VehicleScript : MonoBehaviour {

	public int startTime;
	private bool isBeingHit;
	private int destination;
	private Vector3 startPos,startRotation;
	/// <summary>
	/// shouldStop gates the velocity in FixedUpdate. canCheckForEnd ignores end signals for one
	/// second after each start or stop, and canCheckForHit blocks repeated hit reports for one
	/// second.
	/// </summary>
	private bool shouldStop = true,canCheckForEnd = false,createNewOne = false;
	private bool canCheckForHit = true;
	void Start () {
		createNewOne = false;
		canCheckForEnd = true;
		destination = 1;
		startPos = this.transform.position;
		startRotation = this.transform.eulerAngles;
		StartCoroutine("MoveTrain", (float)startTime);
	}
	
	void FixedUpdate(){
		if(!shouldStop){
			// destination starts at 1, so the first run goes toward local left. Each accepted
			// Stop(true) adds one, switching to right, then back to left.
			if(destination % 2== 0){
				GetComponent<Rigidbody>().velocity = this.transform.TransformDirection(Vector3.right) * 30f;
			}else{
				GetComponent<Rigidbody>().velocity = this.transform.TransformDirection(Vector3.left) * 30f;
			}
		}
	}
	
	IEnumerator MoveTrain(float delay){
		yield return new WaitForSeconds(delay);
		
		if(!isBeingHit)
		{
			transform.GetComponent<Collider>().isTrigger = true;
			transform.GetComponent<Rigidbody>().useGravity = false;
			transform.GetComponent<Rigidbody>().constraints =  RigidbodyConstraints.FreezePositionY
				| RigidbodyConstraints.FreezePositionZ
				| RigidbodyConstraints.FreezeRotationX
				| RigidbodyConstraints.FreezeRotationY
				| RigidbodyConstraints.FreezeRotationZ;
			shouldStop = false;
			
			if(this.gameObject.GetComponent<AudioSource>())
			{
				this.gameObject.GetComponent<AudioSource>().Play();
			}
			canCheckForEnd = false;
			StartCoroutine(ToggleCheckForEnd());
		}
		
	}
	
	public void Stop(bool reached){
		
		if(reached)
		{
			// Each car reaching the end calls Stop(true) on all its siblings, so a car gets
			// several calls in a row; this gate, reopened by ToggleCheckForEnd after a second,
			// lets only the first of them count.
			if(!canCheckForEnd)return;
			destination = destination + 1;
			startPos = this.transform.position;
			startRotation = this.transform.eulerAngles;
			isBeingHit = false;	
			shouldStop = true;
			StartCoroutine("MoveTrain", (float)startTime);
			
			canCheckForEnd = false;
			StartCoroutine(ToggleCheckForEnd());
		}else{
			// Cancelling Reset before restarting it keeps a single 5 second countdown even if the
			// car is hit again.
			StopCoroutine("MoveTrain");
			StopCoroutine("Reset");
			StartCoroutine("Reset");
			isBeingHit = true;	
			shouldStop = true;		
		}
		
		GetComponent<Rigidbody>().velocity = Vector3.zero;
		transform.GetComponent<Collider>().isTrigger = false;
		transform.GetComponent<Rigidbody>().useGravity = true;
		transform.GetComponent<Rigidbody>().constraints =  RigidbodyConstraints.None;
	}
	
	IEnumerator ToggleCheckForEnd(){
		yield return new WaitForSeconds(1f);
		canCheckForEnd = true;
	}
	
	void OnCollisionEnter(Collision other){
		if(other.gameObject.CompareTag("Player")  && canCheckForHit)
		{
			canCheckForHit = false;
			GoatController.SharedController().Hit(this.transform.name);
			// Stop(false) goes to every car under the same parent, this one included. The trigger
			// flag set just below overrides the solid collider that Stop gave this car.
			for (int i = 0; i < transform.parent.childCount; i++) 
			{
				GameObject obj = transform.parent.GetChild(i).gameObject;
				obj.gameObject.GetComponent<VehicleScript>().Stop(false);
			}

			if(this.GetComponent<Animation>())
			{
				transform.GetComponent<Collider>().isTrigger = true;
				transform.GetComponent<Animation>().Stop();
			}else if(this.gameObject.GetComponent<Animator>())
			{
				transform.GetComponent<Collider>().isTrigger = true;
				Destroy(this.gameObject.GetComponent<Animator>());
			}
			StartCoroutine(ToggleHit());
		}
	}
	void OnTriggerEnter(Collider other){
		if(other.gameObject.CompareTag("Player") && canCheckForHit)
		{
			canCheckForHit = false;
			GoatController.SharedController().Hit(this.transform.name);
			for (int i = 0; i < transform.parent.childCount; i++) 
			{
				GameObject obj = transform.parent.GetChild(i).gameObject;
				obj.gameObject.GetComponent<VehicleScript>().Stop(false);
			}
			if(this.GetComponent<Animation>())
			{
				transform.GetComponent<Collider>().isTrigger = true;
				transform.GetComponent<Animation>().Stop();
			}else if(this.gameObject.GetComponent<Animator>())
			{
				transform.GetComponent<Collider>().isTrigger = true;
				Destroy(this.gameObject.GetComponent<Animator>());
			}
			
			StartCoroutine(ToggleHit());
		}
	}
	
	IEnumerator Reset(){
		yield return new WaitForSeconds(5f);
		// Every hit car runs Reset at about the same time. The shared flag lets the first one
		// spawn the replacement group, while the others find it set and skip.
		if(!GameController.SharedController().createNewTrain)
		{
			GameController.SharedController().createNewTrain = true;
			Instantiate(GameController.SharedController().trainGroup);
			StartCoroutine(ToggleNewTrain());
		}
	}
	
	IEnumerator ToggleNewTrain(){
		yield return new WaitForSeconds(.1f);
		GameController.SharedController().createNewTrain = false;
		// Destroying the parent removes the whole old group, this car included.
		Destroy(transform.parent.gameObject);
	}
	
	IEnumerator ToggleHit(){
		yield return new WaitForSeconds(1f);
		canCheckForHit = true;
	}
}
