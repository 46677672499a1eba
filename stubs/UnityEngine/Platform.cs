// Stand-in for the Unity engine, not Unity's code: saved settings, the platform, the log, input
// and physics settings. The example and the tests set the platform and the input.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out object value) ? (int)value : defaultValue;

		public static void SetInt(string key, int value) => values[key] = value;

		public static float GetFloat(string key, float defaultValue) => values.TryGetValue(key, out object value) ? (float)value : defaultValue;

		public static void SetFloat(string key, float value) => values[key] = value;

		public static void Save()
		{
		}

		public static void DeleteAll() => values.Clear();
	}

	public enum RuntimePlatform
	{
		LinuxPlayer,
		Android
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;

		public static void OpenURL(string url) => Console.WriteLine("open URL " + url);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public enum KeyCode
	{
		Escape = 27
	}

	/// <summary>The held keys and buttons and the axes' values are set by the example and the tests.</summary>
	public static class Input
	{
		public static readonly HashSet<KeyCode> heldKeys = new HashSet<KeyCode>();
		public static readonly HashSet<string> heldButtons = new HashSet<string>();
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static bool GetKey(KeyCode key) => heldKeys.Contains(key);

		public static bool GetButton(string buttonName) => heldButtons.Contains(buttonName);

		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0f;

		public static float GetAxisRaw(string axisName) => GetAxis(axisName);
	}

	/// <summary>There is no collision engine: collisions are sent to the scripts by hand.</summary>
	public static class Physics
	{
		public static void IgnoreLayerCollision(int layer1, int layer2)
		{
		}
	}
}
