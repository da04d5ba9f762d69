/*
 * Draws the main menu of a keyboard-driven game and its three text screens, and moves the
 * selection between buttons. Each drawing method records the current screen in State and paints
 * buttons through drawButton, which highlights the button whose number equals active. KeyDownMenu
 * moves active with W and S. On Enter it sets GameFlag, closes the window, or opens the rules,
 * score or information screen. Each of those screens has an Enter handler that restores active and
 * redraws the menu.
 */
using GraphABC;
using PABCSystem;
using Game;
using static GraphABC.GraphABC;
using static PABCSystem.PABCSystem;
using Color = System.Drawing.Color;
using Keys = System.Windows.Forms.Keys;
using ScoreRecord = Menu_implementation______.Menu_implementation______.ScoreRecord;

namespace Menu_implementation______
{
    [Helper]
    public partial class Menu_implementation______
    {
        public static void DoNothingHelper()
        {
        }

        public static void ResetActiveButton()
        {
            Menu.Menu.active = 1;
        }
    }

    /// <summary>
    /// Marker attribute with no members.
    /// </summary>
    public class HelperAttribute : System.Attribute
    {
        public HelperAttribute() { }
    }
}

namespace Menu
{
    [MenuScreen]
    public partial class Menu
    {
        public static string State;

        public static bool GameFlag;

        public static ButtonCaptionArray Buttons;

        /// <summary>
        /// Number of the highlighted button: 1 to 5 on the main menu, and 6 once a sub-screen has
        /// been opened.
        /// </summary>
        public static int active;

        /// <summary>
        /// X position of the nickname column on the score screen, between the rank at 295 and the
        /// score at 485.
        /// </summary>
        public const int NickColumnX = 320;

        static Menu()
        {
            // The cast to object bypasses the overloaded ==, which would read NullBasedArray from
            // a null operand and throw.
            if ((object)Buttons == null)
                Buttons = new ButtonCaptionArray();

            // Writing through the backing array, slot k holds the caption of button k+1, so
            // captions[5] is button 6, the back button drawn on sub-screens.
            var captions = Buttons.NullBasedArray;
            captions[0] = "Играть";
            captions[1] = "Правила";
            captions[2] = "Рекорды";
            captions[3] = "Cведения";
            captions[4] = "Выход";
            captions[5] = "Назад";

            State = "";
        }

        public static void DoNothing()
        {
        }

        public static void DrawMenu()
        {
            State = "Menu";
            ClearWindow(Color.Black);
            SetFontColor(Color.White);
            SetFontName("Impact");
            SetFontSize(90);
            DrawTextCentered(100, 50, 700, 200, "XONIX");
            // Buttons 1 to 5 are 200 wide and 50 tall, stacked every 75 pixels from y = 225 down
            // to y = 525.
            drawButton(300, 225, 500, 275, 1);
            drawButton(300, 300, 500, 350, 2);
            drawButton(300, 375, 500, 425, 3);
            drawButton(300, 450, 500, 500, 4);
            drawButton(300, 525, 500, 575, 5);
        }

        /// <summary>
        /// The active button is drawn black with a 5-pixel white border and white text; every other
        /// button is white with black text and a 1-pixel border. The font size and colours remain
        /// set after the call, so each screen sets its own text style after drawing its button.
        /// </summary>
        public static void drawButton(int x, int y, int x1, int y1, int i)
        {
            SetFontSize(20);

            if (i == active)
            {
                SetPenColor(Color.White);
                SetPenWidth(5);
                SetBrushColor(Color.Black);
                SetFontColor(Color.White);
            }
            else
            {
                SetFontColor(Color.Black);
                SetBrushColor(Color.White);
                SetPenColor(Color.White);
                SetPenWidth(1);
            }

            Rectangle(x, y, x1, y1);
            DrawTextCentered(x, y, x1, y1, Buttons[i]);
        }

        public static void KeyDownMenu(int key)
        {
            // S moves the selection down and W moves it up, wrapping around the five menu buttons:
            // S on 5 gives 1, and W on 1 gives 5.
            if (key == (int)Keys.S)
                if (active == 5)
                    active = 1;
                else
                    active++;

            if (key == (int)Keys.W)
                if (active == 1)
                    active = 5;
                else
                    active--;

            if (key == (int)Keys.Enter)
            {

                // Cases 2 to 4 draw their screen first and only then set active to 6, which moves
                // the selection off the five menu buttons.
                switch (active)
                {
                    case 1:
                        {
                            GameFlag = true;

                            break;
                        }
                    case 2:
                        {
                            DrawRules();
                            active = 6;
                            break;
                        }
                    case 3:
                        {
                            DrawScoreBoard();
                            active = 6;
                            break;
                        }
                    case 4:
                        {
                            DrawInformation();
                            active = 6;
                            break;
                        }
                    case 5:
                        {
                            CloseWindow();

                            break;
                        }
                }
            }
        }

        /// <summary>
        /// The lines of rules.txt are joined and centred together in one 800x400 box, one under
        /// another; a line too wide for the box wraps.
        /// </summary>
        public static void DrawRules()
        {
            var FileRules = default(Text);
            TextFileInit(ref FileRules);
            var s = "";
            var rules = "";

            State = "Rules";
            ClearWindow(Color.Black);
            drawButton(300, 450, 500, 500, 6);

            Assign(FileRules, "rules.txt");
            SetFontSize(16);
            SetFontColor(Color.White);
            Reset(FileRules);

            // Reset has opened the file for reading, and Eof is tested before each Readln, so an
            // empty file reads no lines.
            while (!Eof(FileRules))
            {
                Readln(FileRules, ref s);
                // The newline is inserted only between lines: reading a and then b gives a\nb with
                // no leading break, and an empty file leaves rules empty.
                rules += (rules == "" ? "" : "\n") + s;
            }
            DrawTextCentered(0, 0, 800, 400, rules);

            Close(FileRules);
        }

        /// <summary>
        /// Reads every ScoreRecord in Scores.dat and lists them one row per record: rank n sits at y
        /// = 65 + 35*(n-1), e.g. the third record at y = 135. Rows are not limited in number, so a
        /// long file runs past the window and under the back button.
        /// </summary>
        public static void DrawScoreBoard()
        {
            var sc = default(ScoreRecord);
            sc.Init();
            var FileScores = default(TypedFile);
            TypedFileInit(ref FileScores, typeof(ScoreRecord), 11, new int[] { 10 });

            State = "Score";
            ClearWindow(Color.Black);
            drawButton(300, 450, 500, 500, 6);
            SetFontColor(Color.White);
            SetFontSize(15);
            DrawTextCentered(300, 20, 500, 40, "Таблица рекордов");

            Assign(FileScores, "Scores.dat");
            Reset(FileScores);

            var y = 65;
            var rank = 1;
            while (!Eof(FileScores))
            {
                // Each record is copied into the single reused sc before its rank, nickname and
                // score are drawn in the columns at x = 295, 320 and 485.
                sc.CopyFrom((ScoreRecord)TypedFileRead(FileScores));
                TextOut(295, y, IntToStr(rank) + ". ");
                TextOut(NickColumnX, y, sc.Nick);
                TextOut(485, y, IntToStr(sc.Score));
                y += 35;
                rank += 1;
            }

            Close(FileScores);
        }

        /// <summary>
        /// Unlike DrawRules, each line of information.txt is drawn left-aligned by its own TextOut
        /// at x = 50, starting at y = 50 and moving 25 pixels lower per line, so the third line
        /// sits at y = 100. Long lines are not wrapped.
        /// </summary>
        public static void DrawInformation()
        {
            var FileInf = default(Text);
            TextFileInit(ref FileInf);
            int h;
            var s = "";

            State = "Information";
            ClearWindow(Color.Black);
            drawButton(300, 450, 500, 500, 6);

            Assign(FileInf, "information.txt");
            SetFontSize(16);
            SetFontColor(Color.White);
            Reset(FileInf);

            h = 50;

            while (!Eof(FileInf))
            {
                Readln(FileInf, ref s);
                TextOut(50, h, s);
                h += 25;
            }

            Close(FileInf);
        }

        /// <summary>
        /// On Enter active is restored to the screen's own button before the menu is redrawn, so
        /// that button is highlighted.
        /// </summary>
        public static void KeyDownRules(int key)
        {
            if (key == (int)Keys.Enter)
            {
                active = 2;
                DrawMenu();
            }
        }

        /// <summary>
        /// Any key other than Enter is ignored; Enter returns the selection to button 3 and redraws
        /// the menu.
        /// </summary>
        public static void KeyDownScore(int key)
        {
            if (key == (int)Keys.Enter)
            {
                active = 3;
                DrawMenu();
            }
        }

        /// <summary>
        /// Works like KeyDownScore, except the selection returns to button 4.
        /// </summary>
        public static void KeyDownInformation(int key)
        {
            if (key == (int)Keys.Enter)
            {
                active = 4;
                DrawMenu();
            }
        }
    }

    public class MenuScreenAttribute : System.Attribute
    {
        public MenuScreenAttribute() { }
    }
}
