using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Xonix
{
    // This class displays messages related to play to the player,
    // over a darkened screen.
    public class MessageComponent : GameComponent, IDrawable
    {
        private XonixGame game;
        private SpriteBatch spriteBatch;

        // User interface font
        public SpriteFont Font { get; internal set; }

        // Used to draw a dark region behind the text
        public Texture2D Blank { get; internal set; }
        
        // How long the message lasts before being removed
        public double CountDown { get; internal set; }

        // The message displayed to the player
        public string Message { get; internal set; }

        // The color of the message
        public Color Color { get; internal set; }

        // The opacity of the "dark region" behind the message
        public float DarkFactor { get; internal set; }

        public MessageComponent(Microsoft.Xna.Framework.Game game)
            : base(game)
        {
            this.game = (XonixGame)game;
            // Starts hidden, because infinity makes Visible false.
            this.CountDown = double.PositiveInfinity;
            // A black overlay at 40% opacity behind the text.
            this.DarkFactor = 0.4f;
            this.Color = Color.White;
        }

        public override void Initialize()
        {
            base.Initialize();

            spriteBatch = new SpriteBatch(game.GraphicsDevice);
        }

        public override void Update(GameTime gameTime)
        {
            // Hides the message once the absolute game time passes CountDown; a zero or negative
            // value never expires here.
            if (gameTime.TotalGameTime.TotalMilliseconds > CountDown && CountDown > 0)
                CountDown = double.PositiveInfinity;

            // MonoGame keeps its list of visible components until one raises VisibleChanged, so it
            // is raised every frame: each component's Visible is then read again, as the screens
            // switch through ActiveComponent and this message through CountDown.
            if (VisibleChanged != null)
                VisibleChanged(this, EventArgs.Empty);

            base.Update(gameTime);
        }

        // Called when the screen needs to be drawn.
        public void Draw(GameTime gameTime)
        {
            spriteBatch.Begin();

            //dark region behind the message
            spriteBatch.Draw(Blank, new Rectangle(0, 0, game.GraphicsDevice.Viewport.Width, game.GraphicsDevice.Viewport.Height), new Color(0, 0, 0, DarkFactor));
            
            //display the message that is in the MessageComponent
            Vector2 size = Font.MeasureString(Message);
            // Centers the text within the viewport.
            spriteBatch.DrawString(Font, Message, new Vector2((game.GraphicsDevice.Viewport.Width - size.X) / 2, (game.GraphicsDevice.Viewport.Height - size.Y) / 2), Color);

            spriteBatch.End();
        }

        // Ignored
        public int DrawOrder
        {
            // Drawn after the menu and effects, which use order 1, so the message appears on top.
            get { return 1024; }
        }

        public event EventHandler<EventArgs> DrawOrderChanged;

        public bool Visible
        {
            get
            {
                // Visible only while a message is pending, so the component draws nothing when
                // hidden.
                return (CountDown < double.PositiveInfinity);
            }
        }

        public event EventHandler<EventArgs> VisibleChanged;
    }
}
