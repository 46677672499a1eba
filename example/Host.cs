using System.Collections;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Plays the engine's part for the scene: runs frames of 1/60 s and takes typed commands, one a
/// line, in place of taps, animation events and the inspector.
/// </summary>
public class Host
{
	const float Frame = 1f / 60f;
	const BindingFlags Methods = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
	static readonly string[] storeCallbacks = { "PurchaseSuccessful", "PurchaseCanceled", "OnUnlockAllLevelsPurchased" };

	public readonly Scene scene = new Scene();

	/// <summary>The argument "android" makes the platform Android, where permissions are requested.</summary>
	public static void Main(string[] args)
	{
		if (args.Contains("android"))
		{
			Application.platform = RuntimePlatform.Android;
		}
		Host host = new Host();
		// One frame runs before the first command, so the scripts active at the start get Start
		// before any input.
		Engine.RunFrame(Frame);
		for (string line; (line = Console.ReadLine()) != null;)
		{
			host.Run(line);
		}
	}

	/// <summary>Carries out one command, then runs a frame; a held key is let go after it.</summary>
	public void Run(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return;
		}
		try
		{
			Execute(words);
		}
		catch (Exception e)
		{
			// A method called through reflection throws a TargetInvocationException wrapping the
			// real one, so the inner message is printed.
			Console.WriteLine("error: " + ((e as TargetInvocationException)?.InnerException ?? e).Message);
		}
		// The frame runs after an error too, and held keys are dropped only after it, so a key
		// command counts as held for exactly one frame.
		Engine.RunFrame(Frame);
		Input.heldKeys.Clear();
	}

	void Execute(string[] words)
	{
		switch (words[0])
		{
			case "wait":
				// Run adds one frame after this, hence the minus one: wait 0.5 gives round(0.5 /
				// (1/60)) - 1 = 29 frames here, 30 in all.
				for (int frame = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Frame) - 1; frame > 0; frame--)
				{
					Engine.RunFrame(Frame);
				}
				Console.WriteLine("time scale " + Time.timeScale);
				return;
			case "key":
				Input.heldKeys.Add(Enum.Parse<KeyCode>(words[1]));
				return;
			case "input":
				// The words between the first and the last form the name, so it may hold spaces; a
				// last word of true or false holds or lets go a button, and any other word is an
				// axis value.
				string name = string.Join(" ", words[1..^1]);
				if (bool.TryParse(words[^1], out bool held))
				{
					if (held) Input.heldButtons.Add(name); else Input.heldButtons.Remove(name);
				}
				else
				{
					Input.axes[name] = float.Parse(words[^1], CultureInfo.InvariantCulture);
				}
				return;
			case "set":
				Set(Find(words[1]), words[2], words[3]);
				return;
			case "show":
				Show(Find(words[1]));
				return;
		}
		GameObject target = Find(words[0]);
		if (words.Length < 2)
		{
			Console.WriteLine("no method given for " + words[0]);
			return;
		}
		if (storeCallbacks.Contains(words[1]))
		{
			Console.WriteLine(words[1] + " comes from the store, and this host has no store");
			return;
		}
		// The GameObject is tried before its components, which are tried in the order they were
		// added; the first with a method of this name and argument count is called.
		foreach (object receiver in new object[] { target }.Concat(target.GetComponents<Component>()))
		{
			MethodInfo method = receiver.GetType().GetMethods(Methods).FirstOrDefault(m => m.Name == words[1] && m.GetParameters().Length == words.Length - 2);
			if (method != null)
			{
				object[] args = method.GetParameters().Select((p, i) => Convert(words[i + 2], p.ParameterType)).ToArray();
				object result = method.Invoke(method.IsStatic ? null : receiver, args);
				if (method.ReturnType != typeof(void))
				{
					Console.WriteLine(Format(result));
				}
				return;
			}
		}
		Console.WriteLine($"{words[0]} has no method {words[1]} taking {words.Length - 2} arguments");
	}

	GameObject Find(string name)
	{
		GameObject obj = scene[name];
		// The Unity-style bool test makes a destroyed object count as missing, like an unknown
		// name.
		return obj ? obj : throw new ArgumentException("no object named " + name);
	}

	/// <summary>A word as a parameter's type: a number, a bool, a string, an enum's name, or an object's name.</summary>
	object Convert(string word, Type type)
	{
		if (type == typeof(GameObject))
		{
			return Find(word);
		}
		if (type == typeof(RaycastHit))
		{
			GameObject obj = Find(word);
			return new RaycastHit { collider = obj.GetComponent<Collider>(), point = obj.transform.position };
		}
		if (typeof(Component).IsAssignableFrom(type))
		{
			return Find(word).GetComponents<Component>().FirstOrDefault(type.IsInstanceOfType);
		}
		if (type.IsEnum)
		{
			return Enum.Parse(type, word);
		}
		// Invariant culture, so a decimal point is read as a dot whatever the machine's locale.
		return System.Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
	}

	/// <summary>Sets a public field of the object's first script that has it, as the inspector would.</summary>
	void Set(GameObject obj, string fieldName, string value)
	{
		foreach (Component component in obj.GetComponents<Component>())
		{
			// GetField with no binding flags finds public fields only, static or instance, so
			// private state can't be set this way.
			FieldInfo field = component.GetType().GetField(fieldName);
			if (field != null)
			{
				field.SetValue(field.IsStatic ? null : component, Convert(value, field.FieldType));
				return;
			}
		}
		Console.WriteLine($"{obj.name} has no field {fieldName}");
	}

	/// <summary>Prints whether the object is active and its components' public fields and properties.</summary>
	void Show(GameObject obj)
	{
		Console.WriteLine(obj.name + (obj.activeInHierarchy ? " is active" : obj.activeSelf ? " is under an inactive parent" : " is inactive"));
		foreach (Component component in obj.GetComponents<Component>())
		{
			// Walks from the script's own type up to Component, which is excluded, listing each
			// level's own members once, so members declared on Component and Object are left out.
			for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
			{
				const BindingFlags members = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
				foreach (FieldInfo field in type.GetFields(members))
				{
					Console.WriteLine($"  {component.GetType().Name}.{field.Name} = {Format(field.GetValue(field.IsStatic ? null : component))}");
				}
				foreach (PropertyInfo property in type.GetProperties(members).Where(p => p.CanRead && p.GetIndexParameters().Length == 0))
				{
					Console.WriteLine($"  {component.GetType().Name}.{property.Name} = {Format(property.GetValue(property.GetMethod.IsStatic ? null : component))}");
				}
			}
		}
	}

	static string Format(object value)
	{
		switch (value)
		{
			// Unity objects come first, so a destroyed one prints null through its own null test;
			// strings come before IEnumerable because a string is enumerable.
			case UnityEngine.Object obj:
				return obj ? obj.name : "null";
			case null:
				return "null";
			case string text:
				return text;
			case IEnumerable items:
				return "[" + string.Join(", ", items.Cast<object>().Select(Format)) + "]";
			default:
				return System.Convert.ToString(value, CultureInfo.InvariantCulture);
		}
	}
}
