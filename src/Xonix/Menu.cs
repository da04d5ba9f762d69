/*
 * Runs the on-screen menu, reading gamepad one and the keyboard on each Update. Only the items
 * from ItemsRegionStart to ItemsRegionEnd are live: SelectedIndex moves inside that window and
 * wraps at either end, and Draw renders just those items. Pressing A or Enter raises ItemSelected,
 * and the handler may swap the window to show a sub-menu. The btnPressed latch allows one action
 * per press. Visible depends on the game's ActiveComponent, so the menu is drawn only while it is
 * the active screen.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Xonix
{
    // The on-screen menu displaying the menu items, 
    // triggers events based on user input.
    public class Menu : GameComponent, IDrawable
    {
        private XonixGame game;
        private SpriteBatch spriteBatch;

        // --- Attributes ---
        public Texture2D Background { get; internal set; }
        
        public SpriteFont Font { get; internal set; }
        public List<string> Items { get; private set; }
        
        public int SelectedIndex { get; set; }

        public int ItemsRegionStart { get; set; }
        public int ItemsRegionEnd { get; set; }

        /// <summary>
        /// Line spacing for the items, set in Draw to 1.5 times the height of a space in the font.
        /// </summary>
        private float fontHeight;
        /// <summary>
        /// Set after any scroll or select, and cleared only when every input is let go, so a held
        /// key acts once rather than every frame.
        /// </summary>
        private bool btnPressed = false;
        
        public Menu(Game game)
            : base(game)
        {
            this.game = (XonixGame)game;
            Items = new List<string>();
            SelectedIndex = 0;
        }

        public override void Initialize()
        {
            base.Initialize();

            spriteBatch = new SpriteBatch(game.GraphicsDevice);
        }
        
        public override void Update(GameTime gameTime)
        {
            GamePadState gamePad = GamePad.GetState(PlayerIndex.One);
            KeyboardState keyboard = Keyboard.GetState();

            // Clamps the selection whenever the window has changed. For example, choosing "New
            // game" at index 0 switches the window to 3..5, and on the next Update the selection
            // is clamped to 3.
            if (SelectedIndex < ItemsRegionStart)
                SelectedIndex = ItemsRegionStart;
            if (SelectedIndex > ItemsRegionEnd)
                SelectedIndex = ItemsRegionEnd;

            if (!btnPressed) // SCROLLING THROUGH MENU OPTIONS
            {
                if (gamePad.ThumbSticks.Left.Y > 0.5f || keyboard.IsKeyDown(Keys.Up)) //aka, player one scrolls up
                {
                    // Wraps around the window: with a window of 3..5, Up from 3 gives 2, which is
                    // below the start, so the selection moves to 5.
                    SelectedIndex--;
                    if (SelectedIndex < ItemsRegionStart)
                        SelectedIndex = ItemsRegionEnd;
                    btnPressed = true;
                }
                else if (gamePad.ThumbSticks.Left.Y < -0.5f || keyboard.IsKeyDown(Keys.Down)) //player one scrolls down
                {
                    SelectedIndex++;
                    if (SelectedIndex > ItemsRegionEnd)
                        SelectedIndex = ItemsRegionStart;
                    btnPressed = true;
                }
                else if (gamePad.Buttons.A == ButtonState.Pressed || keyboard.IsKeyDown(Keys.Enter)) // has selected a menu item
                {
                    // The handler may move the window or change the active screen during this
                    // call; the null check lets the menu run with no subscriber.
                    if (ItemSelected != null)
                        this.ItemSelected(this, EventArgs.Empty);
                    btnPressed = true;
                }
                else
                    btnPressed = false;
            }
            else // BUTTON ALREADY PRESSED, need to let go briefly to select a menu item
            {
                // The latch clears only when the stick is back inside ±0.5 and A, Up, Down and
                // Enter are all released.
                if (Math.Abs(gamePad.ThumbSticks.Left.Y) <= 0.5f && gamePad.Buttons.A == ButtonState.Released &&
                    keyboard.IsKeyUp(Keys.Up) && keyboard.IsKeyUp(Keys.Down) && keyboard.IsKeyUp(Keys.Enter))
                {
                    btnPressed = false;
                }
            }

            base.Update(gameTime);
        }

        // Draw the menu
        public void Draw(GameTime gameTime)
        {
            spriteBatch.Begin();
            // Background
            spriteBatch.Draw(Background, new Rectangle(0, 0, game.GraphicsDevice.Viewport.Width, game.GraphicsDevice.Viewport.Height), Color.White);

            // Menu options to be included
            fontHeight = Font.MeasureString(" ").Y * 1.5f;
            // Items are stacked down from 40% of the viewport height, with the first one a line
            // lower. With a 1200-pixel viewport and a fontHeight of 30, item ItemsRegionStart is
            // drawn at y = 480 + 30 = 510.
            for (int i = ItemsRegionStart; i <= ItemsRegionEnd; i++)
            {
                Color c = (SelectedIndex == i ? Color.Yellow : Color.White);
                spriteBatch.DrawString(Font, Items[i],
                    new Vector2(game.GraphicsDevice.Viewport.Width * 0.45f, game.GraphicsDevice.Viewport.Height * 0.4f + fontHeight * (i - ItemsRegionStart) + fontHeight), c);
            }
            spriteBatch.End();
        }

        // Ignored
        public int DrawOrder
        {
            get { return 1; }
        }
        public event EventHandler<EventArgs> DrawOrderChanged;

        public bool Visible
        {
            // Only true while the game has this menu as its ActiveComponent, so the menu is hidden
            // during a level.
            get { return (game.ActiveComponent == this); }
        }

        public event EventHandler<EventArgs> VisibleChanged;

        public event EventHandler ItemSelected;
    }
}
