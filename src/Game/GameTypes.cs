/*
 * Value types for the game's cells and balls, plus the field container. Each struct's Init resets
 * it to default values, and its == and != compare every field. FieldArray holds one CellArray per
 * column, with one extra column on each side for the wall ring.
 */
namespace Game
{
    public struct Cells
    {
        public int x, y, State;

        public void Init()
        {
            // Assigning a fresh default value zeroes every field at once.
            this = new Cells();
        }

        public static bool operator==(Cells a, Cells b)
        {
            // Two cells at the same x and y but with different State are unequal.
            return a.x == b.x && a.y == b.y && a.State == b.State;
        }

        public static bool operator!=(Cells a, Cells b)
        {
            return !(a == b);
        }
    }

    /// <summary>
    /// x and y are pixels; OnFieldX and OnFieldY are the ball's cell in Field.
    /// </summary>
    public struct BallCords
    {
        public int x, y, Xspeed, Yspeed, OnFieldX, OnFieldY;

        public void Init()
        {
            this = new BallCords();
        }

        public static bool operator==(BallCords a, BallCords b)
        {
            return a.x == b.x && a.y == b.y && a.Xspeed == b.Xspeed && a.Yspeed == b.Yspeed && a.OnFieldX == b.OnFieldX && a.OnFieldY == b.OnFieldY;
        }

        public static bool operator!=(BallCords a, BallCords b)
        {
            return !(a == b);
        }
    }

    /// <summary>
    /// Columns -1..FieldWidthCells; the indexer is shifted by +1 as CellArray's is.
    /// </summary>
    public sealed class FieldArray
    {
        /// <summary>
        /// There are FieldWidthCells + 2 slots: slot 0 is column -1 and the last slot is column
        /// FieldWidthCells.
        /// </summary>
        public CellArray[] NullBasedArray = new CellArray[Game.FieldWidthCells + 2];

        public FieldArray()
        {
            // Every slot gets its own CellArray, so no column is null when the indexer is first
            // used.
            for (int i = 0; i < NullBasedArray.Length; i++)
                NullBasedArray[i] = new CellArray();
        }

        internal CellArray this[int index]
        {
            get { return NullBasedArray[index + 1]; }
        }
    }
}
