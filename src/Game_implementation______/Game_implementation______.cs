namespace Game_implementation______
{
    [GameProgramAttribute]
    public class Game_implementation______
    {
        /// <summary>
        /// Empty placeholder method.
        /// </summary>
        public static void DoNothingSeven()
        {
        }
    }

    public class GameProgramAttribute : System.Attribute
    {
    }
}
