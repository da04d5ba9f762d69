/*
 * Drives whole games through the test Driver with arrow or WASD keys and checks the level rules:
 * line building, region capture and scoring, enemy bounces and kills, the 80% win, the replay
 * after a failure, and pause and escape. Each test begins through Start, then steps frames or keys
 * and reads tiles, players and messages straight off Level.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Xonix.Tests
{
    public class LevelTests
    {
        /// <summary>
        /// Starts a game and pins the first enemy at enemyAt with zero speed, so the region it sits
        /// in stays fixed however many frames a test runs.
        /// </summary>
        static Driver Start(int players, Vector2 enemyAt)
        {
            var d = new Driver();
            d.StartGame(players);
            d.Level.Enemies[0].Position = enemyAt;
            d.Level.Enemies[0].Speed = Vector2.Zero;
            return d;
        }

        /// <summary>
        /// Marks column x as an in-construction line from row 1 to Height - 2, skipping the border
        /// rows, so that together with the borders it splits the field in two without running a
        /// frame.
        /// </summary>
        static void LayLine(Level level, int x, int owner)
        {
            for (int y = 1; y < level.Height - 1; y++)
                level.Tiles[x, y] = new TileInfo { State = TileState.InConstruction, OwnerIndex = owner };
        }

        [Fact]
        public void ArrowKeysLayALineThatTakesTheRegionWithoutAnEnemy()
        {
            using var d = Start(1, new Vector2(25.5f, 15.5f));
            Assert.Contains(d.Screen, d.Drawn);
            Assert.DoesNotContain(d.Menu, d.Drawn);
            // The curtain closes in from both sides, so at its start a free tile left of the middle
            // still shows; once the bars have met, they draw back to the sides.
            Assert.Equal(Color.White, d.BottomRow[480]);
            d.Frames(40);
            Assert.Equal(Color.White, d.BottomRow[750]);
            // The first player starts on the left border at x 0.5, so moving right lays
            // construction tiles such as [2, 10].
            d.Hold(20, Keys.Right);
            Assert.Equal(TileState.InConstruction, d.Level.Tiles[2, 10].State);
            // Going up to the top border closes the line; the enemy-free side is filled, while the
            // enemy's side, e.g. [25, 15], stays free.
            d.Hold(90, Keys.Up);
            var p = d.Level.Players[0];
            Assert.True(p.Alive);
            Assert.Equal(TileState.Taken, d.Level.Tiles[2, 10].State);
            Assert.Equal(TileState.Taken, d.Level.Tiles[1, 1].State);
            Assert.Equal(0, d.Level.Tiles[1, 1].OwnerIndex);
            Assert.Equal(TileState.Free, d.Level.Tiles[25, 15].State);
            Assert.True(p.Points > 10);
            Assert.True(d.Level.TakenArea > 0.2f);
        }

        [Fact]
        public void EightyPercentTakenCongratulatesThenAddsAnEnemyAndKeepsPoints()
        {
            using var d = Start(1, new Vector2(27.5f, 10.5f));
            // With the enemy in column 27, a line in column 25 leaves columns 1 to 24 free of
            // enemies.
            LayLine(d.Level, 25, 0);
            d.Level.FindEmptyRegions(0);
            var points = d.Level.Players[0].Points;
            // One point per line tile plus one per captured tile: 18 rows of line plus a 24 by 18
            // region, 450 in all.
            Assert.Equal(18 + 24 * 18, points);
            d.Frames(1);
            Assert.True(d.Message.Visible);
            Assert.Equal("Congratulations!", d.Message.Message);
            // Once the message has gone, the next level adds an enemy and the points carry over.
            d.Frames(200);
            Assert.Equal(2, d.Screen.EnemiesCount);
            Assert.Equal(2, d.Level.Enemies.Count);
            Assert.Equal(points, d.Level.Players[0].Points);
        }

        [Fact]
        public void EnemyOnALineKillsItsOwnerFreesTheLineAndTheLevelIsReplayed()
        {
            using var d = Start(1, new Vector2(10.5f, 10.5f));
            // The enemy at 10.5, 10.5 sits on this column-10 line.
            LayLine(d.Level, 10, 0);
            d.Frames(1);
            Assert.False(d.Level.Players[0].Alive);
            // The dead player's line goes back to free, with owner -1.
            Assert.Equal(TileState.Free, d.Level.Tiles[10, 3].State);
            Assert.Equal(-1, d.Level.Tiles[10, 3].OwnerIndex);
            Assert.Equal("Failed. Try again...", d.Message.Message);
            // The level is replayed with the same single enemy and a live player.
            d.Frames(200);
            Assert.Equal(1, d.Screen.EnemiesCount);
            Assert.True(d.Level.Players[0].Alive);
            // An enemy kills through the body it shows: here it overlaps the next column's line.
            d.Level.Enemies[0].Position = new Vector2(10.9f, 10.5f);
            d.Level.Enemies[0].Speed = Vector2.Zero;
            LayLine(d.Level, 11, 0);
            d.Frames(1);
            Assert.False(d.Level.Players[0].Alive);
        }

        [Fact]
        public void EnemyBouncesOffTakenTilesAndKillsThePlayerItTouches()
        {
            using var d = Start(1, new Vector2(1.2f, 5.5f));
            // Moving left from x 1.2 puts the enemy against border column 0; after one frame its X
            // speed has turned positive.
            d.Level.Enemies[0].Speed = new Vector2(-3, 0);
            d.Frames(1);
            Assert.True(d.Level.Enemies[0].Speed.X > 0);
            d.Level.Enemies[0].Position = d.Level.Players[0].Position;
            d.Frames(1);
            Assert.False(d.Level.Players[0].Alive);
        }

        [Fact]
        public void SecondPlayerSteersWithWasdAndStepOnTheOthersLineKills()
        {
            using var d = Start(2, new Vector2(15.5f, 2.5f));
            // The second player starts at the centre of a right border tile.
            Assert.Equal(new Vector2(29.5f, 10.5f), d.Level.Players[1].Position);
            // A moves the second player left off the right border, so its line starts in column 28
            // with owner 1.
            d.Hold(10, Keys.A);
            Assert.Equal(TileState.InConstruction, d.Level.Tiles[28, 10].State);
            Assert.Equal(1, d.Level.Tiles[28, 10].OwnerIndex);
            // Putting player 0 onto player 1's line kills player 0 only.
            d.Level.Players[0].Position = new Vector2(28.5f, 10.5f);
            d.Frames(1);
            Assert.False(d.Level.Players[0].Alive);
            Assert.True(d.Level.Players[1].Alive);
        }

        [Fact]
        public void SpacePausesAndResumesAndEscapeReturnsToTheMenu()
        {
            using var d = Start(1, new Vector2(25.5f, 15.5f));
            d.Press(Keys.Space);
            Assert.True(d.Screen.Paused);
            Assert.Equal("PAUSE", d.Message.Message);
            d.Hold(10, Keys.Right);
            // While paused, holding Right leaves the player at its starting X of 0.5.
            Assert.Equal(0.5f, d.Level.Players[0].Position.X);
            d.Press(Keys.Space);
            Assert.False(d.Screen.Paused);
            Assert.False(d.Message.Visible);
            // Pausing again before Escape shows that returning to the menu clears both the pause
            // and the message.
            d.Press(Keys.Space);
            d.Press(Keys.Escape);
            Assert.Same(d.Menu, d.Game.ActiveComponent);
            Assert.True(d.Menu.Enabled);
            Assert.False(d.Screen.Paused);
            Assert.False(d.Message.Visible);
            // Enter on the still highlighted "1 player game" starts a game that is not paused.
            d.Press(Keys.Enter);
            d.Hold(10, Keys.Right);
            Assert.True(d.Level.Players[0].Position.X > 0.5f);
        }
    }
}
