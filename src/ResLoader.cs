using System;
using UnityEngine;

/// <summary>
/// One resource load of ResManager: the file read through WWW, or a prefab built into the game.
/// </summary>
public class ResLoader
{
    public enum RESTYPE
    {
        /// <summary>Read through WWW from the save path or the server: see www.</summary>
        WWW,
        /// <summary>A prefab built into the game: see gameObj.</summary>
        RESOURCES,
    }

    public string path;
    public RESTYPE resType;
    public WWW www;
    public GameObject gameObj;
    public bool loadError;
    public bool isDone;
    /// <summary>Whether ResManager keeps the result once loaded.</summary>
    public bool cache;
    /// <summary>Called once the load is done.</summary>
    public Action<ResLoader> callBack;

    public ResLoader(string path, RESTYPE resType)
    {
        this.path = path;
        this.resType = resType;
    }
}
