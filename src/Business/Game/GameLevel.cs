/*
 * Plain data holder for one level's settings: round timing, answer count, alter duration and
 * count, survival time limits and penalty, and a multiplier.
 */
namespace Assets.Scripts.Business.Game
{
    public class GameLevel
    {
        public string Name;

        public float RoundDuration;

        public int AnswersCount;

        public float AlterDuration;

        public int AlterCount;

        public int StartTimeLimitSurvival;

        public int TimeLimitBonusSurvival;

        public int PenaltyTimeSurvival;

        public float Multiplier;
    }
}
