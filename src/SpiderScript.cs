/*
 * Walks the spider along its negative forward axis at 4 units per second. Touching the Player
 * reports a hit with its name and plays the attack animation, and movement stays frozen for 3
 * seconds before walking resumes.
 */
using UnityEngine;
using System.Collections;

public class SpiderScript : MonoBehaviour {

	private bool isHit = false;
	void Start () {
		isHit = false;
	}
	
	void Update () {
		if(!isHit)
		this.transform.Translate(-transform.forward * Time.deltaTime * 4f, Space.World);
	}
	
	void OnCollisionEnter(Collision other){
		if(other.gameObject.tag == "Player")
		{
			isHit = true;
			this.GetComponent<Animation>().Stop();
			this.GetComponent<Animation>().Play("attack");
			StartCoroutine(ToggleHit());
			GoatController.SharedController().Hit(this.transform.name);
			
			
		}	
	}
	
	IEnumerator ToggleHit(){
		yield return new WaitForSeconds(3f);
		isHit = false;
		this.GetComponent<Animation>().Play("walk");
	}
}
