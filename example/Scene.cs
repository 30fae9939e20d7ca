// The host's scene: every object, component, tag, prefab and inspector value that GameController
// and its scripts look up, built in code as Unity would load it from the scene file. Art and sound
// are blank placeholders.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Build runs once at start and again from Engine.LoadScene on each level load; Controller then
/// points at the newest controller, which Program uses for every command.
/// </summary>
public static class Scene
{
	public static GameController Controller;

	public static GameController Build()
	{
		var root = new GameObject("GameController") { tag = "GameController" };
		var gc = Controller = root.AddComponent<GameController>();
		// The plugin shares the controller's object, so a GetComponent from the controller finds
		// it.
		root.AddComponent<AdMobPlugin>();

		// An object named after a field of GameController fills that field, as the inspector would.
		void Set(string field, object value) => typeof(GameController).GetField(field).SetValue(gc, value);
		// New objects start as roots; giving one a parent moves it from Engine.roots into the
		// parent's children. Only a field typed GameObject is filled here.
		GameObject Go(string name, GameObject parent)
		{
			var g = new GameObject(name);
			if (parent != null) g.transform.parent = parent.transform;
			if (typeof(GameController).GetField(name)?.FieldType == typeof(GameObject)) Set(name, g);
			return g;
		}
		// A field is filled only if its type is exactly T: Buttons(hud, "SkillBtn") fills
		// gc.SkillBtn in Go because that field is a GameObject, and Add then skips it.
		T Add<T>(string name, GameObject parent) where T : Component, new()
		{
			var c = Go(name, parent).AddComponent<T>();
			if (typeof(GameController).GetField(name)?.FieldType == typeof(T)) Set(name, c);
			return c;
		}
		// A panel at alpha 0 starts hidden and lets raycasts through; Show treats it and
		// everything under it as hidden.
		GameObject Panel(string name, GameObject parent, float alpha)
		{
			var g = Go(name, parent);
			var group = g.AddComponent<CanvasGroup>();
			group.alpha = alpha;
			group.blocksRaycasts = alpha > 0;
			return g;
		}
		void Texts(GameObject parent, params string[] names) { foreach (var n in names) Add<Text>(n, parent); }
		void Buttons(GameObject parent, params string[] names) { foreach (var n in names) Add<Button>(n, parent); }
		// Removed from the scene's roots, so it is neither found, updated nor shown; only
		// Instantiate copies enter the scene.
		GameObject Prefab(string name)
		{
			var g = new GameObject(name);
			Engine.MakePrefab(g);
			return g;
		}

		var camera = Go("Main Camera", null);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		var player = Go("Player", null);
		player.tag = "Player";
		player.AddComponent<PlayerHealth>();
		player.AddComponent<PlayerController>();
		player.AddComponent<BoxCollider>();
		player.AddComponent<MeshRenderer>().material = new Material();
		Go("playerMissileSpawn", player).transform.localPosition = new Vector3(0, 1, 0);
		Go("Boundary1", null).AddComponent<BoxCollider>();
		var particles = Go("GameOverParticles", null);
		particles.tag = "GameOverParticles";
		particles.AddComponent<ParticleSystem>();
		Add<ParticleSystem>("Sparks", particles);
		// Turns emission off on the root system and its Sparks child alike.
		foreach (var p in particles.GetComponentsInChildren<ParticleSystem>()) p.enableEmission = false;
		var audio = Go("AudioListObj", null);
		audio.AddComponent<AudioSource>();
		var sound = audio.AddComponent<SoundSwitch>();
		// Each AudioClip field gets a clip named after it minus "Clip", e.g. btnClip becomes
		// "btn", the name AudioSource prints when it is played.
		foreach (var f in typeof(SoundSwitch).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
			f.SetValue(sound, AudioClip.Create(f.Name.Replace("Clip", ""), 1, 1, 44100, false));

		var welcome = Panel("WelcomeCanvas", null, 1);
		Go("StartGameLogo", welcome).transform.localPosition = new Vector3(0, 5, 0);
		foreach (var n in new[] { "StartGameButton", "QuitGameButton" })
		{
			var button = Add<Button>(n, welcome).gameObject;
			Add<ParticleSystem>("Particles", button).enableEmission = false;
			// Both buttons, each with a Particles child, start inactive, so Find and tag lookups
			// skip them until they are activated.
			button.SetActive(false);
		}
		Buttons(welcome, "PlayTip", "SetupBtn");

		// FirstTechPanel has alpha 1 but sits in a canvas at alpha 0, so it stays hidden until the
		// canvas is shown.
		Texts(Panel("FirstTechPanel", Panel("FirstTechCanvas", null, 0), 1), "FirstTechText1", "FirstTechText2");
		gc.FirstTechText2.enabled = false;

		var main = Panel("MainGameCanvas", null, 0);
		var hud = Panel("FixedPanel", main, 0);
		Texts(hud, "levelsText", "wavesText", "scoreText", "highScoreText", "goldcoinText", "attackText", "attackFrozenText", "missileText", "bloodbottleText", "SpeedX", "textMesh");
		gc.SpeedX.text = ">";
		Buttons(hud, "PauseBtn", "SkillBtn", "FrozenSkillBtn", "MissileBtn", "BloodBottleBtn", "StockOpenBtn");
		Add<Image>("SkillImage", gc.SkillBtn).enabled = false;
		Add<Image>("FrozenSkillImage", gc.FrozenSkillBtn).enabled = false;
		Add<Image>("MissileImage", gc.MissileBtn).enabled = false;
		Add<Image>("BloodImage", gc.BloodBottleBtn).enabled = false;
		Add<Slider>("2XSlider", hud);
		Go("BloodUIFillArea", hud);
		Go("PlayerOprationObj", hud);
		// The missile-mode toggle starts off; EnemyHealth marks a clicked enemy only while it is
		// on.
		Add<Text>("Label", Add<Toggle>("MissileModeSwitch", hud).gameObject);
		var flight = Add<Toggle>("FlyModeSwitch", hud);
		flight.isOn = true;
		Add<Text>("Label", flight.gameObject);

		var over = Panel("GameOverPanel", main, 0);
		Texts(over, "gameOverText", "restartText");
		foreach (var (button, label) in new[] { ("restartBtn", "RestartText"), ("reLiveBtn", "ReliveText"), ("nextLevelBtn", "NextText") })
			Add<Text>(label, Add<Button>(button, over).gameObject);
		gc.restartBtn.transform.localPosition = new Vector3(-110, -56, 0);
		Add<Text>("ReLiveBuyPrice", over).text = "20";

		var pause = Panel("PausePanel", main, 0);
		Texts(pause, "PauesText", "PauseText1", "PauseText2", "PauseText3", "PauseText4", "PauseText5");
		foreach (var n in new[] { "AudioToggle", "AutoAddBloodBottle", "MessageToggle" }) Add<Toggle>(n, pause);
		Add<Slider>("MusicSlider", pause);
		Add<Slider>("EffectsSlider", pause);
		Buttons(pause, "Setup_ResumeBtn", "Setup_RestartBtn", "Setup_HomeBtn", "Setup_OkBtn");

		var store = Panel("StorePanel", main, 0);
		Texts(store, "StoreText1", "StoreText2", "StoreText3", "StoreText4", "StoreText5", "StoreText6", "GoldTotal", "BloodTotal", "AttackTotal", "AttackFrozenTotal", "MissileTotal");
		foreach (var (label, price) in new[] { ("BloodBuyPrice", "5"), ("AttackBuyPrice", "10"), ("FrozenAttackBuyPrice", "8"), ("MissileBuyPrice", "3") })
			Add<Text>(label, store).text = price;
		Buttons(store, "Store_CloseBtn", "Store_NewCloseBtn");

		Texts(Panel("DialogBoxPanel", main, 0), "DialogTitle", "DialogContent");
		Texts(Panel("MessagePanel", null, 0), "TitleText", "MainText", "TipText");

		// The same brick prefab is the controller's coin prefab and every enemy's DestroyByContact
		// reward.
		var brick = Prefab("GoldBrick");
		gc.goldCoinPrefab = brick;
		gc.BoltPreb = Prefab("Bolt");
		// Prefab bypasses Go, so these fields are set by name here.
		foreach (var n in new[] { "explosion", "playerExplosion", "SkillExplosion", "FrozenSkillExplosion", "FrozenExplosion" }) Set(n, Prefab(n));
		// Prefab order sets each enemy's score: index i gives 10 × (i + 1), so Planet 10, Tracer
		// 20, Watchmen 30, Hunter 40.
		gc.enemies = new[] { "Planet", "Tracer", "Watchmen", "Hunter" }.Select((n, i) =>
		{
			var enemy = Prefab(n);
			enemy.tag = "Enemy";
			enemy.AddComponent<MeshRenderer>().material = new Material();
			enemy.AddComponent<Rigidbody>();
			enemy.AddComponent<BoxCollider>();
			enemy.AddComponent<EnemyAttribute>();
			enemy.AddComponent<EnemyHealth>();
			var contact = enemy.AddComponent<DestroyByContact>();
			contact.scoreValue = 10 * (i + 1);
			contact.reward = brick;
			// The aiming mark starts hidden; EnemyHealth turns it on and Show reports it as
			// selected.
			Add<MeshRenderer>("SightObj", enemy).enabled = false;
			return enemy;
		}).ToArray();
		// Fourteen colours blending from green to red: i = 0 gives (0, 1, 0) and i = 13 gives (1,
		// 0, 0.5), with blue cycling 0, 0.5, 1 by i mod 3.
		gc.enemyColor = Enumerable.Range(0, 14).Select(i => new Color(i / 13f, 1 - i / 13f, i % 3 / 2f)).ToArray();
		// Indices 0–25 hold 26 tips with a Chinese prefix numbered 1–26, and indices 26–50 hold
		// "Tip 1" to "Tip 25".
		gc.loadTips = Enumerable.Range(0, 51).Select(i => i < 26 ? "提示" + (i + 1) : "Tip " + (i - 25)).ToArray();
		gc.spawnValues = new Vector3(6, 8, 0);
		return gc;
	}
}
