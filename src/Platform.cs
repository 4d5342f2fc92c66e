using UnityEngine;

/// <summary>
/// A piece of the course. It sits on the piece's root together with its Table collider; the
/// platform managers place it so its startPoint meets the previous piece's endPoint.
/// </summary>
public class Platform : MonoBehaviour
{
    public int platformIndex;   ///position in the platform manager's queue
    public Transform startPoint;
    public Transform endPoint;
    public GameObject[] coins;

    public void ActivateCoins()
    {
        for (int i = 0; i < coins.Length; i++)
        {
            coins[i].SetActive(true);
        }
    }

    public void ResetCoins()
    {
        for (int i = 0; i < coins.Length; i++)
        {
            coins[i].SetActive(false);
        }
    }

    /// <summary>
    /// Returns the piece to its pool: coins reset and the piece inactive.
    /// </summary>
    public void Recycle()
    {
        ResetCoins();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The stick reaching this piece makes it the current tile, which drives recycling.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.GetComponentInParent<StickController>() != null)
        {
            PlatformManagerOptimized.Instance.CurrentTileIndex = platformIndex;
        }
    }
}
