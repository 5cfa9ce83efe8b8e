// Stand-in for the NGUI plug-in's widgets that the scripts use: a label's text, a toggle's value
// and an image button. Taps reach scripts as the message OnClick, sent by the host.
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text = "";
}

public class UIToggle : MonoBehaviour {
	public bool value;
}

public class UIImageButton : MonoBehaviour {
}
