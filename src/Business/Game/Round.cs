/*
 * Plain holder for one round's hash, its answer choices and the correct answer.
 */
namespace Assets.Scripts.Business.Game
{
    public class Round
    {
        public string Hash;

        public string[] Answers;

        public string CorrectAnswer;
    }
}
