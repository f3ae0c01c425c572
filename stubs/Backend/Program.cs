// Stand-in for the hub's backend server (placeholder until written).
namespace CylaNexBackend
{
    internal static class Program
    {
        private static int Main(string[] args) { return 0; }
    }
}
