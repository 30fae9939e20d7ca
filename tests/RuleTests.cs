using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RuleTests
{
	[Fact]
	public void Progress_RestartKeepsTheBestLevel_RelaunchResumesTheSavedLevel()
	{
		var gc = Game.Launch();
		Game.Do("wait 2", "StartNextLevel", "StartNextLevel", "GameOver", "wait 1", "RestartGame");
		Assert.Equal(1, gc.currentLevel);
		Assert.Equal("High Level:3 High Score:0", gc.highScoreText.text);

		Game.Do("StartNextLevel", "quit");
		gc = Game.Launch(keepPrefs: true);
		Assert.Equal(2, gc.currentLevel);
		Assert.Equal(3, gc.highlevel);
	}
}
