using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the example's scene on the stand-in's frame loop, as the example does.
static class Game
{
	public static GameController Launch(bool keepPrefs = false, SystemLanguage language = SystemLanguage.English)
	{
		Engine.Reset();
		if (!keepPrefs) PlayerPrefs.DeleteAll();
		Application.systemLanguage = language;
		Engine.LoadScene = level => Scene.Build();
		var gc = Scene.Build();
		Engine.Frame();
		return gc;
	}

	public static void Do(params string[] lines)
	{
		foreach (var line in lines) Program.Run(line);
	}
}
