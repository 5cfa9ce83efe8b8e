using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test launches the game anew on the stand-in engine, with the example's scenes and its own
// PlayerPrefs file, plays the player's commands as the example reads them, and reads what the
// scripts show and print.
public abstract class GameTest : IDisposable {
	static readonly string prefs = Path.Combine(Path.GetTempPath(), "game-tests-playerprefs.txt");
	readonly TextWriter console = Console.Out;
	protected readonly StringWriter output = new StringWriter();

	protected GameTest() {
		Engine.Reset();
		Program.Command("stick 0 0");
		File.Delete(prefs);
		PlayerPrefs.path = prefs;
		Application.platform = RuntimePlatform.LinuxPlayer;
		SystemInfo.operatingSystem = "Linux";
		Console.SetOut(output);
		Scenes.Register();
	}

	public void Dispose() {
		Console.SetOut(console);
	}

	protected static void Play(params string[] commands) {
		foreach(string command in commands)
			Assert.True(Program.Command(command), command);
	}

	// The menu, loaded and settled.
	protected static void Launch() {
		Application.LoadLevel("MainMenuScene");
		Play("wait 1.5");
	}

	// A level from the menu, past the camera's intro spin.
	protected static void Level(int level = 1) {
		Launch();
		Play("tap Map" + level + "Button", "wait 3");
	}

	// The game started again, as at the next launch; saved values stay.
	protected static void Relaunch() {
		Engine.Reset();
		Scenes.Register();
		Launch();
	}

	protected static int Count(string text, string printed) {
		return printed.Split(text).Length - 1;
	}

	protected static GameObject Find(string name) { return GameObject.Find(name); }
	protected static string Label(string name) { return Find(name) ? Find(name).GetComponent<UILabel>().text : null; }
	protected static GoatController Goat { get { return GoatController.SharedController(); } }
	protected static Controller Game { get { return Controller.SharedController(); } }

	// Puts the goat just before a thing on its way, at its own height, then runs into it for the
	// given time.
	protected static void RunInto(string name, float seconds = 0.25f) {
		Vector3 thing = Find(name).transform.position;
		Goat.transform.position = new Vector3(thing.x, Goat.transform.position.y, thing.z - 1.6f);
		Play("stick 0 1", "wait " + seconds, "stick 0 0");
	}

	protected string Printed { get { return output.ToString(); } }
}
