/*
 * On touching the player it asks GameController to play an explosion for this object and reports a
 * hit by its name to GoatController.
 */
using UnityEngine;

public class ExplosiveScript : MonoBehaviour {
	void Start () {
	}
		
	void OnCollisionEnter(Collision other) 
	{
		if(other.gameObject.CompareTag("Player")){
			GameController.SharedController().PlayExplosion(gameObject);
			GoatController.SharedController().Hit(transform.name);
		}
	}
}
