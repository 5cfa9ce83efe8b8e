/*
 * Walks, attacks and recovers like the animal script, for two dinosaur types. Type 1 walks along
 * local left and plays "bite"; type 2 walks along local right and plays "attack". Both play "walk"
 * again three seconds after touching the player.
 */
using UnityEngine;
using System.Collections;

public class DinosourScript : MonoBehaviour {
	public enum DinosourType {
		kDinosour1,
		kDinosour2
	}
	public DinosourType type;
	private bool isHit;
	
	void Start () {
		isHit = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(!isHit){
			Vector3 dir = transform.TransformDirection(Vector3.left);
			
			if(type == DinosourType.kDinosour2){
				dir = transform.TransformDirection(Vector3.right);
			}
			
			transform.Translate(dir * Time.deltaTime * 4, Space.World);
		}
	}
	
	void OnCollisionEnter(Collision other) 
	{
		if(other.gameObject.CompareTag("Player")){
			// isHit is not checked here, so touching the player again during the wait replays the
			// attack, reports another hit and starts another timer.
			isHit = true;
			GetComponent<Animation>().Stop();
			
			if(type == DinosourType.kDinosour2){
				GetComponent<Animation>().Play("attack");
			}
			else{
				GetComponent<Animation>().Play("bite");
			}
			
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
