/*
 * Sets up the main menu buttons on start. It resets the shared Controller and hides the
 * store-related buttons on Android. Level lock overlays are hidden for unlocked levels, or all of
 * them in the pro version, where the rider toggle is also set to its stored value.
 */
using UnityEngine;

public class MainMenuScript : MonoBehaviour {

	public GameObject lockButton;
	public GameObject lockButton2;
	public GameObject lockButton3;
	public GameObject toggleButton;
	public GameObject gameCenterButton;
	public GameObject achievementsButton;
	public GameObject restoreButton;
	public UIImageButton dynamiteButton;
	public UIImageButton timeButton;
		
	// Use this for initialization
	void Start () {
		if(Controller.SharedController())
			Controller.SharedController().Reset();
		if(Application.platform == RuntimePlatform.Android)
		{
			gameCenterButton.SetActive(false);
			achievementsButton.SetActive(false);
			restoreButton.SetActive(false);
		}
		if(Controller.SharedController().isProVersion)
		{
			lockButton.SetActive(false);
			lockButton2.SetActive(false);
			lockButton3.SetActive(false);
			bool isRideOn=Controller.SharedController().GetRiderValue();
			toggleButton.GetComponent<UIToggle>().value=isRideOn;
		} else {
			toggleButton.SetActive(false);
			// Lock buttons map in order to levels 2, 3 and 4.
			if(Controller.SharedController().IsLevelUnlocked(2))
				lockButton.SetActive(false);
			if(Controller.SharedController().IsLevelUnlocked(3))
				lockButton2.SetActive(false);
			if(Controller.SharedController().IsLevelUnlocked(4))
				lockButton3.SetActive(false);
		}
		// These run last, so both buttons end up hidden on every platform and version.
		achievementsButton.SetActive(false);
		toggleButton.SetActive(false);
	}
}
