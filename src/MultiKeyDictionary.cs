/*
 * Stores values under two keys as a dictionary of inner dictionaries; the indexer creates a
 * missing inner dictionary on read, while the two-key ContainsKey only checks.
 */
using UnityEngine;
using System.Collections.Generic;

public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
    public Dictionary<T2, T3> this[T1 key]
    {
        get 
        {
            // Reading a missing key adds an empty inner dictionary, so the read never throws.
            if (!ContainsKey(key))
            {
                Add(key, new Dictionary<T2, T3>());
            }

            Dictionary<T2, T3> returnDict;

            TryGetValue(key, out returnDict);

            return returnDict;
        }
    }

    public bool ContainsKey(T1 key1, T2 key2)
    {
        Dictionary<T2, T3> returnDict;

        TryGetValue(key1, out returnDict);

        // TryGetValue leaves this null when key1 is absent.
        if (returnDict==null)
            return false;
        else
            return returnDict.ContainsKey(key2);

    }

}
