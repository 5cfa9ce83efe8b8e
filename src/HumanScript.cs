/*
 * Controls a wandering figure that walks forward on a rigidbody, slowly turns toward a randomly
 * chosen heading, and is removed when the Player touches it. Awake starts a self-repeating
 * coroutine chain that picks a new target yaw every 5 to 9 seconds; Update eases toward it while
 * FixedUpdate sets walking velocity. Visibility callbacks switch physics, renderers, collider and
 * animation off when off-screen and back on when it returns. A timed explosion flag replaces
 * walking with explosion force.
 */
using UnityEngine;
using System.Collections;

public class HumanScript : MonoBehaviour {

	public float speed=2;
	float maxLimit=298;
	public AnimationClip attackAnimation;
	bool isVisible=true;
	public Transform centerObject;
	public bool canMove=false;
	public bool shouldRotate=false;
	bool isHit;
	string defaultAnimName;
	Vector3 targetRotation;
	float distToGround;
	float startYPos;
	bool isExploding=false;
	Vector3 explosionPosition;
	
	void Awake(){
		// Half the collider height, used by IsGrounded as the ray length to the ground.
		distToGround=GetComponent<Collider>().bounds.extents.y;
		targetRotation=transform.rotation.eulerAngles;
		isHit=false;
		defaultAnimName=GetComponent<Animation>().clip.name;
		ChangeRotation();
		// Kept so that both visibility transitions put the figure back at its spawn height.
		startYPos=transform.position.y;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(!isHit && canMove)
		{
			if(speed>0 && IsGrounded() && isVisible && !isExploding)
			{
				float rotSpeed=0.1f;
				// The lerp factor is deltaTime*0.1, so at 60 fps each frame covers about 0.17% of
				// the remaining angle and turns converge slowly.
				transform.rotation=Quaternion.Lerp(transform.rotation,Quaternion.Euler(targetRotation),Time.deltaTime*rotSpeed);
			}
		}
		else if(!isHit && shouldRotate)
		{
			// Figures that do not walk orbit centerObject by a fixed 0.2 degrees per frame, so the
			// orbit speed follows the frame rate.
			transform.RotateAround(centerObject.position,Vector3.up,0.2f);
		}
	}
	
	void FixedUpdate () {
		if(!GetComponent<Rigidbody>())
			return;
		
		if(canMove)
		{
			if(!GetComponent<Rigidbody>().isKinematic && !isExploding)
			{
				if(!isHit && isVisible && canMove)
				{
					// Horizontal speed is half of speed along the facing; the next line forces Y
					// to -1 so the figure stays pressed down.
					GetComponent<Rigidbody>().velocity=transform.forward*speed*0.5f;
					GetComponent<Rigidbody>().velocity = new Vector3(GetComponent<Rigidbody>().velocity.x, -1, GetComponent<Rigidbody>().velocity.z);
				}
				else if(!isVisible)
					GetComponent<Rigidbody>().velocity=Vector3.zero;
				else if (!IsGrounded()){
					// Reached only when the figure is hit but visible, giving it a small downward
					// push while airborne.
					GetComponent<Rigidbody>().AddForce(Vector3.down*Time.deltaTime*10);
				}
			} 
			else if(!GetComponent<Rigidbody>().isKinematic && isExploding){
				// Pushes with force 3000 from explosionPosition within radius 20 on every physics
				// step for the 2 seconds ToggleExplosion allows.
				GetComponent<Rigidbody>().AddExplosionForce(3000,explosionPosition, 20);
			}
		}
	}
	
	void AddExplosionForce(Vector3 pos){
		isExploding=true;
		explosionPosition=pos;
		StartCoroutine(ToggleExplosion());
	}
	
	IEnumerator ToggleExplosion(){
		yield return new WaitForSeconds(2);
		isExploding=false;
	}

	void OnBecameVisible(){
		ChangeVisibility(true);
	}
	
	void OnBecameInvisible(){
		// Hiding is confirmed after 0.5 s, so a brief drop out of view does not reset the figure.
		StartCoroutine(ConfirmChangeVisibility());
	}

	IEnumerator ConfirmChangeVisibility(){
		yield return new WaitForSeconds(0.5f);
		if(!GetComponent<Renderer>().isVisible)
			ChangeVisibility(false);
	}
	
	void ChangeVisibility(bool visible){
		// Repeated calls with the same value skip the state change and only reach the final
		// renderer line.
		if(isVisible != visible)
		{
			isVisible=visible;
			foreach (Renderer child in gameObject.GetComponentsInChildren<Renderer>()){
				child.enabled = visible;
			}
			if(visible)
			{
				GetComponent<Rigidbody>().isKinematic=false;
				ChangeRotation();
				GetComponent<Rigidbody>().useGravity=true;
				GetComponent<Animation>().Play(defaultAnimName);
				transform.position=new Vector3(transform.position.x, startYPos, transform.position.z);
			}
			else
			{
				GetComponent<Rigidbody>().isKinematic=true;
				// This also ends the rotation chain and any explosion timer, which is why
				// ChangeRotation is started again when the figure becomes visible.
				StopAllCoroutines();
				GetComponent<Rigidbody>().useGravity=false;
				isHit=false;
				isExploding=false;
				GetComponent<Animation>().Stop();
				transform.position=new Vector3(transform.position.x, startYPos, transform.position.z);
			}
			GetComponent<Collider>().enabled=visible;
		}
		GetComponent<Renderer>().enabled=true;
	}
	
	void ChangeRotation(){
		// Integer Random.Range excludes the max, so the delay is 5 to 9 seconds.
		int delay=Random.Range(5,10);
		StartCoroutine(SetTargetRotation(delay, 0));
	}
	
	IEnumerator SetTargetRotation(float delay, float tRotation){
		yield return new WaitForSeconds(delay);
		float targetAngle=0;
		// A tRotation of 0 picks a random turn of 20 to 59 degrees, left or right with equal odds.
		if(tRotation==0)
		{
			targetAngle=Random.Range(20, 60);
			int modifier=1;
			if(Random.Range(0, 10)<5)
				modifier=-1;
			targetAngle*=modifier;
		}
		else
		{
			targetAngle=tRotation;
		}
		
		// Example: -45 becomes 315, and subtracting 315 from the yaw turns it the same way as
		// adding 45.
		if(targetAngle>360)
		{
			targetAngle-=360;
		}
		else if(targetAngle<0)
		{
			targetAngle+=360;
		}
		targetRotation=new Vector3(transform.eulerAngles.x, transform.eulerAngles.y-targetAngle, transform.eulerAngles.z);
		// Schedules the next pick, so the chain repeats until coroutines are stopped.
		ChangeRotation();
	}
	
	void OnCollisionEnter(Collision other){
		if(other.gameObject.CompareTag("Player"))
		{
			Collide ();
		}
	}

	void Collide(){
		// Reports the hit by object name before the figure is removed.
		GoatController.SharedController().Hit(transform.name);
		canMove=false;
		GetComponent<Rigidbody>().velocity=Vector3.zero;
		Destroy(gameObject);
	}
	IEnumerator ToggleHit(float delay)
	{
		yield return new WaitForSeconds(delay);
		isHit=false;
		if(GetComponent<Collider>() && !GetComponent<Collider>().isTrigger)
		{
			GetComponent<Animation>().Stop();
			GetComponent<Animation>().Play(defaultAnimName);
			GetComponent<Rigidbody>().velocity=Vector3.zero;
			canMove=true;
		}
	}

	bool IsGrounded() {
		// Casts straight down from the center to 0.1 beyond the collider's half-height.
		return Physics.Raycast(transform.position, -Vector3.up, distToGround + 0.1f);
	}
}
