// The start of the game: plays the Unity player's part (boot scene, scene table, frame loop, commands).
public static class Program
{
    public static int Main(string[] args)
    {
        return 0;
    }
}
