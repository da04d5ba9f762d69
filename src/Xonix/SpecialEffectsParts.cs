using System;
using Microsoft.Xna.Framework;

namespace Xonix
{
    public partial class SpecialEffects
    {
        // How many chunks move around the background.
        private const int EffectsCount = 5;
    }

    // The help image: shown while Active, closed once Milliseconds reaches TotalMilliseconds or by
    // a press once KeysReleased.
    internal class FullScreenOverlay
    {
        public bool Active, KeysReleased;
        public int Milliseconds;
        public int TotalMilliseconds = 20000;
    }

    // The dark curtain: closes during the first half of TotalMilliseconds, opens during the second.
    internal class GameScreenCurtain
    {
        public bool Active;
        public int Milliseconds;
        public int TotalMilliseconds = 1000;
    }

    // A chunk of the background: it drifts by Speed (pixels a 60th of a second), bouncing off the
    // edges of the 1920x1200 screen, while its size swings between the starting size and that size
    // times the region ratios.
    internal class MorphingChunk
    {
        public Rectangle SourceRect;
        public Vector2 Speed;
        public float RegionWidthRatio;
        public float RegionHeightRatio;

        private Vector2 position, size, startSize;
        private bool started, growing = true;

        // Grows or shrinks the chunk by amount pixels a side.
        public void Morph(float amount)
        {
            Start();
            size += new Vector2(growing ? amount : -amount);
            if (size.X >= startSize.X * RegionWidthRatio || size.Y >= startSize.Y * RegionHeightRatio)
                growing = false;
            if (size.X <= startSize.X || size.Y <= startSize.Y)
                growing = true;
            SourceRect.Width = (int)size.X;
            SourceRect.Height = (int)size.Y;
        }

        public void Update(GameTime gameTime)
        {
            Start();
            position += Speed * (float)gameTime.ElapsedGameTime.TotalMilliseconds * 0.06f;
            if (position.X < 0) Speed.X = Math.Abs(Speed.X);
            if (position.X + size.X > 1920) Speed.X = -Math.Abs(Speed.X);
            if (position.Y < 0) Speed.Y = Math.Abs(Speed.Y);
            if (position.Y + size.Y > 1200) Speed.Y = -Math.Abs(Speed.Y);
            SourceRect.X = (int)position.X;
            SourceRect.Y = (int)position.Y;
        }

        private void Start()
        {
            if (started) return;
            started = true;
            position = new Vector2(SourceRect.X, SourceRect.Y);
            size = startSize = new Vector2(SourceRect.Width, SourceRect.Height);
        }
    }
}
