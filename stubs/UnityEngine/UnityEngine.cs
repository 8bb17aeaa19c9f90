// Stand-in for the Unity engine, which is a host and is not rebuilt here. It holds only the
// UnityEngine members that src/ uses, so the module compiles and runs outside the engine: no
// serializer, no coroutine scheduler, nothing more.
using System;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>
        /// True for a non-null reference.
        /// </summary>
        public static implicit operator bool(Object exists) => exists != null;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => Activator.CreateInstance<T>();
    }

    public class MonoBehaviour : Object
    {
    }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute
    {
    }
}
