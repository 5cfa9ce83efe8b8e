// Stand-in for UnityEngine.MonoBehaviour: scripts' coroutines, invokes and print, run by Engine.
using System.Collections;
using System.Reflection;

namespace UnityEngine {
	public class MonoBehaviour : Component {
		internal bool awoken;
		internal bool started;

		public void StartCoroutine(IEnumerator routine) { Engine.StartRoutine(this, routine, null); }

		// A coroutine started by name can be stopped by name; one started by enumerator can't, as in Unity.
		public void StartCoroutine(string methodName, object value = null) {
			MethodInfo method = Engine.Find(GetType(), methodName);
			var body = (IEnumerator)method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
			Engine.StartRoutine(this, body, methodName);
		}

		public void StopCoroutine(string methodName) { Engine.StopRoutines(this, methodName); }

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
