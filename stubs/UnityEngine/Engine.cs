// Stand-in for the Unity engine's player loop, written for this project. The host program (the example, the tests)
// calls Step to run one frame; what a frame does follows the engine's order of events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour Owner;
            public IEnumerator Body;
            public string Method;
            public float ResumeAt;
            public int ResumeFrame;
        }

        internal static List<GameObject> Objects = new List<GameObject>();
        internal static List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static List<Routine> Routines = new List<Routine>();
        internal static List<(Object obj, float at)> Doomed = new List<(Object, float)>();
        static List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int building;
        static int frame;

        /// <summary>
        /// One frame: a scene whose activation is allowed, the pending Starts, Update on each running behaviour,
        /// the coroutines and Invokes that are due, then the Destroys that are due.
        /// </summary>
        public static void Step()
        {
            frame++;
            Time.time += Time.deltaTime;
            SceneManager.Activate();
            foreach (MonoBehaviour b in Behaviours.ToList())
            {
                if (b.awoken && !b.started && Running(b))
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (MonoBehaviour b in Behaviours.ToList())
            {
                if (b.started && Running(b))
                    Call(b, "Update");
            }
            foreach (Routine r in Routines.ToList())
            {
                if (r.Owner.destroyed || (r.Body != null && !r.Owner.gameObject.activeInHierarchy))
                    Routines.Remove(r);
                else if (frame >= r.ResumeFrame && Time.time >= r.ResumeAt)
                {
                    Routines.Remove(r);
                    if (r.Body != null)
                        Advance(r);
                    else
                        Call(r.Owner, r.Method);
                }
            }
            foreach (var d in Doomed.Where(d => d.at <= Time.time).ToList())
            {
                Doomed.Remove(d);
                DestroyNow(d.obj);
            }
            Behaviours.RemoveAll(b => b.destroyed);
            Input.pressed.Clear();
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--)
                Step();
        }

        static bool Running(MonoBehaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        /// <summary>Runs a coroutine to its next yield and schedules the rest.</summary>
        internal static void Advance(Routine r)
        {
            try
            {
                if (!r.Body.MoveNext())
                    return;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return;
            }
            r.ResumeFrame = frame + 1;
            // Any yielded value other than WaitForSeconds just waits one frame here. That includes
            // a nested coroutine or WaitForEndOfFrame, whereas Unity waits for a nested coroutine
            // to finish and for the end of the frame.
            r.ResumeAt = r.Body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
            Routines.Add(r);
        }

        /// <summary>Calls a message such as Awake or Update by name; an exception is logged and the frame goes on.</summary>
        internal static object Call(MonoBehaviour b, string name)
        {
            if (!methods.TryGetValue((b.GetType(), name), out MethodInfo method))
            {
                for (Type t = b.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(b.GetType(), name)] = method;
            }
            try
            {
                return method?.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static void Register(MonoBehaviour b)
        {
            Behaviours.Add(b);
            Wake(b);
        }

        internal static void AwakeTree(GameObject go)
        {
            foreach (MonoBehaviour b in go.transform.GetComponentsInChildren<MonoBehaviour>())
                Wake(b);
        }

        static void Wake(MonoBehaviour b)
        {
            if (building > 0)
                pendingAwake.Add(b);
            else if (!b.awoken && !b.destroyed && b.gameObject.activeInHierarchy)
            {
                b.awoken = true;
                // Only Awake is sent on waking. Unity also sends OnEnable right after Awake to an
                // enabled behaviour, and this stub never calls OnEnable or OnDisable.
                Call(b, "Awake");
            }
        }

        /// <summary>Builds objects as the engine loads them: every Awake comes after the whole build.</summary>
        internal static void Build(Action build)
        {
            building++;
            try
            {
                build();
            }
            finally
            {
                building--;
            }
            if (building == 0)
            {
                List<MonoBehaviour> woken = pendingAwake.ToList();
                pendingAwake.Clear();
                woken.ForEach(Wake);
            }
        }

        internal static GameObject Clone(GameObject original, Transform parent)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = null;
            Build(() =>
            {
                copy = CopyTree(original, map);
                foreach (var pair in map)
                {
                    if (pair.Key is Component c)
                        CopyFields(c, (Component)pair.Value, map);
                }
                copy.transform.SetParent(parent);
            });
            return copy;
        }

        static GameObject CopyTree(GameObject original, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name, original.transform.GetType()) { active = original.active };
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component c in original.components.Skip(1))
                map[c] = copy.AddComponent(c.GetType());
            foreach (Transform child in original.transform.children)
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform);
            return copy;
        }

        /// <summary>
        /// Copies the fields the engine would serialise (public or [SerializeField]): values as they are, references to
        /// objects in the cloned hierarchy pointed at their copies, lists copied; other objects stay as constructed.
        /// </summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // An array field, or a field holding a [Serializable] class such as a
                    // UnityEvent, keeps its constructed value here, while Unity copies it into the
                    // clone. A public field marked [NonSerialized] is copied here, while Unity
                    // leaves it out.
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsInitOnly)
                        continue;
                    object value = f.GetValue(from);
                    if (value is IList list && f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        IList copy = (IList)Activator.CreateInstance(f.FieldType);
                        foreach (object item in list)
                            copy.Add(item is Object o && map.TryGetValue(o, out Object mapped) ? mapped : item);
                        f.SetValue(to, copy);
                    }
                    else if (value is Object o)
                        f.SetValue(to, map.TryGetValue(o, out Object mapped) ? mapped : o);
                    else if (value == null || value is string || f.FieldType.IsValueType)
                        f.SetValue(to, value);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed)
                return;
            // No OnDestroy or OnDisable message is sent when an object or component goes, unlike
            // Unity, which sends both.
            obj.destroyed = true;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList())
                    DestroyNow(child.gameObject);
                go.components.ForEach(c => c.destroyed = true);
                go.transform.parentTransform?.children.Remove(go.transform);
                Objects.Remove(go);
            }
            else if (obj is Component c)
                c.gameObject.components.Remove(c);
        }
    }
}
