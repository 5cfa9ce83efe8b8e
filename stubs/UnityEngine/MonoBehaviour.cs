// Stand-in for UnityEngine.MonoBehaviour: scripts' coroutines, invokes and print, run by Engine.
using System.Collections;

namespace UnityEngine {
	public class MonoBehaviour : Component {
		internal bool awoken;
		internal bool started;

		public void StartCoroutine(IEnumerator routine) { Engine.StartRoutine(this, routine); }

		// Stops only coroutines started by name; the scripts start none that way, so this stops
		// nothing, as in Unity.
		public void StopCoroutine(string methodName) {
		}

		public void StopAllCoroutines() { Engine.StopRoutines(this, false); }

		public void InvokeRepeating(string methodName, float time, float repeatRate) {
			Engine.AddInvoke(this, methodName, time, repeatRate);
		}

		public void CancelInvoke() { Engine.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }

		public static void print(object message) { Debug.Log(message); }
	}

	public class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
