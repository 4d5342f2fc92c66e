using UnityEngine;

/// <summary>
/// Lazy scene lookup; when no T exists in the scene it logs an error and returns null.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T instance;
    public static T Instance
    {
        get
        {
            //singleton does not exist on scene
            if (instance == null)
            {
                //try finding an instance in the scene
                instance = (T)FindObjectOfType(typeof(T));

                //instance is still missing , we can't continue without it!
                if (instance == null)
                {
                    Debug.LogError("An instance of " + typeof(T) +
                       " is needed in the scene, but there is none.");
                }
            }
            return instance;
        }
    }

    public void Awake()
    {
        // Destroys the duplicate's whole GameObject, but only once instance has been set, for
        // example by an earlier Instance call.
        if (instance != null && instance != this)
		{
            Destroy(gameObject);
		}
    }
}
