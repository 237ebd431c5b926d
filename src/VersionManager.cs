using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace VersionControl
{
    /// <summary>
    /// The resource update check. The update address holds "version.txt", one line per file in the
    /// form that md5sum writes: the file's MD5 sum, then its path relative to the save path, e.g.
    /// "0cc175b9c0f1b6a831c399e269772661  Res/Xml/ServerList.xml". A file whose local copy has another
    /// sum is fetched from the update address and saved into the save path; a file with no local copy
    /// is fetched now only with UpdateType.Preload, else ResManager fetches it when it is needed.
    /// </summary>
    public class VersionManager
    {
        public const string VersionFile = "version.txt";

        /// <param name="result">Whether any file was updated.</param>
        public delegate void OnUpdateFinish(bool result);

        public static readonly VersionManager Instance = new VersionManager();

        private string savePath = string.Empty;
        private string updatePath = string.Empty;

        public void InitPath(string savePath, string updatePath)
        {
            this.savePath = savePath;
            this.updatePath = updatePath;
        }

        public void CheckUpdate(OnUpdateFinish callBack, UpdateType updateType, Progress progress, string text)
        {
            progress.Show(true);
            progress.SetText(text);
            GameStart.Instance.StartCoroutine(Check(callBack, updateType, progress));
        }

        private IEnumerator Check(OnUpdateFinish callBack, UpdateType updateType, Progress progress)
        {
            bool updated = false;
            WWW list = new WWW(updatePath + VersionFile);
            yield return list;
            if (!string.IsNullOrEmpty(list.error))
            {
                Debug.LogWarning("VersionManager: " + list.url + ": " + list.error);
            }
            else
            {
                List<KeyValuePair<string, string>> files = Outdated(list.text, updateType);
                for (int i = 0; i < files.Count; i++)
                {
                    string path = files[i].Key;
                    WWW www = new WWW(updatePath + path);
                    yield return www;
                    if (!string.IsNullOrEmpty(www.error))
                    {
                        Debug.LogWarning("VersionManager: " + www.url + ": " + www.error);
                    }
                    else if (MD5Bulider.MDBytes(www.bytes) != files[i].Value)
                    {
                        Debug.LogWarning("VersionManager: " + www.url + ": MD5 sum differs from " + VersionFile);
                    }
                    else
                    {
                        string file = savePath + path;
                        Directory.CreateDirectory(Path.GetDirectoryName(file));
                        File.WriteAllBytes(file, www.bytes);
                        // A load kept from before the update would show the old file.
                        ResManager.Instance.RemoveRes(path);
                        updated = true;
                    }
                    progress.Update((float)(i + 1) / files.Count);
                }
            }
            progress.Close(delegate
            {
                callBack(updated);
            });
        }

        /// <summary>The files of the version list to fetch, each with its MD5 sum.</summary>
        private List<KeyValuePair<string, string>> Outdated(string versionList, UpdateType updateType)
        {
            List<KeyValuePair<string, string>> files = new List<KeyValuePair<string, string>>();
            string root = Path.GetFullPath(savePath);
            foreach (string line in versionList.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = line.Trim().Split(new[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length < 2)
                {
                    continue;
                }
                string md5 = parts[0].ToLowerInvariant();
                // md5sum marks a file read in binary mode with '*'.
                string path = parts[1].Trim().TrimStart('*');
                string file = savePath + path;
                // The list names files of the save path only.
                if (!Path.GetFullPath(file).StartsWith(root, StringComparison.Ordinal))
                {
                    continue;
                }
                bool fetch = File.Exists(file) ? MD5Bulider.MDFile(file) != md5 : updateType == UpdateType.Preload;
                if (fetch)
                {
                    files.Add(new KeyValuePair<string, string>(path, md5));
                }
            }
            return files;
        }
    }
}
