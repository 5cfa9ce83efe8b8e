/*
 * Ends a path-following truck on entering the trigger. Its hoMove is stopped and removed, its
 * collider made solid and gravity enabled so it drops, and the object is destroyed one second
 * later.
 */
using UnityEngine;
using System.Collections;

public class VehicleEndScript : MonoBehaviour {

	void Start () {
	
	}
	
	void OnTriggerEnter(Collider other){
		
		if(other.gameObject.GetComponent<hoMove>())
		{
			other.gameObject.GetComponent<hoMove>().Stop();
			Destroy(other.gameObject.GetComponent<hoMove>());
			other.gameObject.GetComponent<Collider>().isTrigger = false;
			other.gameObject.GetComponent<Rigidbody>().useGravity = true;
			StartCoroutine(RemoveTruck(other.gameObject)); 
		}
	}
	
	IEnumerator RemoveTruck(GameObject obj)
	{
		yield return new  WaitForSeconds(1f);
		Destroy(obj);
	}
}
