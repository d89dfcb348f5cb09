/*
 * Checks the reward formulas: the fixed averages for a typical game, the minimum rank points and
 * golds given for an empty game, and the exact totals for one sample game.
 */
using Xunit;

public class RewardCalculatorTests
{
    [Fact]
    public void TypicalGameAndFloors()
    {
        Assert.Equal(28, RewardCalculator.GetAvgPointPerGame());
        Assert.Equal(41, RewardCalculator.GetAvgGoldsPerGame());

        var empty = new GamePlayInfo();
        Assert.Equal(2, RewardCalculator.ComputeRankPoint(empty));
        Assert.Equal(5, RewardCalculator.ComputeGolds(empty));

        // Each expected value is written as the sum of three terms, matching the three parts the
        // calculator adds for this game.
        var game = new GamePlayInfo { hits = 15, kills = 3, size = 45, time = 100 };
        Assert.Equal(30 + 1 + 4, RewardCalculator.ComputeRankPoint(game));
        Assert.Equal(30 + 15 + 2, RewardCalculator.ComputeGolds(game));
    }
}
