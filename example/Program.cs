// The start: plays the host's outer part on the stand-in engine. It registers and loads the
// scenes, then reads the player's input from standard input, a command a line, and after each
// prints the loaded scene, the active labels and buttons, the goat and what the camera doesn't show.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Program {
	/// <summary>
	/// The stick held now, or null when it is let go. While it is set, Frame sends it as
	/// On_JoystickMove before every engine step, so a held stick keeps steering through "wait"
	/// frames too.
	/// </summary>
	static MovingJoystick stick;

	public static void Main(string[] args) {
		// The flag's value must follow it and be a RuntimePlatform member name, such as Android,
		// because Enum.Parse reads it.
		int option = Array.IndexOf(args, "--platform");
		if(option >= 0)
			Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[option + 1]);
		option = Array.IndexOf(args, "--os");
		if(option >= 0)
			SystemInfo.operatingSystem = args[option + 1];
		Scenes.Register();
		Application.LoadLevel("MainMenuScene");
		// One frame plays before Show, so the requested scene is built and its scripts have
		// started when it is printed.
		Frame();
		Show();
		string line;
		// The loop ends at the end of the input or at "quit".
		while((line = Console.ReadLine()) != null && line.Trim() != "quit") {
			Console.WriteLine("> " + line);
			if(Command(line.Trim()))
				Show();
			else
				Console.WriteLine("commands: tap NAME, key NAME, stick X Y, button NAME, drag DX, alert N, gui TEXT, wait S, quit");
		}
	}

	public static bool Command(string line) {
		// The line splits into the command word and the rest. number is the rest's first word as a
		// float, or 0 when that word isn't a number: "stick 0.5 -1" gives arg "0.5 -1" and number
		// 0.5.
		string[] words = line.Split(new[] { ' ' }, 2);
		string arg = words.Length > 1 ? words[1] : "";
		float number;
		float.TryParse(arg.Split(' ')[0], out number);
		switch(words[0]) {
		case "tap":
			GameObject button = GameObject.Find(arg);
			if(button == null)
				Console.WriteLine("no active button " + arg);
			else
				button.SendMessage("OnClick");
			break;
		case "key":
			// NAME must be a KeyCode member, as Enum.Parse requires.
			Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg));
			break;
		case "stick":
			// X comes from number, and Y is parsed from the second word.
			Stick(number, float.Parse(arg.Split(' ')[1]));
			break;
		case "button":
			ToGame("On_ButtonDown", arg);
			break;
		case "drag":
			// On Android and iPhone a drag is one touch moved by DX; elsewhere it is a held mouse
			// at DX. Both are cleared after that single frame, so a drag lasts one frame.
			Input.mouseHeld = Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer;
			Input.mouseX = number;
			if(!Input.mouseHeld)
				Input.touches = new[] { new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(number, 0) } };
			Frame();
			Input.mouseHeld = false;
			Input.touches = new Touch[0];
			break;
		case "alert":
			KTAlertView.sharedInstance.Answer((int)number);
			break;
		case "gui":
			// A load that OnGUI asks for lands a frame later: play that frame too.
			GUI.Click(arg);
			Frame();
			break;
		case "wait":
			// This plays S / 0.02 frames, rounded: "wait 1" plays 50. It returns before the shared
			// Frame below, so no extra frame is added.
			for(int i = 0; i < Math.Round(number / Time.deltaTime); i++)
				Frame();
			return true;
		default:
			return false;
		}
		// Every other command plays one frame after acting, so Show prints its effect.
		Frame();
		return true;
	}

	// Held, the stick is reported every frame, as EasyTouch does; 0 0 lets it go.
	static void Stick(float x, float y) {
		// Letting go sends MoveEnd, then TouchUp.
		if(x == 0 && y == 0) {
			ToGame("On_JoystickMoveEnd", stick);
			ToGame("On_JoystickTouchUp", stick);
			stick = null;
			return;
		}
		bool starting = stick == null;
		// joystickValue scales the axis by speedX 100 and speedY 4: "stick 0.5 1" gives (50, 4).
		// The start messages go out only on the first press, not when a held stick moves.
		stick = new MovingJoystick { joystickAxis = new Vector2(x, y), joystickValue = new Vector2(x * Scenes.speedX, y * Scenes.speedY) };
		if(starting) {
			ToGame("On_JoystickTouchStart", stick);
			ToGame("On_JoystickMoveStart", stick);
		}
	}

	static void ToGame(string message, object arg) {
		// With no GameController, as in the main menu, the message is dropped.
		if(GameController.SharedController())
			GameController.SharedController().SendMessage(message, arg);
	}

	static void Frame() {
		if(stick != null)
			ToGame("On_JoystickMove", stick);
		Engine.Step();
	}

	static void Show() {
		var buttons = new List<string>();
		Console.WriteLine("[" + Application.loadedLevelName + "]");
		foreach(UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
			Console.WriteLine("  " + label.name + ": " + label.text.Replace("\n", " "));
		foreach(TapHandler handler in UnityEngine.Object.FindObjectsOfType<TapHandler>())
			buttons.Add(handler.name);
		Console.WriteLine("  buttons: " + string.Join(", ", buttons));
		if(GoatController.SharedController())
			Console.WriteLine("  goat: " + GoatController.SharedController().State + " at " + GoatController.SharedController().transform.position);
		var unseen = new List<string>();
		// A renderer counts as out of sight when it is disabled or wasn't visible in the last
		// frame.
		foreach(Renderer renderer in UnityEngine.Object.FindObjectsOfType<Renderer>())
			if(!renderer.enabled || !renderer.isVisible)
				unseen.Add(renderer.name);
		if(unseen.Count > 0)
			Console.WriteLine("  out of sight: " + string.Join(", ", unseen));
	}
}
