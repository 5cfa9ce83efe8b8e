/*
 * Reverses a train at the end of its track. When a collider tagged checkTag enters or hits it,
 * every sibling under that collider's parent gets Stop(true), so each car needs a VehicleScript.
 */
using UnityEngine;

public class TrainEndScript : MonoBehaviour {

	
	public string checkTag;
	
	void Start () {
	
	}
	
	void OnTriggerEnter(Collider other){
		if(other.gameObject.CompareTag(checkTag))
		{
			for (int i = 0; i < other.transform.parent.childCount; i++) 
			{
				GameObject obj = other.transform.parent.GetChild(i).gameObject;
				obj.gameObject.GetComponent<VehicleScript>().Stop(true);
			}
		}
	}
	
	void OnCollisionEnter(Collision other){
		if(other.gameObject.CompareTag(checkTag))
		{
			for (int i = 0; i < other.transform.parent.childCount; i++) 
			{
				GameObject obj = other.transform.parent.GetChild(i).gameObject;
				obj.gameObject.GetComponent<VehicleScript>().Stop(true);
			}
		}
	}
}
