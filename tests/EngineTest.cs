using System.IO;
using UnityEngine;
using Xunit;

// The scripts share static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene, nothing saved and a fresh session, and reads what the
/// stand-ins printed.
/// </summary>
public abstract class EngineTest : IDisposable
{
	const float Frame = 1f / 60f;
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected EngineTest()
	{
		Engine.Clear();
		PlayerPrefs.DeleteAll();
		Application.platform = RuntimePlatform.LinuxPlayer;
		SessionManager.isTutorial = false;
		SessionManager.isFreeMode = false;
		SessionManager.currentLevel = 0;
		SessionManager.gunNo = 0;
		Console.SetOut(output);
	}

	public void Dispose() => Console.SetOut(console);

	/// <summary>What was printed since the last call.</summary>
	protected string Printed()
	{
		string text = output.ToString();
		output.GetStringBuilder().Clear();
		return text;
	}

	protected int Count(string text) => Printed().Split(text).Length - 1;

	protected static void Run(float seconds)
	{
		for (int frame = (int)Math.Round(seconds / Frame); frame > 0; frame--)
		{
			Engine.RunFrame(Frame);
		}
	}
}
