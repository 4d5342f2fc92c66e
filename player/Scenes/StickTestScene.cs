using UnityEngine;
using static SceneKit;

/// <summary>
/// The stick test rig, built in code with placeholder art: a stick one unit tall standing on the
/// ground, pushed forward and up at its top by W or a swipe; R puts it back.
/// </summary>
public static class StickTestScene
{
    public static void Build()
    {
        var prefabs = Root("Prefabs");
        var trail = Child(prefabs.transform, "Trail");

        var cameras = Root("Cameras");
        var mainCam = Child(cameras.transform, "Main Camera", new Vector3(0, 2, -5));
        mainCam.tag = "MainCamera";
        mainCam.AddComponent<Camera>();

        var input = Root("Input");
        input.AddComponent<SwipeThrowModule.TouchController>().TrailRendererPrefab = trail;

        var ground = Root("Ground");
        Box(ground, new Vector3(0, -0.5f, 0), new Vector3(20, 1, 40));

        var stick = Root("Stick");
        stick.transform.position = new Vector3(0, 0.5f, 0);
        Box(stick, Vector3.zero, new Vector3(0.1f, 1, 0.1f));
        var test = stick.AddComponent<StickTest>();
        test.mRigidBody = stick.AddComponent<Rigidbody>();
        test.forceHitPoint = Child(stick.transform, "HitPoint", new Vector3(0, 0.4f, 0)).transform;
        test.hitForceValue = new Vector3(0, 4, 3);

        Activate(cameras, input, ground, stick);
    }
}
