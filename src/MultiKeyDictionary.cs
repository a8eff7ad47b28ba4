using System.Collections.Generic;

/// <summary>
/// A Dictionary<> which uses two instances 
/// of <value>T1</value> to produce the index
/// to a value <cref name="T3"/>
/// 
/// This class could easily be extended to take more than two T types.
/// </summary>
public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
    public MultiKeyDictionary()
        : base()
    {
    }

    /// <summary>
    /// Return a <cref name="Dictionary"/> at this Key
    /// It lazy inicializes this Dictionary<T2, T3>
    /// </summary>
    /// <param name="key">One of the two keys</param>
    /// <returns></returns>
    public new Dictionary<T2, T3> this[T1 key]
    {
        // Reading an unknown key adds an empty inner dictionary, so lookups grow Count. Use
        // ContainsKey(key1, key2) to test without adding. Access through a base-typed reference
        // uses the base indexer, which throws for a missing key.
        get
        {
            if (!ContainsKey(key))
                Add(key, new Dictionary<T2, T3>());

            Dictionary<T2, T3> subDict;
            TryGetValue(key, out subDict);
            return subDict;
        }
    }

    /// <summary>
    /// Checks to see if the specified key has already been added to the 
    /// list of indexed keys
    /// </summary>
    /// <param name="key1">A valid key to first dictionary</param>
    /// <param name="key2">A valid key to second dictionary</param>
    /// <returns>True/False</returns>
    public bool ContainsKey(T1 key1, T2 key2)
    {
        // TryGetValue leaves subDict null when key1 is absent, which the null check below relies
        // on. A stored null inner dictionary also counts as absent.
        Dictionary<T2, T3> subDict;
        TryGetValue(key1, out subDict);

        // First see if the first key is even there
        if (subDict == null)
            return false;

        // If it is then check the sub-dictionary
        return subDict.ContainsKey(key2);
    }
}
