/*
 * Tracks one game's score, answer tallies, good-answer streaks and wall-clock duration. StartGame
 * and EndGame stamp local times. EndGame first closes any running streak, so a streak still going
 * when the game ends can become BestComboGood.
 */
using System;

namespace Assets.Scripts.Business.Game
{
    public class GameStatistics
    {
        public int Score;

        public int GoodAnswers;

        public int BadAnswers;

        public int TotalRounds;

        public int RealTotalRounds;

        private DateTime _startTime;

        private DateTime _endTime;

        private int _currentComboGood;

        public TimeSpan GameDuration
        {
            get
            {
                // Until EndGame runs, _endTime is default(DateTime), so this difference is a large
                // negative span.
                return _endTime - _startTime;
            }
        }

        public int BestComboGood { get; private set; }

        public int RoundsPlayed
        {
            get
            {
                return GoodAnswers + BadAnswers;
            }
        }

        public void StartGame()
        {
            _startTime = DateTime.Now;
        }

        public void EndGame()
        {
            this.ResetGoodCombo();
            _endTime = DateTime.Now;
        }

        public void AddGoodCombo()
        {
            _currentComboGood++;
        }

        public void ResetGoodCombo()
        {
            // Example: three AddGoodCombo calls then a reset give a best of 3 and a current of 0.
            // A later streak of 2 followed by a reset leaves the best at 3.
            if (_currentComboGood >= BestComboGood)
            {
                BestComboGood = _currentComboGood;
            }
            _currentComboGood = 0;
        }
    }
}
