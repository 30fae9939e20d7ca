/*
 * Runs the game end to end through the Game helpers. Each test builds a fresh scene, sends command
 * strings one at a time to Program.Run, and then checks GameController fields, UI texts,
 * CanvasGroup alphas and saved PlayerPrefs. Launch resets Engine and, unless keepPrefs is set,
 * clears PlayerPrefs, so any prefs a test needs are written just before a launch with keepPrefs.
 * All tests share this static state, and the assembly runs them one at a time so that no two tests
 * touch it at once.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test for each job of GameController, typed as a player would in the example.
public class JobTests
{
	[Fact]
	public void Launch_SetsTextsPricesSavedDataAndShowsTheWelcomeButtons()
	{
		// These are written before a launch with keepPrefs: true, because Launch would otherwise
		// delete them. The controller then shows 7 gold and reads showmessage 0 as the message
		// toggle being off.
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("goldcoin", 7);
		PlayerPrefs.SetInt("showmessage", 0);
		var gc = Game.Launch(keepPrefs: true);
		Assert.Equal("Store", gc.StoreText1.text);
		Assert.Equal("Weapon", gc.MissileModeSwitch.transform.FindChild("Label").GetComponent<Text>().text);
		// In order these are the blood bottle, attack skill, frozen skill, laser and revive
		// prices; later tests depend on them, for example 12 gold minus 10 for an attack leaves 2.
		Assert.Equal(new[] { 5, 10, 8, 3, 20 }, new[] { gc.BloodBuyPrice, gc.AttackBuyPrice, gc.AttackFrozenBuyPrice, gc.MissileBuyPrice, gc.ReLiveBuyPrice });
		Assert.Equal("7", gc.goldcoinText.text);
		Assert.False(gc.MessageToggle.GetComponent<Toggle>().isOn);
		Assert.Equal(1, Game.Alpha(gc.WelcomeCanvas));
		Assert.False(gc.StartGameButton.activeSelf);

		// The welcome buttons are hidden right after launch and are expected only after this wait,
		// together with the particle emission on the start button.
		Game.Do("wait 3");
		Assert.True(gc.StartGameButton.activeSelf && gc.QuitGameButton.activeSelf && gc.PlayTip.activeSelf && gc.SetupBtn.activeSelf);
		Assert.True(gc.StartGameButton.GetComponentInChildren<ParticleSystem>().enableEmission);
	}

	[Fact]
	public void FirstPlay_TutorialCountsDownThenTheGameStarts()
	{
		// A plain Launch clears the saved firstplay flag, so StartGames runs the tutorial instead
		// of the first wave.
		var gc = Game.Launch();
		Game.Do("wait 2", "StartGames", "wait 2");
		Assert.Equal(1, Game.Alpha(gc.FirstTechCanvas));
		var shown = new List<string>();
		// Steps 60 × 8 = 480 single frames and records each new text while FirstTechText2 is
		// enabled. The list therefore keeps the order of first appearance, and a text shown over
		// many frames is counted once.
		for (var i = 0; i < 60 * 8; i++)
		{
			Engine.Frame();
			if (gc.FirstTechText2.enabled && !shown.Contains(gc.FirstTechText2.text)) shown.Add(gc.FirstTechText2.text);
		}
		Assert.Equal(new[] { "3", "2", "1", "Ready to fight" }, shown);
		// The tutorial panel only has to fade below 0.3, but its canvas must be fully hidden.
		Assert.True(Game.Alpha(gc.FirstTechPanel) < .3f);
		Assert.Equal(0, Game.Alpha(gc.FirstTechCanvas));
		Assert.Equal(1, Game.Alpha(gc.MainGameCanvas));
		Assert.Equal("Game Start", Game.Title);
		Game.Do("wait 8");
		Assert.NotEmpty(Game.Enemies());
	}

	[Fact]
	public void FreshSave_StartsWaveOneWithoutTheTutorial()
	{
		// LaunchSeen stores firstplay 1, so the tutorial canvas stays at alpha 0.
		var gc = Game.LaunchSeen();
		Game.Do("wait 2", "StartGames", "wait 1");
		Assert.Equal("Game Start", Game.Title);
		Assert.Equal(0, Game.Alpha(gc.FirstTechCanvas));
		Game.Do("wait 8");
		Assert.NotEmpty(Game.Enemies());
	}

	[Fact]
	public void Continue_SavedProgressWelcomesBackToTheContinuesPanel()
	{
		// A saved total score of 50 counts as progress, so StartGames opens the continue panel and
		// spawns no enemies. Across these tests, x 110 marks a button placed on the panel and x
		// 1000 marks one moved aside.
		var gc = Game.LaunchSeen(50);
		Game.Do("wait 2", "StartGames", "wait 2");
		Assert.Equal("Welcome back", Game.Title);
		Assert.Equal("Continues", gc.gameOverText.text);
		Assert.Equal(1, Game.Alpha(gc.GameOverPanel));
		Assert.Equal(110, gc.reLiveBtn.transform.localPosition.x);
		Assert.Empty(Game.Enemies());
	}

	[Fact]
	public void Help_RunsTheTutorialAgain()
	{
		var gc = Game.LaunchSeen();
		// showhelp replays the tutorial even though it was already seen; after a further wait 6
		// the countdown has reached its last text.
		Game.Do("wait 2", "showhelp", "wait 2");
		Assert.Equal(1, Game.Alpha(gc.FirstTechCanvas));
		Assert.False(gc.PlayTip.activeSelf);
		Game.Do("wait 6");
		Assert.Equal("Ready to fight", gc.FirstTechText2.text);
	}

	[Fact]
	public void Waves_SpawnEnemiesByLevelAndAdvanceWhenNoneIsLeft()
	{
		var gc = Game.Playing(1);
		var enemies = Game.Enemies();
		// Level 1 gives one to three enemies over three waves, each of type 0 and level 1, with
		// speed and scale inside the ranges below.
		Assert.InRange(enemies.Length, 1, 3);
		Assert.Equal("Wave: 1", Game.Title);
		Assert.StartsWith("Tip ", GameObject.Find("TipText").GetComponent<Text>().text);
		Assert.Equal("1 / 3", gc.wavesText.text);
		foreach (var enemy in enemies)
		{
			var a = enemy.GetComponent<EnemyAttribute>();
			Assert.Equal("enemys", enemy.name);
			Assert.Equal(0, enemy.GetComponent<EnemyHealth>().enemy_type);
			Assert.Equal(1, a.enemy_level);
			Assert.InRange(a.enemy_speed, -1.02f, -.52f);
			Assert.InRange(enemy.transform.localScale.x, .505f, 1.305f);
			Assert.Contains(enemy.GetComponent<MeshRenderer>().material.color, gc.enemyColor);
		}

		// Destroying every enemy by hand empties the wave, which is enough for the controller to
		// move on to wave 2 of 3.
		foreach (var enemy in enemies) Object.Destroy(enemy);
		Game.Do("wait 5");
		Assert.Equal(2, gc.currentWave);
		Assert.Equal("2 / 3", gc.wavesText.text);
		Assert.Equal("Wave: 2", Game.Title);
	}

	[Fact]
	public void LevelDone_AfterTheLastWaveSavesDropsBricksAndOffersNext()
	{
		var gc = Game.Playing(1);
		// Clears each wave as it arrives until gameOverText is no longer empty, which marks the
		// end panel. The cap of 60 rounds stops the loop if that never happens.
		for (var i = 0; i < 60 && gc.gameOverText.text == ""; i++)
		{
			foreach (var enemy in Game.Enemies()) Object.Destroy(enemy);
			Game.Do("wait 1");
		}
		Game.Do("wait 2");
		Assert.Equal("Next Level", gc.gameOverText.text);
		// Level 1 has three waves, so the saved highwave is 3.
		Assert.Equal(3, PlayerPrefs.GetInt("highwave"));
		Assert.InRange(Game.Count("GoldBrick(Clone)"), 3, 4);
		Assert.False(gc.SkillBtn.GetComponent<Button>().enabled);
		Assert.Equal(110, gc.nextLevelBtn.transform.localPosition.x);
		Assert.Equal(1000, gc.reLiveBtn.transform.localPosition.x);
		// The collider is off while the level-end panel is up and on again once the next level
		// starts.
		Assert.False(GameObject.Find("Boundary1").GetComponent<BoxCollider>().enabled);

		Game.Do("StartNextLevel", "wait 1");
		Assert.True(GameObject.Find("Boundary1").GetComponent<BoxCollider>().enabled);
	}

	[Fact]
	public void NextLevel_RaisesTheLevelAnnouncesNewEnemiesAndRequestsAnAd()
	{
		var gc = Game.Playing(4);
		// The request count is read first, so the check proves exactly one interstitial request
		// per level change.
		var ads = gc.GetComponent<AdMobPlugin>().interstitialRequests;
		Game.Do("StartNextLevel");
		Assert.Equal(5, gc.currentLevel);
		Assert.Equal(1, gc.currentWave);
		Assert.InRange(gc.totalWaves, 3, 4);
		// The title ends in a full-width exclamation mark, which must match exactly.
		Assert.Equal("A New Planet！", Game.Title);
		Assert.Equal(5, PlayerPrefs.GetInt("currentlevel"));
		Assert.Equal(ads + 1, gc.GetComponent<AdMobPlugin>().interstitialRequests);
		Game.Do("wait 8");
		Assert.Contains(Game.Enemies(), e => e.GetComponent<EnemyAttribute>().enemy_level == 5);
	}

	[Fact]
	public void GameOver_StopsThePlaySavesAndOffersRestartAndRevive()
	{
		var gc = Game.Playing(1);
		// The score is added before GameOver, so a saved totalscore of 30 shows that game over
		// stores it.
		Game.Do("AddScore 30", "GameOver");
		Assert.False(GameObject.FindGameObjectWithTag("Player").GetComponent<BoxCollider>().enabled);
		Assert.NotNull(Camera.main.GetComponent<iTween>());
		Assert.Contains("startGame", gc.AudioListObj.GetComponent<AudioSource>().played);
		Assert.Equal(30, PlayerPrefs.GetInt("totalscore"));
		Assert.Equal("Game Over", gc.gameOverText.text);
		Assert.False(gc.SkillBtn.GetComponent<Button>().enabled);
		// The enemies are counted before the wait and compared after it, showing that none are
		// removed or added while the game-over panel appears.
		var enemies = Game.Enemies().Length;
		Game.Do("wait 5");
		Assert.Equal(1, Game.Alpha(gc.GameOverPanel));
		Assert.Equal(110, gc.reLiveBtn.transform.localPosition.x);
		Assert.Equal(1000, gc.nextLevelBtn.transform.localPosition.x);
		Assert.Equal(enemies, Game.Enemies().Length);
	}

	[Fact]
	public void Revive_SpendsGoldClearsEnemiesWithoutScoreAndReplaysTheWave()
	{
		var gc = Game.Playing(1);
		var health = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerHealth>();
		// 25 gold minus the revive price of 20 leaves 5. Health is lowered after game over so that
		// the refill to 100 can be seen.
		Game.Do("AddGoldCoin 25", "GameOver", "wait 1");
		health.currentHealth = 10;
		Game.Do("ShowReLiveYesNOWindows", "wait 1");
		Assert.Equal(5, gc.goldcoin);
		Assert.Empty(Game.Enemies());
		// The enemies are cleared without scoring, so the score stays 0.
		Assert.Equal(0, gc.score);
		Assert.Equal(100, health.currentHealth);
		Assert.Equal("Resurrection", Game.Title);
		Assert.Equal(0, Game.Alpha(gc.GameOverPanel));
		Game.Do("wait 8");
		Assert.Equal(1, gc.currentWave);
		Assert.NotEmpty(Game.Enemies());
	}

	[Fact]
	public void Restart_ClearsProgressButKeepsTheBestScore()
	{
		var gc = Game.Playing(1);
		// Reaches level 2 with score 40, two attack skills and a laser before restarting, so each
		// reset value differs from its value before the reset.
		Game.Do("AddScore 40", "AddAttack 2", "AddMissile 1", "StartNextLevel", "GameOver", "wait 1", "RestartGame", "wait 1");
		Assert.Equal(new[] { 1, 1, 0, 0, 0 }, new[] { gc.currentLevel, gc.currentWave, gc.score, gc.attack, gc.missile });
		// The default of -1 separates an unset key from a stored 0, so restart must write 0 rather
		// than delete the key.
		Assert.Equal(0, PlayerPrefs.GetInt("totalscore", -1));
		Assert.Equal(40, gc.highscore);
		Assert.Equal("Game Start", Game.Title);
		Game.Do("wait 8");
		Assert.NotEmpty(Game.Enemies());
	}

	[Fact]
	public void Home_SavesAndLoadsTheSceneAfreshThenContinues()
	{
		var gc = Game.Playing(1);
		Game.Do("AddScore 10", "GoToHome");
		// GoToHome loads a new scene through Engine.LoadScene, which Launch points at Scene.Build,
		// so the new controller is read from Scene.Controller. The old controller is destroyed,
		// and Unity's overloaded equality makes a destroyed object compare equal to null.
		var home = Scene.Controller;
		Assert.True(gc == null);
		Assert.Equal(10, PlayerPrefs.GetInt("totalscore"));
		Assert.Equal(1, Game.Alpha(home.WelcomeCanvas));
		Assert.Equal(0, Game.Alpha(home.MainGameCanvas));
		Game.Do("wait 2", "StartGames", "wait 2");
		// The 10 points saved on the way home make StartGames open the continue panel.
		Assert.Equal("Continues", home.gameOverText.text);
	}

	[Fact]
	public void Quit_SavesTheProgressOnTheWayOut()
	{
		Game.Launch();
		Game.Do("AddScore 15", "QuitGame");
		// The score added just before quitting must already be saved when HasQuit is set.
		Assert.True(Engine.HasQuit);
		Assert.Equal(15, PlayerPrefs.GetInt("totalscore"));
	}

	[Fact]
	public void DestroySkill_ScoresAndRewardsEveryEnemyAndCoolsDown()
	{
		var gc = Game.Playing(4);
		var enemies = Game.Enemies();
		Game.Do("AddAttack 2", "StartSkillFire");
		// Every enemy is destroyed at once and each leaves one gold brick. One of the two skills
		// is spent, and the score grows by at least 10 per enemy.
		Assert.All(enemies, e => Assert.True(e == null));
		Assert.Equal(enemies.Length, Game.Count("GoldBrick(Clone)"));
		Assert.Equal(1, gc.attack);
		Assert.True(gc.score >= 10 * enemies.Length);
		Game.Do("wait 1");
		// The skill image's fill must show the same value as the running cooldown.
		Assert.InRange(gc.coolTime, .8f, .85f);
		Assert.Equal(gc.coolTime, gc.SkillImage.fillAmount);
	}

	[Fact]
	public void FreezeSkill_PutsEnemiesToSleepForFiveSeconds()
	{
		var gc = Game.Playing(1);
		var enemies = Game.Enemies();
		// One of two frozen skills is used, and every enemy's rigidbody is put to sleep.
		Game.Do("AddAttackFrozen 2", "StartFrozenSkillFire");
		Assert.All(enemies, e => Assert.True(e.rigidbody.IsSleeping()));
		Assert.Equal(1, gc.attackFrozen);
		// The countdown text uses a full-width colon. It reads 5 at the start, 1 after 4.5 more,
		// and the end message after one more.
		Assert.Equal("The countdown：5", gc.textMesh.text);
		Game.Do("wait 4.5");
		Assert.Equal("The countdown：1", gc.textMesh.text);
		Game.Do("wait 1");
		Assert.Equal("Frozen time is over！", gc.textMesh.text);
		// When the freeze ends, each enemy is awake and moving at its own enemy_speed on y.
		Assert.All(enemies, e => Assert.Equal(e.GetComponent<EnemyAttribute>().enemy_speed, e.rigidbody.velocity.y));
		Assert.All(enemies, e => Assert.False(e.rigidbody.IsSleeping()));
	}

	[Fact]
	public void Laser_TouchedEnemiesInWeaponModeEachGetABolt()
	{
		var gc = Game.Playing();
		// Outside weapon mode, a touch does not select an enemy.
		Game.Do("AddMissile 3", "touch 1");
		Assert.False(Game.Selected(Game.Enemies()[0]));

		// In weapon mode, touches 1 and 2 select two enemies, and one fire spends one laser per
		// target: 3 − 2 = 1, with two bolts and two laser sounds.
		Game.Do("toggle MissileModeSwitch", "touch 1", "touch 2", "StartMissileFire", "wait 1");
		Assert.Equal(1, gc.missile);
		Assert.Equal(2, Game.Count("Bolt(Clone)"));
		Assert.Equal(2, gc.AudioListObj.GetComponent<AudioSource>().played.FindAll(s => s == "laser").Count);
		Assert.True(gc.MissileImage.enabled);

		// A second fire during the cooldown is refused; the count stays 1 and the main text gives
		// the reason.
		Game.Do("StartMissileFire", "wait 0.1");
		Assert.Equal(1, gc.missile);
		Assert.Equal("Laser weapon is cooling or insufficient number！", Game.Main);
	}

	[Fact]
	public void BloodBottle_TheButtonAndTheAutoRefillEachUseABottle()
	{
		var gc = Game.Playing(1);
		var health = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerHealth>();
		Game.Do("GetBloodBottleProduce 3");
		health.currentHealth = 50;
		// One of three bottles is used to fill health from 50 to 100, and the blood cooldown
		// starts near 1.
		Game.Do("StartAddBlood");
		Assert.Equal(2, gc.bloodbottle);
		Assert.Equal(100, health.currentHealth);
		Assert.True(gc.BloodImage.enabled && gc.coolTime_Blood > 0.99f);

		// Once the cooldown ends, dropping health to 30 makes the automatic refill, which is on
		// after a cleared save, use a bottle on its own.
		Game.Do("wait 4");
		health.currentHealth = 30;
		Game.Do("wait 0.1");
		Assert.Equal(1, gc.bloodbottle);
		Assert.Equal(100, health.currentHealth);
	}

	[Fact]
	public void Store_BuyingSpendsGoldAndUpdatesTheStock()
	{
		var gc = Game.Launch();
		Game.Do("wait 2", "ShowStoreMenu");
		Assert.Equal(1, Game.Alpha(gc.StorePanel));
		Assert.Equal(0, Game.Alpha(gc.WelcomeCanvas));
		Game.Do("AddGoldCoin 12", "BuyAttack");
		Assert.Equal(1, gc.attack);
		Assert.Equal(2, gc.goldcoin);
		// These are the store's attack and gold totals and the main attack counter.
		Assert.Equal(new[] { "1", "2", "1" }, new[] { gc.AttackTotal.text, gc.GoldTotal.text, gc.attackText.text });
		Game.Do("CloseStoreMenu");
		Assert.Equal(0, Game.Alpha(gc.StorePanel));
		Assert.Equal(1, Game.Alpha(gc.WelcomeCanvas));
	}

	[Fact]
	public void Setup_SavesTheSettingsForTheNextLaunchAndSilencesSound()
	{
		var gc = Game.Launch();
		Game.Do("wait 2", "ShowSetupMenu");
		Assert.Equal(1, Game.Alpha(gc.PausePanel));
		Assert.Equal("Setup", gc.PauesText.text);
		Game.Do("toggle AudioToggle", "slider EffectsSlider 0.5", "CloseSetupMenu", "toggle AutoAddBloodBottle", "AutoAddBloodBattleSetup", "toggle MessageToggle", "ShowMessageSetup");
		// With sound off, opening the store must add nothing to the audio source's played list.
		var played = gc.AudioListObj.GetComponent<AudioSource>().played.Count;
		Game.Do("ShowStoreMenu");
		Assert.Equal(played, gc.AudioListObj.GetComponent<AudioSource>().played.Count);

		Game.Do("quit");
		// A relaunch that keeps prefs checks that all four settings are read back from
		// PlayerPrefs.
		gc = Game.Launch(keepPrefs: true);
		Assert.False(gc.AudioToggle.GetComponent<Toggle>().isOn);
		Assert.False(gc.AutoAddBloodBottle.GetComponent<Toggle>().isOn);
		Assert.False(gc.MessageToggle.GetComponent<Toggle>().isOn);
		Assert.Equal(.5f, gc.EffectsSlider.GetComponent<Slider>().value);
	}

	[Fact]
	public void Tips_ShowTheirMessageUntilATap()
	{
		var gc = Game.Launch();
		Game.Do("Tip_Wave");
		Assert.Equal("Wave", Game.Title);
		Assert.Equal(1, Game.Alpha(gc.MessagePanel));
		Game.Do("tap");
		Assert.Equal(0, Game.Alpha(gc.MessagePanel));
		// TipPublic takes a title and content for each language plus a last argument of 2; under
		// the English launch, the English content is shown.
		Game.Do("TipPublic 标题 内容 Title Content 2");
		Assert.Equal("Content", Game.Main);
		Game.Do("testMessageInfo");
		Assert.Equal("Game Start", Game.Title);
	}

	[Fact]
	public void GameSpeed_SwitchesBetweenNormalAndDouble()
	{
		var gc = Game.Launch();
		Game.Do("GameSpeed");
		// The tuple checks Time.timeScale and the speed label together.
		Assert.Equal((2f, ">>"), (Time.timeScale, gc.SpeedX.text));
		Game.Do("GameSpeed");
		Assert.Equal((1f, ">"), (Time.timeScale, gc.SpeedX.text));
	}

	[Fact]
	public void Leaderboard_ANewBestIsReportedAndShown()
	{
		Game.Launch();
		Game.Do("AddScore 40", "GameOver");
		Assert.Equal(40, Social.leaderboards["best_score"]);
		Assert.Equal(1, Social.leaderboards["best_level"]);
		// Game.Output captures what ShowLeaderboard writes to the console.
		Assert.Contains("best_score: 40", Game.Output("ShowLeaderboard"));
	}

	[Fact]
	public void MoreGames_OpensTheURL()
	{
		Game.Launch();
		Assert.Contains("Open URL: https://apps.example/", Game.Output("ShowMoreGames"));
	}

	[Fact]
	public void Adders_ChangeCountsAndIgnoreAChangeBelowZero()
	{
		var gc = Game.Launch();
		Game.Do("AddScore 7", "AddGoldCoin 3", "AddAttack 2", "AddAttackFrozen 2", "AddMissile 2", "AddBloodBottle 2", "GetBloodBottleProduce 1");
		Assert.Equal("SCORE : 7", gc.scoreText.text);
		Assert.Equal(new[] { "3", "2", "2", "2", "3" }, new[] { gc.goldcoinText.text, gc.attackText.text, gc.attackFrozenText.text, gc.missileText.text, gc.bloodbottleText.text });
		// Each amount would take its count below zero, for example 3 gold − 4 = −1, so every
		// change is ignored and the counts stay as they were.
		Game.Do("AddGoldCoin -4", "AddAttack -3", "AddAttackFrozen -3", "AddMissile -3", "AddBloodBottle -4", "GetBloodBottleProduce -4");
		Assert.Equal(new[] { 3, 2, 2, 2, 3 }, new[] { gc.goldcoin, gc.attack, gc.attackFrozen, gc.missile, gc.bloodbottle });
	}
}
