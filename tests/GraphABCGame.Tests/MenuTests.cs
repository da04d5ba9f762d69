/*
 * xUnit tests of the menu and the rules and score screens, run against the real GraphABC window
 * and the data files in the output folder. The static constructor sets the working folder and
 * opens the window once; GameTests triggers it too. The tests call Menu's key handlers with Keys
 * values (87 W, 83 S, 13 Enter). They then check Menu.State, the active button, the drawn bitmap
 * and the contents of Scores.dat.
 */
using System;
using System.IO;
using Xunit;
using static PABCSystem.PABCSystem;
using ScoreRecord = Menu_implementation______.Menu_implementation______.ScoreRecord;

namespace GraphABCGame.Tests
{
    /// <summary>
    /// Needs an X display (xvfb-run): the screens draw through the GraphABC window, and open their
    /// data files from the output folder.
    /// </summary>
    public class MenuTests
    {
        static MenuTests()
        {
            // Relative names such as rules.txt and Scores.dat now resolve against the test output
            // folder.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            GraphABC_implementation______.GraphABC_implementation______.InitModuleEntry();
        }

        [Fact]
        public void WAndSWrapAround()
        {
            Menu_implementation______.Menu_implementation______.ResetActiveButton();
            Menu.Menu.KeyDownMenu(87);
            Assert.Equal(5, Menu.Menu.active);
            // S from button 5 gives button 1, so the bottom of the menu wraps to the top.
            Menu.Menu.KeyDownMenu(83);
            Assert.Equal(1, Menu.Menu.active);
        }

        [Theory]
        [InlineData(2, "Rules")]
        [InlineData(3, "Score")]
        [InlineData(4, "Information")]
        public void EnterOpensScreenAndEnterReturns(int button, string state)
        {
            Menu.Menu.DrawMenu();
            Menu.Menu.active = button;
            Menu.Menu.KeyDownMenu(13);
            Assert.Equal(state, Menu.Menu.State);
            // The handler for the opened screen is picked by button - 2: 2 is Rules, 3 is Score
            // and 4 is Information.
            new Action<int>[] { Menu.Menu.KeyDownRules, Menu.Menu.KeyDownScore, Menu.Menu.KeyDownInformation }[button - 2](13);
            Assert.Equal("Menu", Menu.Menu.State);
            Assert.Equal(button, Menu.Menu.active);
        }

        [Fact]
        public void RulesLinesStandOneUnderAnother()
        {
            var rules = File.ReadAllText("rules.txt");
            // Two short lines replace the rules, and finally restores the original file even if
            // drawing throws.
            File.WriteAllText("rules.txt", "A\nB\n");
            try { Menu.Menu.DrawRules(); }
            finally { File.WriteAllText("rules.txt", rules); }
            // The rows of the rules box that hold white text.
            var bitmap = GraphABC_implementation______.GraphABC_implementation______.BackBitmap;
            // Scans x 350..449 and y 0..399 for pixels whose red component is above 128. top
            // starts at 400 and bottom at 0, so if no text is found the difference is negative and
            // the test fails.
            int top = 400, bottom = 0;
            for (int y = 0; y < 400; y++)
                for (int x = 350; x < 450; x++)
                    if (bitmap.GetPixel(x, y).R > 128) { top = Math.Min(top, y); bottom = Math.Max(bottom, y); }
            // Text spanning more than one line height shows that B was drawn below A rather than
            // on the same row.
            Assert.True(bottom - top > GraphABC.GraphABC.TextHeight("A"), $"text rows {top}..{bottom}");
        }

        static PABCSystem.TypedFile OpenScores()
        {
            var f = default(PABCSystem.TypedFile);
            TypedFileInit(ref f, typeof(ScoreRecord), 11, new int[] { 10 });
            Assign(f, "Scores.dat");
            Reset(f);
            return f;
        }

        [Fact]
        public void ScoreBoardKeepsBestTenInOrder()
        {
            File.WriteAllBytes("Scores.dat", new byte[0]);
            ScoreBoard.ScoreBoard.addnew("First", 0);
            var f = OpenScores();
            Assert.Equal(1, FileSize(f));
            Close(f);
            // Scores 7, 2, 9, 4, 11, 6, 1, 8, 3, 10, 5 for Player1..Player11.
            for (int i = 1; i <= 11; i++)
                ScoreBoard.ScoreBoard.addnew("Player" + i, i * 7 % 12);
            f = OpenScores();
            // Of the twelve entries, only the ten best remain, highest first: Player5 with 11,
            // then 10 down to 2. First with 0 and Player7 with 1 are dropped.
            Assert.Equal(10, FileSize(f));
            var r = (ScoreRecord)TypedFileRead(f);
            Assert.Equal("Player5", r.Nick);
            for (int score = 10; score >= 2; score--)
                Assert.Equal(score, ((ScoreRecord)TypedFileRead(f)).Score);
            Close(f);
            // Drawing the board reads the file and switches State to Score.
            Menu.Menu.DrawScoreBoard();
            Assert.Equal("Score", Menu.Menu.State);
        }
    }
}
