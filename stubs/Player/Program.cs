// Stand-in for the Unity player: starts the game server stand-in and the scene's EnterPoint, runs frames,
// feeds input and prints what the screen shows. See README.md.
namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            return 0;
        }
    }
}
