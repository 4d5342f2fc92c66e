using System;
using System.Collections;
using System.Threading;
using com.quavovel.util;
using UnityEngine;
using UnityEngine.Events;
using static SceneKit;

/// <summary>
/// The util scene: the maker's library (LoadLevel, Loom, MoveTowardTarget, with LoadAssetBundle,
/// NetworkInspector and NativeBridge making their own objects) and the small components. A mover
/// with a kinematic body passes through a trigger gate on its way to (0, 0, 10). UtilHost does what
/// a script of the game would where a typed command can't.
/// </summary>
public static class UtilScene
{
    public static void Build()
    {
        var prefabs = Root("Prefabs");
        var ball = Child(prefabs.transform, "Ball");
        ball.AddComponent<TextMesh>().text = "ball";

        var library = Root("Library");
        var loader = Child(library.transform, "LoadLevel").AddComponent<LoadLevel>();
        Child(library.transform, "Loom").AddComponent<Loom>();
        var mover = Child(library.transform, "Mover");
        mover.AddComponent<MoveTowardTarget>();
        mover.AddComponent<Rigidbody>().isKinematic = true;
        Box(mover, Vector3.zero, new Vector3(0.5f, 0.5f, 0.5f));
        var gate = Child(library.transform, "Gate", new Vector3(0, 0, 5));
        Box(gate, Vector3.zero, Vector3.one, true);

        var parts = Root("Components");
        var pool = Child(parts.transform, "Pool").AddComponent<Pool>();
        Child(parts.transform, "Toast").AddComponent<Toast>().toastFont = new Font();
        var reporter = Child(parts.transform, "Reporter");
        reporter.AddComponent<Reporter>();
        reporter.AddComponent<ReporterGUI>();
        Child(parts.transform, "Spinner").AddComponent<Rotate>();
        Child(parts.transform, "WorldCurver").AddComponent<WorldCurver>();

        var canvas = Root("Canvas");
        var tween = Child(canvas.transform, "Menu").AddComponent<EasyTween>();
        tween.targetObject = UIChild(canvas.transform, "Panel", "Opened by EasyTween", false);
        tween.gameObject.AddComponent<ActivateOnEnable>().EasyTweenStart = tween;

        var host = Child(parts.transform, "UtilHost").AddComponent<UtilHost>();
        host.loader = loader;
        host.levels = ScriptableObject.CreateInstance<LevelIndexByState>();
        host.prefab = ball;
        host.pool = pool;
        host.gate = gate.AddComponent<ColliderEvent>();

        Activate(library, parts, canvas);
    }
}

/// <summary>The ILoadLevel asset a LoadLevel can hold: the build index for a game state.</summary>
public class LevelIndexByState : ScriptableObject, ILoadLevel
{
    public string[] states = { "menu", "throw", "practice", "tools" };

    public int getLevelIndex(string currentState)
    {
        return Array.IndexOf(states, currentState);
    }
}

/// <summary>
/// Does for the util scene what the game's scripts would: sets LoadLevel's fields as a scene file
/// would, fills both pools at start, and passes bundles, generic asset types and events to the
/// library where a command can't.
/// </summary>
public class UtilHost : MonoBehaviour
{
    public LoadLevel loader;
    public LevelIndexByState levels;
    public GameObject prefab;
    public Pool pool;
    public ColliderEvent gate;
    ObjectPool objectPool;

    void Start()
    {
        objectPool = new ObjectPool();
        objectPool.CreatePool(prefab, 2);
        pool.CreatePool(prefab, 2);
        gate.onObjectCollided += other => Debug.Log("Gate touched by " + other.name);
    }

    public void levelByIndex(int index)
    {
        loader.lvlType = LevelType.Index;
        loader.levelIndexObj = null;
        loader.levelIndex = index;
    }

    public void levelByState(string state)
    {
        loader.lvlType = LevelType.Index;
        loader.levelIndexObj = levels;
        loader.currentState = state;
    }

    public void levelByName(string name)
    {
        loader.lvlType = LevelType.Name;
        loader.levelName = name;
    }

    /// <summary>A new LoadLevel set to load the named scene from its Start.</summary>
    public void levelOnStart(string name)
    {
        var go = Root("LoadOnStart");
        var level = go.AddComponent<LoadLevel>();
        level.lvlType = LevelType.Name;
        level.levelName = name;
        level.loadOnStart = true;
        go.SetActive(true);
    }

    /// <summary>A text asset from the bundle downloaded from url, loaded at once.</summary>
    public void loadAsset(string url, string assetName)
    {
        var bundles = LoadAssetBundle.Instance;
        Report(assetName, bundles.loadAsset<TextAsset>(assetName, bundles.getAssetBundle(url)));
    }

    /// <summary>The same, loaded as a coroutine into a BundleRequestHandler.</summary>
    public IEnumerator loadAssetAsync(string url, string assetName)
    {
        var bundles = LoadAssetBundle.Instance;
        var handler = new BundleRequestHandler();
        yield return StartCoroutine(bundles.loadAsset<TextAsset>(assetName, bundles.getAssetBundle(url), handler));
        Report(assetName, handler.bundleObj as TextAsset);
    }

    static void Report(string assetName, TextAsset asset)
    {
        Debug.Log("Asset " + assetName + ": " + (asset != null ? asset.text : "none"));
    }

    /// <summary>Queues work for the main thread from another thread, as a plug-in's callback would.</summary>
    public void queueFromThread(string text)
    {
        var work = new UnityEvent();
        work.AddListener(() => Debug.Log("Loom ran " + text + " on frame " + Time.frameCount));
        var thread = new Thread(() => Loom.QueueOnMainThread(work));
        thread.Start();
        thread.Join();
        Debug.Log("Queued " + text + " on frame " + Time.frameCount);
    }

    /// <summary>Takes an object from an ObjectPool made with new, as TouchController and BallsManager do.</summary>
    public void takeFromObjectPool()
    {
        var go = objectPool.GetObjectFromPool();
        go.SetActive(true);
        Debug.Log("ObjectPool gave " + go.name);
    }
}
