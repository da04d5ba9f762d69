using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;

namespace Xonix
{
    //Represents a player in the game -- functions as the "spider" responsible for constructing the lines on the board! 
    public class Player
    {

        // --- Attributes ---

        public Vector2 Position; // Player position
        public int Index {get; private set;}  // The index of the player
        public PlayerIndex ControllerIndex { get; private set; } // the player's index on the controller
        public Keys[] PlayerKeys { get; private set; }  // what keys on the keyboard controll the player
        public Color LightColor { get; private set; }  // Light shade of the player's color
        public Color DarkColor { get; private set; } // Dark shade of the player's color
        public bool Alive {get; internal set;} // Whether or not the player's still living
        public int Points { get; internal set; }

        // Rotation of the sprite when drawn on-screen, indicating the direction of motion.
        public float Rotation { get; internal set; } 

        // Whether the player is currently constructing a line.
        public bool Construction {get; internal set;}

        
        public Player(Level level, int index)
        {
            switch (index)
            {
                case 0:
                    // Player 0 starts on the left border, in the middle of the row; the 0.5 offset
                    // places it at the tile centre.
                    this.Position = new Vector2(0.5f, level.Height / 2 + 0.5f);
                    this.LightColor = new Color(1.0f, 0.6f, 0.6f);
                    this.DarkColor = Color.Red;
                    ControllerIndex = PlayerIndex.One;
                    this.PlayerKeys = new Keys[] { Keys.Right, Keys.Left, Keys.Down, Keys.Up };
                    break;
                case 1:
                    // Player 1 starts on the right border column, Width - 1, at the tile centre.
                    this.Position = new Vector2(level.Width - 0.5f, level.Height / 2 + 0.5f);
                    this.LightColor = new Color(0.6f, 0.6f, 1.0f);
                    this.DarkColor = Color.Blue;
                    ControllerIndex = PlayerIndex.Two;
                    // Player 1 steers with D, A, S and W, which follow the Right, Left, Down, Up
                    // order of player 0's keys.
                    this.PlayerKeys = new Keys[] { Keys.D, Keys.A, Keys.S, Keys.W };
                    break;
                default:
                    // Only two players are supported; any other index throws.
                    throw new ArgumentException("index");
            }

            this.Index = index;
            this.Alive = true;
            this.Rotation = 0;
            this.Construction = false;
            Points = 0;
        }

    }
}
