/*
 * Drives the player goat as one shared component: input calls such as Run, Walk, Jump, Attack and
 * Explode move a GoatState machine, and FixedUpdate turns the current state into velocity or
 * forces. Until death those forces go to the goat's own Rigidbody, and after death to the
 * ragdoll's. Each frame Update lifts the goat on pallets and clamps it inside the play area. Timed
 * coroutines advance multi-step actions, such as jump up to jump down or exploding to exploding
 * down, and terrain collisions end the falling phases. Hit maps a struck object's name to points,
 * sounds and effects and reports the score to GameController, and three gold coins unlock the next
 * level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GoatController : MonoBehaviour
{
	/// <summary>
	/// Animation and physics mode of the goat. FixedUpdate, the input methods and the coroutines
	/// all read and overwrite this one value, so a new state means checking every guard list that
	/// names states.
	/// </summary>
	public enum GoatState
	{
		kGoatStateIdle,
		kGoatStateWalking,				
		kGoatStateRunning,
		kGoatStateDeath,
		kGoatStateTurnLeft,
		kGoatStateTurnRight,
		kGoatStateAttack,
		kGoatStateAngry,
		kGoatStateJumpingUp,
		kGoatStateJumpingDown,
		kGoatStateExploding,
		kGoatStateExplodingDown,
		kGoatStateHowl,
		kGoatStateDying,
	}
	public GameObject 	model;
	public GameObject	ragdoll;
	public GameObject 	ragdollBack;
	public GameObject   shadow;
	public UILabel		coinLabel;
	public GameObject	lightEffect;
	public GameObject[] bloodEffects;
	public GameObject[] cityEffects;
	
	/// <summary>
	/// Set by DieComplete once the ragdoll is live. From then on FixedUpdate steers ragdollBack
	/// instead of this object's Rigidbody, and Run, Walk and BecomeIdle stop starting clips.
	/// </summary>
	[HideInInspector]
	public bool hasDied = false;	

	/// <summary>
	/// True while IsOnPallet reports a lift. Update raises the goat 0.1 per frame for that time,
	/// and FixedUpdate skips all movement.
	/// </summary>
	[HideInInspector]
	public bool isElevating;
	/// <summary>
	/// Last input from Run or Walk. x is a turn rate in degrees per second, and y is a forward
	/// speed that FixedUpdate multiplies by 1.5.
	/// </summary>
	private Vector2 movingVec = Vector2.zero;
	/// <summary>
	/// The first instance wins, because Awake never replaces it, so SharedController keeps
	/// returning that goat.
	/// </summary>
	static GoatController sharedInstance;
	/// <summary>
	/// Clip names in the order the Animation component enumerates them. PlayAnimation indexes into
	/// this list, so every numeric clip index in the class depends on that order.
	/// </summary>
	List<string> animations;
	GoatState state;
	float maxLimit = 298f;
	
	float distToGround;
	
	float prevYPos;
	
	float xUpLimit, xDownLimit, zDownLimit, zUpLimit;
	
	int rayCastCount = 0;
	int coinCount = 0;
	bool lastRaycastValue = false;
	
	/// <summary>
	/// While true, Run, Walk and BecomeIdle still change state but do not start their own clip, so
	/// the attack clip can finish. GetToIdle clears it.
	/// </summary>
	bool isAttackingAnim = false;
	
	/// <summary>
	/// Whether the last IsOnPallet ray hit a pallet. Update then caps height at 5.5 instead of
	/// applying the area limits.
	/// </summary>
	bool onPallet = false;
	
	void Awake()
	{
		if(sharedInstance == null)
		{
			sharedInstance = this;
		}
		
		if(shadow)
		{
			shadow.SetActive(false);
		}
		coinCount = 0;
	}
	
	void Start ()
	{		
		prevYPos = transform.position.y;
			
		animations = new List<string>();					
				
		state = GoatState.kGoatStateIdle;		
		
		// Extents are half the bounds size, so the ground ray in IsGrounded reaches down by half
		// the collider's height.
		distToGround = GetComponent<Collider>().bounds.extents.y;
		
		// Play-area bounds applied in Update: x stays within 3.15 to 391 and z within 5 to 384.
		xUpLimit = 391f;
		xDownLimit = 3.15f;
		zUpLimit = 384f;
		zDownLimit = 5f;
		// Shows the coin count as, for example, 0/3. Hit rewrites it the same way on each coin.
		coinLabel.text = string.Empty + coinCount + "/3";	
		isAttackingAnim = false;
		// Needs the list created above, and must run before any PlayAnimation call or indexing
		// fails.
		GetAllAnimations();
		onPallet = false;
	}	
	
	void OnCollisionEnter(Collision other)
	{	
		// Terrain contact ends a falling phase. A normal jump lands as Idle, while an explosion
		// fall becomes Death and is set back to Idle two seconds later by GetBackExplodeNormal.
		if(other.gameObject.CompareTag("TerrainTag"))
		{			
			if(state == GoatState.kGoatStateJumpingDown)
			{
				state = GoatState.kGoatStateIdle;
			}
			else if(state == GoatState.kGoatStateExplodingDown)
			{
				state = GoatState.kGoatStateDeath;
				StartCoroutine(GetBackExplodeNormal(2f));
			}
			
		}
		else if(other.gameObject.name == "Gas_Tank")
		{
			// The collision test compares the exact name, so renaming makes each tank trigger only
			// one explosion. Hit then matches the new name in its Gas_Tank2 branch.
			other.gameObject.name = "Gas_Tank2";
			SoundManager.SharedController().PlayExplosionSound();
			// The shared explosion effect is moved onto the goat and switched off and then on, so
			// it restarts even if it was already active.
			GameController.SharedController().explosionEffect.transform.parent = this.transform;
			GameController.SharedController().explosionEffect.transform.position = this.transform.position;
			GameController.SharedController().explosionEffect.SetActive(false);
			GameController.SharedController().explosionEffect.SetActive(true);
			
			StartCoroutine(StartExplosion());
		}
	}	
	
	IEnumerator StartExplosion()
	{
		yield return new WaitForSeconds(1f);
		// Waits one second, then pushes objects within a radius of 20 around the goat's collider
		// centre.
		ExplosionDamage(GetComponent<Collider>().bounds.center, 20f);
	}
	
	/// <summary>
	/// Sends AddExplosionForce, with the goat's transform position as origin, to each collider in
	/// the sphere that is not the goat, not terrain, and carries an ObjectScript or HumanScript.
	/// With DontRequireReceiver, a receiver without that method is skipped silently.
	/// </summary>
	void ExplosionDamage(Vector3 center, float radius) 
	{
		Collider[] hitColliders = Physics.OverlapSphere(center, radius);
		int i = 0;
		while (i < hitColliders.Length) 
		{
	        if(hitColliders[i].gameObject != gameObject && hitColliders[i].tag != "TerrainTag")
			{
				if(hitColliders[i].gameObject.GetComponent<ObjectScript>() || hitColliders[i].gameObject.GetComponent<HumanScript>())
				{
					hitColliders[i].SendMessage("AddExplosionForce", transform.position, SendMessageOptions.DontRequireReceiver);
				}
			}
	        i++;
	   }
	}
		
	void Update()
	{	
	
		// Raycasts for a pallet each frame. While the goat is below 5.5 on one, it rises 0.1 per
		// frame, so starting from 0.19 it needs 54 frames to reach the top.
		isElevating = IsOnPallet();
		if(isElevating)
		{
			transform.position = new Vector3(transform.position.x, transform.position.y + 0.1f, transform.position.z);
		}
		else
		{		
			// On a pallet at or above 5.5, height is capped there and the area limits below are
			// skipped.
			if(onPallet && !isElevating)
			{
				if(transform.position.y > 5.5f)
				{
					transform.position = new Vector3(transform.position.x, 5.5f, transform.position.z);
				}
			}
			else
			{
				// Limit goat's movement around the area
				if(transform.position.x > xUpLimit)
				{
					transform.position = new Vector3(xUpLimit, transform.position.y, transform.position.z);
				}
				else if(transform.position.x < xDownLimit)
				{
					transform.position = new Vector3(xDownLimit, transform.position.y, transform.position.z);
				}
				
				// z is clamped independently of x, so a corner overshoot corrects both axes in the
				// same frame. For example, x 400 and z 2 become 391 and 5.
				if(transform.position.z > zUpLimit)
				{
					transform.position = new Vector3(transform.position.x, transform.position.y, zUpLimit);
				}
				else if(transform.position.z < zDownLimit)
				{
					transform.position = new Vector3(transform.position.x, transform.position.y, zDownLimit);
				}			
				
				// Below 0.1 the goat is put back at 0.19, not 0.1, which leaves a margin above the
				// floor.
				if(transform.position.y < 0.1f)
				{
					transform.position = new Vector3(transform.position.x, 0.19f, transform.position.z);
				}
			}		
		}		
	}
	
	/// <summary>
	/// Applies the current state as physics. Once hasDied is set, the ragdoll's back body is driven
	/// instead, and the explosion push drops from 100000 to 200.
	/// </summary>
	void FixedUpdate () 
	{
		if(!isElevating)
		{			
			Rigidbody rigidbodyCont = null;
			Transform transformCont = null;
			float explodeForce = 100000f;
			if(hasDied)
			{
				rigidbodyCont = ragdollBack.GetComponent<Rigidbody>();
				transformCont = ragdollBack.transform;	
				explodeForce = 200f;
			}
			else
			{
				rigidbodyCont = GetComponent<Rigidbody>();
				transformCont = transform;		
			}			
			
			// Movement assigns velocity outright each step, so any earlier push on the body is
			// overwritten while walking or running.
			if(state == GoatState.kGoatStateWalking || state == GoatState.kGoatStateRunning || state == GoatState.kGoatStateAttack)
			{
				Vector3 forward = transform.TransformDirection(Vector3.forward);	
				// For the ragdoll, forward.z is forced from the input quadrant. A turn between -30
				// and 30 gives 0, opposite-sign x and y give 1, and same-sign x and y give -1,
				// with the sign flipped when forward points toward negative x. Input (50, 10) with
				// forward.x -0.4 gives 1. When y is 0 and the turn is outside -30 to 30, forward.z
				// keeps its transform value.
				if(hasDied)
				{				
					if(movingVec.x < 30f && movingVec.x > -30f)
					{
						forward.z = 0f;
					}
					else if(movingVec.x < 0f && movingVec.y > 0f || movingVec.x > 0f && movingVec.y < 0f)
					{
						forward.z = 1f;
					}
					else if(movingVec.x < 0f && movingVec.y < 0f || movingVec.x > 0f && movingVec.y > 0f)
					{
						forward.z = -1f;
					}
					
					if(forward.z != 0f && forward.x < 0f)
					{
						forward.z *= -1f;
					}
				}
				
				// The turn is scaled by frame time, so x of 90 turns 90 degrees per second.
				transformCont.Rotate(0, movingVec.x * Time.deltaTime, 0f);
				// Speed is input y times 1.5 along forward, so y of 10 gives 15 units per second.
				rigidbodyCont.velocity = forward * movingVec.y * 1.5f;
				
				// Off the ground, a living goat's vertical speed is replaced by -20 so it drops at
				// once. The ragdoll is left to gravity.
				if(!IsGrounded() && !hasDied)
				{		
					rigidbodyCont.velocity = new Vector3(rigidbodyCont.velocity.x, -20f, rigidbodyCont.velocity.z);
				}
			}
			else if(state == GoatState.kGoatStateExploding)
			{
				// Applied on every physics step while Exploding, centred on the body itself with a
				// radius of 10.
				rigidbodyCont.AddExplosionForce(explodeForce, transformCont.position, 10f);
			}
			else if(state == GoatState.kGoatStateJumpingUp)
			{			
				// Time.deltaTime here is the fixed step, so at 0.02 s each step adds 700 upward.
				// The push lasts until JumpDown changes the state.
				rigidbodyCont.AddForce(Vector3.up * Time.deltaTime * 35000f);				
			}		
			
			if(state == GoatState.kGoatStateJumpingDown && state != GoatState.kGoatStateExploding && state != GoatState.kGoatStateExplodingDown)
			{
				// Both fall states push down by 50000 times the step on each physics step, until
				// terrain contact in OnCollisionEnter ends them.
				rigidbodyCont.AddForce(Vector3.down * Time.deltaTime * 50000f);
				
			}
			else if(state == GoatState.kGoatStateExplodingDown)
			{			
				rigidbodyCont.AddForce(Vector3.down * Time.deltaTime * 50000f);
			}
			else if(state == GoatState.kGoatStateAttack)
			{
				rigidbodyCont.velocity = Vector3.zero;
			}	
		}
		else if(!hasDied)
		{
			// While a living goat rides a pallet, its velocity is zeroed so physics does not fight
			// the lift in Update.
			GetComponent<Rigidbody>().velocity = Vector3.zero;	
		}
	}	
	
	public static GoatController SharedController()
	{
		// Returns the first goat that ran Awake, or null before any has.
		return sharedInstance;
	}
	
	public GoatState State
	{
		get { return state; }
	}
	
	/// <summary>
	/// Forward input from the last Run or Walk call, not the body's measured speed.
	/// </summary>
	public float Speed
	{
		get {return movingVec.y;}	
	}
	
	IEnumerator BecomeIdleAgain(float delay)
	{
		yield return new WaitForSeconds(delay);
		BecomeIdle();
	}
	
	/// <summary>
	/// Allowed only while alive and only from Idle, Running or Walking. The state itself is left
	/// unchanged, so movement goes on, and the attack clip's length times the switch back to the
	/// movement clip.
	/// </summary>
	public void Attack()
	{	
		if(!hasDied)
		{
			if(state == GoatState.kGoatStateIdle || state == GoatState.kGoatStateRunning || state == GoatState.kGoatStateWalking)
			{		
				float delay = PlayAnimation(10);
				isAttackingAnim = true;
				StartCoroutine(GetToIdle(delay));
			}
		}
	}
	
	
	/// <summary>
	/// After the attack clip, replays the clip that matches the state at that moment. Other states
	/// get no clip, and only a living goat clears isAttackingAnim here.
	/// </summary>
	IEnumerator GetToIdle(float delay)
	{
		yield return new WaitForSeconds(delay);	
		
		if(!hasDied)
		{
			if(state == GoatState.kGoatStateIdle)
			{
				PlayAnimation(1);
			}	
			else if(state == GoatState.kGoatStateRunning)
			{
				PlayAnimation(2);
			}
			else if(state == GoatState.kGoatStateWalking)
			{
				PlayAnimation(8);
			}
			
			isAttackingAnim = false;
		}
	}
	
	/// <summary>
	/// movingVec is updated on every call, so steering follows input even in blocked states. The
	/// state, move sound and clip change only when entering Running from a state outside the guard
	/// list. Dying and Death are not in that list, so after death Run still switches to Running and
	/// FixedUpdate steers the ragdoll.
	/// </summary>
	public void Run(Vector2 moveVelocity)
	{	
		movingVec = moveVelocity;
	
		if(state != GoatState.kGoatStateRunning && state != GoatState.kGoatStateJumpingUp && state != GoatState.kGoatStateJumpingDown && state != GoatState.kGoatStateAttack && state != GoatState.kGoatStateExploding && state != GoatState.kGoatStateExplodingDown)
		{
			state = GoatState.kGoatStateRunning;			
			SoundManager.SharedController().PlayGoatMove();
			if(!hasDied && !isAttackingAnim)
			{
				PlayAnimation(2);
			}				
		}
	}	
	
	/// <summary>
	/// Same rules as Run, with Walking and clip 8. Alternating Walk and Run calls restart the move
	/// sound on each switch.
	/// </summary>
	public void Walk(Vector2 moveVelocity)
	{
		movingVec = moveVelocity;
		
		if(state != GoatState.kGoatStateWalking && state != GoatState.kGoatStateJumpingUp && state != GoatState.kGoatStateJumpingDown && state != GoatState.kGoatStateAttack && state != GoatState.kGoatStateExploding && state != GoatState.kGoatStateExplodingDown)
		{
			state = GoatState.kGoatStateWalking;			
			SoundManager.SharedController().PlayGoatMove();
			if(!hasDied && !isAttackingAnim)
			{
				PlayAnimation(8);
			}
		}
	}
	
	/// <summary>
	/// Never leaves Dying or Death. It stops the move sound that Run and Walk start.
	/// </summary>
	public void BecomeIdle()
	{	
		if(state != GoatState.kGoatStateIdle && state != GoatState.kGoatStateDying && state != GoatState.kGoatStateDeath)
		{
			state = GoatState.kGoatStateIdle;						
			SoundManager.SharedController().StopGoatMove();
			if(!hasDied && !isAttackingAnim)
			{
				PlayAnimation(1);
			}					
		}		
	}
	
	void ShowBloodEffect()
	{
		// Random.Range with int bounds excludes the upper bound, so any non-empty array gives a
		// valid index. An empty array makes the index out of range.
		GameObject bloodEffect = Instantiate(bloodEffects[Random.Range(0, bloodEffects.Length)]) as GameObject;
		bloodEffect.transform.position = transform.position;
		bloodEffect.SetActive(true);
	}
	
	/// <summary>
	/// Classifies the struck object with case-sensitive substring tests in a fixed order, and the
	/// first match wins. A name containing two keys therefore scores under the earlier one, which
	/// is why Gas_Tank2 comes before Gas_Tank. A name matching nothing still reaches UpdateScore
	/// with 0 points and an empty label.
	/// </summary>
	public void Hit(string name)
	{
		int points = 0;	
		string objectName = string.Empty;
		GameObject coloredEffect = null;
		
		if(name.Contains("Barrel"))
		{
			points = 1;
			objectName = "Barrel";
			
			// Barrel names other than Barrel1 and Barrel2 score 1 point with no effect or sound.
			if(name == "Barrel1")
			{
				coloredEffect = cityEffects[3];
				SoundManager.SharedController().PlayBarrel1Sound();
			}
			else if(name == "Barrel2")
			{
				coloredEffect = cityEffects[1];
				SoundManager.SharedController().PlayBarrel2Sound();
			}
 		}
		else if(name.Contains("Bench"))
		{
			points = 1;
			objectName = "Bench";		
			
			SoundManager.SharedController().PlayWoodSound();	
		}
		else if(name.Contains("cops"))
		{
			// Police scores nothing and costs time through GameController.
			points = 0;
			objectName = "Police";
			
			SoundManager.SharedController().PlayMetalSound();
			
			GameController.SharedController().DecreaseTime();
		}
		else if(name.Contains("Crate"))
		{
			points = 1;
			objectName = "Crate";
			coloredEffect = cityEffects[5];
			
			SoundManager.SharedController().PlayCrateSound();
		}
		else if(name.Contains("Pack"))
		{
			points = 1;
			objectName = "Pack";	
			
			SoundManager.SharedController().PlayWoodSound();		
		}
		else if(name.Contains("Gas_Tank2"))
		{
			points = 5;
			objectName = "Gas Tank";	
			
			SoundManager.SharedController().PlayMetalSound();		
		}
		else if(name.Contains("Ladder"))
		{
			points = 2;
			objectName = "Ladder";	
			
			SoundManager.SharedController().PlayWoodSound();		
		}		
		else if(name.Contains("Lamp"))
		{
			points = 2;
			objectName = "Lamp";	
			coloredEffect = cityEffects[0];
			
			SoundManager.SharedController().PlayMetalSound();
			SoundManager.SharedController().PlayBoltClip();
		}
		else if(name.Contains("Rope"))
		{
			points = 2;
			objectName = "Rope";
			
			SoundManager.SharedController().PlayWoodSound();	
		}
		else if(name.Contains("Table"))
		{
			points = 2;
			objectName = "Table";			
			
			SoundManager.SharedController().PlayTableSound();
		}
		else if(name.Contains("Wheel"))
		{
			points = 2;
			objectName = "Wheel";	
			
			SoundManager.SharedController().PlayWoodSound();		
		}
		else if(name.Contains("Lumber"))
		{
			points = 4;
			objectName = "Lumber";
			
			SoundManager.SharedController().PlayWoodSound();	
		}
		else if(name.Contains("Pumpkin"))
		{
			points = 2;
			objectName = "Pumpkin";	
			
			SoundManager.SharedController().PlayWoodSound();		
		}	
		else if(name.Contains("Watermelon"))
		{
			points = 2;
			objectName = "Watermelon";	
			
			SoundManager.SharedController().PlayWoodSound();		
		}	
		else if(name.Contains("Well"))
		{
			points = 5;
			objectName = "Well";			
			
			SoundManager.SharedController().PlayWoodSound();
		}
		else if(name.Contains("Rock"))
		{
			points = 2;
			objectName = "Rock";						
			
			SoundManager.SharedController().PlayWoodSound();
		}
		else if(name.Contains("Trough"))
		{
			points = 4;
			objectName = "Trough";			
			
			SoundManager.SharedController().PlayWoodSound();	
		}
		else if(name.Contains("Straw"))
		{
			points = 4;
			objectName = "Straw";	
			
			SoundManager.SharedController().PlayWoodSound();		
		}
		else if(name.Contains("Pallet"))
		{
			points = 1;
			objectName = "Pallet";				
			
			SoundManager.SharedController().PlayWoodSound();
		}
		else if(name.Contains("Pipe"))
		{
			points = 5;
			objectName = "Pipe";
			
			SoundManager.SharedController().PlayMetalSound();
		}
		else if(name.Contains("Road_Barrier"))
		{
			points = 5;
			objectName = "Road Barrier";
			
			SoundManager.SharedController().PlayMetalSound();
		}
		else if(name.Contains("Signboard"))
		{
			points = 3;
			objectName = "Signboard";
			
			SoundManager.SharedController().PlayMetalSound();
		}
		else if(name.Contains("Shark"))
		{
			points = 10;
			objectName = "Shark";
			
			SoundManager.SharedController().PlayAnimalSound();
			
			ShowBloodEffect();
		}
		else if(name.Contains("Boat"))
		{
			points = 3;
			objectName = "Boat";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if(name.Contains("Brazier"))
		{
			points = 3;
			objectName = "Brazier";			
			coloredEffect = cityEffects[2];
			
			SoundManager.SharedController().PlayBrazierSound();
		}
		else if(name.Contains("Bucket"))
		{
			points = 2;
			objectName = "Bucket";
			coloredEffect = cityEffects[4];
			
			SoundManager.SharedController().PlayBucketSound();
		}
		else if(name.Contains("Tire"))
		{
			points = 1;
			objectName = "Tire";	
			
			SoundManager.SharedController().PlayMetalSound();
		}
		else if(name.Contains("Cabbage"))
		{
			points = 1;
			objectName = "Cabbage";	
			
			SoundManager.SharedController().PlayWoodSound();
		}	
		else if(name.Contains("Cliff"))
		{
			points = 2;
			objectName = "Cliff";
			
			SoundManager.SharedController().PlayWoodSound();
		}	
		else if(name.Contains("Heart"))
		{
			points = 1;
			// Adds time instead of playing a sound, and reuses lightEffect like a coin.
			objectName = "Heart";
			GameController.SharedController().IncreaseTime();
			coloredEffect = lightEffect;
		}
		else if(name.Contains("GoldCoin"))
		{
			points = 1;	
			coinCount++;
			objectName = "You found a Coin!!";
			coinLabel.text = string.Empty + coinCount + "/3";
			
			SoundManager.SharedController().PlayCoinSound();
			
			coloredEffect = lightEffect;
			
			// The label shows the count, for example 2/3. At exactly 3, with a Controller present,
			// the scene name picks the level to unlock; other scene names unlock nothing. Later
			// coins count past 3 without unlocking again.
			if(coinCount == 3 && Controller.SharedController())
			{
				if(Application.loadedLevelName == "GamePlayScene1")
				{
					Controller.SharedController().UnlockLevel(2);
				}
				else if(Application.loadedLevelName == "GamePlayScene2")
				{
					Controller.SharedController().UnlockLevel(3);
				}
				else if(Application.loadedLevelName == "GamePlayScene3")
				{
					Controller.SharedController().UnlockLevel(4);
				}	
			}
		}
		else if(name.Contains("Tree"))
		{
			points = 10;
			objectName = "Tree";		
			
			SoundManager.SharedController().PlayTreeSound();
			SoundManager.SharedController().PlayFallingLeavesClip();
			coloredEffect = cityEffects[6];
		}
		else if(name.Contains("Umbrella"))
		{
			points = 3;
			objectName = "Umbrella";	
			
			SoundManager.SharedController().PlayWoodSound();
		}
		else if(name.Contains("Powrbox"))
		{
			points = 2;
			objectName = "Powerbox";	
			
			SoundManager.SharedController().PlayMetalSound();		
		}		
		else if(name.Contains("Gas_Banner"))
		{
			points = 15;
			objectName = "Gas Banner";	
			
			SoundManager.SharedController().PlayMetalSound();		
		}
		else if(name.Contains("Grill"))
		{
			points = 2;
			objectName = "Grill";	
			
			SoundManager.SharedController().PlayMetalSound();	
		}
		else if(name.Contains("Gas_Tank"))
		{
			points = 5;
			objectName = "Gas Tank";	
			
			SoundManager.SharedController().PlayMetalSound();		
		}	
		else if(name.Contains("Gas_bottle"))
		{
			points = 2;
			objectName = "Gas Bottle";	
			
			SoundManager.SharedController().PlayMetalSound();		
		}
		else if(name.Contains("Fence") || name.Contains("fence"))
		{
			points = 2;
			objectName = "Fence";
			
			SoundManager.SharedController().PlayWoodSound();
		}
		else if(name.Contains("Hydrant"))
		{
			points = 2;
			objectName = "Hydrant";
			
			SoundManager.SharedController().PlayMetalSound();
		}
		else if(name.Contains("Metal_Fance"))
		{
			points = 5;
			objectName = "Metal Fence";		
			
			SoundManager.SharedController().PlayMetalSound();
		}
		else if(name.Contains("Cargo"))
		{
			points = 2;
			objectName = "Cargo";		
			
			SoundManager.SharedController().PlayWoodSound();
		}
		else if(name.Contains("Cart"))
		{
			points = 2;
			objectName = "Cart";	
			
			SoundManager.SharedController().PlayWoodSound();		
		}
		else if(name.Contains("Fishnet"))
		{
			points = 2;
			objectName = "Fishnet";		
			
			SoundManager.SharedController().PlayMetalSound();
		}
		else if(name.Contains("Flowers"))
		{
			points = 2;
			objectName = "Flowers";
			
			SoundManager.SharedController().PlayWoodSound();
		}
		else if(name.Contains("Food"))
		{
			points = 2;
			objectName = "Food";	
			
			SoundManager.SharedController().PlayWoodSound();		
		}
		else if(name.Contains("Garbage"))
		{
			points = 2;
			objectName = "Garbage";	
			
			SoundManager.SharedController().PlayWoodSound();		
		}
		else if(name.Contains("Train"))
		{
			points = 30;
			objectName = "Train";
			
			SoundManager.SharedController().PlayMetalSound();
		}
		else if(name.Contains("Plane"))
		{
			points = 50;
			objectName = "Plane";
			
			SoundManager.SharedController().PlayMetalSound();
		}
		else if(name.Contains("Huey"))
		{
			points = 50;
			objectName = "Helicopter";
			
			SoundManager.SharedController().PlayMetalSound();
		}
		else if(name.Contains("Container"))
		{
			points = 5;
			objectName = "Container";
			
			SoundManager.SharedController().PlayMetalSound();
		}
		else if(name.Contains("wall") || name.Contains("Wall"))
		{
			points = 2;
			objectName = "Wall";
			
			SoundManager.SharedController().PlayWallSound();
		}
		else if(name.Contains("Billboard"))
		{
			points = 5;
			objectName = "Billboard";
			
			SoundManager.SharedController().PlayMetalSound();
		}
		else if(name.Contains("Angela") || name.Contains("Jadine"))
		{
			points = 15;
			objectName = "Woman";
			
			SoundManager.SharedController().PlayAudienceSound();
		}
		else if(name.Contains("Audience") || name.Contains("Man"))
		{
			points = 15;
			objectName = "Man";
			
			SoundManager.SharedController().PlayAudienceSound();
			
			ShowBloodEffect();
		}
		else if(name.Contains("hana") || name.Contains("mimi") || name.Contains("nana"))
		{
			points = 15;
			objectName = "Girl";
			
			SoundManager.SharedController().PlayFemaleSound();
			
			ShowBloodEffect();
		}
		else if(name.Contains("Cow"))
		{
			points = 5;
			objectName = "Cow";
			
			SoundManager.SharedController().PlayAnimalSound();
			
			ShowBloodEffect();
		}
		else if(name.Contains("Grizzly"))
		{
			points = 5;
			objectName = "Bear";
			
			SoundManager.SharedController().PlayAnimalSound();
			
			ShowBloodEffect();
		}
		else if(name.Contains("Deer"))
		{
			points = 5;
			objectName = "Deer";
			
			SoundManager.SharedController().PlayAnimalSound();
			
			ShowBloodEffect();
		}
		else if(name.Contains("Chicken"))
		{
			// Scores 2 points with no sound or effect.
			points = 2;
			objectName = "Chicken";
		}
		else if(name.Contains("Horse"))
		{
			points = 5;
			objectName = "Horse";
			
			SoundManager.SharedController().PlayAnimalSound();
			
			ShowBloodEffect();
		}
		else if(name.Contains("Sheep"))
		{
			points = 5;
			objectName = "Sheep";
			
			SoundManager.SharedController().PlayAnimalSound();
			
			ShowBloodEffect();
		}
		else if(name.Contains("Corn"))
		{
			points = 1;
			objectName = "Corn";	
			
			SoundManager.SharedController().PlayWoodSound();		
		}
		else if(name.Contains("T-72"))
		{
			points = 20;
			objectName = "Tank";
			
			SoundManager.SharedController().PlayMetalSound();
		}
		
		// Each effect shows for 1.5 seconds before HideEffect turns it off. A second hit of the
		// same kind within that time re-enables it, but the first timer still hides it on
		// schedule.
		if(coloredEffect != null)
		{
			coloredEffect.SetActive(true);
			
			StartCoroutine(HideEffect(1.5f, coloredEffect));
		}		
		
		// Runs for every hit, including unmatched names.
		GameController.SharedController().UpdateScore(points, objectName);
	}
	
	IEnumerator HideEffect(float delay, GameObject effect)
	{
		yield return new WaitForSeconds(delay);
		effect.SetActive(false);
	}
	
	/// <summary>
	/// Blocked only in JumpingUp, JumpingDown and Death. The length of clip 9 sets how long
	/// FixedUpdate pushes upward before JumpDown switches to falling.
	/// </summary>
	public void Jump()
	{	
		if(state != GoatState.kGoatStateJumpingUp && state != GoatState.kGoatStateDeath && state != GoatState.kGoatStateJumpingDown)		
		{						
			state = GoatState.kGoatStateJumpingUp;			
			float animLength = PlayAnimation(9);
			StartCoroutine(JumpDown(animLength));
		}
	}
	
	IEnumerator ChangeToNormalAnim(float delay)
	{
		yield return new WaitForSeconds(delay);
		if(state == GoatState.kGoatStateJumpingUp || state == GoatState.kGoatStateJumpingDown || state == GoatState.kGoatStateRunning)
		{
			PlayAnimation(2);
		}
		else
		{
			PlayAnimation(1);
		}
	}
	
	IEnumerator JumpDown(float delay)
	{
		yield return new WaitForSeconds(delay);
		// Switches only if nothing, such as an explosion, replaced JumpingUp during the wait.
		if(state == GoatState.kGoatStateJumpingUp)
		{
			state = GoatState.kGoatStateJumpingDown;
			PlayAnimation(0);			
		}
	}
	
	/// <summary>
	/// Exploding gives 1.5 seconds of outward push, then ExplodingDown pulls the goat down until it
	/// touches terrain.
	/// </summary>
	public void Explode()
	{
		if(state != GoatState.kGoatStateDeath && state != GoatState.kGoatStateExploding && state != GoatState.kGoatStateExplodingDown)
		{
			state = GoatState.kGoatStateExploding;
			PlayAnimation(5);
			StartCoroutine(ExplodeDown(1.5f));
		}
	}
	
	IEnumerator ExplodeDown(float delay)
	{
		yield return new WaitForSeconds(delay);
		if(state == GoatState.kGoatStateExploding)
		{
			state = GoatState.kGoatStateExplodingDown;
		}
	}
	
	void GetAllAnimations()
	{
		// The loop variable hides the state field, but only inside this loop.
		foreach ( AnimationState state in model.GetComponent<Animation>() ) 
		{			
			animations.Add(state.name);
		}
	}
	
	/// <summary>
	/// Stops every clip first so only one plays, then returns the clip length in seconds for
	/// callers to use as a delay. An index past the list's end throws.
	/// </summary>
	float PlayAnimation(int index)
	{	
		model.GetComponent<Animation>().Stop();
		model.GetComponent<Animation>().Play(animations[index]);
		return model.GetComponent<Animation>().GetClip(animations[index]).length;
	}
	
	IEnumerator GetBackToNormal(float delay)
	{
		yield return new WaitForSeconds(delay);
		if(state != GoatState.kGoatStateExploding && state != GoatState.kGoatStateExplodingDown && state != GoatState.kGoatStateDeath && state != GoatState.kGoatStateDying)
		{
			state = GoatState.kGoatStateIdle;
			
			if(GameController.SharedController().isUsingControls)
			{
				Run(Vector2.zero);			
			}
			else
			{
				BecomeIdle();
			}
		}
	}
	
	/// <summary>
	/// Restores only a goat that survived the explosion fall, that is, one still in Death with
	/// hasDied false.
	/// </summary>
	IEnumerator GetBackExplodeNormal(float delay)
	{
		yield return new WaitForSeconds(delay);
		// BecomeIdle leaves the death state alone, so the landed goat is set back to idle here.
		if(state == GoatState.kGoatStateDeath && !hasDied)
		{
			state = GoatState.kGoatStateIdle;
			PlayAnimation(1);
		}
	}
	
	void MakeAnimationLoopable(bool loopable)
	{
		if(loopable)
		{
			model.GetComponent<Animation>().wrapMode = WrapMode.Loop;
		}
		else
		{
			model.GetComponent<Animation>().wrapMode = WrapMode.Once;
		}
	}
	bool IsGrounded() 
	{		
		rayCastCount++;
		// True only when some collider lies within distToGround below the transform position.
		lastRaycastValue = Physics.Raycast(transform.position, -Vector3.up, distToGround);
		
		return lastRaycastValue;

	}
	
	/// <summary>
	/// Skipped if the goat is already dying, dead or exploding. Swaps the animated model for the
	/// ragdoll, removes this object's Rigidbody and disables its collider, and hands the camera to
	/// the ragdoll's back. DieComplete marks the goat dead a moment later.
	/// </summary>
	public void CreateRagdoll()
	{		
		if(state != GoatState.kGoatStateDeath && state != GoatState.kGoatStateExploding && state != GoatState.kGoatStateExplodingDown && state != GoatState.kGoatStateDying)
		{			
			state = GoatState.kGoatStateDying;
			
			GetComponent<Rigidbody>().velocity = Vector3.zero;
			
			CapsuleCollider capsCol = gameObject.GetComponent<CapsuleCollider>();
			
			capsCol.radius = .95f;
			
			if(shadow)
			{
				shadow.SetActive(false);
			}
			
			model.SetActive(false);
			
			ragdoll.SetActive(true);
			
			// Destroy takes effect at the end of the frame. Until DieComplete runs the state is
			// Dying, which no movement branch in FixedUpdate uses.
			Destroy(GetComponent<Rigidbody>());
			if(gameObject.GetComponent<CapsuleCollider>())
			{
				gameObject.GetComponent<CapsuleCollider>().enabled = false;
			}
			else if(gameObject.GetComponent<BoxCollider>())
			{
				gameObject.GetComponent<BoxCollider>().enabled = false;
			}
			
			// The camera is reparented to the goat's parent, so it stops following this transform,
			// then set to track the ragdoll's back.
			Camera.main.transform.parent = transform.parent;
			Camera.main.GetComponent<CameraScript>().SetupForRagdoll(ragdollBack.transform);
			
			StartCoroutine(DieComplete(0.0001f));
		}
	}
	
	IEnumerator DieComplete(float delay)
	{
		yield return new WaitForSeconds(delay);
		// Sets Death and hasDied together. From then on FixedUpdate drives ragdollBack.
		state = GoatState.kGoatStateDeath;		
		hasDied = true;
	}
	
	bool IsGoingDown () 
	{	
		// Compares against the height stored by the previous call, then stores the new height, so
		// each call reports movement since the last call.
		if(transform.position.y < prevYPos)
		{
			prevYPos = transform.position.y;
			return true;
	   	}
		else 
		{
			prevYPos = transform.position.y;
			return false;
	   	}
	}
	
	bool IsOnPallet() 
	{
		RaycastHit hit;
		// Only layer 13 is tested (1 << 13 is 8192), along a 1 unit ray downward.
		int layerMask = 1 << 13;
		if (Physics.Raycast (transform.position, Vector3.down, out hit, 1f, layerMask)) {
			// Below 5.5, a PalletTag hit starts the pallet's Elevate and reports lifting. At or
			// above 5.5 it calls StopElevate and leaves onPallet true, so Update caps the height.
			// The hit object must carry a PalletScript.
			if (hit.transform.tag == "PalletTag") {
				onPallet = true;
				
				if (transform.position.y < 5.5f) {
					hit.transform.gameObject.GetComponent<PalletScript> ().Elevate ();
					return true;
				} else {
					hit.transform.gameObject.GetComponent<PalletScript> ().StopElevate ();
					return false;
				}
			}
		}				
		// No hit, or a hit with another tag, clears onPallet, so Update applies the area limits
		// again.
		onPallet = false;
		return false;
	}
}
