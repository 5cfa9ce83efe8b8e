/*
 * Handles a level prop that the Player can hit by collision or by trigger. Each hit is reported to
 * GoatController by name, and the prop's name and animation components decide whether it is
 * knocked loose, destroyed, or made hittable again after a second. A hoMove component is stopped
 * and removed on the first hit so gravity can act. Entering a RigidbodyTrigger turns physics on,
 * and leaving one lets the body return to kinematic once it has nearly stopped. AddExplosionForce
 * strips animation and applies force for two seconds.
 */
using UnityEngine;
using System.Collections;

public class ObjectScript : MonoBehaviour {

	Renderer renderer;
	bool isExploding=false;
	Vector3 explosionPosition;
	float force=0;
	bool canBecomeKinematic=false;

	/// <summary>
	/// Cleared on each Player hit so one contact counts once; only ToggleHit sets it back.
	/// </summary>
	bool canCheckForHit=true;
	
	void Start () {
		if(GetComponent<Animation>() && transform.FindChild("Audience"))
		{
			renderer= transform.FindChild("Audience").GetComponent<Renderer>();
		}
		if(gameObject.GetComponent("hoMove"))
		{
			GetComponent<Rigidbody>().useGravity=false;
		}
		// Props start with the same settle-then-kinematic check used when they leave a
		// RigidbodyTrigger.
		EnableRigidbody(false);
	}

	void OnDestroy(){
		// Stops the repeating CheckToTurnOnKinematic call along with any other pending invokes.
		CancelInvoke();
	}
	
	void FixedUpdate () {
		if(isExploding && GetComponent<Rigidbody>())
		{
			GetComponent<Rigidbody>().AddExplosionForce(force,explosionPosition, 20);
		}
	}

	void OnCollisionEnter(Collision other){
		if(other.gameObject.CompareTag("Player") && canCheckForHit)
		{
			canCheckForHit=false;
			GoatController.SharedController().Hit(transform.name);
			if(transform.name.Contains("Fence"))
			{
				if(GetComponent<Rigidbody>())
				{
					// Fences lose all constraints so the impact can topple them.
					GetComponent<Rigidbody>().constraints=0;
				}
			}
			if(gameObject.GetComponent("hoMove"))
			{
				gameObject.GetComponent<hoMove>().Stop();
				GetComponent<Rigidbody>().useGravity=true;
				GetComponent<Collider>().isTrigger=false;
				Destroy(gameObject.GetComponent<hoMove>());
			}
			if(transform.name=="Hydrant")
			{
				// Renaming means the Hydrant branch runs only once; child 0 is shown and destroyed
				// 3.5 s later by HideWater.
				transform.name="Hydrant1";
				if(transform.GetChild(0))
				{
					transform.GetChild(0).gameObject.SetActive(true);
					StartCoroutine(HideWater(transform.GetChild(0).gameObject));
				}
			}
			else if(transform.name.Contains("Heart") || transform.name.Contains("GoldCoin"))
			{
				Destroy(gameObject);
			}
			// Animated props are destroyed only while their Animation plays, and Animator props
			// only when a controller is assigned; props with neither become hittable again after 1
			// s.
			if(GetComponent<Animation>())
			{
				if(GetComponent<Animation>().isPlaying)
				{
					Destroy(gameObject);
				}
			}
			else if(gameObject.GetComponent<Animator>())
			{
				Animator anim=gameObject.GetComponent<Animator>();
				if(anim.runtimeAnimatorController != null)
					Destroy(gameObject);
			} 
			else 
			{
				StartCoroutine(ToggleHit());
			}
		}
	}

	void OnTriggerEnter(Collider other){
		if(other.gameObject.CompareTag("Player") && canCheckForHit)
		{
			canCheckForHit=false;
			GoatController.SharedController().Hit(transform.name);
			if(gameObject.GetComponent("hoMove"))
			{
				gameObject.GetComponent<hoMove>().Stop();
				GetComponent<Rigidbody>().useGravity=true;
				GetComponent<Collider>().isTrigger=false;
				Destroy(gameObject.GetComponent<hoMove>());
			}
			if(transform.name=="Hydrant")
			{
				transform.name="Hydrant1";
				if(transform.GetChild(0))
				{
					transform.GetChild(0).gameObject.SetActive(true);
					StartCoroutine(HideWater(transform.GetChild(0).gameObject));
				}
			}
			else if(transform.name.Contains("Carrot"))
			{
				Destroy(gameObject);
			}
			if(GetComponent<Animation>())
			{
				if(GetComponent<Animation>().isPlaying)
				{
					// Unlike the collision path, a trigger hit on a playing animated prop keeps
					// the object, removing only its BoxCollider and stopping the animation.
					Destroy(gameObject.GetComponent<BoxCollider>());
					GetComponent<Animation>().Stop();
				}
			}
			else if(gameObject.GetComponent<Animator>())
			{
				Destroy(gameObject.GetComponent<BoxCollider>());
				Destroy(gameObject.GetComponent<Animator>());
			}
			else 
			{
				StartCoroutine(ToggleHit());
			}
		}
		// Checked for any entering collider, not only the Player.
		if(other.CompareTag("RigidbodyTrigger"))
		{
			EnableRigidbody(true);
		}
	}

	void OnTriggerExit(Collider other){
		if(other.CompareTag("RigidbodyTrigger"))
		{
			EnableRigidbody(false);
		}
	}

	IEnumerator HideWater(GameObject obj){
		yield return new WaitForSeconds(3.5f);
		Destroy(obj);
	}

	void AddRigidbody(Collision other){
		// Adds a gravity rigidbody only when none is present.
		if(gameObject.GetComponent("Rigidbody")==null)
		{
			Rigidbody rB=gameObject.AddComponent<Rigidbody>();
			rB.useGravity=true;
		}
	}

	void AddExplosionForce(Vector3 pos){
		//remove animations, to allow force to work on objects
		if(GetComponent<Animation>())
		{
			Destroy(gameObject.GetComponent<BoxCollider>());
			GetComponent<Animation>().Stop();
		}
		else if(gameObject.GetComponent<Animator>())
		{
			GetComponent<Collider>().isTrigger=true;
			Destroy(gameObject.GetComponent<Animator>());
		}
		if(gameObject.GetComponent("hoMove"))
		{
			Destroy(gameObject.GetComponent("hoMove"));
		}
		force=3000;
		isExploding=true;
		explosionPosition=pos;
		StartCoroutine(ToggleExplosion());
	}

	IEnumerator ToggleExplosion(){
		yield return new WaitForSeconds(2);
		isExploding=false;
	}

	IEnumerator ToggleHit(){
		yield return new WaitForSeconds(1);
		canCheckForHit=true;
	}

	void EnableRigidbody(bool activate){
		if(GetComponent<Rigidbody>())
		{
			// Cancelling first stops repeating checks from stacking when enter and exit alternate.
			CancelInvoke("CheckToTurnOnKinematic");
			if(activate)
			{
				// With activate true this sets isKinematic to false.
				GetComponent<Rigidbody>().isKinematic=!activate;
				canBecomeKinematic=false;
			}
			else
			{
				canBecomeKinematic=true;
				InvokeRepeating("CheckToTurnOnKinematic", 0.4f, 0.4f);
			}
		}
	}

	void CheckToTurnOnKinematic(){
		if(canBecomeKinematic)
		{
			// The body settles below speed 0.2, and polling then stops until the next
			// EnableRigidbody(false).
			if(GetComponent<Rigidbody>().velocity.magnitude<0.2f && !GetComponent<Rigidbody>().isKinematic){
				GetComponent<Rigidbody>().isKinematic=true;
				canBecomeKinematic=false;
				CancelInvoke("CheckToTurnOnKinematic");
			}
		}
	}
}
