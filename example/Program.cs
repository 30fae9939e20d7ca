// The start: does Unity's part for GameController. It builds the scene, loads the saved
// PlayerPrefs, runs the frame loop and turns typed commands into the player's input; on quit or
// at the end of input it quits through OnApplicationQuit and saves the PlayerPrefs.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	const string PrefsFile = "playerprefs.txt";

	/// <summary>
	/// Prefs load before the scene is built, so PlayerPrefs reads in the first Start calls see
	/// saved values, and are saved only after Application.Quit, so values that OnApplicationQuit
	/// writes are kept.
	/// </summary>
	public static void Main()
	{
		PlayerPrefs.Load(PrefsFile);
		// Every level index rebuilds the same scene; Engine.Frame clears the old one before
		// calling this.
		Engine.LoadScene = level => Scene.Build();
		Scene.Build();
		Engine.Frame();
		// Stops at the end of input or once a quit command or a script sets HasQuit; the Quit call
		// below then returns at once.
		for (string line; !Engine.HasQuit && (line = Console.ReadLine()) != null;) Run(line);
		Application.Quit();
		PlayerPrefs.Save(PrefsFile);
	}

	public static void Run(string line)
	{
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		try
		{
			switch (words[0])
			{
				// Engine.Run turns N seconds of game time into round(N × 60 / timeScale) frames:
				// wait 1 at timeScale 2 runs 30 frames of 1/30 s, and at timeScale 0 it runs 60
				// frames while game time stays put.
				case "wait": Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); return;
				// Input.tap holds for this frame only, so GetMouseButtonDown(0) is true in one
				// round of Updates.
				case "tap": Engine.Frame(true); return;
				case "touch":
					// The number is 1-based over the active Enemy-tagged objects in scene order,
					// the same numbering Show prints; a frame with a tap follows, as a real click
					// would give.
					Enemies()[int.Parse(words[1]) - 1].SendMessage("OnMouseDown");
					Engine.Frame(true);
					return;
				case "toggle":
					var toggle = Field(words[1]).GetComponent<Toggle>();
					toggle.isOn = !toggle.isOn;
					Console.WriteLine(words[1] + (toggle.isOn ? " on" : " off"));
					return;
				case "slider": Field(words[1]).GetComponent<Slider>().value = float.Parse(words[2], CultureInfo.InvariantCulture); return;
				case "show": Show(); return;
				case "quit": Application.Quit(); return;
			}
			// Any other word is a public GameController method, called as its button would be.
			var method = typeof(GameController).GetMethod(words[0]);
			if (method == null) { Console.WriteLine("Unknown command: " + words[0]); return; }
			// Each following word is converted to its parameter's type with the invariant culture,
			// e.g. "1.5" to a float; one Frame then runs so the call's effects take a step.
			method.Invoke(Scene.Controller, method.GetParameters().Select((p, i) => Convert.ChangeType(words[i + 1], p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
			Engine.Frame();
		}
		catch (Exception e)
		{
			Console.WriteLine("Error: " + ((e as TargetInvocationException)?.InnerException ?? e).Message);
		}
	}

	static GameObject Field(string name) => (GameObject)typeof(GameController).GetField(name).GetValue(Scene.Controller);

	// The tweens hide buttons by moving them out to x = 1000 or y = ±100.
	static bool OnScreen(Vector3 p) => Math.Abs(p.x) < 1000 && Math.Abs(p.y) < 100;

	static GameObject[] Enemies() => GameObject.FindGameObjectsWithTag("Enemy");

	public static void Show()
	{
		var objects = Engine.SceneObjects().ToList();
		// An object counts as visible only if every ancestor is too, so a CanvasGroup at alpha 0
		// hides all texts and buttons beneath it.
		bool Visible(GameObject g) => g.activeInHierarchy && (g.GetComponent<CanvasGroup>()?.alpha ?? 1) > 0 && OnScreen(g.transform.position)
			&& (g.transform.parent is null || Visible(g.transform.parent.gameObject));
		Console.WriteLine("time " + Time.time.ToString("0.0", CultureInfo.InvariantCulture) + " s, speed " + Scene.Controller.SpeedX.text);
		Console.WriteLine("screen: " + string.Join(", ", objects.Where(g => g.GetComponent<CanvasGroup>() != null && Visible(g)).Select(g => g.name)));
		foreach (var text in objects.Where(Visible).Select(g => g.GetComponent<Text>()).Where(t => t != null && t.enabled && t.text != ""))
			Console.WriteLine("  " + text.name + ": " + text.text);
		Console.WriteLine("buttons: " + string.Join(", ", objects.Where(g => Visible(g) && g.GetComponent<Button>() != null)
			.Select(g => g.name + (g.GetComponent<Button>().enabled ? "" : " (locked)"))));
		// Root objects are grouped by name, so copies print once with a count, e.g. three bolts as
		// "Bolt(Clone) x3".
		Console.WriteLine("objects: " + string.Join(", ", objects.Where(g => g.transform.parent is null).GroupBy(g => g.name)
			.Select(n => n.Key + (n.Count() > 1 ? " x" + n.Count() : ""))));
		var player = GameObject.FindGameObjectWithTag("Player");
		if (player != null)
			Console.WriteLine("player: at " + player.transform.position + ", size " + player.transform.localScale.x + ", health " + player.GetComponent<PlayerHealth>().currentHealth);
		var enemies = Enemies();
		for (var i = 0; i < enemies.Length; i++)
		{
			var e = enemies[i];
			var a = e.GetComponent<EnemyAttribute>();
			// "selected" means the SightObj renderer is on, which EnemyHealth.OnMouseDown sets in
			// missile mode.
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "enemy {0}: type {1}, level {2}, at {3}, size {4:0.00}, colour {5}, speed {6:0.00}, velocity {7}{8}{9}",
				i + 1, e.GetComponent<EnemyHealth>().enemy_type, a.enemy_level, e.transform.position, e.transform.localScale.x,
				e.GetComponent<MeshRenderer>().material.color, a.enemy_speed, e.rigidbody.velocity,
				e.rigidbody.IsSleeping() ? ", asleep" : "", e.transform.FindChild("SightObj").GetComponent<MeshRenderer>().enabled ? ", selected" : ""));
		}
	}
}
