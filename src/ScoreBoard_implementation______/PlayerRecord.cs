namespace ScoreBoard_implementation______
{
    public partial class ScoreBoard_implementation______
    {
        /// <summary>
        /// One row of Scores.dat, the same record as Menu's ScoreRecord; dt initialises, dv copies.
        /// </summary>
        public struct PlayerRecord
        {
            public string Nick;
            public int Score;

            public void dt()
            {
                Nick = "";
                Score = 0;
            }

            public void dv(PlayerRecord r)
            {
                this = r;
            }
        }
    }
}
