/*
 * Checks the rules behind the jobs, with related cases given as tuple lists: progress across
 * restart and relaunch, enemies per level, wave totals, prices, laser targeting, cooldowns, the
 * message switch and Chinese texts. Random results are sampled 300 or 200 times, and the smallest
 * and largest results must equal the expected bounds exactly, so each rule is checked for both its
 * reach and its limits.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The rules the jobs rest on, related cases grouped.
public class RuleTests
{
	[Fact]
	public void Progress_RestartKeepsTheBestLevel_RelaunchResumesTheSavedLevel()
	{
		var gc = Game.Launch();
		// Two steps from level 1 reach level 3. Restart returns to level 1 but keeps 3 as the best
		// level, which the high-score text shows.
		Game.Do("wait 2", "StartNextLevel", "StartNextLevel", "GameOver", "wait 1", "RestartGame");
		Assert.Equal(1, gc.currentLevel);
		Assert.Equal("High Level:3 High Score:0", gc.highScoreText.text);

		// Quit saves level 2, so the relaunch resumes at 2 with the best level still 3.
		Game.Do("StartNextLevel", "quit");
		gc = Game.Launch(keepPrefs: true);
		Assert.Equal(2, gc.currentLevel);
		Assert.Equal(3, gc.highlevel);
	}

	[Fact]
	public void Enemies_CountByLevel()
	{
		var gc = Game.Launch();
		foreach (var (level, least, most) in new[] { (3, 1, 3), (10, 2, 6), (20, 4, 8), (30, 6, 10), (40, 8, 15), (50, 10, 20), (51, 12, 25) })
		{
			gc.currentLevel = level;
			// SetEnemyParameter is sent directly 300 times per level; for example, level 10 must
			// produce exactly 2 as the fewest and 6 as the most.
			var counts = Enumerable.Range(0, 300).Select(_ => { gc.gameObject.SendMessage("SetEnemyParameter"); return gc.enemyCount; }).ToList();
			Assert.Equal((least, most), (counts.Min(), counts.Max()));
		}
	}

	[Fact]
	public void Enemies_AttributesBySpeedDifficultyAndLevel()
	{
		var gc = Game.Launch();
		gc.enemyBaseSpeed = .8f;
		// With base speed .8, the expected speeds fit −(base + level/50 + difficulty/10). Level 10
		// at difficulty 1 gives −(0.8 + 0.2 + 0.1) = −1.1, and level 200 gives −(0.8 + 4) = −4.8.
		// Hp, damage and range all equal the level.
		foreach (var (level, difficulty, speed, least, most) in new[] { (10, 0, -1f, .55f, 1.35f), (10, 1, -1.1f, .55f, 1.35f), (10, 2, -1.2f, .55f, 1.35f), (200, 0, -4.8f, 1f, 2f) })
		{
			gc.currentLevel = level;
			gc.gameDifficulty = difficulty;
			var enemy = (GameObject)GameObject.Instantiate(gc.enemies[2], Vector3.zero, Quaternion.identity);
			gc.UpdateEnemyAtti(enemy, 2);
			var a = enemy.GetComponent<EnemyAttribute>();
			Assert.Equal(speed, a.enemy_speed, 3);
			Assert.Equal(new[] { level, level, level, level }, new[] { a.enemy_level, a.enemy_hp, a.enemy_damage, a.enemy_range });
			Assert.Equal(2, enemy.GetComponent<EnemyHealth>().enemy_type);
			Assert.InRange(enemy.transform.localScale.x, least, most);
		}
	}

	[Fact]
	public void Enemies_TypeWidensAtLevelsFiveTenAndFifteen()
	{
		// Each level is one below a step named in the test, so the largest type allowed there is
		// 0, 1 and 2 in turn.
		foreach (var (level, most) in new[] { (4, 0), (9, 1), (14, 2) })
		{
			Game.Playing(level);
			Game.Do("wait 6");
			Assert.All(Game.Enemies(), e => Assert.InRange(e.GetComponent<EnemyHealth>().enemy_type, 0, most));
		}
	}

	[Fact]
	public void Levels_WaveTotalsGrowWithTheLevel()
	{
		var gc = Game.Launch();
		foreach (var (level, least, most) in new[] { (4, 3, 3), (5, 3, 4), (20, 5, 7), (35, 6, 9), (50, 6, 14) })
		{
			// currentLevel is set one below before each call, so every StartNextLevel lands on the
			// same level; for example, level 4 always gives 3 waves.
			var totals = Enumerable.Range(0, 200).Select(_ => { gc.currentLevel = level - 1; gc.StartNextLevel(); return gc.totalWaves; }).ToList();
			Assert.Equal((least, most), (totals.Min(), totals.Max()));
		}
	}

	[Fact]
	public void Store_EachBuyNeedsItsPriceInGold_ReviveToo()
	{
		var gc = Game.Launch();
		Game.Do("wait 2", "ShowStoreMenu");
		foreach (var (buy, price, title, count) in new (string, int, string, Func<int>)[] {
			("BuyBloodBottle", 5, "Buy a bottle", () => gc.bloodbottle), ("BuyAttack", 10, "Skill", () => gc.attack),
			("BuyFrozenAttack", 8, "Frozen Skill", () => gc.attackFrozen), ("BuyMissile", 3, "Laser weapon", () => gc.missile) })
		{
			// Adding exactly the price lets one buy leave 1 item and 0 gold; a second buy then
			// fails and names the item in the title.
			Game.Do("AddGoldCoin " + price, buy);
			Assert.Equal((1, 0), (count(), gc.goldcoin));
			Game.Do(buy, "wait 0.1");
			Assert.Equal(1, count());
			Assert.Equal((title, "Not enough Gold brick！"), (Game.Title, Game.Main));
		}

		// Revive costs 20, so 19 gold is one short; the gold is kept and the game-over panel stays
		// up.
		Game.Do("CloseStoreMenu", "GameOver", "wait 1", "AddGoldCoin 19", "ShowReLiveYesNOWindows", "wait 2");
		Assert.Equal(("Resurrection", "Not enough Gold brick！"), (Game.Title, Game.Main));
		Assert.Equal(19, gc.goldcoin);
		Assert.Equal("Game Over", gc.gameOverText.text);
		Assert.Equal(1, Game.Alpha(gc.GameOverPanel));
		Assert.Equal(110, gc.reLiveBtn.transform.localPosition.x);
	}

	[Fact]
	public void Laser_NeedsATargetAndALaserForEach_FlightModeClearsTheSelection()
	{
		var gc = Game.Playing(4);
		// With no target selected, nothing is spent: the count stays 1 and the cooldown stays 0.
		Game.Do("AddMissile 1", "StartMissileFire", "wait 0.1");
		Assert.Equal("No target is found, please select the enemy！", Game.Main);
		Assert.Equal((1, 0f), (gc.missile, gc.coolTime_Missile));

		// With two targets but only one laser, one bolt is fired, the last laser is used, and the
		// text reports the shortage.
		Game.Do("toggle MissileModeSwitch", "touch 1", "touch 2", "StartMissileFire", "wait 0.1");
		Assert.Equal("Inadequate weapons, unable to attack all targets!", Game.Main);
		Assert.Equal((0, 1), (gc.missile, Game.Count("Bolt(Clone)")));

		Game.Do("toggle MissileModeSwitch", "Tip_FlyAndMissileMode");
		Assert.Equal("Flight mode", Game.Title);
		Assert.DoesNotContain(Game.Enemies(), Game.Selected);
	}

	[Fact]
	public void Cooldowns_RunDownAndTheDontHandlersSayNoneOrCooling()
	{
		var gc = Game.Playing(1);
		foreach (var (dont, none) in new[] { ("DontSkillFire", "There is no available skills！"), ("DontFrozenSkillFire", "There is no available Frozen skills！"),
			("DontMissileFire", "No laser weapon available！"), ("DontAddBlood", "There is no available system！") })
		{
			// With no stock, each Dont handler names the missing item.
			Game.Do(dont);
			Assert.Equal(none, Game.Main);
		}

		// After one of each is used, every Dont handler reports cooling instead.
		Game.Do("AddAttack 2", "AddAttackFrozen 2", "AddMissile 2", "GetBloodBottleProduce 2", "toggle MissileModeSwitch", "touch 1",
			"StartMissileFire", "StartSkillFire", "StartFrozenSkillFire", "StartAddBlood", "wait 1");
		foreach (var (dont, cooling) in new[] { ("DontSkillFire", "Skills are cooling！"), ("DontFrozenSkillFire", "Frozen Skills are cooling！"),
			("DontMissileFire", "Laser weapon is cooling！"), ("DontAddBlood", "The blood is cooling in operation！") })
		{
			Game.Do(dont);
			Assert.Equal(cooling, Game.Main);
		}
		// The four cooldowns fall in different ranges after the same wait.
		Assert.InRange(gc.coolTime, .8f, .85f);
		Assert.InRange(gc.coolTime_Frozen, .8f, .85f);
		Assert.InRange(gc.coolTime_Missile, .72f, .78f);
		Assert.InRange(gc.coolTime_Blood, .66f, .72f);
		Assert.Equal(gc.coolTime_Blood, gc.BloodImage.fillAmount);

		// Using each item again while it is cooling spends nothing.
		Game.Do("StartSkillFire", "StartFrozenSkillFire", "StartAddBlood", "wait 1");
		Assert.Equal(new[] { 1, 1, 1 }, new[] { gc.attack, gc.attackFrozen, gc.bloodbottle });
		Assert.Equal("The blood is cooling or insufficient number！", Game.Main);

		Game.Do("wait 6");
		Assert.Equal(new[] { 0f, 0f, 0f, 0f }, new[] { gc.coolTime, gc.coolTime_Frozen, gc.coolTime_Missile, gc.coolTime_Blood });
		Assert.False(gc.SkillImage.enabled || gc.FrozenSkillImage.enabled || gc.MissileImage.enabled || gc.BloodImage.enabled);
	}

	[Fact]
	public void Messages_OffHidesAllButTheStoreMessages()
	{
		var gc = Game.Launch();
		Game.Do("toggle MessageToggle", "Tip_Level", "wait 1");
		// With messages off, the tip stays hidden, but a failed store buy still shows its message.
		Assert.Equal(0, Game.Alpha(gc.MessagePanel));
		Assert.Equal("", Game.Title);
		Game.Do("BuyAttack", "wait 0.1");
		Assert.Equal(1, Game.Alpha(gc.MessagePanel));
		Assert.Equal("Not enough Gold brick！", Game.Main);
	}

	[Fact]
	public void Chinese_TextsAndMessagesWhereTheSystemIsChinese()
	{
		// Launch sets Application.systemLanguage before building the scene, so labels, score, tips
		// and game-over texts come out in Chinese.
		var gc = Game.Launch(language: SystemLanguage.ChineseSimplified);
		Assert.Equal("便利店", gc.StoreText1.text);
		Assert.Equal("武器模式", gc.MissileModeSwitch.transform.FindChild("Label").GetComponent<Text>().text);
		Assert.Equal("得分 : 0", gc.scoreText.text);
		Game.Do("Tip_Level");
		Assert.Equal("关卡", Game.Title);
		Game.Do("GameOver");
		Assert.Equal("游戏结束", gc.gameOverText.text);
	}
}
