// Stand-in for the KTAlertView plug-in, the phone's alert box: prints the alert; the host answers it
// with a button's index, which raises AlertViewReturned.
using UnityEngine;

public class KTAlertView : MonoBehaviour {
	public static KTAlertView sharedInstance;
	public delegate void AlertViewReturnedHandler(int tag, int clickedIndex);
	public event AlertViewReturnedHandler AlertViewReturned;
	int openTag = -1;

	void Awake() {
		sharedInstance = this;
	}

	public void ShowAlertViewCS(string title, string message, string cancelButton, string[] otherButtons, int tag) {
		openTag = tag;
		Debug.Log("Alert: " + title + " - " + message + " [0: " + cancelButton + ", 1: " + string.Join(", ", otherButtons) + "]");
	}

	// host: the open alert answered with the button of that index (0 is cancel).
	public void Answer(int clickedIndex) {
		int tag = openTag;
		openTag = -1;
		if(tag >= 0 && AlertViewReturned != null)
			AlertViewReturned(tag, clickedIndex);
	}
}
