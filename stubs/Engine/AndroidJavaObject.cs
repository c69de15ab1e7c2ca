// Stand-in for the Unity engine's Java bridge: an AndroidJavaObject of a Java class is an object of
// the C# class with the same full name (the SDK stand-ins in stubs/Engine/Android), whose methods
// Call and CallStatic reach by name and argument count.
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    public class AndroidJavaObject : IDisposable
    {
        readonly Type type;
        readonly object instance;

        public AndroidJavaObject(string className, params object[] args)
        {
            type = AppDomain.CurrentDomain.GetAssemblies().Select(assembly => assembly.GetType(className)).FirstOrDefault(found => found != null);
            if (type == null)
            {
                throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
            }
            instance = Activator.CreateInstance(type, args);
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(instance, BindingFlags.Instance, methodName, args);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Invoke(null, BindingFlags.Static, methodName, args);
        }

        /// <summary>
        /// No Java reference is held here, so there is nothing to release.
        /// </summary>
        public void Dispose()
        {
        }

        void Invoke(object target, BindingFlags kind, string methodName, object[] args)
        {
            MethodInfo method = type.GetMethods(BindingFlags.Public | kind).FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            if (method == null)
            {
                throw new AndroidJavaException("java.lang.NoSuchMethodError: " + type.FullName + "." + methodName);
            }
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException error)
            {
                ExceptionDispatchInfo.Capture(error.InnerException).Throw();
            }
        }
    }
}
