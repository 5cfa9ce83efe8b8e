/*
 * Central audio player. One scene instance registers itself as the shared instance that
 * SharedController returns, and game code calls its Play methods, which each put a clip on one of
 * several inspector-assigned AudioSources and start it. Awake also picks the background track,
 * alternating between two entries of backgroundMusics across loads through a stored preference.
 * Start plays the opening clip and schedules a random goat sound every 30 seconds. Several methods
 * share the same source, so a new call replaces that source's clip and restarts it, cutting off
 * whatever was playing there.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	public AudioSource backgroundSource;
	public AudioSource musicSource;
	public AudioSource effectsSource;
	public AudioSource hitSource;
	public AudioSource countDownSource;
	public AudioSource effects2Source;
	public AudioClip[] goatSounds;
	public AudioClip metalCollisionClip;
	public AudioClip woodCollisionClip;
	public AudioClip wallCollisionClip;
	public AudioClip treeSound;
	public AudioClip cheerSound;
	public AudioClip fallingLeavesClip;
	public AudioClip boltClip;
	public AudioClip timeIncrementSound;
	public AudioClip cowClip;
	public AudioClip horseClip;
	public AudioClip horseClip2;
	public AudioClip startingClip;
	public AudioClip bucketSound;
	public AudioClip brazierSound;
	public AudioClip barrel1Sound;
	public AudioClip barrel2Sound;
	public AudioClip tableSound;
	public AudioClip crateSound;
	public AudioClip coinSound;
	public AudioClip[] explosionSounds;
	public AudioClip[] audienceSounds;
	public AudioClip[] femaleSounds;
	public AudioClip[] animalSounds;
	public AudioClip[] backgroundMusics;
	
	/// <summary>
	/// Set by the first instance whose Awake runs; later instances leave it unchanged, and it stays
	/// null until some Awake has run.
	/// </summary>
	private static SoundManager sharedInstance;
	
	void Awake(){
		if (sharedInstance == null) {
			sharedInstance = this;
		}
		
		// GetInt returns 0 when the key is absent, so a first launch plays backgroundMusics[0].
		// The value is then flipped and saved, so the next load plays [1], then [0] again; this
		// needs at least two entries.
		int value = PlayerPrefs.GetInt("MusicKey");
		backgroundSource.clip = backgroundMusics[value];
		backgroundSource.Play();
		if(value == 0)
		{
			value = 1;
		}else{
			value = 0;
		}
		PlayerPrefs.SetInt("MusicKey",value);	
		PlayerPrefs.Save();
	}
	
	void Start () {
		
		effectsSource.clip = startingClip;
		effectsSource.Play();
		
		// PlayRandomSound first runs 30 seconds after Start and then every 30 seconds after that;
		// it is invoked by its name, so renaming that method breaks the schedule.
		InvokeRepeating("PlayRandomSound",30f,30f);
	}
	
	public void PlayGoatMove(){
	}
	
	public void PlayFallingLeavesClip(){
		effects2Source.clip = fallingLeavesClip;
		effects2Source.Play();
	}
	public void PlayMetalSound(){
		
		// hitSource is shared by the collision, cheer, audience, bolt, cow, horse, female and
		// animal sounds, so only the latest of these is heard.
		hitSource.clip = metalCollisionClip;
		hitSource.Play();
	}
	public void PlayWoodSound(){
		hitSource.clip = woodCollisionClip;
		hitSource.Play();
	}
	public void PlayWallSound(){
		
		hitSource.clip = wallCollisionClip;
		hitSource.Play();
	}
	public void PlayTreeSound(){
		
		hitSource.clip = treeSound;
		hitSource.Play();
	}
	public void PlayCheerSound(){
		
		hitSource.clip = cheerSound;
		hitSource.Play();
	}
	public void PlayExplosionSound(){
		// Random.Range with int bounds excludes the upper bound, so any index from 0 to Length-1
		// can be picked; an empty array would throw here.
		effects2Source.clip = explosionSounds[Random.Range(0,explosionSounds.Length)];
		effects2Source.Play();
	}
	public void PlayAudienceSound(){
		hitSource.clip = audienceSounds[Random.Range(0,audienceSounds.Length)];
		hitSource.Play();
	}
	public void PlayCountDownSound(){
		// Plays whatever clip is already assigned to countDownSource, unlike the other methods,
		// which set the clip first.
		countDownSource.Play();
	}
	public void StopGoatMove(){
	}
	
	public void PlayBoltClip(){
		hitSource.clip = boltClip;
		hitSource.Play();
	}
	
	public void PlayTimeIncrementSound(){
		effects2Source.clip = timeIncrementSound;
		effects2Source.Play();
		
	}
	
	void PlayRandomSound(){
		AudioClip clip = goatSounds[Random.Range(0,goatSounds.Length)];
		effectsSource.clip = clip;
		effectsSource.Play();
	}
	
	public void PlayCowSound(){
		hitSource.clip = cowClip;
		hitSource.Play();
	}
	
	public void PlayHorseSound(){
		// The horse hit uses horseClip2, while horseClip is played on effects2Source by
		// PlayNeighSound.
		hitSource.clip = horseClip2;
		hitSource.Play();
	}
	
	public void PlayNeighSound()
	{
		effects2Source.clip = horseClip;
		effects2Source.Play();
	}
	
	public void PlayBucketSound()
	{
		effects2Source.clip = bucketSound;
		effects2Source.Play();
	}
	public void PlayBrazierSound()
	{
		effects2Source.clip = brazierSound;
		effects2Source.Play();
	}
	public void PlayBarrel1Sound()
	{
		effects2Source.clip = barrel1Sound;
		effects2Source.Play();
	}
	public void PlayBarrel2Sound()
	{
		effects2Source.clip = barrel2Sound;
		effects2Source.Play();
	}
	public void PlayTableSound()
	{
		effects2Source.clip = tableSound;
		effects2Source.Play();
	}
	public void PlayCrateSound()
	{
		effects2Source.clip = crateSound;
		effects2Source.Play();
	}
	public void PlayCoinSound()
	{
		effects2Source.clip = coinSound;
		effects2Source.Play();
	}
	
	public void PlayFemaleSound()
	{
		hitSource.clip = femaleSounds[Random.Range(0,femaleSounds.Length)];
		hitSource.Play();
	}
	public void PlayAnimalSound()
	{
		hitSource.clip = animalSounds[Random.Range(0,animalSounds.Length)];
		hitSource.Play();
	}
	
	public static SoundManager SharedController(){
		return sharedInstance;
	}
}
