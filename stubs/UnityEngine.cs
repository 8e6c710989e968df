// Stand-in for the Unity engine: only the members that src/ calls, plus Engine.PlayFrame, the frame
// loop that the host runs, and AndroidJavaClass, which here calls the stub type of the same full name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static void DontDestroyOnLoad(Object target)
        {
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> mAll = new List<GameObject>();
        internal List<Component> mComponents = new List<Component>();

        public Transform transform;
        public bool activeSelf = true;

        public GameObject()
        {
            transform = AddComponent<Transform>();
            mAll.Add(this);
        }

        /// <summary>
        /// Only Awake is called; Unity also sends OnEnable, and Start before the first Update,
        /// which this stub never calls.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            mComponents.Add(component);
            component.Invoke("Awake");
            return component;
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in mComponents)
            {
                if (c is T t)
                    found.Add(t);
            }
            foreach (Transform child in transform.mChildren)
            {
                if (child.gameObject.activeSelf)
                    found.AddRange(child.gameObject.GetComponentsInChildren<T>());
            }
            return found.ToArray();
        }

        /// <summary>
        /// Only sets the flag; unlike Unity, no OnEnable or OnDisable is sent.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        internal MethodInfo FindMethod(string methodName)
        {
            return GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        internal void Invoke(string methodName, params object[] args)
        {
            MethodInfo method = FindMethod(methodName);
            if (method != null)
                method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public class Transform : Component
    {
        internal List<Transform> mChildren = new List<Transform>();

        /// <summary>
        /// Unlike Unity, the transform is not taken out of its old parent's list, so reparenting
        /// leaves it a child of both.
        /// </summary>
        public void SetParent(Transform parent)
        {
            parent.mChildren.Add(this);
        }
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(string methodName, object value = null)
        {
            MethodInfo method = FindMethod(methodName);
            Engine.Resume((IEnumerator)method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value }));
        }
    }

    public class WaitForSeconds
    {
        internal float mSeconds;

        public WaitForSeconds(float seconds)
        {
            mSeconds = seconds;
        }
    }

    public static class Engine
    {
        static List<KeyValuePair<float, IEnumerator>> mWaiting = new List<KeyValuePair<float, IEnumerator>>();
        internal static List<string[]> mMessages = new List<string[]>();

        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                WaitForSeconds wait = routine.Current as WaitForSeconds;
                mWaiting.Add(new KeyValuePair<float, IEnumerator>(Time.realtimeSinceStartup + (wait == null ? 0 : wait.mSeconds), routine));
            }
        }

        /// <summary>
        /// Plays one frame: time advances, the touches are held, each Update runs, due coroutines
        /// resume, then the messages queued by UnitySendMessage reach their objects.
        /// </summary>
        public static void PlayFrame(float seconds, params Touch[] touches)
        {
            Time.realtimeSinceStartup += seconds;
            Input.mTouches = touches;
            foreach (GameObject go in GameObject.mAll.ToArray())
            {
                if (go.activeSelf)
                {
                    foreach (Component c in go.mComponents.ToArray())
                    {
                        if (c is MonoBehaviour)
                            c.Invoke("Update");
                    }
                }
            }
            foreach (KeyValuePair<float, IEnumerator> due in mWaiting.FindAll(w => w.Key <= Time.realtimeSinceStartup))
            {
                mWaiting.Remove(due);
                Resume(due.Value);
            }
            string[][] messages = mMessages.ToArray();
            mMessages.Clear();
            foreach (string[] m in messages)
            {
                GameObject go = GameObject.mAll.Find(g => g.name == m[0] && g.activeSelf);
                if (go != null)
                {
                    foreach (Component c in go.mComponents.ToArray())
                        c.Invoke(m[1], m[2]);
                }
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// Moves only when PlayFrame adds its seconds, where Unity reads a real clock.
        /// </summary>
        public static float realtimeSinceStartup { get; internal set; }
    }

    public enum TouchPhase
    {
        Began, Moved, Stationary, Ended, Canceled
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        internal static Touch[] mTouches = new Touch[0];

        public static int touchCount
        {
            get { return mTouches.Length; }
        }

        public static Touch GetTouch(int index)
        {
            return mTouches[index];
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Held in memory for one run only, where Unity keeps the values between runs.
        /// </summary>
        static Dictionary<string, int> mInts = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            return mInts.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            mInts[key] = value;
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        internal object mObject;
        internal Type mType;

        internal AndroidJavaObject(object target, Type type)
        {
            mObject = target;
            mType = type;
        }

        internal T Invoke<T>(string methodName, object[] args)
        {
            object[] values = Array.ConvertAll(args, a => a is AndroidJavaObject o ? o.mObject : a);
            Type[] types = Array.ConvertAll(values, v => v.GetType());
            return Wrap<T>(mType.GetMethod(methodName, types).Invoke(mObject, BindingFlags.DoNotWrapExceptions, null, values, null));
        }

        internal static T Wrap<T>(object value)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaObject(value, value.GetType());
            return (T)value;
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Invoke<T>(methodName, args);
        }

        /// <summary>
        /// Empty; Unity's releases the Java reference.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(null, Type.GetType(className, true))
        {
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Invoke<object>(methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Invoke<T>(methodName, args);
        }

        public T GetStatic<T>(string fieldName)
        {
            return Wrap<T>(mType.GetField(fieldName).GetValue(null));
        }
    }
}
