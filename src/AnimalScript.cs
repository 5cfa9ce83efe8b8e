/*
 * Moves an animal along a local axis every frame until it touches the player, then stops it, plays
 * an attack animation and reports a hit by its name to GoatController. Three seconds later it
 * plays "walk" and moves again.
 */
using UnityEngine;
using System.Collections;

public class AnimalScript : MonoBehaviour {
	public enum AnimalType {
		kStag,
		kLion,
		kElephant
	}
	public AnimalType animalType;
	private bool isHit;

	// Use this for initialization
	void Start () {
		isHit = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(!isHit){
			// Stags walk along local right, elephants along local back and lions along local left,
			// each at four world units per second.
			Vector3 dir = transform.TransformDirection(Vector3.right);
			
			if(animalType == AnimalType.kElephant){
				dir = transform.TransformDirection(Vector3.back);
			}
			else if(animalType == AnimalType.kLion){
				dir = transform.TransformDirection(Vector3.left);
			}
			
			transform.Translate(dir * Time.deltaTime * 4, Space.World);
		}
	}

	void OnCollisionEnter(Collision other) 
	{
		if(other.gameObject.CompareTag("Player")){
			isHit = true;
			GetComponent<Animation>().Stop();

			string animName = "hornAttack1";
			
			if(animalType == AnimalType.kElephant){
				animName = "TuskComboAttack";
			}
			else if(animalType == AnimalType.kLion){
				animName = "roar";
			}
			GetComponent<Animation>().Play(animName);
			
			StartCoroutine(ToggleHit());
			
			GoatController.SharedController().Hit(transform.name);
		}
	}
	
	private IEnumerator ToggleHit(){
		yield return new  WaitForSeconds(3);
		
		isHit = false;
		
		GetComponent<Animation>().Play("walk");
	}
}
