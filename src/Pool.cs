using UnityEngine;

///<summary>
/// Pool of ojects (using object pooling method)
///<summary>
public class Pool : MonoBehaviour
{
	GameObject[] ObjectPool; ///Array of pool objects
	GameObject ObjectToPool; ///Object whose pool is to be created

    ///<summary>
    /// Creates an object pool (contignous chunk in RAM) for faster instantiation of repeated objects
    /// @params
    /// <list type="bullet">
    ///     <item>
    ///         <term>ObjectToPool = GameObject instance of which Object Pool is to be created</term>     
    ///     </item>
	///     <item>
    ///         <term>numberOfObjects = size/count of the pool to be created</term>     
    ///     </item>  
    ///</list>
    ///<summmary>
	public void CreatePool(GameObject ObjectToPool, int numberOfObjects)
	{
		// Every instance is created up front and left inactive; active means in use.
		ObjectPool = new GameObject[numberOfObjects];	///pool created with numberOfObjects
		this.ObjectToPool = ObjectToPool;	///object whose pool is to be created is stored in memory for later use

		for (int i = 0; i < ObjectPool.Length; i++)
		{
			ObjectPool[i] = Instantiate(this.ObjectToPool);
			ObjectPool[i].SetActive(false);
		}
	}

    ///<summary>
    /// Returns an object (inactive state) from the pool for repeated use
    /// @return
    /// <list type="bullet">
    ///     <item>
    ///         <term>GameObject = object from the pool</term>     
    ///     </item>   
    ///</list>
    ///<summmary>
	public GameObject GetObject()
	{
		for (int i = 0; i < ObjectPool.Length; i++)
		{
			// A destroyed slot is refilled with a new inactive instance, but it is not handed out
			// on this pass.
			if(ObjectPool[i])
			{
				// Activating marks the object as taken; SetActive(false) hands it back.
				if(!ObjectPool[i].activeSelf)
				{
					ObjectPool[i].SetActive(true);
					return ObjectPool[i];
				}
			}
            else
			{
				ObjectPool[i] = Instantiate(this.ObjectToPool);
				ObjectPool[i].SetActive(false);
			}
		}
		// Null when every object is active, so callers must handle it.
		return null;
	}
}
