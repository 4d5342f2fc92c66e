// Engine stand-in: the Android bridge. A Java class name reaches the C# class of the same full name
// (the device's side, in stubs/Plugins); calls go to its members by name.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject : IDisposable
    {
        internal object m_Object;
        internal Type m_Type;

        internal AndroidJavaObject(object obj) { m_Object = obj; m_Type = obj == null ? null : obj.GetType(); }
        protected AndroidJavaObject(Type type) { m_Type = type; }

        internal static Type FindClass(string className)
        {
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
            {
                var t = a.GetType(className);
                if (t != null) return t;
            }
            throw new Exception("java.lang.ClassNotFoundException: " + className);
        }

        static object[] Unwrap(object[] args)
        {
            return (args ?? new object[0]).Select(a => a is AndroidJavaObject j ? j.m_Object : a).ToArray();
        }

        static object Wrap<T>(object result)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return result == null ? null : new AndroidJavaObject(result);
            return result;
        }

        object CallMember(string name, bool isStatic, object[] args)
        {
            var flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            // Methods are matched by name and argument count only, taking the first such overload.
            // Unity instead picks the Java method by a signature built from the argument types.
            var m = m_Type.GetMethods(flags).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == (args ?? new object[0]).Length);
            if (m == null) throw new Exception("java.lang.NoSuchMethodError: " + name);
            try { return m.Invoke(isStatic ? null : m_Object, Unwrap(args)); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        public void Call(string methodName, params object[] args) { CallMember(methodName, false, args); }
        public T Call<T>(string methodName, params object[] args) { return (T)Wrap<T>(CallMember(methodName, false, args)); }
        public T CallStatic<T>(string methodName, params object[] args) { return (T)Wrap<T>(CallMember(methodName, true, args)); }
        public T GetStatic<T>(string fieldName)
        {
            var flags = BindingFlags.Public | BindingFlags.Static;
            var f = m_Type.GetField(fieldName, flags);
            object v = f != null ? f.GetValue(null) : m_Type.GetProperty(fieldName, flags)?.GetValue(null);
            return (T)Wrap<T>(v);
        }
        /// <summary>
        /// Disposing does nothing in this stub, whereas Unity's Dispose releases the Java object
        /// reference.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(FindClass(className)) { }
    }
}
