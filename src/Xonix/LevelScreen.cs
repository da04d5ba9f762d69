/*
 * Runs and draws one level of the game, keeping all positions in tile units and turning them into
 * pixels only in Draw. Reset must be called before the first Update or Draw, as it creates the
 * Level and derives tile size, grid offset and speed scale from the viewport. Each Update handles
 * pause and exit, moves enemies and then players over the shared Level tiles, tests enemy–player
 * contact and then checks for the end of the level. Draw paints tiles, enemies, players and the
 * score, level and taken-area texts, using textures and a font that must be assigned first.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Xonix
{
    /// <summary>
    /// This is a game component that implements IDrawable.
    /// </summary>
    public class LevelScreen : GameComponent, IDrawable
    {
        private XonixGame game;
        private SpriteBatch spriteBatch;
        private Level level;
        /// <summary>
        /// bounds is the viewport size in pixels; leftTop is the pixel position of tile (0, 0).
        /// </summary>
        private Vector2 bounds, leftTop;
        private int tileSize;
        private Rectangle safeArea;
        private float screenSizeRatio;

        public Texture2D Block { get; internal set; }
        public Texture2D Spider { get; internal set; }
        public Texture2D Enemy { get; internal set; }
        public SpriteFont Font { get; internal set; }

        public int EnemiesCount { get; private set; }
        public bool Paused { get; private set; }

        /// <summary>
        /// Total game time in milliseconds when the end-of-level message expires; positive infinity
        /// means no countdown is running.
        /// </summary>
        private double countdown = double.PositiveInfinity;
        /// <summary>
        /// Stays true while the pause key or button is held, so holding it toggles Paused only
        /// once.
        /// </summary>
        private bool pausePressed = false;        

        public LevelScreen(Game game)
            : base(game)
        {
            // The cast throws InvalidCastException unless the game passed in is a XonixGame, whose
            // ShowMessage, PlayCue and EnableMenu are called below.
            this.game = (XonixGame)game;
        }

        public override void Initialize()
        {
            base.Initialize();
            spriteBatch = new SpriteBatch(game.GraphicsDevice);
        }

        internal void Reset(int width, int height, int playersCount)
        {
            // Every Reset starts again at one enemy, and since EnemiesCount is also drawn as the
            // level number, it shows LEVEL 1 again.
            EnemiesCount = 1;
            level = new Level(game, width, height, playersCount, EnemiesCount);

            bounds = new Vector2(game.GraphicsDevice.Viewport.Width, game.GraphicsDevice.Viewport.Height);
            // Tiles are square and sized so the grid fits in 96% of the viewport: for 1280x720 and
            // a 40x30 level, min(1228.8/40, 691.2/30) = min(30.72, 23.04), truncated to 23 pixels.
            tileSize = (int)Math.Min((bounds.X * 0.96f) / level.Width, (bounds.Y * 0.96f) / level.Height);
            // Centres the grid; with the numbers above, ((1280 - 920) / 2, (720 - 690) / 2) =
            // (180, 15).
            leftTop = new Vector2((bounds.X - tileSize * level.Width) / 2.0f, (bounds.Y - tileSize * level.Height) / 2.0f);
            safeArea = game.GraphicsDevice.Viewport.TitleSafeArea;
            // Viewport diagonal over the diagonal of 1280x1024, used to scale player speed: 1.0 at
            // 1280x1024 and about 1468.6 / 1639.2 ≈ 0.90 at 1280x720.
            screenSizeRatio = (float)(Math.Sqrt(bounds.X * bounds.X + bounds.Y * bounds.Y) / Math.Sqrt(1280.0f * 1280 + 1024 * 1024));
        }

        public override void Update(GameTime gameTime)
        {
            var ks = Keyboard.GetState();
            // Frame time in seconds, e.g. 16.7 ms becomes 0.0167, so the speeds below are in tiles
            // per second.
            var delta = (float)gameTime.ElapsedGameTime.TotalMilliseconds * 0.001f;

            // Pause input is handled even while paused so the game can be resumed. Everything
            // after this is skipped while paused, and once Escape has left the level.
            HandleGamePause(ks);

            if (Paused || !Enabled) return;

            // Enemies move first and players second, so the contact test below sees both at their
            // new positions.
            foreach (var e in level.Enemies)
                UpdateEnemy(e, delta);

            foreach (var p in level.Players)
                UpdatePlayer(p, ks, delta);

            CheckEnemyPlayersCollisions();
            HandleFinishLevel(gameTime);

            base.Update(gameTime);
        }

        private void HandleFinishLevel(GameTime gameTime)
        {
            if (level.Finished())
            {
                var aliveCount = level.Players.Count(p => p.Alive);

                // The first finished frame starts a 3000 ms countdown and shows the result; later
                // frames only wait for it to pass.
                if (countdown == double.PositiveInfinity)
                {
                    countdown = gameTime.TotalGameTime.TotalMilliseconds + 3000;
                    if (aliveCount == 0) game.ShowMessage("Failed. Try again...", countdown);
                    else game.ShowMessage("Congratulations!", countdown);
                }
                else if (gameTime.TotalGameTime.TotalMilliseconds > countdown)
                {
                    // One more enemy is added only if a player survived; otherwise the level is
                    // replayed with the same count.
                    if (aliveCount > 0) EnemiesCount++;
                    NewLevel();
                    game.DarkAndLight();
                    countdown = double.PositiveInfinity;
                }
            }
        }

        private void HandleGamePause(KeyboardState ks)
        {
            // Only the first gamepad can pause or leave; the keyboard works for everyone.
            var gps = GamePad.GetState(PlayerIndex.One);
            if (ks.IsKeyDown(Keys.Space) || gps.Buttons.Back == ButtonState.Pressed)
            {
                if (!pausePressed)
                {
                    pausePressed = true;

                    if (!Paused)
                    {
                        Paused = true;
                        game.ShowMessage("PAUSE", 0);
                    }
                    else
                    {
                        Paused = false;
                        game.HideMessage();
                    }
                }
            }
            else pausePressed = false;

            if (ks.IsKeyDown(Keys.Escape) || gps.Buttons.Start == ButtonState.Pressed)
            {
                // The level is left unpaused, with no end countdown and no message shown.
                Paused = false;
                countdown = double.PositiveInfinity;
                game.HideMessage();
                this.Enabled = false;
                game.EnableMenu();
            }
        }

        private void UpdateEnemy(Enemy e, float delta)
        {
            // The bounce test looks ahead by the same step as the move below.
            var newPos = e.Position + (delta * e.Speed);
            // Tile indices and the fraction across that tile; e.g. 5.2 gives tile 5 and fraction
            // 0.2.
            var x = (int)newPos.X;
            var y = (int)newPos.Y;
            var xf = newPos.X - x;
            var yf = newPos.Y - y;

            var collisionX = false;
            var collisionY = false;

            // Landing inside a blocked tile reverses both axes.
            if (!level.IsAccessible(x, y))
            {
                collisionX = true;
                e.Speed.X = -e.Speed.X;
                collisionY = true;
                e.Speed.Y = -e.Speed.Y;
            }
            // Within a quarter tile of a blocked neighbour the speed is pointed away from it
            // rather than flipped, so a second check cannot flip it back; e.g. at xf 0.2 with tile
            // x-1 blocked, Speed.X becomes positive.
            if (xf <= 0.25f && !level.IsAccessible(x - 1, y))
            {
                collisionX = true;
                e.Speed.X = Math.Abs(e.Speed.X);
            }
            if (xf >= 0.75f && !level.IsAccessible(x + 1, y))
            {
                collisionX = true;
                e.Speed.X = -Math.Abs(e.Speed.X);
            }
            if (yf <= 0.25f && !level.IsAccessible(x, y - 1))
            {
                collisionY = true;
                e.Speed.Y = Math.Abs(e.Speed.Y);
            }
            if (yf >= 0.75f && !level.IsAccessible(x, y + 1))
            {
                collisionY = true;
                e.Speed.Y = -Math.Abs(e.Speed.Y);
            }

            // The move uses the corrected speed, so an enemy that bounced this frame steps away
            // from the wall.
            e.Position = e.Position + (delta * e.Speed);

            if (collisionX || collisionY) game.PlayCue("click");

            // The four corners of the enemy's half-tile body, a quarter tile from its centre, so
            // every tile the body overlaps is cleared.
            level.ClearTile(e.Position.X - 0.25f, e.Position.Y - 0.25f);
            level.ClearTile(e.Position.X + 0.25f, e.Position.Y - 0.25f);
            level.ClearTile(e.Position.X - 0.25f, e.Position.Y + 0.25f);
            level.ClearTile(e.Position.X + 0.25f, e.Position.Y + 0.25f);
        }

        private void UpdatePlayer(Player p, KeyboardState ks, float delta)
        {
            if (!p.Alive) return;

            var gps = GamePad.GetState(p.ControllerIndex);
            var oldpos = p.Position;

            // 0.2 is a dead zone; stick Y is positive upward while tile Y grows downward on
            // screen, hence the subtraction.
            if (Math.Abs(gps.ThumbSticks.Left.X) > 0.2f)
                p.Position.X += delta * 9 * gps.ThumbSticks.Left.X * screenSizeRatio;

            if (Math.Abs(gps.ThumbSticks.Left.Y) > 0.2f)
                p.Position.Y -= delta * 9 * gps.ThumbSticks.Left.Y * screenSizeRatio;

            // PlayerKeys are read as right, left, down, up; keys and stick add together, so two
            // keys held together move diagonally faster than one.
            if (ks.IsKeyDown(p.PlayerKeys[0]))
                p.Position.X += delta * 9 * screenSizeRatio;
            if (ks.IsKeyDown(p.PlayerKeys[1]))
                p.Position.X -= delta * 9 * screenSizeRatio;
            if (ks.IsKeyDown(p.PlayerKeys[2]))
                p.Position.Y += delta * 9 * screenSizeRatio;
            if (ks.IsKeyDown(p.PlayerKeys[3]))
                p.Position.Y -= delta * 9 * screenSizeRatio;

            // Rotation changes only when the player moved; moving down gives Atan2(0, dy) = 0 and
            // moving right gives Atan2(-dx, 0) = -π/2.
            if (oldpos != p.Position)
                p.Rotation = (float)Math.Atan2(oldpos.X - p.Position.X, p.Position.Y - oldpos.Y);

            // Clamping 0.1 inside the level keeps the truncated indices below within 0..Width-1
            // and 0..Height-1.
            if (p.Position.X < 0.1f) p.Position.X = 0.1f;
            if (p.Position.X > level.Width - 0.1f) p.Position.X = level.Width - 0.1f;
            if (p.Position.Y < 0.1f) p.Position.Y = 0.1f;
            if (p.Position.Y > level.Height - 0.1f) p.Position.Y = level.Height - 0.1f;

            int x = (int)p.Position.X, y = (int)p.Position.Y;
            // On a tile IsAccessible allows, a Free tile joins this player's trail, while a
            // non-Free tile owned by another index kills this player.
            if (level.IsAccessible(x, y))
            {
                if (level.Tiles[x, y].State == TileState.Free)
                {
                    level.Tiles[x, y].State = TileState.InConstruction;
                    level.Tiles[x, y].OwnerIndex = p.Index;
                    p.Construction = true;
                }
                else if (level.Tiles[x, y].OwnerIndex != p.Index)
                {
                    level.KillPlayer(p.Index);
                }
            }
            else if (p.Construction)
            {
                p.Construction = false;
                level.FindEmptyRegions(p.Index);
                game.PlayCue("region");
            }
        }

        private void CheckEnemyPlayersCollisions()
        {
            foreach (var e in level.Enemies)
            {
                foreach (var p in level.Players)
                    if (p.Alive && Vector2.Distance(p.Position, e.Position) < 0.5f) level.KillPlayer(p.Index);
            }
        }

        private void NewLevel()
        {
            // Same size and player count; only Points are copied by index, everything else comes
            // from the new Level.
            var newLevel = new Level(game, level.Width, level.Height, level.Players.Count, EnemiesCount);
            for (int i = 0; i < level.Players.Count; i++)
                newLevel.Players[i].Points = level.Players[i].Points;
            level = newLevel;
        }

        public void Draw(GameTime gameTime)
        {
            spriteBatch.Begin();

            for (int y = 0; y < level.Height; y++)
            {
                for (int x = 0; x < level.Width; x++)
                {
                    Color color;
                    switch (level.Tiles[x, y].State)
                    {
                        case TileState.Free: color = Color.White; break;
                        case TileState.Border: color = Color.Gray; break;
                        // Trail tiles take the owner's dark colour, taken tiles its light colour.
                        case TileState.InConstruction: color = level.Players[level.Tiles[x, y].OwnerIndex].DarkColor; break;
                        case TileState.Taken: color = level.Players[level.Tiles[x, y].OwnerIndex].LightColor; break;
                        default: throw new Exception();
                    }

                    spriteBatch.Draw(Block, new Rectangle((int)(leftTop.X + x * tileSize), (int)(leftTop.Y + y * tileSize),
                        tileSize, tileSize), color);
                }
            }

            foreach (var e in level.Enemies)
            {
                // Half a tile wide and shifted a quarter tile, so the sprite is centred on
                // Position.
                spriteBatch.Draw(Enemy, new Rectangle(
                    (int)(leftTop.X + e.Position.X * tileSize - tileSize * 0.25f), (int)(leftTop.Y + e.Position.Y * tileSize - tileSize * 0.25f),
                    (int)(tileSize * 0.5f), (int)(tileSize * 0.5f)), Color.White);
            }

            for (int i = 0; i < level.Players.Count; i++)
            {
                var p = level.Players[i];
                var color = p.Alive ? p.DarkColor : Color.DarkGray;
                // The origin at the texture's centre puts the sprite's centre at Position and
                // rotates it about that point.
                spriteBatch.Draw(Spider,
                        new Rectangle((int)(leftTop.X + p.Position.X * tileSize), (int)(leftTop.Y + p.Position.Y * tileSize), tileSize, tileSize),
                        null, color, p.Rotation, new Vector2(Spider.Width / 2.0f, Spider.Height / 2.0f), SpriteEffects.None, 0);
            }

            for (int i = 0; i < level.Players.Count; i++)
            {
                var text = String.Format("Player {0}: {1}", i + 1, level.Players[i].Points);
                var size = Font.MeasureString(text);
                var color = level.Players[i].Alive ? level.Players[i].DarkColor : Color.Gray;
                spriteBatch.DrawString(Font, text, new Vector2(
                    safeArea.Left + (i + 0.5f) * (safeArea.Width / level.Players.Count) - size.X * 0.5f, safeArea.Top), color);
            }

            var levelText = String.Format("LEVEL {0}", EnemiesCount);
            var levelSize = Font.MeasureString(levelText);
            spriteBatch.DrawString(Font, levelText, new Vector2(safeArea.Left, safeArea.Bottom - levelSize.Y), Color.White);

            // TakenArea is a fraction; 0.753 shows as 75% taken.
            string takenText = String.Format("{0:N0}% taken", level.TakenArea * 100);
            var takenSize = Font.MeasureString(takenText);
            spriteBatch.DrawString(Font, takenText, new Vector2(safeArea.Right - takenSize.X, safeArea.Bottom - takenSize.Y), Color.White);

            spriteBatch.End();
        }

        #region IDrawable Members

        public int DrawOrder
        {
            // Draws beneath SpecialEffects, which has the same order and is added later.
            get { return 1; }
        }

        public bool Visible
        {
            // Drawn only while this is the game's active component, whatever Enabled is.
            get { return game.ActiveComponent == this; }
        }

        public event EventHandler<EventArgs> DrawOrderChanged;

        public event EventHandler<EventArgs> VisibleChanged;

        #endregion
    }
}
