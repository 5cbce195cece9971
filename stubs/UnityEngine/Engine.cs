// Host side of the Unity stand-in, written for this project: it runs the frames as Unity does, loads the scene
// that the scripts ask for through the host's builder, and keeps a log of what happened.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        private const float FrameTime = 1f / 30f;

        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour script, string method, double time)> s_invokes = new List<(MonoBehaviour, string, double)>();
        internal static string s_pendingScene;
        internal static double s_time;

        // Builds the objects of the scene of the given name.
        public static Action<string> SceneBuilder { get; set; }

        // Errors caught from scripts ("error: …"), toasts ("toast: …"), scene loads ("scene: …") and "quit".
        public static List<string> Log { get; } = new List<string>();

        public static bool HasQuit { get; internal set; }

        public static IReadOnlyList<GameObject> SceneObjects => s_objects;

        // A prefab: an asset to instantiate, never part of the scene.
        public static GameObject CreatePrefab(string name)
        {
            return new GameObject(name, false);
        }

        // Empties the scene, the log and the pending calls, as at the app's start.
        public static void Reset()
        {
            UnloadScene();
            Log.Clear();
            HasQuit = false;
            s_pendingScene = null;
            s_time = 0;
            Input.EndFrame();
        }

        // One frame: a pending scene load, Start for scripts new to the scene, Update for every running script,
        // then the invoked methods that have come due.
        public static void RunFrame()
        {
            if (s_pendingScene != null)
            {
                string sceneName = s_pendingScene;
                s_pendingScene = null;
                UnloadScene();
                Log.Add("scene: " + sceneName);
                SceneBuilder(sceneName);
            }
            List<MonoBehaviour> scripts = s_objects.SelectMany(o => o.m_components.OfType<MonoBehaviour>()).Where(IsRunning).ToList();
            foreach (MonoBehaviour script in scripts.Where(s => !s.m_started))
            {
                script.m_started = true;
                CallByName(script, "Start");
            }
            foreach (MonoBehaviour script in scripts.Where(IsRunning))
            {
                CallByName(script, "Update");
            }
            s_time += FrameTime;
            foreach (var invoke in s_invokes.Where(i => i.time <= s_time + 1e-6).ToList())
            {
                s_invokes.Remove(invoke);
                if (invoke.script.m_gameObject != null)
                {
                    MethodInfo method = FindMethod(invoke.script, invoke.method);
                    if (method == null)
                    {
                        Log.Add("error: " + invoke.script.GetType().Name + ": no method " + invoke.method + " to invoke");
                    }
                    else
                    {
                        Call(invoke.script, method);
                    }
                }
            }
            Input.EndFrame();
        }

        // Runs a script's method; what it throws is logged with the script's name, and the frame goes on.
        internal static void Call(MonoBehaviour script, MethodInfo method, params object[] args)
        {
            try
            {
                method.Invoke(script, args);
            }
            catch (TargetInvocationException e)
            {
                Exception error = e.InnerException;
                Log.Add("error: " + script.GetType().Name + "." + method.Name + ": " + error.GetType().Name + ": " + error.Message);
            }
        }

        private static void CallByName(MonoBehaviour script, string methodName)
        {
            MethodInfo method = FindMethod(script, methodName);
            if (method != null)
            {
                Call(script, method);
            }
        }

        private static MethodInfo FindMethod(MonoBehaviour script, string methodName)
        {
            return script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
        }

        private static bool IsRunning(MonoBehaviour script)
        {
            return script.enabled && script.m_gameObject != null && script.m_gameObject.activeInHierarchy;
        }

        private static void UnloadScene()
        {
            foreach (GameObject sceneObject in s_objects.ToList())
            {
                Object.Destroy(sceneObject);
            }
            s_invokes.Clear();
        }
    }
}
