// Stand-in for Unity's scene loading, not Unity's code: there are no scene files, so it prints
// the scene that would be loaded.
using System;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(int sceneBuildIndex) => Console.WriteLine("load scene " + sceneBuildIndex);
	}
}
