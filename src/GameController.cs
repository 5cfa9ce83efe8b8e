using UnityEngine;
using System.Collections;

public class GameController : MonoBehaviour {
	
	[HideInInspector]
	public bool isUsingControls;
	
	public UILabel scoreLabel;
	public UILabel timeLabel;
	public UILabel msgLabel;
	public UILabel bonusLabel;
	public UILabel cheerLabel;
	public UILabel loadingLabel;
	public UILabel countingLabel; 
	public GameObject explosionEffect;
	public GameObject goatBomb;
	public GameObject trainGroup;
	
	private static GameController sharedInstance;
	private float time;
	private int score;
	private int maxBombCount;
	private bool canPlaceBomb;
	
	[HideInInspector]
	public bool createNewTrain;
	
	void Awake () {
		if(!sharedInstance) {
			sharedInstance = this;
		}
	}
	
	void Start() {
		createNewTrain = false;
		isUsingControls = false;
		canPlaceBomb = true;
		
		//default time for each level 120 seconds(2 minutes)
		time = 120;
		maxBombCount = 5;
		if(Controller.SharedController()) {
			if(Controller.SharedController().IsUnlimitedDynamitePurchased() || Controller.SharedController().isProVersion) {
				//for pro users give the 180 seconds ie 3 minutes
				time = 180;
				maxBombCount = -1;
				loadingLabel.text = "Loading...\nFind the Hearts to\nget more time";
			}
			else {
				loadingLabel.text = "Loading...\n Find the 3 Coins to Unlock\n Next Level, Find Hearts\n to Stay Alive";
			}
		}
		if(explosionEffect) {
			explosionEffect.SetActive(false);
		}
		int minutes = (int)time / 60;
		int seconds = (int)time % 60;
		string filledMinutes = minutes.ToString("00");
		string filledSeconds = seconds.ToString("00");
		timeLabel.text = "Time: " + filledMinutes + ":" + filledSeconds;
		score = 0;
		msgLabel.gameObject.SetActive(false);
		bonusLabel.gameObject.SetActive(false);
		cheerLabel.gameObject.SetActive(false);
		//on mobile only
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			StartCoroutine(RemoveLoadingLabel());
		}
		else {
			loadingLabel.gameObject.SetActive(false);
		}
		countingLabel.text = string.Empty;
		if(AdManager.SharedController()) {
			AdManager.SharedController().ShowInterstial(false);
		}
	}
	
	void Update () {
		if(Input.GetKeyDown(KeyCode.UpArrow) 
		&& GoatController.SharedController().State != GoatController.GoatState.kGoatStateExploding 
		&& GoatController.SharedController().State != GoatController.GoatState.kGoatStateExplodingDown) {
			GoatController.SharedController().Jump();	
		}
		if(Input.GetKeyDown(KeyCode.RightArrow) 
		&& GoatController.SharedController().State != GoatController.GoatState.kGoatStateExploding 
		&& GoatController.SharedController().State != GoatController.GoatState.kGoatStateExplodingDown) {
			GoatController.SharedController().Attack();	
		}
		//bomb control
		if(Input.GetKeyDown(KeyCode.B)) {
			PlaceBomb();	
		}
		if(!loadingLabel.gameObject.activeSelf) {
			UpdateTime();	
		}
	}
	
	//to return the shared object
	public static GameController SharedController() {
		return sharedInstance;	
	}
	
	//method to update the player's score
	public void UpdateScore(int val, string name) {
		//update the score only when game is not finished and val is > than zero
		if(time > 0 && val > 0) {
			if(name.Contains("Coin")) {
				bonusLabel.text = name;
			}
			else {
				bonusLabel.text = name + " +" + val;
			}
			//increment the score with val
			score += val;
			scoreLabel.text = "Score: " + score;
			//show the bonus label
			bonusLabel.gameObject.SetActive(true);
			StartCoroutine(HideBonus());
		}
	}
	
	//method to increase the time during the level
	public void IncreaseTime() {
		time += 30;
		msgLabel.text = "Time Extended";
		msgLabel.gameObject.SetActive(false);
		msgLabel.gameObject.SetActive(true);
		StartCoroutine(HideMsgLabel());
		SoundManager.SharedController().PlayTimeIncrementSound();
	}
	
	//method to reduce the time during the level
	public void DecreaseTime() {
		time -= 10;
		if(time < 0) { //small tweak
			time = 0;
		}
		msgLabel.text = "Time Reduced";
		msgLabel.gameObject.SetActive(false);
		msgLabel.gameObject.SetActive(true);
		StartCoroutine(HideMsgLabel());
		SoundManager.SharedController().PlayTimeIncrementSound();
	}
	
	IEnumerator HideMsgLabel() {
		yield return new WaitForSeconds(1.0f);
		msgLabel.gameObject.SetActive(false);
	}
	
	IEnumerator RemoveLoadingLabel() {
		float waitTime = 7.0f;	
		yield return new WaitForSeconds(waitTime);
		if(loadingLabel.gameObject.activeSelf) {
			loadingLabel.gameObject.SetActive(false);
		}
	}
	
	IEnumerator HideBonus() {
		yield return new WaitForSeconds(1.0f);
		bonusLabel.gameObject.SetActive(false);	
	}
	
	//called when any of the joysctick is activated
	//detect if use is controling the goat using controls or using accelerometer
	private void On_JoystickTouchStart(MovingJoystick move) {
		isUsingControls = true;
	}
	
	//updates the timer and indicates the game is over
	private void UpdateTime() {
		time -= Time.deltaTime;
		if(time < 0) {
			if(!msgLabel.gameObject.activeSelf) {
				msgLabel.text = "Time is up, Please Restart";
				msgLabel.gameObject.SetActive(true);
				GoatController.SharedController().hasDied = true;
				GoatController.SharedController().model.GetComponent<Animation>().Stop();
				GoatController.SharedController().transform.GetComponent<Rigidbody>().velocity = Vector3.zero;
				if(Controller.SharedController()) {
					CalculateAndSubmitScore();
				}
			}
		}
		else {
			int minutes = (int)time / 60;
			int seconds = (int)time % 60;
			string filledMinutes = minutes.ToString("00");
			string filledSeconds = seconds.ToString("00");
			timeLabel.text = "Time: " + filledMinutes + ":" + filledSeconds;
		}
	}
	
	//method to calculate and submit the score to game center
	public void CalculateAndSubmitScore() {
		bool isHighScore = Controller.SharedController().SetScore(score);
		if(isHighScore) {
			cheerLabel.gameObject.SetActive(true);	
			SoundManager.SharedController().PlayCheerSound();
		}
		if(score > 0) {
			//submit the score to game center
			if(Application.platform == RuntimePlatform.IPhonePlayer) {
				//submit the score to game center
				KTGameCenter.SharedCenter().SubmitScore(score, Controller.leaderboardId);
			}
			else if(Application.platform == RuntimePlatform.Android) {
			}
		}
	}
	
	//called when a joystick is moved
	private void On_JoystickMoveStart(MovingJoystick move) {
		ApplyWalkOrRunAnimation(move);
		isUsingControls = true;
	}
	
	//called when a joystick is moved
	private void On_JoystickMove(MovingJoystick move) {
		ApplyWalkOrRunAnimation(move);
		isUsingControls = true;
	}
	
	//called when move joystick movement has ended
	private void On_JoystickMoveEnd(MovingJoystick move) {
		if(GoatController.SharedController().State != GoatController.GoatState.kGoatStateExploding 
		&& GoatController.SharedController().State != GoatController.GoatState.kGoatStateExplodingDown
		&& GoatController.SharedController().State != GoatController.GoatState.kGoatStateDeath) {
			GoatController.SharedController().BecomeIdle();
		}
		isUsingControls = false;
	}
	
	//individual button tap
	private void On_JoystickTap(MovingJoystick move) {
	}
	
	//called when touch on joystick is double tapped
	private void On_JoystickDoubleTap(MovingJoystick move) {
	}
	
	//called when touch on a joystick has ended
	private void On_JoystickTouchUp(MovingJoystick move) {
		isUsingControls = false;
	}
	
	//individual button downs
	private void On_ButtonDown(string buttonName) {
		if(GoatController.SharedController().State == GoatController.GoatState.kGoatStateDying 
		|| GoatController.SharedController().isElevating) {
			return;
		}
		if(Camera.main.GetComponent<CameraScript>().startingRotation) {
			return;
		}
		//don't do anyting if loading is in progress and 
		//check if the player is dead
		if(loadingLabel.gameObject.activeSelf 
		&& GoatController.SharedController().State != GoatController.GoatState.kGoatStateExploding 
		&& GoatController.SharedController().State != GoatController.GoatState.kGoatStateExplodingDown
		&& GoatController.SharedController().State != GoatController.GoatState.kGoatStateDeath) {
			return;
		}
		if(buttonName.Equals("JumpButton") 
		&& GoatController.SharedController().State != GoatController.GoatState.kGoatStateExploding 
		&& GoatController.SharedController().State != GoatController.GoatState.kGoatStateExplodingDown
		&& GoatController.SharedController().State != GoatController.GoatState.kGoatStateDeath) {
			GoatController.SharedController().Jump();
		}
		else if(buttonName.Equals("BombButton")) {
			PlaceBomb();
		}
		else if(buttonName.Equals("AttackButton")) {
			GoatController.SharedController().Attack();
		}
	}
	
	//called when move is active
	private void ApplyWalkOrRunAnimation(MovingJoystick stick) {
		if(GoatController.SharedController().State == GoatController.GoatState.kGoatStateDying 
		|| GoatController.SharedController().isElevating || GoatController.SharedController().hasDied) {
			return;
		}
		if(Camera.main.GetComponent<CameraScript>().startingRotation) {
			return;
		}
		//don't do anyting if loading is in progress
		if(loadingLabel.gameObject.activeSelf 
		&& GoatController.SharedController().State != GoatController.GoatState.kGoatStateExploding 
		&& GoatController.SharedController().State != GoatController.GoatState.kGoatStateExplodingDown
		&& GoatController.SharedController().State != GoatController.GoatState.kGoatStateDeath) {
			return;
		}
		if(stick.joystickAxis.y >= 0.5f) { //forward press
			GoatController.SharedController().Run(stick.joystickValue);
		}
		else {
			GoatController.SharedController().Walk(stick.joystickValue);
		}
	}
	
	//method to start the explosion on collision of player with hazard
	public void PlayExplosion(GameObject obj) {
		StopCoroutine("RemoveExplosion");
		StopCoroutine("RemoveExplosive");
		GoatController.SharedController().Explode();
		explosionEffect.SetActive(false);
		explosionEffect.transform.position = obj.transform.position;
		explosionEffect.SetActive(true);
		StartCoroutine("RemoveExplosion", 3.0f);
		StartCoroutine(RemoveExplosive(obj, 1.0f));
	}
	
	//method to remove the explosion affect
	IEnumerator RemoveExplosion(float delay) {
		yield return new WaitForSeconds(delay);
		explosionEffect.SetActive(false);
	}
	
	IEnumerator RemoveExplosive(GameObject obj, float delay) {
		yield return new WaitForSeconds(delay);
		Destroy(obj);
	}
	
	//method to place the bomb and display count down and explosion
	void PlaceBomb() {
		if(canPlaceBomb) {
			if(maxBombCount > 0 || Controller.SharedController().IsUnlimitedDynamitePurchased() || Controller.SharedController().isProVersion) {
				maxBombCount--;
				canPlaceBomb = false;
				GameObject bomb = (GameObject)Instantiate(goatBomb, GoatController.SharedController().transform.position
					, goatBomb.transform.rotation);
				bomb.GetComponent<GoatBombScript>().Set();
				bomb.GetComponent<GoatBombScript>().InvokeRepeating("StartCount", 1.0f, 1.0f);
			}
			else if(canPlaceBomb) {
				countingLabel.text = "Sorry, you only get\n 5 per round";
				StartCoroutine(RemoveMsg());
			}
		}
	}
	
	IEnumerator RemoveMsg() {
		yield return new WaitForSeconds(1.0f);
		countingLabel.text = string.Empty;
	}
	
	public void TogglePlaceBomb() {
		canPlaceBomb = true;
	}
}
