using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JobTests
{
	[Fact]
	public void Launch_SetsTextsPricesSavedDataAndShowsTheWelcomeButtons()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("goldcoin", 7);
		PlayerPrefs.SetInt("showmessage", 0);
		var gc = Game.Launch(keepPrefs: true);
		Assert.Equal("Store", gc.StoreText1.text);
		Assert.Equal("Weapon", gc.MissileModeSwitch.transform.FindChild("Label").GetComponent<Text>().text);
		Assert.Equal(new[] { 5, 10, 8, 3, 20 }, new[] { gc.BloodBuyPrice, gc.AttackBuyPrice, gc.AttackFrozenBuyPrice, gc.MissileBuyPrice, gc.ReLiveBuyPrice });
		Assert.Equal("7", gc.goldcoinText.text);
		Assert.False(gc.MessageToggle.GetComponent<Toggle>().isOn);
		Assert.Equal(1, gc.WelcomeCanvas.GetComponent<CanvasGroup>().alpha);
		Assert.False(gc.StartGameButton.activeSelf);

		Game.Do("wait 3");
		Assert.True(gc.StartGameButton.activeSelf && gc.QuitGameButton.activeSelf && gc.PlayTip.activeSelf && gc.SetupBtn.activeSelf);
		Assert.True(gc.StartGameButton.GetComponentInChildren<ParticleSystem>().enableEmission);
	}

	[Fact]
	public void Laser_TouchedEnemiesInWeaponModeEachGetABolt()
	{
		var gc = Game.Playing();
		Game.Do("AddMissile 3", "touch 1");
		Assert.False(GameObject.FindGameObjectsWithTag("Enemy")[0].transform.FindChild("SightObj").GetComponent<MeshRenderer>().enabled);

		Game.Do("toggle MissileModeSwitch", "touch 1", "touch 2", "StartMissileFire", "wait 1");
		Assert.Equal(1, gc.missile);
		Assert.Equal(2, Game.Count("Bolt(Clone)"));
		Assert.Equal(2, gc.AudioListObj.GetComponent<AudioSource>().played.FindAll(s => s == "laser").Count);
		Assert.True(gc.MissileImage.enabled);
	}

	[Fact]
	public void BloodBottle_TheButtonAndTheAutoRefillEachUseABottle()
	{
		var gc = Game.Playing(1);
		var health = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerHealth>();
		Game.Do("GetBloodBottleProduce 3");
		health.currentHealth = 50;
		Game.Do("StartAddBlood");
		Assert.Equal(2, gc.bloodbottle);
		Assert.Equal(100, health.currentHealth);
		Assert.True(gc.BloodImage.enabled && gc.coolTime_Blood > 0.99f);

		Game.Do("wait 4");
		health.currentHealth = 30;
		Game.Do("wait 0.1");
		Assert.Equal(1, gc.bloodbottle);
		Assert.Equal(100, health.currentHealth);
	}

	[Fact]
	public void Continue_SavedProgressWelcomesBackToTheContinuesPanel()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("firstplay", 1);
		PlayerPrefs.SetInt("totalscore", 50);
		var gc = Game.Launch(keepPrefs: true);
		Game.Do("wait 2", "StartGames", "wait 2");
		Assert.Equal("Welcome back", GameObject.Find("TitleText").GetComponent<Text>().text);
		Assert.Equal("Continues", gc.gameOverText.text);
		Assert.Equal(1, gc.GameOverPanel.GetComponent<CanvasGroup>().alpha);
		Assert.Equal(110, gc.reLiveBtn.transform.localPosition.x);
		Assert.Equal(0, GameObject.FindGameObjectsWithTag("Enemy").Length);
	}
}
