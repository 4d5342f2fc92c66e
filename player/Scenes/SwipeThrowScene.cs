using UnityEngine;
using UnityEngine.UI;
using SwipeThrowModule;
using static SceneKit;

/// <summary>
/// The swipe-throw demo, built in code with placeholder art. The ball waits 1.5 units above three
/// boards that stand further and further away; a throw at angle 0 drops those 1.5 units on its way,
/// so every board can be reached. Each board slides 0.75 either side of its place.
/// </summary>
public static class SwipeThrowScene
{
    public static readonly Vector3 CameraStart = new Vector3(0, 3, -5), BallStart = new Vector3(0, 1.5f, 0);
    public static readonly Vector3[] TargetPlaces = { new Vector3(-4, 0, 8), new Vector3(0, 0, 11), new Vector3(4, 0, 14) };
    public const float Slide = 0.75f;

    public static void Build()
    {
        var prefabs = Root("Prefabs");
        var trail = Child(prefabs.transform, "Trail");
        var mark = UIChild(prefabs.transform, "Mark");
        var ball = Child(prefabs.transform, "Ball");
        ball.tag = "Ball";
        ball.AddComponent<BallModel>();
        ball.AddComponent<Rigidbody>().isKinematic = true;
        Box(ball, Vector3.zero, new Vector3(0.3f, 0.3f, 0.3f));

        // Cameras: the main one looks at the selected board; it stops following a throw at its
        // board's follow reference, on the line from the camera to the board at z 4 (in front of
        // every board, so a ball that stops at any board's face still takes the camera past it).
        var cameras = Root("Cameras");
        var mainCam = Child(cameras.transform, "Main Camera", CameraStart);
        mainCam.tag = "MainCamera";
        var camera = mainCam.AddComponent<Camera>();
        var cameraManager = mainCam.AddComponent<SwipeThrowModule.CameraManager>();
        cameraManager.offsetCameraFollow = new Vector3(0, 1.5f, -3);
        var uiCam = Child(cameras.transform, "UI Camera", new Vector3(0, 0, -10)).AddComponent<Camera>();

        var audioRoot = Root("Audio");
        var audio = audioRoot.AddComponent<SwipeThrowModule.AudioManager>();
        audio.bgMenuClip = new AudioClip("Music");
        audio.bgAudioSource = audioRoot.AddComponent<AudioSource>();
        audio.bgAudioSource.clip = audio.bgMenuClip;
        audio.fxAudioSource = audioRoot.AddComponent<AudioSource>();
        audio.soundEffectClips = new[] { new AudioClip("GameStarted"), new AudioClip("TargetHit"), new AudioClip("ButtonClick"), new AudioClip("Swipe") };

        var input = Root("Input");
        input.AddComponent<TouchController>().TrailRendererPrefab = trail;
        input.AddComponent<TouchEvents>();

        // UI: the start, game and pause menus (UIManager.GameMenu order); the game menu holds the bars
        var canvas = Root("Canvas");
        var ui = canvas.AddComponent<SwipeThrowModule.UIManager>();
        ui.mainCam = camera;
        ui.UICam = uiCam;
        var gameMenu = UIChild(canvas.transform, "GameMenu");
        ui.MenuPanels = new[] { UIChild(canvas.transform, "StartMenu", "Swipe to throw", false), gameMenu, UIChild(canvas.transform, "PauseMenu", "Paused", false) };
        var forceBar = Bar(gameMenu.transform, "ForceBar", InfoToDisplay.Force, 0f, mark);
        var directionBar = Bar(gameMenu.transform, "DirectionBar", InfoToDisplay.Direction, 0.5f, mark);

        // The boards, their data for the calculator (further boards want faster swipes) and the score
        var arena = Root("Arena");
        var targets = new TargetModel[3];
        var data = new SwipeThrowCalculator.TargetData[3];
        var follow = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            var target = Child(arena.transform, "Target" + i, TargetPlaces[i]);
            targets[i] = target.AddComponent<TargetModel>();
            Set(targets[i], "targetNumber", (TargetNumber)i);
            Set(targets[i], "leftExtreme", TargetPlaces[i] - new Vector3(Slide, 0, 0));
            Set(targets[i], "rightExtreme", TargetPlaces[i] + new Vector3(Slide, 0, 0));
            var board = Child(target.transform, "Board");
            Box(board, Vector3.zero, new Vector3(2.4f, 2, 0.5f));
            Child(board.transform, "TargetHitEffect");
            Child(board.transform, "BullsEyeHitEffect");
            board.AddComponent<TargetCollider>();
            data[i] = new SwipeThrowCalculator.TargetData { desiredSwipeDirection = 0.3f * (i - 1), desiredSwipeSpeed = 0.5f + 0.2f * i, target = target.transform };
            follow[i] = Child(arena.transform, "Follow" + i, Vector3.Lerp(CameraStart, TargetPlaces[i], (4 - CameraStart.z) / (TargetPlaces[i].z - CameraStart.z))).transform;
        }
        Set(cameraManager, "cameraFollowReferences", follow);
        var score = Child(arena.transform, "Score", new Vector3(0, 4, 16)).AddComponent<TextMesh>();
        score.text = "0";
        ui.scoreLabel = score;

        var game = Root("Game");
        var demo = game.AddComponent<DemoManager>();
        Set(demo, "_targets", targets);
        demo.ThrowForceBar = forceBar;
        demo.ThrowDirectionBar = directionBar;
        var balls = game.AddComponent<BallsManager>();
        balls.ballPrefab = ball;
        balls.ballShootPos = Child(game.transform, "BallShootPos", BallStart).transform;
        game.AddComponent<ThrowController>().throwInfoLabel = UIChild(gameMenu.transform, "ThrowInfo", "").GetComponent<Text>();
        game.AddComponent<SwipeThrowCalculator>()._targets = data;

        Activate(cameras, audioRoot, input, canvas, arena, game);
    }

    /// <summary>A bar: an image with a "Sliding Area" that holds the handle and the ideal-value marks.</summary>
    static ThrowInfoBar Bar(Transform parent, string name, InfoToDisplay info, float origin, GameObject mark)
    {
        var go = UIChild(parent, name);
        var area = new GameObject("Sliding Area", typeof(RectTransform));
        area.transform.SetParent(go.transform, false);
        var bar = go.AddComponent<ThrowInfoBar>();
        bar.valueIndicatorPrefab = mark;
        Set(bar, "infoToDisplay", info);
        Set(bar, "origin", origin);
        Set(bar, "handle", UIChild(area.transform, "Handle").GetComponent<RectTransform>());
        return bar;
    }
}
