using UnityEngine;
using System.Collections;
using Heyzap;

/// <summary>
/// Persistent singleton that starts Heyzap and shows at most one interstitial per launch, and only
/// when the launch rules allow it.
/// </summary>
public class AdManager : MonoBehaviour {
	private const string heyzapPublisherId = "YOUR_HEYZAP_PUBLISHER_ID";
	// singleton
	private static AdManager sharedInstance = null;
	private static bool canPlayStartingAd;
	private static HZIncentivizedAd.AdDisplayListener incentivizedListener;
	
	// Use this for initialization
	void Awake () {
		// The first instance survives scene loads. Any later copy destroys its own GameObject.
		if(sharedInstance == null){
			sharedInstance = this;
			DontDestroyOnLoad(this.gameObject);
		}
		else
			Destroy(gameObject);

		StartCoroutine(StartHeyzap());
	}


	void OnEnable() {
	}

	void Start () {
	}
	
	private IEnumerator StartHeyzap() {
		yield return new WaitForSeconds(0.2f);
		
		// On Android the launch ad is allowed every time. Elsewhere it is allowed from the third
		// launch on: launches 1 and 2 store counts 1 and 2 and show nothing, and launch 3 and
		// later show it.
		if (Application.platform == RuntimePlatform.Android) {
			canPlayStartingAd = true;
		}
		else {
			// GetInt returns 0 when the key is missing, so the first launch stores 1.
			int startCount = PlayerPrefs.GetInt("KTGameStartCount");
			startCount++;
			
			if (startCount >= 3) {
				canPlayStartingAd = true;
			}
			else {
				canPlayStartingAd = false;
			}
			
			// Save writes the count right away, so the launch still counts if the app is killed
			// without a normal quit.
			PlayerPrefs.SetInt("KTGameStartCount", startCount);
			PlayerPrefs.Save();
		}
		
		
		HeyzapAds.Start(heyzapPublisherId, HeyzapAds.FLAG_NO_OPTIONS);
		
		SetupForHeyzapRewardedVideo();
		SetupForHeyzapInterstitial();
	}
	
	private void SetupForHeyzapInterstitial () {
		HZInterstitialAd.fetch();
		HZInterstitialAd.AdDisplayListener listen = delegate(string adState, string adTag) {
			if ( adState.Equals("show") ) {
				// Called when HZInterstitialAd is shown 
			}    
			if ( adState.Equals("hide") ) {
				// Called when HZInterstitialAd is hidden.
			}
			if ( adState.Equals("click") ) {
				// Called when HZInterstitialAd is clicked.
			}
			if ( adState.Equals("failed") ) {
				// Called when HZInterstitialAd Failed to show, for example
				// if you call show without Fetching first, or if you call show twice.
				Debug.Log ("ad failed state= " + adState);
				
			}
			if ( adState.Equals("available") ) {
				// Indicates that an ad has been fetched and is ready to be displayed.
				Debug.Log ("ad fetched= " + adState);

				// The first "available" event after startup shows the launch ad. Clearing the flag
				// stops later fetches, including the one ShowInterstial starts, from showing
				// another ad.
				if (canPlayStartingAd) {
					ShowInterstial();
					canPlayStartingAd = false;
				}
			}
			if ( adState.Equals("fetched_failed") ) {
				// Indicates that the ad failed to be fetched.
				Debug.Log ("ad fetch failed state= " + adState);
			}
			if ( adState.Equals("audio_starting") ) {
				// Indicates that audio in the app should be silenced (for example, 
				// an interstitial ad with sound is about to be shown).               
			}
			if ( adState.Equals("audio_finished") ) {
				// Indicates that audio in the app can resume (for example, an  
				// interstitial ad that had sound has finished being displayed).
			}
		}; 
		
		HZInterstitialAd.setDisplayListener(listen);
	}
	
	private void SetupForHeyzapRewardedVideo () {
		HZIncentivizedAd.fetch();
		HZIncentivizedAd.AdDisplayListener listen = delegate(string adState, string adTag) {
			if ( adState.Equals("show") ) {
				// Called when HZIncentivizedAd is shown 
			}    
			if ( adState.Equals("hide") ) {
				// Called when HZIncentivizedAd is hidden.
			}
			if ( adState.Equals("click") ) {
				// Called when HZIncentivizedAd is clicked.
			}
			if ( adState.Equals("failed") ) {
				// Called when HZIncentivizedAd Failed to show, for example
				// if you call show without Fetching first, or if you call show twice.
			}
			if ( adState.Equals("available") ) {
				// Indicates that an ad has been fetched and is ready to be displayed.
				print("heyzap fetched");
			}
			if ( adState.Equals("fetched_failed") ) {
				// Indicates that the ad failed to be fetched.
				print("heyzap fetch failed");
			}
			if ( adState.Equals("incentivized_result_complete") ) {
			}
			if ( adState.Equals("incentivized_result_incomplete") ) {
			}
		}; 
		
		HZIncentivizedAd.setDisplayListener(listen);
	}
	
	public static AdManager SharedController() {
		return sharedInstance;
	}

	/// <summary>
	/// Pro players and buyers of either purchase get no ad unless isForced is true.
	/// </summary>
	public void ShowInterstial(bool isForced=false){
		if(Controller.SharedController().isProVersion || Controller.SharedController().IsUnlimitedTimePurchased() ||
		   Controller.SharedController().IsUnlimitedDynamitePurchased()){
			if(!isForced){
				return;
			}
		}
		HZInterstitialAd.show();
		// The next interstitial is fetched right after showing, so one is ready for the next call.
		HZInterstitialAd.fetch();
	}

}
