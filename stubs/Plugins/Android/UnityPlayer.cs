// Stand-in for the device's com.unity3d.player.UnityPlayer (Android): its current activity runs UI-thread work at once.
namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static UnityPlayerActivity currentActivity = new UnityPlayerActivity();
    }

    public class UnityPlayerActivity
    {
        public void runOnUiThread(UnityEngine.AndroidJavaRunnable runnable)
        {
            runnable();
        }
    }
}
