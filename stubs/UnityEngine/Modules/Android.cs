// Stand-in of the Unity engine: the Android Java bridge. There is no device here: calls do nothing and
// return default values, except that asking for a Java object gives a new (empty) one.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }

        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) { return Result<T>(); }
        public void CallStatic(string methodName, params object[] args) { }
        public T Get<T>(string fieldName) { return Result<T>(); }
        public T GetStatic<T>(string fieldName) { return Result<T>(); }

        public void Dispose() { }

        static T Result<T>()
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject("java.lang.Object");
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public static class AndroidJNI
    {
        public static int AttachCurrentThread() { return 0; }
    }
}
