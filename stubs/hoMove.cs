// Stand-in for the path mover plug-in: moves its object along the path's points at a speed, from
// StartMove (or from the start, with onStart) until Stop or the last point.
using UnityEngine;

public class hoMove : MonoBehaviour {
	public Vector3[] waypoints;
	public float speed = 5;
	public bool onStart;
	bool moving;
	int next;

	void Start() {
		if(onStart)
			StartMove();
	}

	public void StartMove() {
		moving = waypoints.Length > 0;
		next = 0;
	}

	public void Stop() {
		moving = false;
	}

	void Update() {
		if(!moving)
			return;
		Vector3 toNext = waypoints[next] - transform.position;
		float step = speed * Time.deltaTime;
		if(toNext.magnitude > step) {
			transform.position = transform.position + toNext.normalized * step;
			return;
		}
		transform.position = waypoints[next];
		next++;
		moving = next < waypoints.Length;
	}
}
