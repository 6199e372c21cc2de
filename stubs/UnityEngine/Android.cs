// Stand-in for Unity's AndroidJavaObject, as far as code outside `#if UNITY_ANDROID` names it.
// This is a desktop player with no Java VM: making one works, calling into it throws, as Unity's
// does off Android.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public T Call<T>(string methodName, params object[] args)
        {
            throw NoJava(methodName);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            throw NoJava(methodName);
        }

        public void Dispose()
        {
        }

        Exception NoJava(string methodName)
        {
            return new InvalidOperationException("No Java VM on this player: " + className + "." + methodName);
        }
    }
}
