/*
 * Draws two timed overlays: a black flash that fades out over 500 ms after RunDarkLightAnimation,
 * and a full-screen image that FullScreenOverlay slides in from the right over one second. Update
 * advances both timers and lets Space or the first gamepad's B button dismiss the image and call
 * EnableMenu; Draw reads the same two fields.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Xonix
{
    /// <summary>
    /// This is a game component that implements IDrawable.
    /// </summary>
    public class SpecialEffects : GameComponent, IDrawable
    {
        private Game game;
        private SpriteBatch spriteBatch;

        public Texture2D Blank { get; internal set; }
        public Texture2D FullScreenOverlayImage { get; internal set; }

        /// <summary>
        /// Milliseconds left of the fade; alpha is darkLight / 500, so 250 ms left draws black at
        /// half opacity.
        /// </summary>
        private float darkLight = 0;
        /// <summary>
        /// Slide position as a fraction of screen width: -1 hides the image, 1 places it just off
        /// the right edge and 0 covers the screen, where it stays until dismissed.
        /// </summary>
        private float fullScreenOverlay = -1;
        
        public SpecialEffects(Game game)
            : base(game)
        {
            this.game = game;
        }

        public override void Initialize()
        {
            base.Initialize();
            spriteBatch = new SpriteBatch(game.GraphicsDevice);
        }

        public override void Update(GameTime gameTime)
        {
            if (darkLight > 0)
            {
                darkLight -= (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                if (darkLight < 0) darkLight = 0;
            }

            // Dismissal works even mid-slide, and setting -1 stops the slide step below from
            // running.
            if (fullScreenOverlay != -1 &&
                (GamePad.GetState(PlayerIndex.One).Buttons.B == ButtonState.Pressed ||
                Keyboard.GetState().IsKeyDown(Keys.Space)))
            {
                fullScreenOverlay = -1;
                ((XonixGame)game).EnableMenu();
            }

            if (fullScreenOverlay > 0)
            {
                fullScreenOverlay -= (float)gameTime.ElapsedGameTime.TotalMilliseconds * 0.001f;
                if (fullScreenOverlay < 0) fullScreenOverlay = 0;
            }

            base.Update(gameTime);
        }

        public void Draw(GameTime gameTime)
        {
            spriteBatch.Begin();
            if (darkLight > 0)
                spriteBatch.Draw(Blank, new Rectangle(0, 0, game.GraphicsDevice.Viewport.Width, game.GraphicsDevice.Viewport.Height),
                    new Color(0, 0, 0, darkLight / 500.0f));
            if (fullScreenOverlay >= 0)
                spriteBatch.Draw(FullScreenOverlayImage, new Rectangle((int)(fullScreenOverlay * game.GraphicsDevice.Viewport.Width), 0, 
                    game.GraphicsDevice.Viewport.Width, game.GraphicsDevice.Viewport.Height), Color.White);
            spriteBatch.End();
        }

        public void RunDarkLightAnimation()
        {
            darkLight = 500;
        }

        public void FullScreenOverlay()
        {
            fullScreenOverlay = 1.0f;
        }

        #region IDrawable Members

        public int DrawOrder
        {
            // Above LevelScreen's 1, so these overlays draw over the level.
            get { return 1025; }
        }

        public bool Visible
        {
            get { return true; }
        }

        public event EventHandler VisibleChanged;

        public event EventHandler DrawOrderChanged;

        #endregion
    }
}
