// Stand-in for Unity's ScriptableObject: a data object outside the scene. CreateInstance makes a
// fresh one and sends it Awake and OnEnable; Resources loads saved ones from their asset files.
using System;
using System.Reflection;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public ScriptableObject()
        {
        }

        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = Construct(type);
            if (so != null)
            {
                so.SendLoaded();
            }
            return so;
        }

        // A new instance without its messages (the loader sets the fields first).
        internal static ScriptableObject Construct(Type type)
        {
            if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("CreateInstance asking for invalid type " + type);
                return null;
            }
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.objectName = "";
            return so;
        }

        internal void SendLoaded()
        {
            Call("Awake");
            Call("OnEnable");
        }

        void Call(string message)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = GetType(); t != null && t != typeof(ScriptableObject); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(message, flags, null, Type.EmptyTypes, null);
                if (m != null)
                {
                    try
                    {
                        m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                    return;
                }
            }
        }
    }
}
