/*
 * Passes a message on to Unity as a warning via Debug.LogWarning.
 */
using UnityEngine;

namespace com.quavovel.util
{
    public static class CDebug
    {
        public static void Warn(string message)
        {
            Debug.LogWarning(message);
        }
    }
}
