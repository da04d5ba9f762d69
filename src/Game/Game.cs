/*
 * Keeps a grid game's whole state in shared static fields: a 44 × 24 cell field inside a one-cell
 * wall ring, the balls, the player's position and direction, lives, score and level.
 * GenerateFieldCords must run before GenerateBallCords, which copies cell pixel positions into the
 * balls, and NewLevel clears the field and places fresh balls. BallMovement only turns ball speeds
 * at walls, Coloring flood-fills, and BallCircuit undoes a trail after a lost life. Key callbacks
 * set the direction and the flags that the waiting loops in GameOver and EscapePressed poll.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Game
{
    // MoveDirection - направление игрока: 0 - стоит, 1 - наверх, 2 - влево, 3 - вниз, 4 - вправо.
    [GameAttribute]
    public partial class Game
    {
        /// <summary>
        /// StartPlayerX also starts the column cursor in GenerateFieldCords, so the start point
        /// (55, 65) sits one cell left of and above cell (0, 0) at (70, 80), outside the field.
        /// </summary>
        public const int StartPlayerX = 55;//Координата X игрока
        public const int StartPlayerY = 65;//Координата Y игрока
        public const int FieldHeightCells = 24;//Размерности поля в тексрах, не пикселях - пиксели * 15
        public const int FieldWidthCells = 44;
        public const int plSpeed = 15;//Скорость игрока
        public const int FieldX = 70;
        public const int CellSize = 15;
        /// <summary>
        /// Row j lies at y = 80 + 15·j and column i at x = 70 + 15·i, so the last cell ends at
        /// (730, 440).
        /// </summary>
        public const int FieldY = 80;
        /// <summary>
        /// Cell states: 1 wall, 2 free field, 3 trail of the player's circuit, 4 area colored from a
        /// ball while a closed trail is being captured.
        /// </summary>
        public const int FieldS = 2;
        public const int Circuit = 3;
        public const int Wall = 1;
        public const int BallArea = 4;
        public const int RedBallLimit = 7;

        /// <summary>
        /// Volatile because GameOver and EscapePressed spin on lossFlag and escapeFlag while key
        /// callbacks clear them, so each loop pass must read the latest value.
        /// </summary>
        public static volatile bool exitFlag, escapeFlag, lossFlag;//Флаги выхода, esc, проигрыша
        public static int lives, Score, AreaCounter;//Жизни, счет, площадь
        public static string Name = "";
        public static int PlayerY, PlayerX, MoveDirection;//Координаты игрока, перемещение
        public static int xplOnField, yplOnField;//Координаты игрока в массиве Field
        public static bool CircuitFlag;//Флаг пересечения игрока по закрытию цепи
        public static int BallCounter;//Уровень
        /// <summary>
        /// Columns run -1..FieldWidthCells and row j sits at NullBasedArray[j + 1], so rows run
        /// -1..FieldHeightCells; the outermost indices form the wall ring.
        /// </summary>
        public static FieldArray Field;
        public static BallCordArray Balls;
        public static int xCell;
        public static int yCell;

        public const int EmptyCellState = 2;
        public const int ColoredCellState = 4;

        /// <summary>
        /// The object cast makes the null test a reference comparison, bypassing any == overload on
        /// BallCordArray.
        /// </summary>
        static Game()
        {
            if ((object)Balls == null) Balls = new BallCordArray();
            if (Field == null) Field = new FieldArray();
        }

        public static void DoNothingEight()
        {
        }

        /// <summary>
        /// Sets a pixel position and FieldS for each interior cell, then marks the ring as Wall;
        /// ring cells get a state but no pixel position. Example: column 2, row 1 gets x = 55 +
        /// 15·3 = 100 and y = 80 + 15 = 95. The method also clears exitFlag.
        /// </summary>
        public static void GenerateFieldCords()
        {//Тут в массиве Field предаются координаты для ячеек для игрового поля
            int i, j;
            exitFlag = false;
            yCell = FieldY;
            for (j = 0; j <= FieldHeightCells - 1; j++)
            {
                xCell = StartPlayerX;
                for (i = 0; i <= FieldWidthCells - 1; i++)
                {
                    Field[i].NullBasedArray[j + 1].x = xCell + CellSize;
                    Field[i].NullBasedArray[j + 1].y = yCell;
                    Field[i].NullBasedArray[j + 1].State = FieldS;
                    xCell += CellSize;
                }
                yCell += CellSize;
            }
            for (j = -1; j <= FieldHeightCells; j++)
            {
                Field[-1].NullBasedArray[j + 1].State = Wall;
            }
            for (i = -1; i <= FieldWidthCells; i++)
            {
                Field[i].NullBasedArray[0].State = Wall;
            }
            for (j = -1; j <= FieldHeightCells; j++)
            {
                Field[FieldWidthCells].NullBasedArray[j + 1].State = Wall;
            }
            for (i = -1; i <= FieldWidthCells; i++)
            {
                Field[i].NullBasedArray[FieldHeightCells + 1].State = Wall;
            }
        }

        /// <summary>
        /// Gives each ball in slots 0..UpperIndex - 1 one of four diagonal speeds, ±15 on both
        /// axes, and a random cell, copying that cell's pixel position.
        /// </summary>
        public static void GenerateBallCords()
        {//Тут создаются шары
            PABCSystem.PABCSystem.Randomize();
            for (int i = 1; i <= BallCordArray.UpperIndex; i++)
            {
                switch (PABCSystem.PABCSystem.Random(4))
                {
                    case 0:
                        Balls.NullBasedArray[i - 1].Xspeed = plSpeed;
                        Balls.NullBasedArray[i - 1].Yspeed = plSpeed;
                        break;
                    case 1:
                        Balls.NullBasedArray[i - 1].Xspeed = -plSpeed;
                        Balls.NullBasedArray[i - 1].Yspeed = -plSpeed;
                        break;
                    case 2:
                        Balls.NullBasedArray[i - 1].Xspeed = plSpeed;
                        Balls.NullBasedArray[i - 1].Yspeed = -plSpeed;
                        break;
                    case 3:
                        Balls.NullBasedArray[i - 1].Xspeed = -plSpeed;
                        Balls.NullBasedArray[i - 1].Yspeed = plSpeed;
                        break;
                }
                // With Random(n) yielding 0..n-1, columns fall in 1..42 and rows in 1..22, which
                // keeps balls off the outermost field cells; the pixel positions read here exist
                // only after GenerateFieldCords has run.
                int cellX = PABCSystem.PABCSystem.Random(FieldWidthCells - 2) + 1;
                int cellY = PABCSystem.PABCSystem.Random(FieldHeightCells - 2) + 1;
                Balls.NullBasedArray[i - 1].x = Field[cellX].NullBasedArray[cellY + 1].x;
                Balls.NullBasedArray[i - 1].y = Field[cellX].NullBasedArray[cellY + 1].y;
                Balls.NullBasedArray[i - 1].OnFieldX = cellX;
                Balls.NullBasedArray[i - 1].OnFieldY = cellY;
            }
        }

        /// <summary>
        /// After a 500 ms pause, puts the player off-field and still, raises the level and resets
        /// every interior cell to FieldS, trails and colored areas included; the wall ring is left
        /// as it is.
        /// </summary>
        public static void NewLevel()
        {//сделать неигровые стартовые координаты для игрока и обнулить итоги уровня, а так же очистить игровую область.
            PABCSystem.PABCSystem.Sleep(500);
            AreaCounter = 0;
            PlayerX = StartPlayerX;
            PlayerY = StartPlayerY;
            CircuitFlag = false;
            MoveDirection = 0;
            BallCounter = BallCounter + 1;
            GenerateBallCords();
            for (int i = 0; i <= FieldWidthCells - 1; i++)
                for (int j = 0; j <= FieldHeightCells - 1; j++)
                    Field[i].NullBasedArray[j + 1].State = FieldS;
        }

        /// <summary>
        /// W, A, S and D set the direction; Esc asks whether to leave the game.
        /// </summary>
        public static void KeyDownGame(int key)//Передвижение игрока и отключение по esc//
        {
            switch (key)
            {
                case (int)Keys.W: MoveDirection = 1; break;
                case (int)Keys.A: MoveDirection = 2; break;
                case (int)Keys.S: MoveDirection = 3; break;
                case (int)Keys.D: MoveDirection = 4; break;
                // Esc only raises escapeFlag, and EscapePressed shows the prompt. Keys not listed
                // here change nothing.
                case (int)Keys.Escape: escapeFlag = true; break;
            }
        }

        /// <summary>
        /// Changes only the ball's speeds, never its position, and the first rule that matches
        /// wins. NullBasedArray[by] is the row above, [by + 2] the row below, and Field[bx ± 1]
        /// with [by + 1] are the cells to the left and right. The ball must sit in 0..43 × 0..23 so
        /// that every neighbor falls within the wall ring.
        /// </summary>
        public static void BallMovement(int i) //Считает отскоки шара
        {// в массиве Field - не пиксели, а тексры
            var bx = Balls.NullBasedArray[i - 1].OnFieldX;
            var by = Balls.NullBasedArray[i - 1].OnFieldY;

            // A side wall together with a top or bottom wall forms an inside corner, so both
            // speeds reverse and the ball heads back the way it came.
            if (((Field[bx - 1].NullBasedArray[by + 1].State == Wall) && (Field[bx].NullBasedArray[by].State == Wall)) ||
                ((Field[bx + 1].NullBasedArray[by + 1].State == Wall) && (Field[bx].NullBasedArray[by + 2].State == Wall)) ||
                ((Field[bx - 1].NullBasedArray[by + 1].State == Wall) && (Field[bx].NullBasedArray[by + 2].State == Wall)) ||
                ((Field[bx + 1].NullBasedArray[by + 1].State == Wall) && (Field[bx].NullBasedArray[by].State == Wall)))
            {
                Balls.NullBasedArray[i - 1].Xspeed = -Balls.NullBasedArray[i - 1].Xspeed;
                Balls.NullBasedArray[i - 1].Yspeed = -Balls.NullBasedArray[i - 1].Yspeed;
                return;
            }

            // A wall above or below flips only the vertical speed: for example, speed (15, -15)
            // becomes (15, 15).
            if ((Field[bx].NullBasedArray[by].State == Wall) || (Field[bx].NullBasedArray[by + 2].State == Wall))
            {
                Balls.NullBasedArray[i - 1].Yspeed = -Balls.NullBasedArray[i - 1].Yspeed;
                return;
            }
            if ((Field[bx - 1].NullBasedArray[by + 1].State == Wall) || (Field[bx + 1].NullBasedArray[by + 1].State == Wall))
            {
                Balls.NullBasedArray[i - 1].Xspeed = -Balls.NullBasedArray[i - 1].Xspeed;
                return;
            }
            // With no side wall, a diagonal wall reverses both speeds only if the ball is heading
            // toward it. The down-right and up-left cases test the horizontal sign only; the
            // up-right and down-left cases test both signs. Example: speed (15, -15) with a wall
            // at (bx + 1, by - 1) becomes (-15, 15).
            if ((Field[bx + 1].NullBasedArray[by + 2].State == Wall) && (Balls.NullBasedArray[i - 1].Xspeed > 0) ||
                (Field[bx - 1].NullBasedArray[by].State == Wall) && (Balls.NullBasedArray[i - 1].Xspeed < 0) ||
                (Field[bx + 1].NullBasedArray[by].State == Wall) && (Balls.NullBasedArray[i - 1].Xspeed > 0) && (Balls.NullBasedArray[i - 1].Yspeed < 0) ||
                (Field[bx - 1].NullBasedArray[by + 2].State == Wall) && (Balls.NullBasedArray[i - 1].Xspeed < 0) && (Balls.NullBasedArray[i - 1].Yspeed > 0))
            {
                Balls.NullBasedArray[i - 1].Xspeed = -Balls.NullBasedArray[i - 1].Xspeed;
                Balls.NullBasedArray[i - 1].Yspeed = -Balls.NullBasedArray[i - 1].Yspeed;
            }
        }

        /// <summary>
        /// Only Circuit cells go back to FieldS after the pause, so colored areas and walls remain;
        /// lives drops by one, for example from 3 to 2.
        /// </summary>
        public static void BallCircuit()
        {//как только игрок потерял жизнь сразу сделать смену статуса игрока на неигровых и обнулить MoveDirection
            CircuitFlag = false;
            PlayerX = StartPlayerX;
            PlayerY = StartPlayerY;
            MoveDirection = 0;
            lives = lives - 1;
            PABCSystem.PABCSystem.Sleep(500);
            for (int i = 0; i <= FieldWidthCells - 1; i++)
                for (int j = 0; j <= FieldHeightCells - 1; j++)
                    if (Field[i].NullBasedArray[j + 1].State == Circuit)
                        Field[i].NullBasedArray[j + 1].State = FieldS;
        }

        //После смерти игрока вывести счет, получить от пользователя его имя и записать его в таблицу рекордов
        public static void GameOver()
        {
            // Stays true until DeleteName sees Enter, which ends the loop below; Name is emptied
            // so an earlier entry is not shown.
            lossFlag = true;
            GraphABC.GraphABC.SetFontColor(Color.White);
            GraphABC.GraphABC.SetBrushColor(Color.Black);
            GraphABC.GraphABC.SetPenColor(Color.White);
            Name = "";
            // Each pass reassigns the key callbacks and repaints the box (200, 200)–(600, 400)
            // with the current Name, so typed keys appear on the next pass.
            while (lossFlag)
            {
                GraphABC.GraphABC.OnKeyPress = InputName;
                GraphABC.GraphABC.OnKeyDown = DeleteName;
                GraphABC.GraphABC.Rectangle(100 * 2, 100 * 2, 300 * 2, 200 * 2);
                GraphABC.GraphABC.DrawTextCentered(100 * 2, 100 * 2, 300 * 2, 130 * 2, "Game Over");
                GraphABC.GraphABC.DrawTextCentered(100 * 2, 120 * 2, 300 * 2, 150 * 2, "Колличество очков - " + PABCSystem.PABCSystem.IntToStr(Score));
                GraphABC.GraphABC.DrawTextCentered(100 * 2, 140 * 2, 300 * 2, 170 * 2, "Введите имя: ");
                GraphABC.GraphABC.DrawTextCentered(100 * 2, 175 * 2, 300 * 2, 185 * 2, Name);
                GraphABC.GraphABC.Redraw();
            }
            ScoreBoard.ScoreBoard.addnew(Name, Score);
        }

        public static void InputName(char key)
        {
            // Accepts only ASCII letters and digits, up to 10 characters, the same length addnew
            // clips nicknames to; an 11th key is ignored.
            if ((key >= 'A' && key <= 'Z' || key >= 'a' && key <= 'z' || key >= '0' && key <= '9') && (PABCSystem.PABCSystem.Length(Name) < 10)) Name = Name + key;
        }

        public static void DeleteName(int key)
        {
            // Backspace removes the last character; Enter ends name input.
            if (key == (int)Keys.Back) PABCSystem.PABCSystem.Delete(ref Name, PABCSystem.PABCSystem.Length(Name), 1);
            // Enter also sets exitFlag, the same flag that a Y answer to the Esc prompt sets.
            if (key == (int)Keys.Enter)
            {
                lossFlag = false;
                exitFlag = true;
            }
        }

        /// <summary>
        /// Depth-first flood fill: any cell that is not BallArea, Wall or Circuit turns into
        /// BallArea, and the fill spreads in four directions; the wall ring keeps indices in range.
        /// Recursion can go as deep as the number of cells filled, up to 1056 (44 × 24).
        /// </summary>
        public static void Coloring(int x, int y)//Окрашивает область при замыкании - рекурсивная//
        {
            if ((Field[x].NullBasedArray[y + 1].State == BallArea) || (Field[x].NullBasedArray[y + 1].State == Wall) || (Field[x].NullBasedArray[y + 1].State == Circuit))
                return;
            Field[x].NullBasedArray[y + 1].State = BallArea;
            Coloring(x + 1, y);
            Coloring(x - 1, y);
            Coloring(x, y + 1);
            Coloring(x, y - 1);
        }

        /// <summary>
        /// The prompt covers the status row at y 484..576, where DrawField puts lives, score and
        /// level.
        /// </summary>
        public static void EscapePressed()
        {
            GraphABC.GraphABC.SetFontSize(25);
            GraphABC.GraphABC.SetPenColor(Color.White);
            GraphABC.GraphABC.SetPenWidth(3);
            GraphABC.GraphABC.DrawRectangle(510, 484, 750, 576);
            GraphABC.GraphABC.DrawTextCentered(510, 484, 750, 576, "Выйти? Y/N");
            GraphABC.GraphABC.Redraw();
            // Blocks until Escape clears escapeFlag: Y also sets exitFlag, N just resumes.
            while (escapeFlag)
                GraphABC.GraphABC.OnKeyDown = Escape;
        }

        /// <summary>
        /// Y leaves with exitFlag set and the player stopped, N just closes the prompt, and any
        /// other key keeps EscapePressed waiting.
        /// </summary>
        public static void Escape(int key)
        {
            if (key == (int)Keys.Y)
            {
                exitFlag = true;
                MoveDirection = 0;
                escapeFlag = false;
            }
            if (key == (int)Keys.N) escapeFlag = false;
        }

        /// <summary>
        /// Repaints everything on black: FieldS cells are white and outlined, Circuit cells maroon
        /// and Wall cells black, while BallArea cells get no shape and show the background. The
        /// frame at (53, 63)–(747, 457) encloses the field.
        /// </summary>
        public static void DrawField()//всё равно это процедура на Graph, но вне этой архитектуры//
        {
            GraphABC.GraphABC.ClearWindow(Color.Black);
            GraphABC.GraphABC.SetPenColor(Color.White);
            GraphABC.GraphABC.SetPenWidth(1);
            for (int i = 0; i <= FieldWidthCells - 1; i++)
                for (int j = 0; j <= FieldHeightCells - 1; j++)
                {
                    if (Field[i].NullBasedArray[j + 1].State == FieldS)
                    {
                        GraphABC.GraphABC.SetBrushColor(Color.White);
                        GraphABC.GraphABC.Rectangle(Field[i].NullBasedArray[j + 1].x, Field[i].NullBasedArray[j + 1].y, Field[i].NullBasedArray[j + 1].x + CellSize, Field[i].NullBasedArray[j + 1].y + CellSize);
                    }
                    if (Field[i].NullBasedArray[j + 1].State == Circuit)
                    {
                        GraphABC.GraphABC.SetBrushColor(Color.Maroon);
                        GraphABC.GraphABC.FillRectangle(Field[i].NullBasedArray[j + 1].x, Field[i].NullBasedArray[j + 1].y, Field[i].NullBasedArray[j + 1].x + CellSize, Field[i].NullBasedArray[j + 1].y + CellSize);
                    }
                    if (Field[i].NullBasedArray[j + 1].State == Wall)
                    {
                        GraphABC.GraphABC.SetBrushColor(Color.Black);
                        GraphABC.GraphABC.FillRectangle(Field[i].NullBasedArray[j + 1].x, Field[i].NullBasedArray[j + 1].y, Field[i].NullBasedArray[j + 1].x + CellSize, Field[i].NullBasedArray[j + 1].y + CellSize);
                    }
                }
            GraphABC.GraphABC.SetPenWidth(3);
            GraphABC.GraphABC.DrawRectangle(StartPlayerX - 2, StartPlayerY - 2, 747, 457);
            GraphABC.GraphABC.SetFontColor(Color.White);
            GraphABC.GraphABC.SetFontSize(20);
            GraphABC.GraphABC.DrawTextCentered(50, 484, 200, 576, "Жизни: " + PABCSystem.PABCSystem.IntToStr(lives));
            GraphABC.GraphABC.DrawTextCentered(190, 484, 340, 576, "Очки: " + PABCSystem.PABCSystem.IntToStr(Score));
            GraphABC.GraphABC.DrawTextCentered(350, 484, 500, 576, "Уровень: " + PABCSystem.PABCSystem.IntToStr(BallCounter));
        }

        /// <summary>
        /// Draws a red 15-pixel square with a white 5 × 5 center, inset 5 pixels on each side.
        /// </summary>
        public static void SetPlayer()
        {
            GraphABC.GraphABC.SetPenWidth(1);
            GraphABC.GraphABC.SetBrushColor(Color.Red);
            GraphABC.GraphABC.SetPenColor(Color.Red);
            GraphABC.GraphABC.Rectangle(PlayerX, PlayerY, PlayerX + CellSize, PlayerY + CellSize);
            GraphABC.GraphABC.SetBrushColor(Color.White);
            GraphABC.GraphABC.FillRectangle(PlayerX + 5, PlayerY + 5, PlayerX + CellSize - 5, PlayerY + CellSize - 5);
        }

        /// <summary>
        /// (x, y) is the top-left of the bounding box, so the center is (x + r, y + r); r = 7 at
        /// (70, 80) centers the ball at (77, 87) inside its cell.
        /// </summary>
        public static void DrawBall(int x, int y, int r)
        {
            GraphABC.GraphABC.SetBrushColor(Color.Blue);
            GraphABC.GraphABC.FillCircle(x + r, y + r, r);
        }
    }

    public class GameAttribute : System.Attribute
    {
    }
}
