/*
 * Runs a platform in one of two modes. Normally it activates the linked Huey when the Player lands
 * on it and deactivates it when the Player leaves. With movingPallet set, it rises 0.1 per frame
 * after Elevate, holds after StopElevate, and drops 0.6 per frame to y 0 while shouldMove is
 * clear, which the Player leaving causes.
 */
using UnityEngine;

public class PalletScript : MonoBehaviour {

	public bool movingPallet=false;
	public Huey heli;

	float standTime;
	bool shouldMove;
	bool moveUp;

	// Use this for initialization
	void Start () {
		standTime=0;
		shouldMove=false;
		moveUp=false;
	}
	
	// Update is called once per frame
	void Update () {
		if(!movingPallet)
			return;

		if(shouldMove)
		{
			if(moveUp)
				transform.position=new Vector3(transform.position.x, transform.position.y + 0.1f, transform.position.z);
		}
		else
		{
			if(transform.position.y>0)
			{
				transform.position=new Vector3(transform.position.x, transform.position.y - 0.6f, transform.position.z);
				if(transform.position.y<0)
				{
					// Clamps the last step: from y 0.4 one step gives -0.2, which is reset to 0.
					transform.position=new Vector3(transform.position.x, 0, transform.position.z);
				}
			}
		}
	}

	void OnCollisionEnter (Collision other) {
		if(other.gameObject.tag == "Player")
		{
			if(!movingPallet)
			{
				heli.Activate();
			}
		}
	}

	void OnCollisionExit(Collision other){
		if(other.gameObject.tag == "Player")
		{
			if(movingPallet)
			{
				shouldMove=false;
				moveUp=false;
				standTime=0;
				shouldMove=false;
			}
			else
				heli.Deactivate();
		}
	}

	public void Elevate() {
		if(!shouldMove)
		{
			shouldMove=true;
			moveUp=true;
		}
	}

	public void StopElevate() {
		moveUp=false;
	}
}
