/*
 * Creates the game, runs its loop until it exits, then disposes it.
 */
namespace Xonix
{
    static class Program
    {
        static void Main(string[] args)
        {
            using (XonixGame game = new XonixGame())
            {                
                game.Run();
            }
        }
    }
}
