/*
 * Creates the game's four components (menu, level screen, message overlay and effects) and loads
 * their content. It switches between screens by setting ActiveComponent and the components'
 * Enabled flags. Menu choices arrive through gameMenu_ItemSelected, which swaps the menu's item
 * window, opens the help overlay, quits, or starts a level behind the curtain transition. The
 * audio engine is built in Initialize and updated every frame. The internal methods let other
 * components show or hide messages, return to the menu, run the curtain or play sound cues.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Xonix
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class XonixGame : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        Menu gameMenu;
        LevelScreen levelScreen;
        MessageComponent message;

        SpecialEffects animations;

        /// <summary>
        /// These are created in Initialize, so PlayCue and Update only work after it has run.
        /// </summary>
        public AudioEngine sound;
        public SoundBank sndb;
        public WaveBank wb;

        /// <summary>
        /// Menu.Visible compares itself with this property, so setting it decides which screen is
        /// drawn.
        /// </summary>
        public GameComponent ActiveComponent { get; private set; }

        public XonixGame()
        {
            graphics = new GraphicsDeviceManager(this);

            graphics.PreferredBackBufferWidth = 1920;
            graphics.PreferredBackBufferHeight = 1200;
            graphics.ToggleFullScreen();

            Content.RootDirectory = "Content";

            // The components are built here so LoadContent can assign their textures, and they are
            // added to Components so the framework initializes, updates and draws them.
            CreateGameComponents();
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // base.Initialize initializes every component (creating their SpriteBatches) and calls
            // LoadContent before the menu is made the active screen.
            base.Initialize();
            ActiveComponent = gameMenu;

            // SOUND CODE
            sound = new AudioEngine("Content\\xonix.xgs");
            wb = new WaveBank(sound, "Content\\Wave Bank.xwb");
            sndb = new SoundBank(sound, "Content\\Sound Bank.xsb");

            sndb.PlayCue("background");
            // END SOUND
        }

        private void CreateGameComponents()
        {
            gameMenu = new Menu(this);
            // Indices 0 to 2 form the main menu and 3 to 5 the "New game" sub-menu. The cases in
            // gameMenu_ItemSelected depend on this order.
            gameMenu.Items.Add("New game ...");
            gameMenu.Items.Add("How to play?");
            gameMenu.Items.Add("Quit");
            gameMenu.Items.Add("1 player game");
            gameMenu.Items.Add("2 players game");
            gameMenu.Items.Add("Back ...");
            gameMenu.ItemsRegionStart = 0;
            gameMenu.ItemsRegionEnd = 2;
            gameMenu.ItemSelected += new EventHandler(gameMenu_ItemSelected);

            gameMenu.Enabled = true;
            this.Components.Add(gameMenu);

            levelScreen = new LevelScreen(this);
            levelScreen.Enabled = false;
            this.Components.Add(levelScreen);

            message = new MessageComponent(this);
            // The message component stays enabled even while hidden, so its Update keeps expiring
            // timeouts and raising VisibleChanged.
            message.Enabled = true;
            this.Components.Add(message);

            animations = new SpecialEffects(this);
            animations.Enabled = true;
            this.Components.Add(animations);
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            
            gameMenu.Background = Content.Load<Texture2D>("menuBackground");
            gameMenu.Font = Content.Load<SpriteFont>("normalFont");

            levelScreen.Block = Content.Load<Texture2D>("block");
            levelScreen.Spider = Content.Load<Texture2D>("spider");
            levelScreen.Enemy = Content.Load<Texture2D>("enemy");
            levelScreen.Font = gameMenu.Font;

            message.Font = Content.Load<SpriteFont>("bigFont");
            message.Blank = Content.Load<Texture2D>("blank");
            
            animations.Blank = Content.Load<Texture2D>("blank");
            animations.FullScreenOverlayImage = Content.Load<Texture2D>("help");
        }

        /// <summary>
        /// timeout is compared against the total game time in milliseconds, so it is an absolute
        /// deadline rather than a duration. For example, to show a message at 10000 ms for two
        /// seconds, pass 12000. A timeout of zero or less never expires and stays up until
        /// HideMessage is called.
        /// </summary>
        internal void ShowMessage(string text, double timeout)
        {
            message.Message = text;
            message.CountDown = timeout;
        }

        internal void HideMessage()
        {
            message.CountDown = double.PositiveInfinity;
        }

        /// <summary>
        /// Makes the menu the active screen again but keeps its current item window and selection.
        /// </summary>
        internal void EnableMenu()
        {
            this.ActiveComponent = gameMenu;
            this.gameMenu.Enabled = true;
        }

        internal void gameMenu_ItemSelected(object sender, EventArgs e)
        {
            // Selections are ignored unless the menu is the active screen.
            if (ActiveComponent == gameMenu)
            {
                switch (gameMenu.SelectedIndex)
                {
                    case 0: //NEW GAME
                        // Switches the window to the sub-menu. Menu.Update then moves the
                        // selection from 0 up to 3.
                        gameMenu.ItemsRegionStart = 3;
                        gameMenu.ItemsRegionEnd = 5;
                        break;
                    case 1: //HOW TO PLAY (shows the help image)
                        // The menu stops reading input while the overlay is shown, but it stays
                        // visible because it is still the ActiveComponent.
                        gameMenu.Enabled = false;
                        animations.FullScreenOverlay();
                        break;
                    case 2: //QUIT - exits the game
                        Exit();
                        break;
                    case 3: //1 PLAYER GAME
                        // Enables the level screen, disables the menu and starts the curtain, so
                        // the switch of screens happens while the curtain is closing.
                        levelScreen.Reset(30, 20, 1);
                        levelScreen.Enabled = true;
                        this.gameMenu.Enabled = false;
                        ActiveComponent = levelScreen;
                        animations.RunDarkLightAnimation();
                        break;
                    case 4: //2 PLAYER GAME
                        levelScreen.Reset(30, 20, 2);
                        levelScreen.Enabled = true;
                        this.gameMenu.Enabled = false;
                        ActiveComponent = levelScreen;
                        animations.RunDarkLightAnimation();
                        break;
                    case 5: //BACK
                        gameMenu.ItemsRegionStart = 0;
                        gameMenu.ItemsRegionEnd = 2;
                        // The selection is reset here; otherwise the clamp would leave it at 2,
                        // the end of the new window.
                        gameMenu.SelectedIndex = 0;
                        break;
                }
            }

        }


        // Begin running the "dark and light" curtain animation
        internal void DarkAndLight()
        {
            animations.RunDarkLightAnimation();
        }

        internal void PlayCue(string name)
        {
            // Used by Level.KillPlayer for the "died" cue; it needs sndb from Initialize.
            sndb.PlayCue(name);
        }

        /// <summary>
        /// Updates the game's state
        /// </summary>
        protected override void Update(GameTime gameTime)
        {
            // The audio engine is pumped before the components update on every frame.
            sound.Update();
            base.Update(gameTime);
        }
        
        
        /// <summary>
        /// Draws the game
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {
            // Clear the screen every cycle
            GraphicsDevice.Clear(Color.CornflowerBlue);

            // base.Draw draws each visible component in DrawOrder, so the message (1024) is drawn
            // after the menu and effects (1).
            base.Draw(gameTime);
        }
    }
}
