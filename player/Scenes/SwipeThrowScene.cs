/// <summary>The swipethrow scene (to be built).</summary>
public static class SwipeThrowScene
{
    public static void Build() { }
}
