/*
 * Plain holder of a Request with public isDone and fromCache flags.
 */
using UnityEngine;

namespace HTTP
{
    /// <summary>
    /// 加载东西的操作
    /// </summary>
    public class DiskCacheOperation
    {

        public bool isDone;
        public bool fromCache;
        public Request request;

    }
}
