namespace Menu_implementation______
{
    public partial class Menu_implementation______
    {
        /// <summary>
        /// One row of Scores.dat, read by Menu and written by ScoreBoard.
        /// </summary>
        public struct ScoreRecord
        {
            public string Nick;
            public int Score;

            public void Init()
            {
                Nick = "";
                Score = 0;
            }

            public void CopyFrom(ScoreRecord r)
            {
                this = r;
            }
        }
    }
}
