/*
 * Checks how the things in a level, the camera, the level's buttons, music and effects respond to
 * the goat and to time. Each test starts a level, moves the goat, the camera or a prop by hand or
 * through RunInto, lets Play advance time, and inspects components, positions, labels and the
 * printed sound log. Positions set by hand put the goat on a moving thing's path, or a thing
 * within reach, so that the event happens within a short wait.
 */
using UnityEngine;
using Xunit;

// Jobs 17 to 26 of ../shared/jobs.md: the things in a level, the camera, the level's buttons,
// sound and effects, then the rules they rest on.
public class PropTests : GameTest {
	[Fact]
	public void Job17_SceneryReactsToAHit() {
		Level();
		// Hearts vanish, the hydrant leaves Hydrant1 and Water behind, and the fence loses all of
		// its constraints.
		RunInto("Heart");
		Assert.False(Find("Heart"));
		RunInto("Hydrant");
		Assert.True(Find("Hydrant1") && Find("Water"));
		RunInto("Fence");
		Assert.Equal(RigidbodyConstraints.None, Find("Fence").GetComponent<Rigidbody>().constraints);
		GameObject truck = Find("Cargo_Truck");
		// Putting the truck at z = 54 places it in the goat's reach; the hit drops hoMove, turns
		// gravity on and makes the collider solid.
		truck.transform.position = new Vector3(10, 1, 54);
		RunInto("Cargo_Truck");
		Assert.False(truck.GetComponent<hoMove>());
		Assert.True(truck.GetComponent<Rigidbody>().useGravity);
		Assert.False(truck.GetComponent<Collider>().isTrigger);
		Play("wait 3");
		Assert.False(Find("Water"));
	}

	[Fact]
	public void AnimatedScenery_IsRemovedByACollision_AndStilledByATrigger() {
		Level();
		// A collision removes Flowers, while a trigger keeps Umbrella but stops its animation and
		// removes its BoxCollider; both score.
		RunInto("Flowers");
		Assert.False(Find("Flowers"));
		Assert.Equal("Flowers +2", Label("BonusLabel"));
		GameObject umbrella = Find("Umbrella");
		RunInto("Umbrella");
		Assert.False(umbrella.GetComponent<Animation>().isPlaying);
		Assert.False(umbrella.GetComponent<BoxCollider>());
		Assert.True(Find("Umbrella"));
		Assert.Equal("Umbrella +3", Label("BonusLabel"));
	}

	[Fact]
	public void RigidbodyZones_WakeBodies_WhichFreezeAgainOnceSlowOutside() {
		Level();
		// Barrel1 starts awake while Fence is kinematic; moved out to (40, 1, 14), the slow barrel
		// turns kinematic within a second.
		Rigidbody barrel = Find("Barrel1").GetComponent<Rigidbody>();
		Assert.False(barrel.isKinematic);
		Assert.True(Find("Fence").GetComponent<Rigidbody>().isKinematic);
		barrel.transform.position = new Vector3(40, 1, 14);
		Play("wait 1");
		Assert.True(barrel.isKinematic);
	}

	[Fact]
	public void Job18_AWalkerDriftsAndVanishesWhenHit() {
		Level();
		GameObject man = Find("Man");
		// The walker drifts more than half a unit toward lower z in one second.
		float z = man.transform.position.z;
		Play("wait 1");
		Assert.True(man.transform.position.z < z - 0.5f);
		RunInto("Man");
		Assert.False(Find("Man"));
		Assert.Equal("Man +15", Label("BonusLabel"));
		Assert.Contains("sound: audienceSounds", Printed);
	}

	[Fact]
	public void AWalkerOffScreen_HidesAndStops_AndWalksOnWhenSeenAgain() {
		Level();
		GameObject man = Find("Man");
		// With the camera turned away, the collider is still on at 0.4 seconds; by 0.6 the walker
		// is hidden and kinematic, so he holds still until the camera turns back.
		Camera.main.transform.Rotate(0, 180, 0);
		Play("wait 0.4");
		Assert.True(man.GetComponent<Collider>().enabled);
		Play("wait 0.2");
		Assert.False(man.GetComponent<Collider>().enabled || Find("ManModel").GetComponent<Renderer>().enabled);
		Assert.True(man.GetComponent<Rigidbody>().isKinematic);
		Vector3 hidden = man.transform.position;
		Play("wait 1");
		Assert.Equal(hidden, man.transform.position);
		Camera.main.transform.Rotate(0, 180, 0);
		Play("wait 1");
		Assert.True(man.GetComponent<Collider>().enabled && Find("ManModel").GetComponent<Renderer>().enabled);
		Assert.True(man.transform.position.z < hidden.z - 0.5f);
	}

	[Fact]
	public void Job19_AnimalsDinosaursAndSpidersAttackScoreAndWalkOn() {
		Level();
		// Each row holds the object's name, its attack clip and the prefix of its bonus label.
		foreach(string[] animal in new[] { new[] { "Deer", "hornAttack1", "Deer" }, new[] { "Grizzly", "bite", "Bear" }, new[] { "Sheep", "attack", "Sheep" } }) {
			GameObject beast = Find(animal[0]);
			RunInto(animal[0]);
			Assert.True(beast.GetComponent<Animation>().IsPlaying(animal[1]));
			Assert.Equal(animal[2] + " +5", Label("BonusLabel"));
			Vector3 hit = beast.transform.position;
			// Moving the goat away lets the animal stand at the hit point for 2.5 seconds, start
			// walking by 3, and half a second later have gone more than a unit toward lower z with
			// x unchanged.
			Goat.transform.position = new Vector3(100, 0, 10);
			Play("wait 2.5");
			Assert.Equal(hit, beast.transform.position);
			Play("wait 0.5");
			Assert.True(beast.GetComponent<Animation>().IsPlaying("walk"));
			Play("wait 0.5");
			Assert.Equal(hit.x, beast.transform.position.x, 2);
			Assert.True(beast.transform.position.z < hit.z - 1);
		}
	}

	[Fact]
	public void Job20_TrainsRunBetweenTheirEnds_AHitStopsAndReplacesTheTrain() {
		Launch();
		// 3.5 seconds in, the first vehicle is between x = -18 and -14, and 2.5 seconds later it
		// is past -10.
		Play("tap Map1Button", "wait 3.5");
		VehicleScript car = Object.FindObjectsOfType<VehicleScript>()[0];
		Assert.InRange(car.transform.position.x, -18, -14);
		Play("wait 2.5");
		Assert.True(car.transform.position.x > -10);
		// Placing the goat at the train's x on z = 48 hits it within 0.1 seconds and stops every
		// vehicle; 5.2 seconds later that train is destroyed and another one stands at x = 25.
		Goat.transform.position = new Vector3(car.transform.position.x, 0, 48);
		Play("wait 0.1");
		Assert.Equal("Train +30", Label("BonusLabel"));
		foreach(VehicleScript stopped in Object.FindObjectsOfType<VehicleScript>())
			Assert.Equal(Vector3.zero, stopped.GetComponent<Rigidbody>().velocity);
		Play("wait 5.2");
		Assert.False(car);
		Assert.Equal(25, Object.FindObjectsOfType<VehicleScript>()[0].transform.position.x);
	}

	[Fact]
	public void ATruckFallsAtItsEndAndIsRemoved() {
		Level();
		GameObject truck = Find("Cargo_Truck");
		// Left alone, the truck reaches the end of its path within 9 seconds, drops hoMove and
		// falls, and a second later it is destroyed.
		Play("wait 9");
		Assert.False(truck.GetComponent<hoMove>());
		Assert.True(truck.GetComponent<Rigidbody>().useGravity);
		Play("wait 1");
		Assert.False(truck);
	}

	[Fact]
	public void Job21_PalletsStartTheHelicopterAndLiftTheGoat() {
		Level();
		// The pallet run raises Huey above y = 1, with the rotor sound.
		Rigidbody huey = Find("Huey").GetComponent<Rigidbody>();
		RunInto("Pallet");
		Play("wait 1");
		Assert.True(huey.transform.position.y > 1);
		Assert.Contains("sound: rotor", Printed);
		// Standing on the pallet for 6 seconds leaves the helicopter kinematic and the goat at y =
		// 5.5; walking off leaves MovingPallet back at y = 0.
		Goat.transform.position = new Vector3(10, 0, 62);
		Play("wait 6");
		Assert.True(huey.isKinematic);
		Assert.Equal(5.5f, Goat.transform.position.y, 2);
		Play("stick 0 1", "wait 0.5", "stick 0 0", "wait 0.5");
		Assert.Equal(0, Find("MovingPallet").transform.position.y);
	}

	[Fact]
	public void AOneWayHelicopterClimbsTo11AndStartsItsPath() {
		Level();
		Transform huey = Find("Huey2").transform;
		// Huey2 climbs to at least 11 and then moves past z = 41 within 4 seconds.
		RunInto("Pallet2");
		Play("wait 4");
		Assert.True(huey.position.y >= 11);
		Assert.True(huey.position.z > 41);
	}

	[Fact]
	public void Job22_APlaneHitFallsAwayAndIsBackAtItsStart() {
		Level();
		// The plane starts right of x = -15; with the goat at (10, 0, 68) in its path, it is hit
		// within 3.5 seconds, turns solid, falls more than a unit in a second, and 4 seconds later
		// is back within half a unit of (-20, 1, 68).
		GameObject plane = Find("Plane");
		Assert.True(plane.transform.position.x > -15);
		Goat.transform.position = new Vector3(10, 0, 68);
		Play("wait 3.5");
		Assert.Equal("Plane +50", Label("BonusLabel"));
		Assert.False(plane.GetComponent<Collider>().isTrigger);
		Vector3 hit = plane.transform.position;
		Play("wait 1");
		Assert.True(Vector3.Distance(hit, plane.transform.position) > 1);
		Play("wait 4");
		Assert.True(Vector3.Distance(new Vector3(-20, 1, 68), plane.transform.position) < 0.5f);
	}

	[Fact]
	public void Job23_TheCameraSpinsOrbitsEasesBackAndFollowsTheRagdoll() {
		Launch();
		Play("tap Map1Button", "wait 1");
		// The opening spin ends by 3 seconds; turning the camera one degree and setting the flag
		// again makes it end within 3 more seconds.
		CameraScript camera = Camera.main.GetComponent<CameraScript>();
		Assert.True(camera.startingRotation);
		Play("wait 2");
		Assert.False(camera.startingRotation);
		camera.transform.RotateAround(Goat.transform.position, Vector3.up, 1);
		camera.startingRotation = true;
		Play("wait 3");
		Assert.False(camera.startingRotation);
		Vector3 rest = camera.transform.position;
		// A drag moves the camera more than a unit away, and within 3 seconds it has eased back to
		// within 0.1 of its rest.
		Play("drag 10");
		Assert.True(Vector3.Distance(rest, camera.transform.position) > 1);
		Play("wait 3");
		Assert.True(Vector3.Distance(rest, camera.transform.position) < 0.1f);
		// After the ragdoll, the camera follows ragdollBack, matching a 5-unit shift in x to one
		// decimal place.
		Goat.CreateRagdoll();
		float follow = camera.transform.position.x;
		Goat.ragdollBack.transform.position += new Vector3(5, 0, 0);
		Play("wait 0.1");
		Assert.Equal(follow + 5, camera.transform.position.x, 1);
	}

	[Fact]
	public void Job24_HomeAndRestart_SaveTheScoreForUnlimitedTime() {
		// With TM set, restart reloads with a score of 0 and saves the best of 1; the 3-second
		// wait lets input work again, and after a barrel and a heart Home shows a best of 2.
		PlayerPrefs.SetString("TM", "true");
		Level();
		RunInto("Barrel1");
		Play("tap RestartButton", "wait 0.1");
		Assert.Equal("GamePlayScene1", Application.loadedLevelName);
		Assert.Equal("Score: 0", Label("ScoreLabel"));
		Assert.Equal(1, PlayerPrefs.GetInt("HighestScore"));
		Play("wait 3");
		RunInto("Barrel1");
		RunInto("Heart");
		Play("tap HomeButton", "wait 0.1");
		Assert.Equal("High Score: 2", Label("ScoreLabel"));
	}

	[Fact]
	public void HomeForFreePlayers_SavesNoScore() {
		// Without TM, Home saves nothing.
		Level();
		RunInto("Barrel1");
		Play("tap HomeButton", "wait 0.1");
		Assert.Equal("High Score: 0", Label("ScoreLabel"));
	}

	[Fact]
	public void Job25_MusicAlternates_TheStartingClip_AGoatSoundEvery30Seconds() {
		// The first music track and the starting clip play at once; after a restart and 30
		// seconds, the second track and a goat sound have played.
		Level();
		Assert.Contains("sound: backgroundMusics1", Printed);
		Assert.Contains("sound: startingClip", Printed);
		Play("tap RestartButton", "wait 30");
		Assert.Contains("sound: backgroundMusics2", Printed);
		Assert.Contains("sound: goatSounds", Printed);
	}

	[Fact]
	public void Job26_TiledTexturesStep_OffScreenThingsHide_EffectsRemoveThemselves() {
		Level();
		// The water's texture scale is 0.5 and its offset moves within 0.1 seconds; the offsets
		// are compared as their printed text.
		Material surface = Find("Water_Surface").GetComponent<Renderer>().sharedMaterial;
		Assert.Equal(0.5f, surface.GetTextureScale("_MainTex").x);
		Vector2 frame = surface.GetTextureOffset("_MainTex");
		Play("wait 0.1");
		Assert.NotEqual(frame.ToString(), surface.GetTextureOffset("_MainTex").ToString());
		GameObject lamp = Find("Lamp");
		// Two seconds of steering right turns the lamp off screen and disables its collider;
		// steering back turns it on again.
		Play("stick 1 0", "wait 2", "stick 0 0", "wait 0.6");
		Assert.False(lamp.GetComponent<Collider>().enabled);
		Play("stick -1 0", "wait 2", "stick 0 0");
		Assert.True(lamp.GetComponent<Collider>().enabled);
		// The blood effect appears on the hit and removes itself within 3.1 seconds.
		RunInto("Man");
		Assert.True(Find("Blood(Clone)"));
		Play("wait 3.1");
		Assert.False(Find("Blood(Clone)"));
	}
}
