using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Xonix.Tests
{
    // Runs XonixGame frame by frame as Program.Main's Run does, holding keys through MonoGame's own
    // keyboard list.
    sealed class Driver : IDisposable
    {
        public readonly XonixGame Game;

        static List<Keys> HeldKeys =>
            (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        public Driver()
        {
            // A closed game leaves MonoGame's sound system marked as started: mark it unstarted so
            // that this game opens OpenAL again.
            var state = typeof(SoundEffect).GetField("_systemState", BindingFlags.NonPublic | BindingFlags.Static);
            state.SetValue(null, Enum.ToObject(state.FieldType, 0));
            Game = new XonixGame();
            Game.Components.Add(new RowReader(Game, this));
            Game.RunOneFrame();
        }

        // A row of pixels 100 above the bottom of the last frame, as drawn before it was shown.
        // Without a window manager the window holds only the screen's bottom-left 800x480.
        public Color[] BottomRow;

        // Drawn after every other component, it reads that row of the back buffer.
        sealed class RowReader : DrawableGameComponent
        {
            readonly Driver driver;

            public RowReader(Microsoft.Xna.Framework.Game game, Driver driver) : base(game)
            {
                this.driver = driver;
                DrawOrder = int.MaxValue;
            }

            public override void Draw(GameTime gameTime)
            {
                var width = GraphicsDevice.PresentationParameters.BackBufferWidth;
                driver.BottomRow = new Color[width];
                GraphicsDevice.GetBackBufferData(new Rectangle(0, GraphicsDevice.PresentationParameters.BackBufferHeight - 100, width, 1),
                    driver.BottomRow, 0, width);
            }
        }

        public Menu Menu => Game.Components.OfType<Menu>().Single();
        public LevelScreen Screen => Game.Components.OfType<LevelScreen>().Single();
        public MessageComponent Message => Game.Components.OfType<MessageComponent>().Single();
        public Level Level =>
            (Level)typeof(LevelScreen).GetField("level", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Screen);

        // The components that MonoGame drew in the last frame.
        public IEnumerable<object> Drawn
        {
            get
            {
                var drawables = typeof(Microsoft.Xna.Framework.Game).GetField("_drawables", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game);
                return (IEnumerable<object>)drawables.GetType().GetField("_cachedFilteredItems", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(drawables);
            }
        }

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++) Game.RunOneFrame();
        }

        // Holds the keys for the frames given, then lets them go for one frame.
        public void Hold(int frames, params Keys[] keys)
        {
            HeldKeys.AddRange(keys);
            Frames(frames);
            HeldKeys.RemoveAll(keys.Contains);
            Frames(1);
        }

        public void Press(params Keys[] keys) => Hold(2, keys);

        // Chooses "New game ..." then the item of the submenu for the player count.
        public void StartGame(int players)
        {
            Press(Keys.Enter);
            if (players == 2) Press(Keys.Down);
            Press(Keys.Enter);
        }

        public void Dispose()
        {
            HeldKeys.Clear();
            Game.Dispose();
        }
    }
}
