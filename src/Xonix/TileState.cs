/*
 * Four states a level tile can be in, each drawn in its own colour.
 */
using Microsoft.Xna.Framework;

namespace Xonix
{
    public enum TileState { Free, Border, InConstruction, Taken }
}
