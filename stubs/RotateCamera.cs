// Small replacement for the touchpad camera script, not its code: the rotation speed that
// InputControl sets when zooming.
using UnityEngine;

namespace Examples.Scenes.TouchpadCamera
{
	public class RotateCamera : MonoBehaviour
	{
		public float RotationSpeed = 5f;
	}
}
