using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the example's scene on the stand-in's frame loop and types the example's commands.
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

	// A launch after the tutorial was seen, with that score saved.
	public static GameController LaunchSeen(int score = 0)
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("firstplay", 1);
		PlayerPrefs.SetInt("totalscore", score);
		return Launch(keepPrefs: true);
	}

	// In play at that level, tutorial seen, with its first wave on screen (two or more enemies
	// from level 4).
	public static GameController Playing(int level = 4)
	{
		var gc = LaunchSeen();
		Do("wait 2", "StartGames", "wait 1");
		for (var i = 1; i < level; i++) Do("StartNextLevel");
		Do("wait 9");
		return gc;
	}

	public static void Do(params string[] lines)
	{
		foreach (var line in lines) Program.Run(line);
	}

	public static string Output(string line)
	{
		var console = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		try { Do(line); }
		finally { Console.SetOut(console); }
		return output.ToString();
	}

	public static GameObject[] Enemies() => GameObject.FindGameObjectsWithTag("Enemy");

	public static int Count(string name) => Engine.SceneObjects().Count(g => g.name == name);

	public static string Title => GameObject.Find("TitleText").GetComponent<Text>().text;

	public static string Main => GameObject.Find("MainText").GetComponent<Text>().text;

	public static float Alpha(GameObject panel) => panel.GetComponent<CanvasGroup>().alpha;

	public static bool Selected(GameObject enemy) => enemy.transform.FindChild("SightObj").GetComponent<MeshRenderer>().enabled;
}
