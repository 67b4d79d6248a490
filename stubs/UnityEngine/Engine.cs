// Stand-in for the Unity player: the loaded scene's objects and the player loop (Awake, Start,
// Update, coroutines, LateUpdate, OnGUI, end-of-frame destruction). The host (host/) builds scenes
// and calls Frame(); lifecycle methods are found by name, any visibility, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<KeyValuePair<float, Action>> delayed = new List<KeyValuePair<float, Action>>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Component> pendingAwake = new List<Component>();

        // Set by the host: builds the scene of that name (objects it creates join the scene).
        public static Action<string> sceneBuilder;
        internal static string pendingScene;
        // Set while a scene is being built: Awake waits until the whole scene stands.
        public static bool loading;
        // What a script threw, as Unity's console shows it; the loop goes on.
        public static Action<Exception> onException = e => Console.Error.WriteLine(e);

        internal static IEnumerable<GameObject> Live() { return objects.Where(g => !g.destroyed && !g.asset).ToList(); }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>().ToList())
                .Where(b => !b.destroyed && b.awoken);
        }

        // A prefab: an object kept out of the scene, for Instantiate and Resources.Load.
        public static GameObject Prefab(GameObject go)
        {
            foreach (Transform t in go.transform) Prefab(t.gameObject);
            go.asset = true;
            return go;
        }

        // A fresh start: every object, kept or not, is gone, and nothing waits.
        public static void Clear()
        {
            foreach (var g in objects.Where(g => !g.asset).ToList()) DestroyNow(g);
            objects.RemoveAll(g => g.destroyed);
            destroyQueue.Clear(); delayed.Clear(); coroutines.Clear(); pendingAwake.Clear();
            pendingScene = null;
        }

        public static void LoadScene(string name)
        {
            foreach (var g in Live().Where(g => !g.transform.root.gameObject.kept)) DestroyNow(g);
            Application.loadedLevelName = name;
            loading = true;
            try { sceneBuilder(name); }
            finally { loading = false; }
            foreach (var c in pendingAwake.ToList()) { pendingAwake.Remove(c); Awaken(c); }
        }

        internal static void Awaken(Component c)
        {
            if (loading) { pendingAwake.Add(c); return; }
            if (c is Animation a && a.playAutomatically && a.clip != null && a.gameObject.activeInHierarchy) a.Play(a.clip.name);
            var b = c as MonoBehaviour;
            // A prefab never wakes; its clones do.
            if (b == null || b.awoken || b.destroyed || b.gameObject.asset || !b.gameObject.activeInHierarchy) return;
            b.awoken = true;
            Call(b, "Awake", null);
            if (b.enabled) Call(b, "OnEnable", null);
        }

        internal static void Activated(GameObject g)
        {
            foreach (var c in g.components.ToList()) Awaken(c);
            foreach (Transform t in g.transform) if (t.gameObject.activeSelf) Activated(t.gameObject);
        }

        // One frame of the player loop.
        public static void Frame()
        {
            Time.time += Time.deltaTime;
            foreach (var b in Behaviours().ToList())
                if (!b.started && b.enabled && !b.destroyed) { b.started = true; Call(b, "Start", null); }
            // This loop never calls FixedUpdate, where Unity calls it at a fixed rate alongside
            // Update.
            foreach (var b in Behaviours().ToList()) if (b.enabled && !b.destroyed) Call(b, "Update", null);
            foreach (var d in delayed.Where(d => d.Key <= Time.time).ToList()) { delayed.Remove(d); Guard(d.Value); }
            foreach (var c in coroutines.ToList()) Step(c);
            foreach (var b in Behaviours().ToList()) if (b.enabled && !b.destroyed) Call(b, "LateUpdate", null);
            // Each script's OnGUI runs once per frame here, where Unity calls it several times a
            // frame, for layout, repaint and each input event.
            GUI.BeginFrame();
            // Each script's OnGUI starts with the identity GUI.matrix, as in Unity.
            foreach (var b in Behaviours().OrderByDescending(b => GUI.depthOf(b)).ToList())
                if (b.enabled && !b.destroyed) { GUI.current = b; GUI.matrix = Matrix4x4.identity; Call(b, "OnGUI", null); }
            GUI.EndFrame();
            Input.EndFrame();
            foreach (var o in destroyQueue.ToList()) DestroyNow(o);
            destroyQueue.Clear();
            objects.RemoveAll(g => g.destroyed);
            if (pendingScene != null) { string scene = pendingScene; pendingScene = null; LoadScene(scene); }
        }

        public static void Quit()
        {
            foreach (var b in Behaviours().ToList()) Call(b, "OnApplicationQuit", null);
        }

        internal static void DestroyNow(Object o)
        {
            if (o == null) return;
            if (o is GameObject g)
            {
                foreach (Transform t in g.transform) DestroyNow(t.gameObject);
                foreach (var c in g.components.ToList()) { Call(c, "OnDestroy", null); c.destroyed = true; }
                g.transform.parent = null;
            }
            else if (o is Component c) { Call(c, "OnDestroy", null); c.gameObject.components.Remove(c); }
            o.destroyed = true;
        }

        static void Guard(Action a)
        {
            try { a(); } catch (Exception e) { onException(e is TargetInvocationException ? e.InnerException : e); }
        }

        internal static object Call(object target, string method, object arg)
        {
            for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1);
                if (m == null) continue;
                object result = null;
                Guard(() => result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }));
                if (result is IEnumerator s && method == "Start") StartCoroutine((MonoBehaviour)target, s);
                return result;
            }
            return null;
        }

        internal static Type TypeNamed(string name)
        {
            return AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch { return new Type[0]; } })
                .FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine(owner, routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        // Runs a coroutine until it waits: yield null and WWW wait a frame, WaitForSeconds game time,
        // a nested IEnumerator or Coroutine until it is done.
        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                if (c.owner == null || !c.owner.gameObject.activeInHierarchy) c.done = true;
                else if (c.waitingOn is WaitForSeconds w && Time.time < w.until) return;
                else if (c.waitingOn is Coroutine inner && !inner.done) return;
                else if (c.stack.Count == 0) c.done = true;
                else
                {
                    bool frameWait = c.waitingOn is string;
                    if (frameWait) { c.waitingOn = null; return; }
                    c.waitingOn = null;
                    IEnumerator top = c.stack.Peek();
                    bool more = false;
                    try { more = top.MoveNext(); }
                    catch (Exception e) { onException(e); c.done = true; break; }
                    if (!more) { c.stack.Pop(); continue; }
                    object y = top.Current;
                    if (y is WaitForSeconds ws) { ws.until = Time.time + ws.seconds; c.waitingOn = ws; }
                    else if (y is IEnumerator nested) c.stack.Push(nested);
                    else if (y is Coroutine co) c.waitingOn = co;
                    else { c.waitingOn = "frame"; }
                }
            }
            coroutines.Remove(c);
        }

        // Like Unity's serializer: no public GUIStyle, array, List or [Serializable] field is left null.
        internal static void FillSerializedFields(object c)
        {
            foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.GetValue(c) != null || f.IsInitOnly) continue;
                Type t = f.FieldType;
                if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                else if (t == typeof(GUIStyle) || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)
                    || t.IsClass && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && t != typeof(string) && t.GetConstructor(Type.EmptyTypes) != null)
                    f.SetValue(c, Activator.CreateInstance(t));
            }
        }

        // Instantiate: clones a GameObject with its children and components; references inside the
        // clone to the original's own objects point at their clones.
        internal static Object Clone(Object original, Action<Transform> place)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, null, map);
            if (place != null) place(copy.transform);
            foreach (var pair in map)
                if (pair.Value is Component comp && !(comp is Transform))
                    foreach (var f in AllFields(comp.GetType()))
                    {
                        object v = f.GetValue(comp);
                        if (v is Object o && map.TryGetValue(o, out var mapped)) f.SetValue(comp, mapped);
                        else if (v is Array arr && arr.GetType().GetElementType().IsSubclassOf(typeof(Object)))
                        {
                            var a2 = (Array)arr.Clone();
                            for (int i = 0; i < a2.Length; i++)
                                if (a2.GetValue(i) is Object e && map.TryGetValue(e, out var m2)) a2.SetValue(m2, i);
                            f.SetValue(comp, a2);
                        }
                    }
            foreach (var comp in map.Values.OfType<Component>().ToList()) Awaken(comp);
            return original is GameObject ? (Object)copy : map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(parent == null ? source.name + "(Clone)" : source.name);
            copy.tag = source.tag;
            copy.activeSelfFlag = source.activeSelfFlag;
            copy.transform.position = source.transform.position;
            copy.transform.rotation = source.transform.rotation;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.parent = parent;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                // Every instance field is copied, private and non-serialized ones included, where
                // Unity's Instantiate copies only serialized fields and leaves the rest at their
                // initial values. An object of a [Serializable] class ends up shared by the
                // original and the clone, where Unity gives the clone its own copy.
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                // Like Unity's serializer, the clone gets its own copy of each list.
                foreach (var f in AllFields(c.GetType()))
                    f.SetValue(cc, f.GetValue(c) is IList l && l.GetType().IsGenericType ? Activator.CreateInstance(l.GetType(), l) : f.GetValue(c));
                cc.destroyed = false;
                cc.attach(copy);
                if (cc is MonoBehaviour mb) { mb.awoken = false; mb.started = false; }
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform t in source.transform) CloneTree(t.gameObject, copy.transform, map);
            return copy;
        }

        static IEnumerable<FieldInfo> AllFields(Type t)
        {
            for (; t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly || t.Assembly != typeof(Engine).Assembly) yield return f;
        }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        internal float until;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
