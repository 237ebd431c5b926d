// Stand-in for the game's server (being written).
public static class Program
{
    public static void Main(string[] args)
    {
    }
}
