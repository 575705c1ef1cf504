/*
 * Two-level dictionary in which each outer key maps to an inner dictionary keyed by the second
 * key.
 */
using System.Collections.Generic;

public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
    /// <summary>
    /// Reading a missing outer key adds and returns a new empty inner dictionary, so dict[a][b] = v
    /// needs no setup.
    /// </summary>
    public new Dictionary<T2,T3> this [T1 key] 
    {
        get
        {
            if (!ContainsKey(key))
                Add(key, new Dictionary<T2, T3>());
            Dictionary<T2, T3> val;
            TryGetValue(key, out val);
            return val;      
        }
    }

    public bool ContainsKey(T1 key1, T2 key2)
    {
        Dictionary<T2, T3> subDict;
        TryGetValue(key1, out subDict);
        if (subDict == null) return false;
        return subDict.ContainsKey(key2);
    }
}
