/*
 * Checks GameStatistics through its public calls. The best good-answer streak is recorded when a
 * streak is reset and when the game ends. Rounds played count only the rounds that were answered.
 */
using Assets.Scripts.Business.Game;
using Xunit;

namespace Valvatro.Tests
{
    public class GameStatisticsTests
    {
        [Fact]
        public void BestStreakIsCommittedByResetAndByEndGame()
        {
            var stats = new GameStatistics();
            stats.StartGame();
            for (int i = 0; i < 3; i++) stats.AddGoodCombo();
            // This reset records the streak of 3. The later streak of 1 does not lower it.
            stats.ResetGoodCombo();
            stats.AddGoodCombo();
            stats.ResetGoodCombo();
            Assert.Equal(3, stats.BestComboGood);

            for (int i = 0; i < 5; i++) stats.AddGoodCombo();
            stats.EndGame();
            Assert.Equal(5, stats.BestComboGood);
            Assert.True(stats.GameDuration.Ticks >= 0);
        }

        [Fact]
        public void RoundsPlayedCountsAnsweredRoundsOnly()
        {
            var stats = new GameStatistics { GoodAnswers = 4, BadAnswers = 2, TotalRounds = 10 };
            // 4 good plus 2 bad gives 6. The TotalRounds value of 10 plays no part.
            Assert.Equal(6, stats.RoundsPlayed);
        }
    }
}
