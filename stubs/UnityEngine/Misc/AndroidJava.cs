// Stand-in for Unity's UnityEngine.AndroidJavaObject and AndroidJavaClass (engine not rebuilt): plain; no Java VM here, so every call does nothing and answers the default value, or a plain object where one is asked for.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }

        public void Call(string methodName, params object[] args) { }

        public ReturnType Call<ReturnType>(string methodName, params object[] args) { return Plain<ReturnType>(); }

        public FieldType GetStatic<FieldType>(string fieldName) { return Plain<FieldType>(); }

        static T Plain<T>() { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(null) : default(T); }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
