// Stand-in for the game's server (a plain stand-in, not a rebuilt server): see README.md.
namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            return 0;
        }
    }
}
