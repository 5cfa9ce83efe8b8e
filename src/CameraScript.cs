/*
 * Orbits the camera around a target, first with a spin at start that ends when local yaw comes
 * back near zero, after which the camera's offset from the target is recorded. After that, a mouse
 * drag on desktop or a one-finger drag on mobile orbits the camera, and when input stops it eases
 * back to the recorded offset. While GameController's isUsingControls is set, neither dragging nor
 * easing back happens. After SetupForRagdoll it also follows the given transform at a fixed world
 * offset, looking at it.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour {
	public Transform target;
	public float speed;
	[HideInInspector]public bool startingRotation;

	// private vars
	private float minYPos;
	private float maxYPos;
	private bool shouldRevert;
	
	private bool isIndependent;
	private Transform ragdoll;
	private Vector3 posDiff = Vector3.zero;
	private Vector3 angleDiff = Vector3.zero;
	private Vector3 rPosDiff = Vector3.zero;
	private Vector3 rAngleDiff = Vector3.zero;
	
	void Start () {
		startingRotation = true;
		// Update returns early while the start spin runs, and the end of the spin records these
		// offsets again, so RevertCamera never reads the values set here.
		posDiff = new Vector3(transform.localPosition.x - target.localPosition.x, 
		                      transform.localPosition.y - target.localPosition.y,
		                      transform.localPosition.z - target.localPosition.z);
		angleDiff = new Vector3(transform.localEulerAngles.x - target.localEulerAngles.x, 
		                        transform.localEulerAngles.y - target.localEulerAngles.y,
		                        transform.localEulerAngles.z - target.localEulerAngles.z);
		
		SetMinMaxPositions();
	}
	
	void Update () {
		if(startingRotation){
			
			// Turns 2.5 degrees per frame, so the spin speed depends on the frame rate. The spin
			// ends once local yaw falls within one step, 0 to 2.5 degrees.
			transform.RotateAround(target.position, Vector3.down, 2.5f);
			//setup
			if(transform.localEulerAngles.y >= 0){
				// Recording the offsets here makes the pose to return to the one where the spin
				// stopped, not where the camera was placed in the scene.
				if(transform.localEulerAngles.y < 2.5f){
					startingRotation = false;
					
					posDiff = new Vector3(transform.localPosition.x - target.localPosition.x, 
					                      transform.localPosition.y - target.localPosition.y,
					                      transform.localPosition.z - target.localPosition.z);
					angleDiff = new Vector3(transform.localEulerAngles.x - target.localEulerAngles.x, 
					                        transform.localEulerAngles.y - target.localEulerAngles.y,
					                        transform.localEulerAngles.z - target.localEulerAngles.z);
					
					SetMinMaxPositions();
				}
			}
			return;
		}
		
		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer){
			if(Input.GetMouseButton(0) && !GameController.SharedController().isUsingControls){
				// Both paths turn the same way for the same drag. Example with speed 2: Mouse X of
				// 1 turns 2 degrees about up, and a finger delta of +10 gives -1, or -2 degrees
				// about down, which is the same turn.
				RotateCamera(Input.GetAxis("Mouse X"), false);
			}
			else if(posDiff != Vector3.zero && !GameController.SharedController().isUsingControls && 
			   shouldRevert){
				RevertCamera();
			}
		}
		else{
			// With one finger down the camera holds still even when the finger is not moving; with
			// no fingers or several it eases back.
			if(!GameController.SharedController().isUsingControls && Input.touchCount == 1){
				Touch t = Input.GetTouch(0);
				
				if(t.phase == TouchPhase.Moved){
					RotateCamera(-t.deltaPosition.x * 0.1f, true);
				}
			}
			else if(posDiff != Vector3.zero && !GameController.SharedController().isUsingControls && 
			        shouldRevert){
				RevertCamera();
			}
		}
		
		// This runs after the input branch, so the follow position replaces any orbit or ease-back
		// position set this frame, and rotation comes from LookAt alone.
		if(isIndependent){
			Vector3 newPos = new Vector3(ragdoll.position.x + rPosDiff.x, 
			                             ragdoll.position.y + rPosDiff.y, 
			                             ragdoll.position.z + rPosDiff.z);
			Vector3 newAngle = new Vector3(ragdoll.eulerAngles.x + rAngleDiff.x, 
			                               ragdoll.eulerAngles.y + rAngleDiff.y, 
			                               ragdoll.eulerAngles.z + rAngleDiff.z);
			
			transform.position = newPos;
			transform.LookAt(ragdoll.position);
		}
	}
	
	private void RotateCamera(float val, bool touch){
		if(!shouldRevert){
			SetMinMaxPositions();
		}
		
		if(touch){
			transform.RotateAround(target.position, Vector3.down, val * speed);
		}
		else{
			transform.RotateAround(target.position, Vector3.up, val * speed);
		}
		// This marks the camera as off its offset, so Update starts easing it back once input
		// stops.
		shouldRevert = true;
	}
	
	private void RevertCamera(){
		// The height kept is the camera's current y, so easing back only restores the x and z
		// offset from the target.
		Vector3 newPos = new Vector3(target.localPosition.x + posDiff.x, 
		                             transform.localPosition.y, 
		                             target.localPosition.z + posDiff.z);
		// Each frame covers deltaTime*3 of the remaining gap, about 5% per frame at 60 fps, so the
		// camera slows as it nears and never arrives exactly; hence the 0.05 cutoff below.
		transform.localPosition = Vector3.Lerp(transform.localPosition, 
		                                       newPos, 
		                                       Time.deltaTime * 3);
		
		Vector3 newAngle = new Vector3(target.localEulerAngles.x + angleDiff.x, 
		                               target.localEulerAngles.y + angleDiff.y, 
		                               target.localEulerAngles.z + angleDiff.z);
		transform.localRotation = Quaternion.Slerp(transform.localRotation, 
		                                           Quaternion.Euler(newAngle), 
		                                           Time.deltaTime * 3);
		
		float dist = Vector3.Distance(transform.localPosition, newPos);
		if(dist < 0.05f){
			shouldRevert = false;
		}
	}
	
	private void SetMinMaxPositions(){
		// The band comes from the height at the start of each drag: for y = 5 it runs from 4.1 to
		// 5.6.
		minYPos = transform.localPosition.y - 0.9f;
		maxYPos = transform.localPosition.y + 0.6f;
	}
	
	public void SetupForRagdoll(Transform trg){
		ragdoll = trg;
		// These values are taken in world space, while posDiff uses local positions, and Update
		// adds this offset to the ragdoll's world position.
		rPosDiff = new Vector3(transform.position.x - trg.position.x, 
		                       transform.position.y - trg.position.y,
		                       transform.position.z - trg.position.z);
		rAngleDiff = new Vector3(transform.eulerAngles.x - trg.eulerAngles.x, 
		                         transform.eulerAngles.y - trg.eulerAngles.y,
		                         transform.eulerAngles.z - trg.eulerAngles.z);
		
		isIndependent = true;
	}
}
