// Small replacement for the CnControls on-screen joystick, not its code: the stick's state that
// InputControl reads, set by the example or the tests in place of a touch.
using UnityEngine;

namespace CnControls
{
	public class SimpleJoystick : MonoBehaviour
	{
		public float horizontalJoyStick_Movement;
		public float verticalJoyStick_Movement;
		public bool joystickUp;
	}
}
