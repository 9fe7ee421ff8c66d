using Xunit;

public class LevelRulesTests
{
	// job 2: MainBoard instantiates LevelTemplate and prepares each level's mode, target and limits
	[Fact]
	public void theMainBoardPreparesEveryLevelFromTheTemplates()
	{
		MainBoard l_mainBoard = Play.start();

		Assert.Equal(257, l_mainBoard.levelGameMode.Length);
		Assert.Equal("move", (string)l_mainBoard.levelGameMode[1]);
		Assert.Equal("dice", (string)l_mainBoard.levelTargetType[1]);
		Assert.Equal(3, (int)l_mainBoard.levelTargetNumber2[1]);
		Assert.Equal(-1, (int)l_mainBoard.levelTargetNumber3[1]);
		Assert.Equal(24, (int)l_mainBoard.levelMove2Complete[1]);
		// level 9, the first after the tutorials, is the template's first level: a timer level with four 2s
		Assert.Equal("timer", (string)l_mainBoard.levelGameMode[9]);
		Assert.Equal(4, (int)l_mainBoard.levelTargetNumber2[9]);
		Assert.Equal(24f, (float)l_mainBoard.levelTime2Complete[9]);
		Assert.True(l_mainBoard.gameData.levelIsUnLocked[1]);
		Assert.False(l_mainBoard.gameData.levelIsUnLocked[2]);
	}
}
