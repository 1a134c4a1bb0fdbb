/*
 * Creates the game, runs its loop until exit, then disposes it.
 */
namespace WindowsGame6
{
    static class Program
    {
        static void Main(string[] args)
        {
            using (Game1 game = new Game1())
            {
                game.Run();
            }
        }
    }
}
