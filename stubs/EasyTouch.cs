// Stand-in for the EasyTouch plug-in's joystick event argument. The host sends On_JoystickMoveStart,
// On_JoystickMove, On_JoystickMoveEnd, On_JoystickTouchStart, On_JoystickTouchUp and
// On_ButtonDown to the GameController's object.
using UnityEngine;

public class MovingJoystick {
	// The stick's position, -1 to 1 on each axis.
	public Vector2 joystickAxis;
	// The axis scaled by the joystick's speed.
	public Vector2 joystickValue;
}
