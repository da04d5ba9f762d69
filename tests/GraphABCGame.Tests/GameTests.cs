/*
 * xUnit tests that drive the static Game.Game state directly. Helpers set up a fresh field, place
 * one ball and the player by cell, and read or write cells by reference. Single Step or
 * BallMovement calls are then checked against cell states, score, lives, area and ball speeds. The
 * last two tests run Play and GameOver on their own threads and feed keys through GraphABC's
 * handlers. Before each key they wait until the game has installed the expected handler. The
 * static constructor first runs MenuTests' one, which sets the working folder and opens the window
 * that all of these calls draw into.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Xunit;
using static PABCSystem.PABCSystem;
using G = Game.Game;
using ScoreRecord = Menu_implementation______.Menu_implementation______.ScoreRecord;

// The game and the screens share one window and static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GraphABCGame.Tests
{
    /// <summary>
    /// Cells are given as (column, row), both from -1 (the wall ring).
    /// </summary>
    public class GameTests
    {
        static GameTests()
        {
            // This forces MenuTests' static constructor to run, so the window and the working
            // folder exist even when only these tests run.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(MenuTests).TypeHandle);
        }

        /// <summary>
        /// Returns a reference, so a test can set a cell as well as read it. Both indexes are
        /// shifted by one, so (-1, -1) is the top-left wall corner.
        /// </summary>
        static ref int State(int c, int r) { return ref G.Field.NullBasedArray[c + 1].NullBasedArray[r + 1].State; }

        /// <summary>
        /// Resets lives, score, area, ball count and flags by hand, so each test chooses how many
        /// balls are in play.
        /// </summary>
        static void NewField(int balls)
        {
            G.GenerateFieldCords();
            G.lives = 3;
            G.Score = 0;
            G.AreaCounter = 0;
            G.BallCounter = balls;
            G.CircuitFlag = false;
            G.escapeFlag = false;
        }

        static void PutBall(int c, int r, int dx, int dy)
        {
            // Uses 15 pixels per cell, so a ball at cell (10, 10) sits at FieldX + 150, FieldY +
            // 150, and dx and dy of ±1 move it one cell a step.
            G.Balls.NullBasedArray[0] = new Game.BallCords { x = G.FieldX + c * 15, y = G.FieldY + r * 15, OnFieldX = c, OnFieldY = r, Xspeed = dx * 15, Yspeed = dy * 15 };
        }

        static void PutPlayer(int c, int r, int direction)
        {
            G.PlayerX = G.FieldX + c * 15;
            G.PlayerY = G.FieldY + r * 15;
            G.MoveDirection = direction;
        }

        [Fact]
        public void StepMovesPlayerOffTheWallAndLaysTrail()
        {
            NewField(0);
            // Moving down (direction 3) from the top wall row lands the player on row 0, which
            // turns to trail.
            PutPlayer(0, -1, 3);
            G.Step();
            Assert.Equal(G.FieldY, G.PlayerY);
            Assert.Equal(G.Circuit, State(0, 0));
            Assert.True(G.CircuitFlag);
            // The wall ring is as far as the player goes.
            PutPlayer(-1, -1, 1);
            G.Step();
            Assert.Equal(G.StartPlayerY, G.PlayerY);
        }

        [Fact]
        public void ClosingTrailCapturesTheBallFreeSideAndNextLevelFollows()
        {
            NewField(1);
            PutBall(10, 10, 1, 1);
            // Columns 0 and 1 plus the trail in column 2 make 3 × 24 = 72 cells to capture. The
            // ball's side stays free because the ball is in it, and the next step down reaches the
            // bottom wall and closes the trail.
            for (int r = 0; r <= 23; r++) State(2, r) = G.Circuit;
            G.CircuitFlag = true;
            PutPlayer(2, 23, 3);
            G.Step();
            Assert.Equal(72, G.AreaCounter);
            Assert.Equal(72, G.Score);
            Assert.Equal(G.Wall, State(0, 5));
            Assert.Equal(G.Wall, State(2, 5));
            Assert.Equal(G.FieldS, State(3, 5));
            Assert.Equal(G.FieldS, State(11, 11));
            Assert.False(G.CircuitFlag);

            // With the area at the goal, the next Step starts a new level: BallCounter rises to 2
            // and the captured cells are free again.
            G.AreaCounter = G.LevelArea;
            G.Step();
            Assert.Equal(2, G.BallCounter);
            Assert.Equal(G.FieldS, State(0, 5));
        }

        [Fact]
        public void BallReachingTrailCostsALifeAndWipesTrail()
        {
            NewField(1);
            // The ball at (5, 5) moving (+1, +1) steps onto the trail at (6, 6). Direction 0 keeps
            // the player still on the trail at (7, 6).
            PutBall(5, 5, 1, 1);
            State(6, 6) = G.Circuit;
            State(7, 6) = G.Circuit;
            G.CircuitFlag = true;
            PutPlayer(7, 6, 0);
            G.Step();
            Assert.Equal(2, G.lives);
            Assert.Equal(G.FieldS, State(7, 6));
            Assert.Equal(G.StartPlayerX, G.PlayerX);
        }

        [Fact]
        public void BallBouncesOffWallAndOutOfCorner()
        {
            NewField(1);
            // A ball in column 0 moving left has its X speed reversed; in the corner both speeds
            // are reversed.
            PutBall(0, 5, -1, 1);
            G.BallMovement(1);
            Assert.Equal(15, G.Balls.NullBasedArray[0].Xspeed);
            Assert.Equal(15, G.Balls.NullBasedArray[0].Yspeed);
            PutBall(0, 0, -1, -1);
            G.BallMovement(1);
            Assert.Equal(15, G.Balls.NullBasedArray[0].Xspeed);
            Assert.Equal(15, G.Balls.NullBasedArray[0].Yspeed);
        }

        /// <summary>
        /// Presses a key as the window would, once the game has handed the keys to the handler.
        /// </summary>
        static void Press(Action<int> handler, int key)
        {
            var sw = Stopwatch.StartNew();
            // The game swaps OnKeyDown as it changes screens on another thread, so this waits up
            // to 5 s for the expected handler.
            while (GraphABC.GraphABC.OnKeyDown != handler)
            {
                Assert.True(sw.ElapsedMilliseconds < 5000, "keys never went to " + handler.Method.Name);
                Thread.Sleep(5);
            }
            GraphABC.GraphABC.OnKeyDown(key);
        }

        [Fact]
        public void EscThenNResumesAndEscThenYEndsTheGame()
        {
            var play = new Thread(G.Play) { IsBackground = true };
            play.Start();
            // The key codes are Keys values: 27 is Esc, 78 is N and 89 is Y.
            Press(G.KeyDownGame, 27);
            Press(G.Escape, 78);
            Press(G.KeyDownGame, 27);
            Press(G.Escape, 89);
            Assert.True(play.Join(5000));
            Assert.True(G.exitFlag);
        }

        [Fact]
        public void GameOverTakesANameOfTenAndWritesItToScores()
        {
            // The score file starts empty, so the new entry is its first record.
            System.IO.File.WriteAllBytes("Scores.dat", new byte[0]);
            G.Score = 42;
            var over = new Thread(G.GameOver) { IsBackground = true };
            over.Start();
            Press(G.DeleteName, 0);
            foreach (var c in "Ab1-") GraphABC.GraphABC.OnKeyPress(c);
            GraphABC.GraphABC.OnKeyDown(8);
            // The expected name shows the end result: after the backspace (8), the extra letters
            // k, l and m are dropped at ten characters.
            foreach (var c in "cdefghijklm") GraphABC.GraphABC.OnKeyPress(c);
            // The name is read before Enter, because Enter ends the entry and the write follows
            // it.
            var typed = G.Name;
            GraphABC.GraphABC.OnKeyDown(13);
            Assert.True(over.Join(5000));
            Assert.Equal("Abcdefghij", typed);
            var f = default(PABCSystem.TypedFile);
            // Opens Scores.dat with the ScoreRecord layout: a 10-character Nick and an int.
            TypedFileInit(ref f, typeof(ScoreRecord), 11, new int[] { 10 });
            Assign(f, "Scores.dat");
            Reset(f);
            var r = (ScoreRecord)TypedFileRead(f);
            Close(f);
            Assert.Equal("Abcdefghij", r.Nick);
            Assert.Equal(42, r.Score);
        }
    }
}
