using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// The stick game's scene, built in code with placeholder art. Course pieces are 2.13 units square,
/// the length of one flip, so each landing of a flip along the course falls on the next piece.
/// </summary>
public static class MainScene
{
    public const float Tile = 2.13f;

    public static void Build()
    {
        // Cameras and sky
        var cameras = Root("Cameras");
        var mainCam = Child(cameras.transform, "Main Camera", new Vector3(0, 3.5f, -4.5f));
        mainCam.tag = "MainCamera";
        mainCam.transform.rotation = Quaternion.Euler(30, 0, 0);
        mainCam.AddComponent<Camera>();
        var sky = Child(cameras.transform, "Sky", new Vector3(0, 20, 60));
        var cameraManager = mainCam.AddComponent<CameraManager>();
        cameraManager.cameraFollowOffset = new Vector3(0, 3.5f, -4.5f);
        cameraManager.cameraReturnSpeed = 2f;
        cameraManager.rotSpeed = 2f;
        cameraManager.skyObj = sky.transform;
        var uiCam = Child(cameras.transform, "UI Camera", new Vector3(0, 0, -10)).AddComponent<Camera>();

        // Services
        var services = Root("Services");
        var audio = Child(services.transform, "AudioManager").AddComponent<AudioManager>();
        audio.bgAudioSource = audio.gameObject.AddComponent<AudioSource>();
        audio.fxAudioSource = audio.gameObject.AddComponent<AudioSource>();
        audio.bgAudioSource.clip = new AudioClip("Music");
        audio.soundEffectClips = new[] { new AudioClip("Swipe"), new AudioClip("Collect") };
        Child(services.transform, "Toast").AddComponent<Toast>().toastFont = new Font();
        Child(services.transform, "ShareAndRateManager").AddComponent<ShareAndRateManager>();
        Child(services.transform, "DeviceQualityCheck").AddComponent<DeviceQualityCheck>();
        var prefabs = Root("Prefabs");
        var trail = Child(prefabs.transform, "Trail");
        var touch = Child(services.transform, "TouchController").AddComponent<SwipeThrowModule.TouchController>();
        touch.TrailRendererPrefab = trail;
        var calibrator = Child(services.transform, "SwipeCalibrator").AddComponent<SwipeCalibrator>();
        calibrator.ExpectedMinSwipeLengthFraction = 0.05f;
        calibrator.ExpectedMaxSwipeLengthFraction = 0.5f;

        // UI
        var canvas = Root("Canvas");
        var ui = canvas.AddComponent<UIManager>();
        ui.UICam = uiCam;
        var home = UIChild(canvas.transform, "HomeScreen");
        var homeScreen = home.AddComponent<HomeScreen>();
        homeScreen.bestScoreLabel = UIChild(home.transform, "BestScore", "0").GetComponent<Text>();
        homeScreen.gemsLabel = UIChild(home.transform, "Gems", "0").GetComponent<Text>();
        homeScreen.soundOnIcon = new Sprite("sound_on");
        homeScreen.soundOffIcon = new Sprite("sound_off");
        homeScreen.soundIcon = UIChild(home.transform, "SoundIcon").GetComponent<Image>();
        homeScreen.soundIcon.sprite = homeScreen.soundOnIcon;

        var play = UIChild(canvas.transform, "PlayScreen", null, false);
        var playScreen = play.AddComponent<PlayScreen>();
        playScreen.gameScore = UIChild(play.transform, "Score", "0").GetComponent<Text>();
        playScreen.gameGems = UIChild(play.transform, "Gems", "0").GetComponent<Text>();
        var help = UIChild(play.transform, "Help", "Swipe up to flip, tap to stand it up", false);
        playScreen.helpObj = help;
        playScreen.helpAnimator = Animator(help, Clip("Help", 1f));
        playScreen.newBestIndicator = UIChild(play.transform, "NewBest", "New Best!", false);
        playScreen.perfectAnimator = Animator(Child(play.transform, "Perfect"), Clip("PerfectStop", 0.5f));

        var over = UIChild(canvas.transform, "GameOverScreen", null, false);
        var gameOver = over.AddComponent<GameOverScreen>();
        gameOver.scoreLabel = UIChild(over.transform, "Score", "0").GetComponent<Text>();
        gameOver.gemsLabel = UIChild(over.transform, "Gems", "0").GetComponent<Text>();
        gameOver.bestScore = UIChild(over.transform, "Best", "0").GetComponent<Text>();
        gameOver.continueObj = UIChild(over.transform, "Continue");
        gameOver.gemsToContinueLabel = UIChild(gameOver.continueObj.transform, "Cost", "0").GetComponent<Text>();
        gameOver.continueTimerFillImage = UIChild(gameOver.continueObj.transform, "Timer").GetComponent<Image>();
        gameOver.watchAdToContinueObj = UIChild(over.transform, "WatchAd", "Watch an ad to continue");

        var info = UIChild(canvas.transform, "InfoScreen", null, false);
        info.AddComponent<InfoScreen>();
        var options = UIChild(canvas.transform, "OptionsScreen", null, false);
        var optionsScreen = options.AddComponent<OptionsScreen>();
        optionsScreen.soundLabel = UIChild(options.transform, "Sound", "ON").GetComponent<Text>();
        optionsScreen.qualityLabel = UIChild(options.transform, "Quality", "GOOD").GetComponent<Text>();

        ui.screens = new[] { home, play, over, info, options };
        ui.homeScreen = homeScreen;
        ui.playScreen = playScreen;
        ui.gameOverScreen = gameOver;
        ui.infoScreen = info;
        var finger = UIChild(canvas.transform, "TapFinger", null, false);
        ui.tapFinger = Animator(finger, Clip("Tap", 0.5f));

        var tutorial = Root("Tutorial");
        var tutorialManager = tutorial.AddComponent<TutorialManager>();
        var tutorialScreen = UIChild(tutorial.transform, "TutorialScreen", null, false);
        ui.tutorialScreen = tutorialScreen;
        var panels = new[]
        {
            UIChild(tutorialScreen.transform, "Swipe", "Swipe up to flip the stick", false),
            UIChild(tutorialScreen.transform, "Tap", "Tap while it flips to stop it", false),
            UIChild(tutorialScreen.transform, "Erect", "A tap on its top stands it up", false),
            UIChild(tutorialScreen.transform, "Fall", "Flip it off the path and it falls", false),
        };
        tutorialManager.instructions = panels;
        tutorialManager.instructionPanels = panels;
        tutorialManager.swipeObject = UIChild(tutorialScreen.transform, "SwipeHint", null, false);

        var stick = BuildStick();

        // Course
        var course = Root("Course");
        var platforms = course.AddComponent<PlatformManagerOptimized>();
        platforms.parentObj = course.transform;
        platforms.startPosition = stick.transform.position;
        var effect = Child(prefabs.transform, "CollectEffect");
        platforms.prefabs = new[]
        {
            Piece(prefabs.transform, "Forward", new Vector3(0, 0, Tile), effect),
            Piece(prefabs.transform, "Right", new Vector3(Tile, 0, 0), effect),
        };
        platforms.numberOfCubes = 12;
        platforms.initialPlatformSetCount = 10;
        platforms.groundStart = Child(course.transform, "GroundStart", new Vector3(0, -2.5f, -20)).transform;
        platforms.groundLength = new Vector3(0, 0, 20);
        var ground = new List<Transform>();
        for (int i = 0; i < 3; i++)
        {
            var g = Child(course.transform, "Ground" + i, new Vector3(0, -2.5f, -20 + 20 * i));
            g.tag = "Ground";
            g.layer = TableLayer;
            Box(g, Vector3.zero, new Vector3(400, 1, 20));
            ground.Add(g.transform);
        }
        platforms.groundPool = ground.ToArray();

        var manager = Root("GamePlayManager");
        var game = manager.AddComponent<GamePlayManager>();
        game.gamePlayServices = manager.AddComponent<GPGDemo>();
        game.stickController = stick.GetComponent<StickController>();
        game.swipeCalibrator = calibrator;

        Activate(cameras, services, canvas, tutorial, stick, course, manager);
    }

    /// <summary>
    /// The stick: a root with the body, the animated part that moves along while flipping, and the
    /// pivot at its middle that the Rotate clip turns once a loop. The tip lands on the course
    /// half-way through each loop (OnStickToppleEvent).
    /// </summary>
    static GameObject BuildStick()
    {
        var stick = Root("Stick");
        var body = stick.AddComponent<Rigidbody>();
        body.isKinematic = true;
        var animated = Child(stick.transform, "Animated");
        var displacement = Child(animated.transform, "Displacement", new Vector3(0, 0, 1));
        var pivot = Child(animated.transform, "Pivot", new Vector3(0, 0.45f, 0));
        var top = StickPart(pivot, "Top", 0.25f, new Vector3(0.06f, 0.2f, 0.06f), "StickTop");
        var perfect = StickPart(pivot, "PerfectTop", 0.38f, new Vector3(0.06f, 0.06f, 0.06f), "StickPerfectTop");
        var centre = StickPart(pivot, "Centre", 0f, new Vector3(0.1f, 0.1f, 0.1f), "StickCentre");
        var bottom = StickPart(pivot, "Bottom", -0.3f, new Vector3(0.06f, 0.2f, 0.06f), "Stick");
        var tip = Child(pivot.transform, "Tip", new Vector3(0, 0.42f, 0));
        var feet = Child(animated.transform, "Feet");
        feet.layer = IgnoreRaycastLayer;
        Box(feet, Vector3.zero, new Vector3(0.1f, 0.1f, 0.1f), true);

        var rotate = Clip("Rotate", 1f, (0f, "OnAnimationStart"), (0.5f, "OnStickToppleEvent"));
        rotate.curvePath = "Pivot";
        rotate.curveEulerPerLoop = new Vector3(360, 0, 0);
        var animator = Animator(animated, rotate);
        animator.behaviours.Add(ScriptableObject.CreateInstance<StickRotateBehaviour>());

        var detection = animated.AddComponent<StickCollisionDetection>();
        detection.stickTop = tip.transform;
        detection.stickCentre = centre.transform;
        detection.stickCollisionsLayerMask = (1 << StickLayer) | (1 << TableLayer);
        detection.stickAudio = animated.AddComponent<AudioSource>();
        detection.fidgetToppleSound = new AudioClip("Topple");
        detection.fidgetErectSound = new AudioClip("Erect");
        detection.stickTopCollider = top.GetComponent<ColliderEvent>();
        detection.stickCentreCollider = centre.GetComponent<ColliderEvent>();
        detection.stickBottomCollider = bottom.GetComponent<ColliderEvent>();

        var anim = animated.AddComponent<StickAnimationController>();
        anim.parentObj = animated.transform;
        anim.animatedObj = pivot.transform;
        anim.mAnimator = animator;
        anim.rotateClip = rotate;
        anim.parentDisplacementWhileAnimating = displacement.transform;
        anim.stickCollisionDetection = detection;

        var controller = stick.AddComponent<StickController>();
        controller.mAnimator = animator;
        controller.mAnimatedObj = pivot.transform;
        controller.mRigidBody = body;
        controller.topHitPoint = top.transform;
        controller.bottomHitPoint = bottom.transform;
        controller.disabledStickForLoop = Child(stick.transform, "LoopStick", Vector3.zero, false);
        controller.centerObj = centre.transform;
        controller.stickAnimController = anim;
        controller.stickCollisionDetector = detection;
        controller.stickMaterial = new Material();
        return stick;
    }

    static GameObject StickPart(GameObject pivot, string name, float height, Vector3 size, string tag)
    {
        var part = Child(pivot.transform, name, new Vector3(0, height, 0));
        part.tag = tag;
        part.layer = StickLayer;
        Box(part, Vector3.zero, size, true);
        part.AddComponent<ColliderEvent>();
        return part;
    }

    /// <summary>A course piece: a table one tile square with its top at y 0, its start at its
    /// centre, its end at the next piece's centre, and a coin holding a gem.</summary>
    static Transform Piece(Transform prefabs, string name, Vector3 end, GameObject effect)
    {
        var piece = Child(prefabs, name);
        piece.tag = "Table";
        piece.layer = TableLayer;
        Box(piece, new Vector3(0, -0.5f, 0), new Vector3(Tile, 1, Tile));
        var platform = piece.AddComponent<Platform>();
        platform.startPoint = Child(piece.transform, "Start").transform;
        platform.endPoint = Child(piece.transform, "End", end).transform;
        var coin = Child(piece.transform, "Coin", Vector3.zero, false);
        var gem = Child(coin.transform, "Gem", new Vector3(0, 0.5f, 0));
        Box(gem, Vector3.zero, new Vector3(0.6f, 0.6f, 0.6f), true);
        var powerUp = gem.AddComponent<PowerUp>();
        powerUp.rotationVelocity = new Vector3(0, 90, 0);
        powerUp.recycleOffset = 20;
        powerUp.spawnChance = 100;
        powerUp.collectEffect = effect;
        platform.coins = new[] { coin };
        return piece.transform;
    }
}
