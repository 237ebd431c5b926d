using System.Collections.Generic;
using UnityEngine;

// Stands in for the battle simulation's object pools: a pool by name, to which an object goes back.
public class Breed
{
    public class Pool
    {
        /// <summary>Takes the object back: it is hidden until it is used again.</summary>
        public void Unspawn(GameObject go)
        {
            go.SetActive(false);
        }
    }

    private static Breed instance;
    private readonly Dictionary<string, Pool> pools = new Dictionary<string, Pool>();

    public static Breed Instance()
    {
        if (instance == null)
        {
            instance = new Breed();
        }
        return instance;
    }

    public Pool Get(string name)
    {
        Pool pool;
        if (!pools.TryGetValue(name, out pool))
        {
            pool = new Pool();
            pools[name] = pool;
        }
        return pool;
    }
}
