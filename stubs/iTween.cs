// Small replacement for the iTween tweening library, not its code, written from this game's calls:
// ValueTo moves a number from "from" to "to" over "time" seconds after "delay", and sends each
// value to the target's scripts by the "onupdate" method name.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	float from;
	float to;
	float time;
	float delay;
	float elapsed;
	string onupdate;
	bool ignoreTimeScale;

	/// <summary>Pairs of name and value.</summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	/// <summary>With "ignoretimescale" true the tween runs in unscaled time. It ends exactly at "to".</summary>
	public static void ValueTo(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.from = Convert.ToSingle(args["from"]);
		tween.to = Convert.ToSingle(args["to"]);
		tween.time = Convert.ToSingle(args["time"]);
		tween.delay = Convert.ToSingle(args["delay"]);
		tween.onupdate = (string)args["onupdate"];
		tween.ignoreTimeScale = args["ignoretimescale"] is true;
	}

	void Update()
	{
		elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (elapsed < delay)
		{
			return;
		}
		float t = time > 0f ? (elapsed - delay) / time : 1f;
		gameObject.SendMessage(onupdate, t >= 1f ? to : from + (to - from) * t);
		if (t >= 1f)
		{
			Destroy(this);
		}
	}
}
