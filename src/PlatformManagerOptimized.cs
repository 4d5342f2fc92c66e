/*
 * Builds an endless run of platforms and ground tiles from pooled objects. Awake creates
 * numberOfCubes disabled instances of each PlatformType prefab and leaves the component disabled
 * until HandleGameStart lays out the first platforms and ground tiles. Platforms are placed end to
 * end following integer patterns from PlatformData and held oldest-first in a queue. Each write to
 * CurrentTileIndex checks whether the oldest platforms should be swapped for new ones at the far
 * end, and whether the rearmost ground tile should jump to the front. Reset returns every pooled
 * platform and lays the ground out again.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using UnityEngine.Events;
using Random = UnityEngine.Random;


public class PlatformManagerOptimized : MonoBehaviour
{
    public Transform parentObj;
    public Vector3 startPosition;
    [Header("Pooling And Recycling")]
    public Transform[] prefabs;
    public int numberOfCubes;
    public int initialPlatformSetCount;
    /// <summary>
    /// One pool list per PlatformType, indexed by the enum's integer value and filled once in Init.
    /// </summary>
    private List<List<Platform>> paths;
    private int lastGroundIndex = 1;
    private int currentTileIndex;
    private int patternIndex;
    /// <summary>
    /// -1 means no zigzag pattern has been picked yet; each new pick is compared with this to
    /// measure runs of the same pattern.
    /// </summary>
    private int lastSelectedPattern = -1;
    private int placedPlatformsCount;
    private int currentPlatformIndex;
    private int[] currentPattern;
    private Vector3 nextPosition;
    private Directions currentDirection;
    [SerializeField] private float distanceTravelledInZ;
    public static PlatformManagerOptimized Instance;
    /// <summary>
    /// Active platforms in placement order; the head is the oldest and is recycled first.
    /// </summary>
    private Queue<Platform> platforms;
    public UnityAction<int> onPlatformPlaced;

    public Transform[] groundPool;
    public Transform groundStart;
    public Vector3 groundLength;
    private Vector3 groundStartPos;

    private int groundIndexToRecycle = 0;
    private int groundsRecycled = 0;
    private bool startActivatingCoins;
    private int lowerLimit;
    private int upperLimit;
    /// <summary>
    /// Length of the current zigzag run of one repeated pattern, checked against the difficulty's
    /// minimum and maximum platform lengths.
    /// </summary>
    private int limit = 0;
    private Platform platToRecycle;
    private Platform[] platArray;

    /// <summary>
    /// The setter triggers recycling, so tile progress must be written through the property rather
    /// than the field.
    /// </summary>
    public int CurrentTileIndex
    {
        get { return currentTileIndex; }
        set
        {
            currentTileIndex = value;
            CheckForRecycle();
        }
    }

    private void Awake()
    {
        Instance = this;
        // Seeded once from the clock; reseeding at every placement repeats the seed within a frame.
        Random.InitState((int) DateTime.Now.Ticks);
        Init();
        enabled = false;
    }

    private void Start()
    {
    }

    private void Init()
    {
        groundStartPos = groundStart.position;
        paths = new List<List<Platform>>();
        platforms = new Queue<Platform>();
        // The loop index doubles as the prefab index, so prefabs must hold one prefab per
        // PlatformType in enum order.
        for (int i = 0; i < Enum.GetValues(typeof(PlatformType)).Length; i++)
        {
            paths.Add(new List<Platform>());
            for (int j = 0; j < numberOfCubes; j++)
            {
                AddPlatformToPath((PlatformType) i);
            }
        }
    }

    private void AddPlatformToPath(PlatformType platType)
    {
        Transform _platformTransform = Instantiate(prefabs[(int) platType], parentObj);
        Platform _platform = _platformTransform.GetComponent<Platform>();
        // Starting disabled marks the instance as free for GetPlatformOfType.
        _platformTransform.SetActive(false);
        paths[(int) platType].Add(_platform);
    }

    public void HandleGameStart()
    {
        enabled = true;
        // The run always opens with pattern index 5, the same index normal mode keeps reusing.
        patternIndex = 5;
        currentPlatformIndex = 0;
        currentTileIndex = 0;
        placedPlatformsCount = 0;
        currentPattern = PlatformData.Instance.platformPatterns[patternIndex].platformPattern;
        nextPosition = startPosition;
        for (int i = 0; i < initialPlatformSetCount; i++)
        {
            PlaceNextPlatform();
        }

        groundsRecycled = 0;
        groundIndexToRecycle = 0;
        lastGroundIndex = groundPool.Length - 1;
        // Lays ground tiles end to end: tile i sits at the start position plus i times
        // groundLength, so with three tiles the last is two lengths ahead and becomes
        // lastGroundIndex.
        for (int i = 0; i < groundPool.Length; i++)
        {
            groundPool[i].position = groundStartPos + i * groundLength;
        }

        distanceTravelledInZ = 0;
    }

    private void PlaceNextPlatform()
    {
        // A finished pattern wraps to a new one: normal mode repeats pattern 5, and any other mode
        // draws from the zigzag list for the current difficulty.
        if (currentPlatformIndex >= currentPattern.Length)
        {
            currentPlatformIndex = 0;

            if (GamePlayManager.Instance.currentGameMode == GameMode.normal)
            {
                patternIndex = 5;
            }
            else if (GamePlayManager.Instance.currentGameMode == GameMode.normal)
            {
                patternIndex = GamePlayData.Instance
                    .patternsByDifficulty[(int) GamePlayManager.Instance.Difficulty].patterns[
                        Random.Range(0,
                            GamePlayData.Instance.patternsByDifficulty[
                                (int) GamePlayManager.Instance.Difficulty].patterns.Length)];
            }
            else
            {
                patternIndex = GamePlayData.Instance
                    .patternsByDifficultyZigZag[(int)GamePlayManager.Instance.Difficulty].patterns[
                        Random.Range(0,
                            GamePlayData.Instance.patternsByDifficultyZigZag[
                                (int)GamePlayManager.Instance.Difficulty].patterns.Length)];

                // The first pick seeds lastSelectedPattern so the run-length checks below have
                // something to compare against.
                if (lastSelectedPattern == -1)
                {
                    lastSelectedPattern = patternIndex;
                }

                lowerLimit =
                    GamePlayData.Instance.patternsByDifficultyZigZag[
                        (int) GamePlayManager.Instance.Difficulty].minPlatformLength;
                upperLimit =
                    GamePlayData.Instance.patternsByDifficultyZigZag[
                        (int) GamePlayManager.Instance.Difficulty].maxPlatformLength;

                // Below the minimum run length it redraws until the pick equals the previous
                // pattern, forcing a repeat; at or above the maximum it redraws until different
                // and starts a new run at 1; in between, a free pick either extends or restarts
                // the run. With min 2 and max 3 from limit 0: forced repeat (1), forced repeat
                // (2), free pick, and once limit reaches 3 a forced change. The redraw loops end
                // only when a matching or differing index is drawn, so the list must contain the
                // previous pattern and at least one other.
                if (limit < lowerLimit)
                {
                    while (patternIndex != lastSelectedPattern)
                    {
                        patternIndex = GamePlayData.Instance
                            .patternsByDifficultyZigZag[(int) GamePlayManager.Instance.Difficulty].patterns[
                                Random.Range(0,
                                    GamePlayData.Instance.patternsByDifficultyZigZag[
                                        (int) GamePlayManager.Instance.Difficulty].patterns.Length)];
                    }

                    limit++;
                }
                else if (limit >= upperLimit)
                {
                    while (patternIndex == lastSelectedPattern)
                    {
                        patternIndex = GamePlayData.Instance
                            .patternsByDifficultyZigZag[(int) GamePlayManager.Instance.Difficulty].patterns[
                                Random.Range(0,
                                    GamePlayData.Instance.patternsByDifficultyZigZag[
                                        (int) GamePlayManager.Instance.Difficulty].patterns.Length)];
                    }

                    limit = 1;
                }
                else
                {
                    patternIndex = GamePlayData.Instance
                        .patternsByDifficultyZigZag[(int) GamePlayManager.Instance.Difficulty].patterns[
                            Random.Range(0,
                                GamePlayData.Instance.patternsByDifficultyZigZag[
                                    (int) GamePlayManager.Instance.Difficulty].patterns.Length)];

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

        // The post-increment steps through the pattern one platform per call.
        Platform _platform = GetPlatformOfType((PlatformType) currentPattern[currentPlatformIndex++]);
        platforms.Enqueue(_platform);
        // platformIndex equals the platform's position in the queue, 0 being the oldest;
        // UpdatePlatformIndices restores this after dequeues.
        _platform.platformIndex = platforms.Count - 1;
        // Shifts the pivot so the prefab's startPoint lands on nextPosition: if startPoint sits 2
        // units behind the pivot in z, the pivot goes 2 units past nextPosition.
        _platform.transform.position = nextPosition + (_platform.transform.position - _platform.startPoint.position);
        _platform.gameObject.SetActive(true);

        placedPlatformsCount++;
        // Records the z of the newest platform, which the ground check in CheckForRecycle compares
        // against.
        distanceTravelledInZ =
        _platform.transform.position.z;
        // Toggles on every third placement, so starting from false, coins alternate in blocks of
        // three: placements 3–5 get coins, 6–8 do not, 9–11 do, and only outside normal mode.
        if (placedPlatformsCount % 3 == 0)
        {
            startActivatingCoins = !startActivatingCoins;
        }

        if (startActivatingCoins && GamePlayManager.Instance.currentGameMode != GameMode.normal)
        {
            _platform.ActivateCoins();
        }
        else
        {
            _platform.ResetCoins();
        }

        // The next platform starts where this one ends, chaining them without gaps.
        nextPosition = _platform.endPoint.position;
        if (onPlatformPlaced != null)
        {
            onPlatformPlaced(placedPlatformsCount);
        }
    }

    /// <summary>
    /// Scans the whole pool and keeps the last inactive entry, so the highest-index free instance
    /// is used; if every instance of the type is active it returns null.
    /// </summary>
    private Platform GetPlatformOfType(PlatformType platType)
    {
        Platform _platform = null;
        for (int i = 0; i < paths[(int) platType].Count; i++)
        {
            if (!paths[(int) platType][i].isActiveAndEnabled)
            {
                _platform = paths[(int) platType][i];
            }
        }

        return _platform;
    }


    private void HandleGameOver()
    {
        // Clears the level and leaves the component disabled until HandleGameStart enables it
        // again.
        Reset();
        enabled = false;
    }

    private void CheckForRecycle()
    {
        // Fires once progress exceeds buffer plus offset; with buffer 2 and offset 5, index 8
        // triggers it and offset - 1 = 4 oldest platforms are swapped for 4 new ones at the far
        // end.
        if (CurrentTileIndex - PlatformData.Instance.platformRecycleBuffer > PlatformData.Instance.platformRecycleOffset)
        {
            for (int i = 0; i < PlatformData.Instance.platformRecycleOffset - 1; i++)
            {
                platToRecycle = platforms.Dequeue();
                platToRecycle.Recycle();
                PlaceNextPlatform();
            }

            // Written through the property, so this re-enters CheckForRecycle with index 0, which
            // skips the platform block for non-negative settings but runs the ground check once
            // before this call reaches it.
            CurrentTileIndex = 0;
            // Dequeues shifted the queue, so indices are renumbered from 0.
            UpdatePlatformIndices();
        }

        // The nth ground move happens once the newest platform's z reaches n times
        // zDistanceToRecycleGround; with 50, moves occur at 50, 100 and 150. At most one tile
        // moves per pass through this check.
        if ((int)(distanceTravelledInZ / ((groundsRecycled + 1) * PlatformData.Instance.zDistanceToRecycleGround)) >= 1)
        {
            groundsRecycled++;
            // Leapfrogs the rearmost tile one length beyond the frontmost; it then becomes the
            // front, and the rearmost index advances cyclically, wrapping to 0 after the last
            // tile.
            groundPool[groundIndexToRecycle].position = groundPool[lastGroundIndex].position + groundLength;
            int recycledIndex = groundIndexToRecycle;
            if (groundIndexToRecycle < groundPool.Length - 1)
            {
                groundIndexToRecycle++;
            }
            else
            {
                groundIndexToRecycle = 0;
            }

            lastGroundIndex = recycledIndex;
        }
    }

    private void UpdatePlatformIndices()
    {
        platArray = platforms.ToArray();
        for (int i = 0; i < platArray.Length; i++)
        {
            platArray[i].platformIndex = i;
        }
    }

    public void Reset()
    {
        currentDirection = Directions.None;
        currentPlatformIndex = 0;
        patternIndex = 5;
        lastSelectedPattern = -1;
        limit = 0;
        nextPosition = startPosition;
        // Calls Recycle on every pooled instance, active or not, then empties the queue so no
        // stale entries are dequeued later. placedPlatformsCount is left as is; HandleGameStart
        // zeroes it.
        for (int i = 0; i < Enum.GetValues(typeof(PlatformType)).Length; i++)
        {
            for (int j = 0; j < numberOfCubes; j++)
            {
                paths[i][j].Recycle();
            }
        }

        platforms.Clear();

        groundsRecycled = 0;
        groundIndexToRecycle = 0;
        lastGroundIndex = groundPool.Length - 1;
        for (int i = 0; i < groundPool.Length; i++)
        {
            groundPool[i].position = groundStartPos + i * groundLength;
        }

        distanceTravelledInZ = 0;
    }
}
