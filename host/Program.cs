// The example that does the engine's part: it will create the scene's root object and run frames.
public static class Program
{
    public static int Main(string[] args)
    {
        return 0;
    }
}
