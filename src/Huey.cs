/*
 * Drives a rigidbody lifter with vertical forces: Activate unfreezes it and starts motion,
 * FixedUpdate pushes it while shouldMove is set, and Update picks the direction from its local
 * height. In OnlyUpDown mode it bobs between local heights 0 and 8, and after Deactivate clears
 * shouldMove it sinks back to kinematic rest. Otherwise it launches once, halts at height 11 and
 * calls StartMove on a hoMove component if one exists.
 */
using UnityEngine;

public class Huey : MonoBehaviour {
	
	public Transform centerObject;
	bool shouldMove=false;
	bool alreadyLaunched=false;
	public bool OnlyUpDown=true;
	bool moveUp=true;
	// Use this for initialization
	void Start () {
		GetComponent<Rigidbody>().isKinematic=true;
		alreadyLaunched=false;
	}
	
	// Update is called once per frame
	void Update () {
		if(shouldMove)
		{
			if(OnlyUpDown)
			{
				// Direction flips only at the bounds, so between 0 and 8 the last direction is
				// kept.
				if(transform.localPosition.y>=8)
					moveUp=false;
				else if(transform.localPosition.y<=0)
					moveUp=true;
			}
			else
			{
				if(transform.localPosition.y>=11)
				{
					GetComponent<Rigidbody>().useGravity=false;
					GetComponent<Rigidbody>().constraints=RigidbodyConstraints.FreezeRotation;
					shouldMove=false;
					GetComponent<Rigidbody>().velocity=Vector3.zero;
					if(gameObject.GetComponent("hoMove"))
					{
						gameObject.GetComponent<hoMove>().StartMove();
					}
				}
			}
		}
	}

	void FixedUpdate(){
		if(shouldMove)
		{
			if(moveUp)
				GetComponent<Rigidbody>().AddForce(Vector3.up*15);
			else
				GetComponent<Rigidbody>().AddForce(Vector3.down*10);
		}
		else if(transform.localPosition.y>-0.1f && OnlyUpDown)
		{
			GetComponent<Rigidbody>().AddForce(Vector3.down*10);
			// Kinematic is set only once the body drops below 0; after that the force still
			// applied while y is above -0.1 has no effect.
			if(transform.localPosition.y<0 && !GetComponent<Rigidbody>().isKinematic)
			{
				GetComponent<Rigidbody>().isKinematic=true;
			}
		}
	}
	
	public void Activate(){
		if(OnlyUpDown)
		{
			if(!shouldMove)
			{
				StartCopter();
			}
		}
		else if(!alreadyLaunched)
		{
			alreadyLaunched=true;
			StartCopter();
		}
	}
	
	void StartCopter(){
		GetComponent<Rigidbody>().isKinematic=false;
		shouldMove=true;
		// Only vertical travel is allowed in flight; the launch mode keeps just the rotation
		// freeze when it stops at height 11.
		GetComponent<Rigidbody>().constraints=RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
		PlaySound();
	}
	
	public void Deactivate(){
		if(OnlyUpDown)
		{
			if(shouldMove)
				shouldMove=false;
		}
		StopSound();
	}
	
	void PlaySound(){
		if(gameObject.GetComponent<AudioSource>())
			gameObject.GetComponent<AudioSource>().Play();
	}
	
	void StopSound(){
		if(gameObject.GetComponent<AudioSource>())
			gameObject.GetComponent<AudioSource>().Stop();
	}
}
