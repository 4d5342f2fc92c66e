/*
 * Builds a continuous track out of pooled platform objects. Awake instantiates numberOfCubes
 * inactive copies of each PlatformType prefab and then disables the component. HandleGameStart
 * lays out initialPlatformSetCount platforms from a pattern, placing each so its start point meets
 * the previous platform's end point. Assigning CurrentTileIndex runs CheckForNextBatch, which
 * places nextPlatformBatchCount more platforms once the index gets close to the last one placed.
 * Reset recycles the whole pool, and HandleGameStart must run again before any more platforms are
 * placed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class PlatformManager : MonoBehaviour
{
    /// <summary>
    /// Indexed by (int)PlatformType, so it needs one prefab for each enum value in enum order.
    /// </summary>
    public Transform[] prefabs;
    public Transform parentObj;
    public Vector3 startPosition;
    public Directions currentDirection;
    public Material[] materials;

    public PowerUp powerUp;

    [Header("Numbers")]
    public int numberOfCubes;
    public int initialPlatformSetCount;
    public int nextPlatformBatchCount;

    private int recycleOffset;

    public Vector3 nextPosition;

    private float rotationAngle;

    private int patternIndex;

    private int placedPlatformsCount;

    private int currentPlatformIndex;

    private int[] currentPattern;

    public static PlatformManager Instance;

    private int currentTileIndex;

    public int CurrentTileIndex
    {
        get { return currentTileIndex; }
        set
        {
            currentTileIndex = value;
            // Only this setter triggers batch placement. ResetTileIndex and HandleGameStart write
            // the field directly, so they never place platforms.
            CheckForNextBatch();
        }
    }

    /// <summary>
    /// Pool holding one list per PlatformType. An inactive entry counts as free to reuse.
    /// </summary>
    private List<List<Platform>> paths;

    public UnityAction<int> onPlatformPlaced;

    /// <summary>
    /// Flipped on every third placement, so coins appear on alternating blocks of three platforms.
    /// </summary>
    bool startActivatingCoins = false;

    private int lastSelectedPattern = -1;
    private void Awake()
    {
        Instance = this;
        // Seeds Unity's random generator from the clock so zigzag pattern picks differ between
        // runs.
        UnityEngine.Random.InitState((int)DateTime.Now.Ticks);
        Init();
        // Stays disabled until HandleGameStart turns it back on.
        enabled = false;
    }

    private void Start()
    { }

    private void Init()
    {
        paths = new List<List<Platform>>();
        for (int i = 0; i < Enum.GetValues(typeof(PlatformType)).Length; i++)
        {
            paths.Add(new List<Platform>());
            //Setting up platform paths list for recycling at game start
            for (int j = 0; j < numberOfCubes; j++)
            {
                AddPlatformToPath((PlatformType)i);
            }
        }
    }

    private void AddPlatformToPath(PlatformType platType)
    {
        Transform platPref = Instantiate(prefabs[(int)platType], parentObj);
        Platform plat = platPref.GetComponent<Platform>();
        platPref.SetActive(false);
        paths[(int)platType].Add(plat);
    }

    public void HandleGameStart()
    {
        enabled = true;
        recycleOffset = PlatformData.Instance.platformRecycleOffset;
        patternIndex = 5;
		rotationAngle = 0f;
        currentPlatformIndex = 0;
        currentTileIndex = 0;
        placedPlatformsCount = 0;
        // A new game always begins with pattern 5 from PlatformData.
        currentPattern = PlatformData.Instance.platformPatterns[patternIndex].platformPattern;
        nextPosition = startPosition;

        for (int i = 0; i < initialPlatformSetCount; i++)
        {
            PlaceNextPlatform();
        }
    }

    public void ResetTileIndex()
    {
        currentTileIndex = 0;
    }
    private void Update()
    {
    }

    private int lowerLimit;
    private int upperLimit;
    /// <summary>
    /// Counts how many consecutive zigzag picks repeated lastSelectedPattern, keeping each run
    /// between minPlatformLength and maxPlatformLength.
    /// </summary>
    private int limit;
    /// <summary>
    /// Places a platform based on input pattern index
    /// </summary>
    private void PlaceNextPlatform()
    {
        //If current pattern finished set next platform pattern
        if (currentPlatformIndex >= currentPattern.Length)
        {
            currentPlatformIndex = 0;
            if (GamePlayManager.Instance.currentGameMode != GameMode.zigzag)
            {
                // Outside zigzag mode, the first pattern listed for the difficulty is always
                // chosen.
                patternIndex = GamePlayData.Instance.patternsByDifficulty[(int)GamePlayManager.Instance.Difficulty].patterns[0];
            }
            else
            {
                patternIndex = GamePlayData.Instance.patternsByDifficultyZigZag[(int)GamePlayManager.Instance.Difficulty].patterns[UnityEngine.Random.Range(0,GamePlayData.Instance.patternsByDifficultyZigZag[(int)GamePlayManager.Instance.Difficulty].patterns.Length)];
                if (lastSelectedPattern ==-1)
                {
                    lastSelectedPattern = patternIndex;
                }
                lowerLimit = GamePlayData.Instance.patternsByDifficultyZigZag[(int)GamePlayManager.Instance.Difficulty].minPlatformLength;
                upperLimit = GamePlayData.Instance.patternsByDifficultyZigZag[(int)GamePlayManager.Instance.Difficulty].maxPlatformLength;

                if (limit < lowerLimit)
                {
                    // Below the minimum run length, rerolls until the last pattern repeats. With
                    // min 2 and max 3: after a switch (limit 1) the next pick is forced to repeat
                    // (limit 2), the third pick is free, and a repeat there makes limit 3.
                    while (patternIndex != lastSelectedPattern)
                    {
                        patternIndex = GamePlayData.Instance.patternsByDifficultyZigZag[(int)GamePlayManager.Instance.Difficulty].patterns[UnityEngine.Random.Range(0, GamePlayData.Instance.patternsByDifficultyZigZag[(int)GamePlayManager.Instance.Difficulty].patterns.Length)];
                    }
                    limit++;
                }
                else if (limit >= upperLimit)
                {
                    // At the maximum, rerolls until the pattern differs and starts a new run at 1.
                    while (patternIndex == lastSelectedPattern)
                    {
                        patternIndex = GamePlayData.Instance.patternsByDifficultyZigZag[(int)GamePlayManager.Instance.Difficulty].patterns[UnityEngine.Random.Range(0, GamePlayData.Instance.patternsByDifficultyZigZag[(int)GamePlayManager.Instance.Difficulty].patterns.Length)];
                    }
                    limit = 1;
                }
                else
                {
                    patternIndex = GamePlayData.Instance.patternsByDifficultyZigZag[(int)GamePlayManager.Instance.Difficulty].patterns[UnityEngine.Random.Range(0, GamePlayData.Instance.patternsByDifficultyZigZag[(int)GamePlayManager.Instance.Difficulty].patterns.Length)];
                    if (patternIndex == lastSelectedPattern)
                    {
                        limit++;
                    }
                    else
                    {
                        limit = 1;
                    }
                }
                lastSelectedPattern = patternIndex;



            }
            currentPattern = PlatformData.Instance.platformPatterns[patternIndex].platformPattern;
        }

        // Each pattern entry is a PlatformType value, and the post-increment moves to the next
        // entry.
        Platform platform = GetPlatformOfType((PlatformType)currentPattern[currentPlatformIndex++]);
        // Zero-based placement order, taken before the counter is incremented.
        platform.platformIndex = placedPlatformsCount;

        // Shifts the platform so its startPoint lands on nextPosition. With the transform at
        // (0,0,0), startPoint at (0,0,-1) and nextPosition at (0,0,5), the transform moves to
        // (0,0,6).
        platform.transform.position = nextPosition + platform.transform.position - platform.startPoint.position;
        platform.gameObject.SetActive(true);
        placedPlatformsCount++;
        // The count is incremented before this check. Platforms 1–2 get no coins, 3–5 get coins,
        // 6–8 get none, and so on.
        if (placedPlatformsCount % 3 == 0)
        {
            startActivatingCoins = !startActivatingCoins;
        }
        if (startActivatingCoins && GamePlayManager.Instance.currentGameMode !=GameMode.zigzag)
        {
            platform.ActivateCoins();
        }
        else
        {
            platform.ResetCoins();
        }
        // The next platform will be attached at this platform's end point.
        nextPosition = platform.endPoint.position;
        if (onPlatformPlaced != null)
        onPlatformPlaced(placedPlatformsCount);
	}

    /// <summary>
    /// Gets last inactive platform in platform list
    /// </summary>
    /// <param name="platType">Type of platform needed</param>
    private Platform GetPlatformOfType(PlatformType platType)
    {
        Platform p = null;
        for (int i = 0; i < paths[(int)platType].Count; i++)
        {
            // Keeps overwriting p, so it returns the last free platform in the list, or null if
            // every platform of that type is active.
            if (!paths[(int)platType][i].isActiveAndEnabled)
                p = paths[(int)platType][i];
        }
        return p;
    }

    private void HandleGameOver()
    {
        // Recycles every platform, then disables the component so nothing is placed until the next
        // game start.
        Reset();
        enabled = false;
    }

    private void CheckForNextBatch()
    {
        // Example: initialPlatformSetCount 10 and nextPlatformBatchCount 5 with 10 placed give a
        // threshold of 10 − 7 = 3. Tile index 4 places 5 more, which raises the threshold to 8.
        if (CurrentTileIndex > placedPlatformsCount - (initialPlatformSetCount - nextPlatformBatchCount + 2))
        {
            for (int i = 0; i < nextPlatformBatchCount; i++)
            {
                PlaceNextPlatform();
            }
        }
    }

    public void Reset()
    {
        currentDirection = Directions.None;
        currentPlatformIndex = 0;
        rotationAngle = 0f;
        patternIndex = 5;
        nextPosition = startPosition;
        for (int i = 0; i < Enum.GetValues(typeof(PlatformType)).Length; i++)
        {
            for (int j = 0; j < numberOfCubes; j++)
            {
                // placedPlatformsCount and currentTileIndex are not cleared here; HandleGameStart
                // zeroes them.
                paths[i][j].Recycle();
            }
        }
    }
}
