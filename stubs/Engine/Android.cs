// Stand-in for the Unity engine: the Android bridge. Calls are recorded and answer defaults; the
// currentActivity object's GetRawObject() is a native-callable UnitySendMessage(gameObject, method,
// message) that queues SendMessage on the named object for the next frame.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static class AndroidJNIHelper
    {
        public static bool debug { get; set; }
    }

    public class AndroidJavaObject : IDisposable
    {
        /// <summary>Every call made through the bridge, as "class.method(args)".</summary>
        public static readonly List<string> Calls = new List<string>();
        protected readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            // Unlike Unity, which creates a Java object through JNI, this stub only records the
            // constructor call.
            Record("<init>", args);
        }

        protected void Record(string method, object[] args)
        {
            lock (Calls) Calls.Add(className + "." + method + "(" + string.Join(",", args ?? new object[0]) + ")");
        }

        public void Call(string methodName, params object[] args) { Record(methodName, args); }
        public T Call<T>(string methodName, params object[] args) { Record(methodName, args); return Default<T>(methodName); }
        public T Get<T>(string fieldName) { return Default<T>(fieldName); }
        public void Set<T>(string fieldName, T value) { Record(fieldName + "=", new object[] { value }); }

        protected static T Default<T>(string name)
        {
            // Unity returns the Java call's result; here an object return gives a new object named
            // after the method, a string gives "" and anything else gives its default.
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(name);
            if (typeof(T) == typeof(string)) return (T)(object)"";
            return default(T);
        }

        public unsafe IntPtr GetRawObject()
        {
            // Unity returns the raw JNI reference of the Java object; this stub gives a function
            // pointer for "currentActivity" and IntPtr.Zero for anything else.
            if (className != "currentActivity") return IntPtr.Zero;
            delegate* unmanaged<byte*, byte*, byte*, void> send = &UnitySendMessage;
            return (IntPtr)send;
        }

        [UnmanagedCallersOnly]
        private static unsafe void UnitySendMessage(byte* gameObject, byte* method, byte* message)
        {
            string go = Marshal.PtrToStringUTF8((IntPtr)gameObject);
            string m = Marshal.PtrToStringUTF8((IntPtr)method);
            string msg = Marshal.PtrToStringUTF8((IntPtr)message) ?? "";
            EngineHost.Post(() =>
            {
                var target = GameObject.Find(go);
                if (target == null) { Debug.LogError("UnitySendMessage: no object " + go); return; }
                target.SendMessage(m, msg);
            });
        }

        /// <summary>
        /// Unity releases the Java reference here; this stub does nothing.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
        public void CallStatic(string methodName, params object[] args) { Record(methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { Record(methodName, args); return Default<T>(methodName); }
        public T GetStatic<T>(string fieldName) { return Default<T>(fieldName); }
        public void SetStatic<T>(string fieldName, T value) { Record(fieldName + "=", new object[] { value }); }
    }
}
