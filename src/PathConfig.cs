using System;


/// <summary>
/// 路径配置
/// </summary>
public class PathConfig
{
    /// <summary>
    /// 版本文件名
    /// </summary>
    private const string FileVersionName = "FileVersion.txt";
    /// <summary>
    /// 资源文件夹
    /// </summary>
	public static string StreamingAssetsPath
	{
		get
		{
			// The "!" separates the archive path from the assets folder inside it.
			return "jar:file://" + UnityEngine.Application.dataPath + "!/assets/";
		}
	}
    /// <summary>
    /// 内存卡路径
    /// </summary>
    public static string SdcardPath
    {
        get
        {
            return "/sdcard/garnevik/StreamingAssets/";
        }
    }
    /// <summary>
    /// 下载路径
    /// </summary>
    public static string PersistentDataPath
    {
        get
        {
            return UnityEngine.Application.persistentDataPath + "/";
        }
    }
    /// <summary>
    /// Streaming版本文件路径
    /// </summary>
    public static readonly string StreamingFileVersionPath
        = StreamingAssetsPath + FileVersionName;
    /// <summary>
    /// Sdcard版本文件路径
    /// </summary>
    public static readonly string SdcardFileVersionPath
        = SdcardPath + FileVersionName;

	public static string AddFilePro(string path)
	{
		if (!(path.Contains ("file://")))
			return "file://" + path;
		return path;
	}

}
