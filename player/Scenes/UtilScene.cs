/// <summary>The util scene (to be built).</summary>
public static class UtilScene
{
    public static void Build() { }
}
