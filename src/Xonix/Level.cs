using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Xonix
{
    /// This class manipulates the state of the game during a single level (round) of play.
    /// It keeps track of the state of the tiles (free, taken, or in construction), acts as the game's "referee", killing players
    /// if they run into construction regions, calculating a "flood fill" algorithm to find and mark taken regions, etc.
    public class Level
    {
        // Used to help calculate what regions are enclosed
        private int[,] searchMap;
        
        // The game
        private XonixGame game;

        // Level dimensions
        public int Width {get; private set;}
        public int Height { get; private set; }

        // Specifies state of each tile in the level
        public TileInfo[,] Tiles { get; private set; }

        // Players currently in the game
        public List<Player> Players { get; private set; }

        // Enemies in the level
        public List<Enemy> Enemies { get; private set; }

        // The fraction of the level that is taken
        public float TakenArea { get; private set; }

        /// <summary>
        /// Width and height are in tiles, and each must be at least 5 so enemy positions fall
        /// inside the border.
        /// </summary>
        public Level(XonixGame game, int width, int height, int playersCount, int enemiesCount)
        {
            this.game = game;
            this.Width = width;
            this.Height = height;
            this.Tiles = new TileInfo[width, height];
            searchMap = new int[width, height];

            // Create the level outline (the border of the playing space belongs to nobody, the rest is free)
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    // Only the outer ring starts as Border, which blocks like Taken, so every flood
                    // fill is bounded and never indexes outside the grid.
                    Tiles[x, y] = new TileInfo() { OwnerIndex = -1, 
                        State = (x == 0 || y == 0 || x == width - 1 || y == height - 1 ? TileState.Border : TileState.Free) };
                }
            }

            // Add any players
            this.Players = new List<Player>();
            for (int i = 0; i < playersCount; i++)
                this.Players.Add(new Player(this, i));

            // Add Enemies
            this.Enemies = new List<Enemy>();
            Random rand = new Random();
            for (int i = 0; i < enemiesCount; i++)
            {
                Enemy e = new Enemy()
                {
                    Position = new Vector2((float)rand.NextDouble() * (width - 5) + 2, (float)rand.NextDouble() * (height - 5) + 2),
                    Speed = new Vector2(((float)rand.NextDouble() * 5 + 2) * (rand.NextDouble() >= 0.5 ? -1 : 1),
                                        ((float)rand.NextDouble() * 5 + 2) * (rand.NextDouble() >= 0.5 ? -1 : 1))
                    
                };

                Enemies.Add(e);
            }
        }
        
        
        // Determines if the player can place a line in the position occupied by a given tile.
        internal bool IsAccessible(int x, int y)
        {
            // Positions outside the level count as inaccessible, which also guards against
            // out-of-range indexes.
            if (x < 0 || y < 0 || x >= Width || y >= Height)
                return false;

            return Tiles[x,y].IsAccessible();
        }

        // Kills the owner of the construction at the given position, if there is one.
        internal void ClearTile(float x, float y)
        {
            int xx = (int)x;
            int yy = (int)y;

            if (!IsAccessible(xx, yy))
                return;

            // Touching a player's open line kills the owner, whichever player or enemy touched it.
            if (Tiles[xx, yy].State == TileState.InConstruction)
                KillPlayer(Tiles[xx, yy].OwnerIndex);
        }

        // Level encapsulates all actions performed after a player is killed
        internal void KillPlayer(int playerIndex)
        {
            // Indexes into Players, so playerIndex must be a valid player index.
            Players[playerIndex].Alive = false;
            DestroyConstruction(playerIndex);
            game.PlayCue("died");
        }

        // Level destroys all player construction if a player is killed.  
        // Level should set the state of those parts to "Free".
        internal void DestroyConstruction(int playerIndex)
        {
            for (int y = 0; y < Height; y++)
            {
                for (int x = 0; x < Width; x++)
                {
                    if (Tiles[x, y].State == TileState.InConstruction && Tiles[x, y].OwnerIndex == playerIndex)
                    {
                        // The tiles become free and lose their owner so the line no longer belongs
                        // to anyone.
                        Tiles[x, y].State = TileState.Free;
                        Tiles[x, y].OwnerIndex = -1;
                    }
                }
            }
        }

        // Using a modification of the "flood fill" algorithm, Level sorts through tiles to determine
        // what regions are now entirely enclosed by a player
        internal void FindEmptyRegions(int ownerIndex)
        {
            // Generate the search map.
            
            for (int y = 0; y < this.Height; y++)
            {
                for (int x = 0; x < this.Width; x++)
                {
                    searchMap[x, y] = 0;
                    // First the owner's line is converted to Taken and each tile earns one point,
                    // so the line becomes a wall for the fill below.
                    if (this.Tiles[x,y].State == TileState.InConstruction &&
                        this.Tiles[x,y].OwnerIndex == ownerIndex)
                    {
                        this.Tiles[x, y].State = TileState.Taken;
                        this.Players[ownerIndex].Points++;
                    }
                }
            }


            // Enemy tiles are marked -1 so that any region reaching one is rejected; an enemy
            // standing on a Taken tile is not part of any fill.
            foreach (Enemy e in this.Enemies)
                searchMap[(int)e.Position.X, (int)e.Position.Y] = -1;

            // Find empty regions in the search map.
            int emptyRegionsCount = 1;
            Queue<Point> tilesToCheck = new Queue<Point>();

            for (int y = 0; y < this.Height; y++)
            {
                for (int x = 0; x < this.Width; x++)
                {
                    // Each unvisited accessible tile starts a new breadth-first fill.
                    if (searchMap[x, y] == 0 && this.Tiles[x, y].IsAccessible() && this.Tiles[x, y].OwnerIndex != ownerIndex)
                    {
                       
                        bool validRegion = true;  // Assume until proven otherwise.
                        searchMap[x, y] = emptyRegionsCount;
                        tilesToCheck.Enqueue(new Point(x, y));

                        while (tilesToCheck.Count > 0)
                        {
                            Point currentTile = tilesToCheck.Dequeue();

                            for (int direction = 0; direction < 4; direction++)
                            {

                                int x1 = currentTile.X;
                                int y1 = currentTile.Y;

                                switch (direction)
                                {
                                    case 0: x1 = currentTile.X - 1; break;  // West
                                    case 1: x1 = currentTile.X + 1; break;  // East
                                    case 2: y1 = currentTile.Y - 1; break;  // North
                                    case 3: y1 = currentTile.Y + 1; break;  // South
                                }

                                //the region is not enclosed if there is an enemy in it
                                if (searchMap[x1, y1] == -1)
                                    validRegion = false;

                                // An enemy tile still joins the region, so the rest of the region
                                // reached through it is also rejected.
                                if (searchMap[x1, y1] != emptyRegionsCount && this.Tiles[x1, y1].IsAccessible())
                                {
                                    tilesToCheck.Enqueue(new Point(x1, y1));
                                    searchMap[x1, y1] = emptyRegionsCount;
                                }
                            }
                        }

                        // Check to see if it's a valid bounded region
                        if (validRegion)
                        {
                            // The whole grid is rescanned for the region id; with a 30 by 20 level
                            // that is 600 checks per valid region.
                            for (int i = 0; i < this.Height; i++)
                            {
                                for (int j = 0; j < this.Width; j++)
                                { 
                                    if (this.searchMap[j,i] == emptyRegionsCount)
                                    {
                                        this.Tiles[j, i].State = TileState.Taken;  // Take the region
                                        this.Tiles[j, i].OwnerIndex = ownerIndex;
                                        // One point for each captured tile, in addition to the
                                        // points earned for the line.
                                        this.Players[ownerIndex].Points++;
                                    }
                                }
                            }
                        }

                        emptyRegionsCount++;  // On to the next region
                    }
                }
            }

            UpdateTakenArea();
        }


        // Checks to see if a level is finished -- when (1) every player is dead or
        // (2) at least 80% of the map is taken.
        internal bool Finished()
        {
            // Reaching 80% ends the level even while players are alive; for a 30 by 20 level that
            // is 480 of 600 tiles.
            if (TakenArea >= 0.8f)
                return true;

            foreach (Player p in Players)
                if (p.Alive)
                    return false;

            // Also true when the level has no players.
            return true;
        }

        // Calculates the fraction of the map that is taken.
        private void UpdateTakenArea()
        {
            int takenCount = 0;

            for (int y = 0; y < Height; y++)
                for (int x = 0; x < Width; x++)
                    if (!this.Tiles[x, y].IsAccessible())
                        takenCount++;

            // The border counts as taken, so TakenArea never starts at zero; for 30 by 20 the
            // border alone is 96 of 600 tiles, 0.16.
            this.TakenArea = takenCount / ((float)Width * Height);
        }
    }

    

    /// Stores information about the state of a tile -- whether or not it is taken, free, or in construction.
    public struct TileInfo
    {
        internal TileState State {get; set;}
        internal int OwnerIndex {get; set;}

        internal bool IsAccessible()
        {
            // Free tiles and open lines can be entered and filled; only Border and Taken tiles block.
            return State == TileState.Free || State == TileState.InConstruction;
        }
    }
}
