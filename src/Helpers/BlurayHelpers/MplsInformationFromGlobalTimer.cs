/*
 * The result of GetFileAndTimer: main playlist, stream file to open, and non-negative offset
 * inside it.
 */
namespace Assets.Scripts.Helpers.BlurayHelpers
{
    public class MplsInformationFromGlobalTimer
    {
        public MplsInformation MplsInformation { get; set; }
        public string M2tsFileName { get; set; }
        public long RelativeTimerInSeconds { get; set; }
    }
}
