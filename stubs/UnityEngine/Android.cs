// Stand-in for Unity's bridge to Android (AndroidJavaClass, AndroidJavaObject, AndroidJavaRunnable), written for
// this project: it plays the Android side of the calls that the scripts make to show a toast, and logs the toast.
using System;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject
    {
        protected readonly string m_className;
        private readonly object[] m_args;

        internal AndroidJavaObject(string className, params object[] args)
        {
            m_className = className;
            m_args = args;
        }

        public void Call(string methodName, params object[] args)
        {
            if (methodName == "runOnUiThread" && m_className == "android.app.Activity")
            {
                ((AndroidJavaRunnable)args[0])();
            }
            else if (methodName == "show" && m_className == "android.widget.Toast")
            {
                // The arguments of Toast.makeText(context, text, duration).
                Engine.Log.Add("toast: " + m_args[1]);
            }
            else
            {
                throw new MissingMethodException(m_className, methodName);
            }
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        public T GetStatic<T>(string fieldName)
        {
            if (m_className != "com.unity3d.player.UnityPlayer" || fieldName != "currentActivity")
            {
                throw new MissingFieldException(m_className, fieldName);
            }
            return (T)(object)new AndroidJavaObject("android.app.Activity");
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            if (m_className != "android.widget.Toast" || methodName != "makeText")
            {
                throw new MissingMethodException(m_className, methodName);
            }
            return (T)(object)new AndroidJavaObject(m_className, args);
        }
    }
}
