/*
 * A partial class with one empty static method, plus an attribute type declaring no members.
 */
namespace ScoreBoard_implementation______
{
    [ScoreBoardProgramAttribute]
    public partial class ScoreBoard_implementation______
    {
        public static void DoNothingFour()
        {
        }
    }

    public class ScoreBoardProgramAttribute : System.Attribute
    {
    }
}
