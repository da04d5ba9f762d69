/*
 * Holds one enemy's position, velocity and rotation as plain public fields.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;

namespace Xonix
{
    public class Enemy
    {
        public Vector2 Position;
        public Vector2 Speed;

        public float Rotation;  // Radians
    }
}
