/*
 * Handles taps on menu and in-game buttons, choosing the action in OnClick from the GameObject's
 * name: starting maps, leaving or restarting a level, showing leaderboards, purchases and ads.
 * Locked maps lead to the Android store page or, on iPhone, to an alert. Every enabled instance
 * listens for alert results, and the static alertButton lets only the instance that raised the
 * alert react to it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TapHandler : MonoBehaviour {

	static Dictionary<string,int> pf;
	// The button whose tap showed the unlock alert; it alone answers it.
	static TapHandler alertButton;
	void Start () {
	
	}
	
	void OnEnable(){
		StartCoroutine(RegisterForAlertView());
	}
	
	void OnDisable(){
		if(KTAlertView.sharedInstance){
			KTAlertView.sharedInstance.AlertViewReturned -= AlertViewDelegate;
		}
	}
	
	/// <summary>
	/// Subscribes only if the alert view instance exists after half a second; if it does not, this
	/// button gets no alert results until it is disabled and enabled again.
	/// </summary>
	IEnumerator RegisterForAlertView(){
		yield return new WaitForSeconds(.5f);
		
		if(KTAlertView.sharedInstance){
			KTAlertView.sharedInstance.AlertViewReturned += AlertViewDelegate;
		}
	}
	
	void AlertViewDelegate(int tag,int clickedIndex){
		print("CS Alertview tag= "+tag+" clicked= "+clickedIndex);
		
		// Tag 10 is the value CheckForGamePlay passes with the unlock alert. clickedIndex 1 opens
		// the pro app's store page, using the newer URL form when the reported iOS version is 7 or
		// above.
		if(tag == 10 && alertButton == this)
		{
			if(clickedIndex == 1){
				if(Controller.SharedController().iOSVersion >= 7f)
				{
					Application.OpenURL("itms-apps://itunes.apple.com/app/id"+Controller.SharedController().iosProAppleId);
				}else{
					Application.OpenURL("itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id="+Controller.SharedController().iosProAppleId);
				}
				
			}
		}
	}
	
	/// <summary>
	/// Cases match exact GameObject names, so a renamed button does nothing. Home and Restart
	/// submit the score only when unlimited time or the pro version is owned.
	/// </summary>
	void OnClick () {
		
		switch(transform.name)
		{
		case "Map1Button":
			Controller.SharedController().StartGamePlay(1);
			break;
		case "Map2Button":
			CheckForGamePlay(2);
			break;
		case "HomeButton":
			if(Controller.SharedController().IsUnlimitedTimePurchased() || Controller.SharedController().isProVersion)
			{
				GameController.SharedController().CalculateAndSubmitScore();
			}
			Resources.UnloadUnusedAssets();
			Application.LoadLevel("MainMenuScene");
			break;
		case "Map3Button":
			CheckForGamePlay(3);
			break;
		case "Map4Button":
			CheckForGamePlay(4);
			break;						
		case "RestartButton":
			if(Controller.SharedController().IsUnlimitedTimePurchased() || Controller.SharedController().isProVersion)
			{
				GameController.SharedController().CalculateAndSubmitScore();
			}
			Application.LoadLevel(Application.loadedLevelName);
			break;
		case "GameCenterButton":
			// Only the iPhone player shows anything here; on other platforms the tap has no
			// effect.
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				KTGameCenter.SharedCenter().ShowLeaderboard();
			}else if(Application.platform == RuntimePlatform.Android){
				
			}
			break;
		case "AchievementsButton":
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				KTGameCenter.SharedCenter().ShowAchievements();
			}else if(Application.platform == RuntimePlatform.Android){
							
			}
			break;			
		case "RestoreButton":
			Controller.SharedController().RestorePurchases();
			break;	
		case "DynamiteUnlimited":
			// On Android these purchase buttons send the player to the pro package's store page
			// instead of buying; elsewhere the purchase starts only if it is not owned yet.
			if(Application.platform == RuntimePlatform.Android)
			{
				Application.OpenURL("market://details?id="+Controller.SharedController().androidProPackageName);
			}else if(!Controller.SharedController().IsUnlimitedDynamitePurchased())
				Controller.SharedController().PurchaseUnlimitedDynamite();
			break;
		case "TimeUnlimited":
			if(Application.platform == RuntimePlatform.Android)
			{
				Application.OpenURL("market://details?id="+Controller.SharedController().androidProPackageName);
			}else if(!Controller.SharedController().IsUnlimitedTimePurchased())
				Controller.SharedController().PurchaseUnlimitedTime();
			break;
		case "RiderToggle":
			UIToggle uiToggle = gameObject.GetComponent<UIToggle>();
			print("value= "+uiToggle.value);
			Controller.SharedController().SetRiderValue(uiToggle.value);
			break;
		case "MoreAppsButton":
			AdManager.SharedController().ShowInterstial(true);
			break;			
		}
	}
	
	void CheckForGamePlay(int level){
		// Pro owners and unlocked levels start at once. Otherwise Android opens the store, iPhone
		// shows the alert, and other platforms do nothing.
		if(Controller.SharedController().isProVersion || Controller.SharedController().IsLevelUnlocked(level))
		{
			Controller.SharedController().StartGamePlay(level);
		}else{
			
			if(Application.platform == RuntimePlatform.Android)
			{
				Application.OpenURL("market://details?id="+Controller.SharedController().androidProPackageName);
				
			}else if(Application.platform == RuntimePlatform.IPhonePlayer){
				
				string [] buttons = {"Purchase Pro Version"};
				// Set before showing the alert, so that AlertViewDelegate on this button and no
				// other handles the reply.
				alertButton = this;
				KTAlertView.sharedInstance.ShowAlertViewCS("Unlock Map","You can either collect 7 coins in last map or purchase pro version to unlock this map.","Ok",buttons,10);
			}
		}
	}
}
