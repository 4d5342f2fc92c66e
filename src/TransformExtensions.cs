using UnityEngine;

public static class TransformExtensions
{
    /// <summary>
    /// Activates or deactivates the transform's GameObject.
    /// </summary>
    public static void SetActive(this Transform t, bool active)
    {
        t.gameObject.SetActive(active);
    }
}
