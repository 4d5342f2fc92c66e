/// <summary>The sticktest scene (to be built).</summary>
public static class StickTestScene
{
    public static void Build() { }
}
