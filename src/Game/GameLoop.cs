namespace Game
{
    public partial class Game
    {
        public const int StartLives = 3;//Жизни в начале игры
        /// <summary>
        /// The product is divided last, because 3 / 4 on its own is 0 in integer arithmetic; a 40
        /// by 24 field would give 720 cells.
        /// </summary>
        public const int LevelArea = FieldWidthCells * FieldHeightCells * 3 / 4;//Захват трёх четвертей поля заканчивает уровень
        public const int StepDelay = 80;//Пауза между шагами, мс

        /// <summary>
        /// Runs one game on the calling thread until exitFlag: Y after Esc, or Enter after the
        /// name entry of Game Over.
        /// </summary>
        public static void Play()
        {
            StartGame();
            // Play returns only through exitFlag, so a game that never sets it keeps the calling
            // thread forever.
            while (!exitFlag)
            {
                Step();
                // The pause after each step sets the pace: about one step per StepDelay
                // milliseconds plus the time the step takes.
                PABCSystem.PABCSystem.Sleep(StepDelay);
            }
        }

        public static void StartGame()
        {//Новая игра: поле, жизни, счет и уровень с начала, клавиши - игре
            GenerateFieldCords();
            escapeFlag = false;
            lives = StartLives;
            Score = 0;
            BallCounter = 0;
            NewLevel();
            // Keys go to the game only after the level is set up, so no key acts on a half-built
            // field.
            GraphABC.GraphABC.OnKeyDown = KeyDownGame;
        }

        public static void Step()
        {
            if (escapeFlag)
            {
                EscapePressed();
                // After Y no move or redraw happens in this step.
                if (exitFlag) return;
                // EscapePressed leaves the keys with its own handler, so they are handed back
                // before the game moves on.
                GraphABC.GraphABC.OnKeyDown = KeyDownGame;
            }
            MovePlayer();
            MoveBalls();
            // The level check comes after both moves and before drawing, so the new level is what
            // this step shows.
            if (AreaCounter >= LevelArea) NewLevel();
            DrawField();
            SetPlayer();
            for (int k = 1; k <= BallsInPlay(); k++)
                DrawBall(Balls.NullBasedArray[k - 1].x, Balls.NullBasedArray[k - 1].y, CellSize / 2);
            GraphABC.GraphABC.Redraw();
            // Game over comes after Redraw, so the frame that cost the last life is shown first.
            if (lives == 0) GameOver();
        }

        public static int BallsInPlay()
        {
            // The cap keeps the ball loops inside Balls even when BallCounter grows past the balls
            // held.
            return System.Math.Min(BallCounter, BallCordArray.UpperIndex);
        }

        /// <summary>
        /// One cell in MoveDirection, not past the wall ring (columns -1..FieldWidthCells, rows
        /// -1..FieldHeightCells); free field becomes trail, a wall after trail closes it.
        /// </summary>
        public static void MovePlayer()
        {
            int x = PlayerX, y = PlayerY;
            switch (MoveDirection)
            {
                case 1: y -= plSpeed; break;
                case 2: x -= plSpeed; break;
                case 3: y += plSpeed; break;
                case 4: x += plSpeed; break;
            }
            // A move that would leave the wall ring is dropped, and the player stays where it was.
            if ((x >= StartPlayerX) && (x <= FieldX + FieldWidthCells * CellSize) && (y >= StartPlayerY) && (y <= FieldY + FieldHeightCells * CellSize))
            {
                PlayerX = x;
                PlayerY = y;
            }
            // Pixels become a cell by integer division; with 15-pixel cells, FieldX + 30 is column
            // 2 and FieldX - 15 is column -1.
            xplOnField = (PlayerX - FieldX) / CellSize;
            yplOnField = (PlayerY - FieldY) / CellSize;
            // The row index is shifted by one, as the column indexer is, so row -1 of the ring is
            // entry 0.
            if (Field[xplOnField].NullBasedArray[yplOnField + 1].State == FieldS)
            {
                Field[xplOnField].NullBasedArray[yplOnField + 1].State = Circuit;
                // The flag marks an open trail; a wall closes a circuit only while it is set.
                CircuitFlag = true;
            }
            else if ((Field[xplOnField].NullBasedArray[yplOnField + 1].State == Wall) && CircuitFlag)
                CloseCircuit();
        }

        public static void CloseCircuit()
        {//Области с шарами помечаются, всё остальное свободное и след становится стеной и идёт в счет
            // The flag is cleared first, so the next wall cell the player reaches does not close
            // the same trail again.
            CircuitFlag = false;
            for (int k = 1; k <= BallsInPlay(); k++)
                Coloring(Balls.NullBasedArray[k - 1].OnFieldX, Balls.NullBasedArray[k - 1].OnFieldY);
            // Only inner cells are scanned, so the wall ring never adds to the area or the score.
            for (int i = 0; i <= FieldWidthCells - 1; i++)
                for (int j = 0; j <= FieldHeightCells - 1; j++)
                    if ((Field[i].NullBasedArray[j + 1].State == FieldS) || (Field[i].NullBasedArray[j + 1].State == Circuit))
                    {
                        Field[i].NullBasedArray[j + 1].State = Wall;
                        // One point per captured cell: three columns of 24 rows give 72.
                        AreaCounter = AreaCounter + 1;
                        Score = Score + 1;
                    }
                    else if (Field[i].NullBasedArray[j + 1].State == BallArea)
                        Field[i].NullBasedArray[j + 1].State = FieldS;
        }

        public static void MoveBalls()
        {//Отскок и шаг каждого шара; шар на следе отнимает жизнь
            for (int k = 1; k <= BallsInPlay(); k++)
            {
                // The bounce is worked out before the move, so a ball never steps into a wall with
                // its old speed.
                BallMovement(k);
                Balls.NullBasedArray[k - 1].x += Balls.NullBasedArray[k - 1].Xspeed;
                Balls.NullBasedArray[k - 1].y += Balls.NullBasedArray[k - 1].Yspeed;
                Balls.NullBasedArray[k - 1].OnFieldX = (Balls.NullBasedArray[k - 1].x - FieldX) / CellSize;
                Balls.NullBasedArray[k - 1].OnFieldY = (Balls.NullBasedArray[k - 1].y - FieldY) / CellSize;
                // The ball's new cell is tested, so reaching a trail cell costs a life in the same
                // step.
                if (Field[Balls.NullBasedArray[k - 1].OnFieldX].NullBasedArray[Balls.NullBasedArray[k - 1].OnFieldY + 1].State == Circuit)
                    BallCircuit();
            }
        }
    }
}
