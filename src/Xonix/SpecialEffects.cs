/*
 * Draws the moving background, the full-screen help image and a curtain transition that closes to
 * black and then opens again. All three are drawn in one SpriteBatch pass in Draw, which also
 * advances their timers and the background chunks, so the animations move once per drawn frame.
 * Update creates the chunks lazily on its first call, so Draw depends on at least one Update
 * having run first. FullScreenOverlay and RunDarkLightAnimation only reset a timer and set a flag;
 * the next Draw calls do the work. Closing the help image hands control back to the menu through
 * game.EnableMenu.
 */
using System;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Xonix
{
    // Draws the moving background chunks, the full screen help overlay and
    // the dark and light curtain transition.
    public partial class SpecialEffects : GameComponent, IDrawable
    {
        // State of the overlay and the curtain animations, and the background chunks.
        private FullScreenOverlay screenOverlay;
        private GameScreenCurtain screenCurtain;

        /// <summary>
        /// Null until the first Update; Draw indexes it without a check.
        /// </summary>
        private MorphingChunk[] backgroundChunks;

        // Game, graphics, and bitmap attributes.
        private XonixGame game;
        private SpriteBatch spriteBatch;
        public Texture2D Blank { get; internal set; } 
        public Texture2D FullScreenOverlayImage { get; internal set; } 

        public SpecialEffects(Microsoft.Xna.Framework.Game game)
            : base(game)
        {
            this.game = (XonixGame)game;

            screenOverlay = new FullScreenOverlay();
            screenCurtain = new GameScreenCurtain();
        }

        public override void Initialize()
        {
            base.Initialize();

            spriteBatch = new SpriteBatch(game.GraphicsDevice);
        }

        // Create the background chunks on the first update
        public override void Update(GameTime gameTime)
        {
            if (backgroundChunks == null)
            {
                // Each chunk's values depend on its index. Chunk 0 starts at (10,10), is 50×50
                // with speed 2.2 and ratio 1.2; chunk 1 starts at (110,110), is 60×60 with speed
                // 2.0 and ratio 1.3.
                backgroundChunks = new MorphingChunk[EffectsCount];

                for (int i = 0; i < backgroundChunks.Length; i++)
                {
                    backgroundChunks[i] = new MorphingChunk()
                    {
                        SourceRect = new Rectangle(10 + i * 100, 10 + i * 100, 50 + i * 10, 50 + i * 10),
                        Speed = new Vector2(2.2f - i * 0.2f, 2.2f - i * 0.2f),
                        RegionHeightRatio = 1.2f + i * 0.1f,
                        RegionWidthRatio = 1.2f + i * 0.1f
                    };

                }

            }
            base.Update(gameTime);
        }

        // Draw the background, the overlay and the curtain
        public void Draw(GameTime gameTime)
        {
            spriteBatch.Begin();

            #region Background
            for (int i = 0; i < backgroundChunks.Length; i++)
            {
                // The grey level drops by 0.2 per chunk: chunk 0 is drawn at 0.2 grey and chunk 1
                // at black.
                spriteBatch.Draw(Blank,
                     new Rectangle(backgroundChunks[i].SourceRect.X,
                                    backgroundChunks[i].SourceRect.Y,
                                    backgroundChunks[i].SourceRect.Width,
                                    backgroundChunks[i].SourceRect.Height),
                    new Color(0.2f - i * 0.2f, 0.2f - i * 0.2f, 0.2f - i * 0.2f));

                // MORPH AND UPDATE THE BACKGROUND, so that it "moves around"

                backgroundChunks[i].Morph(0.3f);
                // The chunk is moved inside Draw, after it has been drawn, so the new position
                // shows on the next frame.
                backgroundChunks[i].Update(gameTime);
            }
            #endregion

            #region Fullscreen Overlay
            if (screenOverlay.Active)
            {
                // Input for closing the overlay is read here rather than in Update, so it is
                // checked only while the overlay is being drawn.
                GamePadState gamePad = GamePad.GetState(PlayerIndex.One);
                KeyboardState keyboard = Keyboard.GetState();

                // Show the image
                spriteBatch.Draw(FullScreenOverlayImage, new Rectangle(100, 70, game.GraphicsDevice.Viewport.Width - 200, game.GraphicsDevice.Viewport.Height - 140), Color.White);

                // Active handling -- stop showing image when necessary. The Enter or A press that
                // opened it must be let go before a press closes it.
                screenOverlay.Milliseconds += gameTime.ElapsedGameTime.Milliseconds;
                // The overlay closes when its time runs out, or when Start, A, B, X, Y or Enter is
                // pressed after KeysReleased has been set.
                if (screenOverlay.Milliseconds >= screenOverlay.TotalMilliseconds
                    || screenOverlay.KeysReleased && (gamePad.Buttons.Start == ButtonState.Pressed
                    || gamePad.Buttons.A == ButtonState.Pressed
                    || gamePad.Buttons.B == ButtonState.Pressed
                    || gamePad.Buttons.X == ButtonState.Pressed
                    || gamePad.Buttons.Y == ButtonState.Pressed
                    || keyboard.IsKeyDown(Keys.Enter)))
                {
                    // Re-enabling the menu is the only route back from the help screen.
                    game.EnableMenu();
                    screenOverlay.Active = false;
                }
                // This runs after the close check, so the frame on which A and Enter are first
                // seen released cannot also close the overlay; the press has to come on a later
                // frame.
                if (gamePad.Buttons.A == ButtonState.Released && keyboard.IsKeyUp(Keys.Enter))
                    screenOverlay.KeysReleased = true;
            }
            #endregion

            #region Darkness and Light curtain
            if (screenCurtain.Active)
            {
                screenCurtain.Milliseconds += gameTime.ElapsedGameTime.Milliseconds;
                // Fraction of the transition elapsed, going from 0 to 1 over TotalMilliseconds.
                float percentComplete = (float)screenCurtain.Milliseconds / screenCurtain.TotalMilliseconds;

                // If it's the second half of playtime -- the "opening" of the dark curtain.
                if (screenCurtain.Milliseconds > screenCurtain.TotalMilliseconds / 2)
                {
                    // In the second half each black panel shrinks to (1 - percentComplete) of the
                    // width. At 75% on a 1920-wide viewport, each side is 480 pixels wide.
                    spriteBatch.Draw(Blank,
                        new Rectangle(
                            0,  0,
                            (int)((1 - percentComplete) * game.GraphicsDevice.Viewport.Width),
                            game.GraphicsDevice.Viewport.Height),
                       new Color(0, 0, 0));

                    spriteBatch.Draw(Blank,
                        new Rectangle(
                            game.GraphicsDevice.Viewport.Width - (int)((1 - percentComplete) * game.GraphicsDevice.Viewport.Width), 0,
                            (int)((1 - percentComplete) * game.GraphicsDevice.Viewport.Width),
                            game.GraphicsDevice.Viewport.Height),
                       new Color(0, 0, 0));
                }
                else
                {
                    // darkening curtain coming from both sides
                    spriteBatch.Draw(Blank,
                        new Rectangle(
                            0,  0,
                            (int)(percentComplete * game.GraphicsDevice.Viewport.Width),
                            game.GraphicsDevice.Viewport.Height),
                       new Color(0, 0, 0));

                    // In the first half each panel grows to percentComplete of the width, so the
                    // two panels meet at 50% (960 pixels each at 1920 wide). The screen is fully
                    // black at the midpoint, while the screen change happens underneath.
                    spriteBatch.Draw(Blank,
                        new Rectangle(
                            game.GraphicsDevice.Viewport.Width - (int)(percentComplete * game.GraphicsDevice.Viewport.Width),
                            0,
                            (int)(percentComplete * game.GraphicsDevice.Viewport.Width),
                            game.GraphicsDevice.Viewport.Height),
                       new Color(0, 0, 0));
                }

                // Resetting Milliseconds here means a later RunDarkLightAnimation starts from zero
                // even without its own reset.
                if (screenCurtain.Milliseconds >= screenCurtain.TotalMilliseconds)
                {
                    screenCurtain.Active = false;
                    screenCurtain.Milliseconds = 0;
                }
            }
            #endregion

            spriteBatch.End();
        }

        public void FullScreenOverlay()
        {
            screenOverlay.Milliseconds = 0;
            // Clearing KeysReleased stops the Enter or A press that chose "How to play?" from
            // closing the image at once.
            screenOverlay.KeysReleased = false;
            screenOverlay.Active = true;
        }

        public void RunDarkLightAnimation()
        {
            // Calling this again restarts the transition from the closing phase.
            screenCurtain.Milliseconds = 0;
            screenCurtain.Active = true;
        }



        public int DrawOrder
        {
            get { return 1; }
        }

        public event EventHandler<EventArgs> DrawOrderChanged;

        public bool Visible
        {
            // Always visible, so the background chunks are drawn on every screen.
            get { return true; }
        }

        public event EventHandler<EventArgs> VisibleChanged;
    }

}
