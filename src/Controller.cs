/*
 * Keeps cross-scene state in a singleton that survives scene loads: at start it chooses the free
 * or pro leaderboard and achievement ids and asks KTGameCenter to authenticate. One second after
 * each enable it subscribes to KTInApp's purchase and restore events. Those events map a product
 * id to an index and save a PlayerPrefs flag, which IsUnlimitedTimePurchased and
 * IsUnlimitedDynamitePurchased read back. It also keeps the high score, level unlocks and rider
 * setting in PlayerPrefs, and switches the menu's loading and normal views before loading a level
 * scene.
 */
using UnityEngine;
using System.Collections;

// Manages all the shared variables across scenes and other global stuff
public class Controller : MonoBehaviour {
	// singleton
	private static Controller sharedInstance;

	//GCM
	public bool isProVersion;
	[HideInInspector]
	public static string leaderboardId;
	public static int swarmLeaderboardId;
	public string[] freeGCAchIds;
	public string[] proGCIds;
	public string[] freeSwarmAchIds;
	public string[] proSwarmAchIds;
	public int freeSwarmId;
	public int proSwarmId;
	private string[] achIds;
	
	//InApp
	public string freeGCId = "com.example.goat.madness.simulator.leaderboard";
	public string proGCId = "proid";
	public string unlimitedDynamiteId = "com.example.goat.unlimited.dynamite";
	public string unlimitedTimeId = "com.example.goat.unlimited.time";
	
	public const string appleBundleId = "com.werewolf.simulator";
	public const string googlePackageName = "com.werewolf.simulator.free";
	public const string amazonPackageName = "com.werewolf.simulator.pro";
	
	public string androidProPackageName;
	public string iosProAppleId;
	
	//LABELS
	public UILabel scoreLabel;
	public GameObject loadingTexture;
	public GameObject normal;
	
	//KEYS
	private string gasTankKey = "2eldaskdas";
	private string horsesKey = "Hhalsdk";
	private string sheepKey = "Soqwekdlask";
	private string heartsKey = "Clawkdals";
	private string strawKey = "Stlkslkd";
	private string pumpkinsKey = "sadpop";
	private string cabbageKey = "aspdsaldaslk";
	private string hydrantKey = "zcxlk";
	private string streetlightKey = "sa231op";
	private string cowsKey = "Ccklsadka";
	private string mailboxesKey = "Maskdas";
	private string coinsKey = "aslkdwqoeqlk";
	
	
	private string riderKey = "Rider";
	
	private string level2Key = "Lalsdkas2";
	private string level3Key = "213lkasldaskd";
	private string level4Key = "dxasldksaldsak";
	
	void Awake () {
		// Only the first instance lives on across scene loads; any later copy destroys its own
		// GameObject.
		if(sharedInstance == null){
			sharedInstance = this;
			DontDestroyOnLoad(this.gameObject);
		}
		else
			Destroy(gameObject);
	}
	
	void Start () {
		if(isProVersion){
			leaderboardId = proGCId;
			swarmLeaderboardId = proSwarmId;
		}
		else{
			leaderboardId = freeGCId;
			swarmLeaderboardId = freeSwarmId;
		}
		
		int i = 0;
		
		if(isProVersion){
			// The chosen array is copied into a new one, so changing the inspector array later
			// leaves achIds as it is.
			achIds = new string[proSwarmAchIds.Length];
			
			for(i = 0; i < proSwarmAchIds.Length; i++){
				achIds[i] = proSwarmAchIds[i];
			}
		}
		else{
			achIds = new string[freeSwarmAchIds.Length];
			
			for(i = 0; i < freeSwarmAchIds.Length; i++){
				achIds[i] = freeSwarmAchIds[i];
			}
		}
		
		SetupSwarm();		
		
		StartCoroutine(Authenticate());
		
		Reset();
	}
	
	private void OnEnable(){
		// KTInApp's singleton must exist when the one-second wait ends. Each enable adds the four
		// handlers again, and OnDisable removes them at once.
		StartCoroutine(SetupInAppIds());
	}
	
	private void OnDisable(){
		KTInApp.SharedController().KTPurchaseSuccessful -= PurchaseSuccessful;
		KTInApp.SharedController().KTPurchaseFailed -= PurchaseFailed;
		KTInApp.SharedController().KTRestorePurchaseSuccessful -= RestoreSuccessful;
		KTInApp.SharedController().KTRestorePurchaseFailed -= RestoreFailed;
	}
	
	private void SetupSwarm(){
	}
	
	private IEnumerator SetupInAppIds(){
		yield return new WaitForSeconds(1);
		KTInApp.SharedController().KTPurchaseSuccessful += PurchaseSuccessful;
		KTInApp.SharedController().KTPurchaseFailed += PurchaseFailed;
		KTInApp.SharedController().KTRestorePurchaseSuccessful += RestoreSuccessful;
		KTInApp.SharedController().KTRestorePurchaseFailed += RestoreFailed;
	}
	
	private void PurchaseSuccessful(string productId){
		print("purchase success of " + productId);
		// Purchases and restores share this path. An unknown id gives index 0, for which
		// CompletePurchase sets no flag but still saves and may reload the menu.
		CompletePurchase(ProductIndex(productId));
	}
	
	private void PurchaseFailed(string error) {
		print("purchase failed with error " + error);
	}
	
	private void RestoreFailed(string error) {
		print("restore failed with error " + error);
	}
	
	private void RestoreSuccessful(string productId){
		print("restore success of " + productId);
		CompletePurchase(ProductIndex(productId));
	}
	
	// The index that CompletePurchase reads: 1 for dynamite, 2 for time.
	private int ProductIndex(string productId){
		if(productId == unlimitedDynamiteId)
			return 1;
		if(productId == unlimitedTimeId)
			return 2;
		return 0;
	}
	
	private IEnumerator Authenticate(){
		yield return new WaitForSeconds(0.2f);
		KTGameCenter.SharedCenter().Authenticate();
	}
	
	public void Reset(){
		// Loading and Normal are looked up by name when loadingTexture is unset, and ScoreLabel
		// when scoreLabel is unset, so the current scene must contain them.
		if(loadingTexture == null){
			loadingTexture = GameObject.Find("Loading");
			normal = GameObject.Find("Normal");
		}
		loadingTexture.SetActive(false);
		normal.SetActive(true);
		
		if(scoreLabel == null){
			scoreLabel = GameObject.Find("ScoreLabel").GetComponent<UILabel>();
		}
		scoreLabel.text = "High Score: " + GetScore();
	}
	
	// return singleton
	public static Controller SharedController() {
		return sharedInstance;
	}
	
	public void PurchaseUnlimitedDynamite(){
		KTInApp.SharedController().PurchaseProduct(unlimitedDynamiteId);
	}
	
	public void PurchaseUnlimitedTime(){
		KTInApp.SharedController().PurchaseProduct(unlimitedTimeId);
	}
	
	public void RestorePurchases(){
		KTInApp.SharedController().RestorePurchases();
	}
	
	/// <summary>
	/// Only the presence of the key is tested by IsLevelUnlocked, so the stored string is never
	/// read, and other level numbers only trigger a save.
	/// </summary>
	public void UnlockLevel(int level){
		if(level == 2){
			PlayerPrefs.SetString(level2Key, "sadsadas");
		}
		else if(level == 3){
			PlayerPrefs.SetString(level3Key, "opopo");
		}
		else if(level == 4){
			PlayerPrefs.SetString(level4Key, "0-0klk");
		}
		
		PlayerPrefs.Save();
	}
	
	public bool IsLevelUnlocked(int level){
		// Levels 2 to 4 are unlocked once UnlockLevel has saved their key. Any other level is.
		if(level == 2){
			return PlayerPrefs.HasKey(level2Key);
		}
		else if(level == 3){
			return PlayerPrefs.HasKey(level3Key);
		}
		else if(level == 4){
			return PlayerPrefs.HasKey(level4Key);
		}
		return true;
	}
	
	public int GetScore(){
		// This returns 0 when no score has been saved, since GetInt defaults to 0.
		return PlayerPrefs.GetInt("HighestScore");
	}
	
	public bool SetScore(int score){
		// The new score must be strictly greater: with a best of 120, a score of 120 returns false
		// and saves nothing, while 121 is saved and returns true.
		if(score > GetScore()){
			PlayerPrefs.SetInt("HighestScore", score);
			
			PlayerPrefs.Save();
			
			return true;
		}
		return false;
	}
	
	public void StartGamePlay(int level){
		// The loading view is shown and unreferenced assets are freed, then the scene named
		// GamePlayScene plus the level number is loaded, so level 3 loads GamePlayScene3.
		loadingTexture.SetActive(true);
		normal.SetActive(false);
		
		Resources.UnloadUnusedAssets();
		Application.LoadLevel("GamePlayScene"+level);
	}
	
	private void CompletePurchase(int index){
		if(index == 1){
			// The purchase checks test only whether the key exists, not the string stored in it.
			PlayerPrefs.SetString("DM", "true");
		}
		else if(index == 2){
			PlayerPrefs.SetString("TM", "true");
		}
		
		PlayerPrefs.Save();
		
		// Reloading the main menu rebuilds it with the new purchase state; from any other scene
		// the flag is saved without a reload.
		if(Application.loadedLevelName == "MainMenuScene"){
			Application.LoadLevel(Application.loadedLevelName);
		}
	}
	
	public bool IsUnlimitedTimePurchased(){
		if(PlayerPrefs.HasKey("TM"))
			return true;
		
		return false;
	}
	
	public bool IsUnlimitedDynamitePurchased(){
		if(PlayerPrefs.HasKey("DM"))
			return true;
		
		return false;
	}
	
	private void IncrementAchievementCount(string key, int maxValue, string achId){
		int val = PlayerPrefs.GetInt(key);
		// The count starts at 0 when the key is missing and goes up by one per call.
		val++;
		PlayerPrefs.SetInt(key, val);
		PlayerPrefs.Save();
	}
	
	public float iOSVersion { 
		get {
			float returnValue = -1.0f;
			// Parses the major version, the part before the first dot, so "17.2" gives 17. A failed
			// parse makes TryParse return 0, not -1.
			string deviceVersion = SystemInfo.operatingSystem.Replace("iPhone OS ", string.Empty);
			float.TryParse(deviceVersion.Split('.')[0], out returnValue);
			
			return returnValue;
		}
	}
	
	public bool GetRiderValue(){
		// Any stored value but 1, including a missing key, reads as false.
		int val = PlayerPrefs.GetInt(riderKey);
		
		if(val == 1)
			return true;
		
		return false;
	}
	
	public void SetRiderValue(bool val){
		if(val){
			PlayerPrefs.SetInt(riderKey, 1);
		}
		else{
			PlayerPrefs.SetInt(riderKey, 0);
		}
		
		PlayerPrefs.Save();
	}
}
