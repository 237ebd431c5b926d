using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Loads the game's resource files by their path relative to the save path and keeps them. A file
/// the save path lacks is fetched from the resource address of the chosen server (netDataPath), or
/// before a server is chosen from the update address, and saved into the save path.
/// </summary>
public class ResManager
{
    public static readonly ResManager Instance = new ResManager();

    public string savePath = string.Empty;
    public string updatePath = string.Empty;
    /// <summary>Resource address of the chosen server (its ResURL).</summary>
    public string netDataPath = string.Empty;

    /// <summary>Loads done or running, by path.</summary>
    private readonly Dictionary<string, ResLoader> loaders = new Dictionary<string, ResLoader>();

    public void InitPath(string savePath, string updatePath)
    {
        this.savePath = savePath;
        this.updatePath = updatePath;
    }

    /// <summary>Whether the file is loaded, without error, and kept.</summary>
    public bool ContainsRes(string path)
    {
        ResLoader loader;
        return loaders.TryGetValue(path, out loader) && loader.isDone && !loader.loadError;
    }

    /// <summary>The kept load of the file, or null.</summary>
    public WWW GetRes(string path)
    {
        return ContainsRes(path) ? loaders[path].www : null;
    }

    /// <summary>
    /// Loads the file and calls back with the load, at once when it is already kept. With cache
    /// false the result is not kept after the call back.
    /// </summary>
    public void GetRes(string path, Action<ResLoader> callBack, bool cache = true)
    {
        ResLoader loader;
        if (loaders.TryGetValue(path, out loader))
        {
            loader.cache |= cache;
            if (loader.isDone)
            {
                callBack(loader);
            }
            else
            {
                loader.callBack += callBack;
            }
            return;
        }
        loader = new ResLoader(path, ResLoader.RESTYPE.WWW);
        loader.cache = cache;
        loader.callBack = callBack;
        loaders[path] = loader;
        GameStart.Instance.StartCoroutine(Load(loader));
    }

    /// <summary>
    /// Loads the prefab of a hero: its bundle "Res/Hero/Hero_{cardId}.assetbundle", else the prefab
    /// "Hero/Hero_{cardId}" built into the game.
    /// </summary>
    public void getHeorRes(string cardId, Action<ResLoader> callBack)
    {
        GetRes("Res/Hero/Hero_" + cardId + ".assetbundle", delegate(ResLoader loader)
        {
            if (!loader.loadError)
            {
                callBack(loader);
                return;
            }
            ResLoader builtIn = new ResLoader("Hero/Hero_" + cardId, ResLoader.RESTYPE.RESOURCES);
            builtIn.gameObj = Resources.Load(builtIn.path) as GameObject;
            builtIn.loadError = builtIn.gameObj == null;
            builtIn.isDone = true;
            callBack(builtIn);
        }, false);
    }

    /// <summary>Drops the kept loads of the files.</summary>
    public void RemoveRes(string[] paths)
    {
        foreach (string path in paths)
        {
            RemoveRes(path);
        }
    }

    public void RemoveRes(string path)
    {
        ResLoader loader;
        if (loaders.TryGetValue(path, out loader) && loader.isDone)
        {
            loaders.Remove(path);
            if (loader.www != null)
            {
                loader.www.Dispose();
            }
        }
    }

    private IEnumerator Load(ResLoader loader)
    {
        string file = savePath + loader.path;
        bool local = File.Exists(file);
        string remote = string.IsNullOrEmpty(netDataPath) ? updatePath : netDataPath;
        WWW www = new WWW(local ? "file://" + file : remote + loader.path);
        yield return www;
        loader.www = www;
        loader.loadError = !string.IsNullOrEmpty(www.error);
        if (loader.loadError)
        {
            Debug.LogWarning("ResManager: " + www.url + ": " + www.error);
        }
        else if (!local && GameStart.Instance.isSaveRes)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllBytes(file, www.bytes);
        }
        loader.isDone = true;
        // A failed load is not kept, so the next request tries again.
        if (!loader.cache || loader.loadError)
        {
            loaders.Remove(loader.path);
        }
        Action<ResLoader> callBack = loader.callBack;
        loader.callBack = null;
        if (callBack != null)
        {
            callBack(loader);
        }
    }
}
