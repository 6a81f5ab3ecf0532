// Stand-in for Unity's core engine (UnityEngine): objects, hierarchy, lifecycle, coroutines, plus the host-side Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Engine
    {
        public const float deltaTime = 0.02f;
        public static bool loading { get; private set; } = true;
        internal static int frame;
        internal static float time => frame * deltaTime; // no drift from repeated float adds
        internal static bool Due(float t) => time >= t - 1e-4f; // tolerance for float rounding of due times
        internal static List<GameObject> all = new(); // live GameObjects in creation order
        internal static List<Coroutine> coroutines = new();
        internal static List<(float due, MonoBehaviour mb, string method)> invokes = new();
        internal static List<(float due, Object obj)> destroys = new();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new();
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static void Reset()
        {
            foreach (var g in all) { g.destroyed = true; foreach (var c in g.comps) c.destroyed = true; } // old references read as null
            all.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear();
            frame = 0; Random.InitState(0); Input.mousePosition = Vector3.zero; loading = true;
        }

        public static GameObject Prefab(string name) => new GameObject(name) { templateRoot = true };

        public static void Load()
        {
            loading = false;
            foreach (var r in Roots) SyncTree(r);
        }

        public static void Step()
        {
            frame++;
            var mbs = new List<MonoBehaviour>();
            foreach (var r in Roots) Collect(r, mbs);
            foreach (var mb in mbs)
            {
                if (!Live(mb)) continue;
                // Start runs just before this behaviour's own first Update, so a behaviour later
                // in tree order has not started yet when earlier ones update. Unity runs all
                // pending Starts before that frame's Updates.
                if (!mb.started) { mb.started = true; Call(mb, "Start"); if (!Live(mb)) continue; }
                Call(mb, "Update");
            }
            var due = invokes.Where(i => Due(i.due)).OrderBy(i => i.due).ToList(); // stable: ties keep call order
            invokes.RemoveAll(i => Due(i.due));
            foreach (var i in due) if (!i.mb.destroyed) Call(i.mb, i.method);
            foreach (var co in coroutines.ToArray()) if (!co.done && co.Ready()) co.Advance();
            coroutines.RemoveAll(c => c.done);
            var dead = destroys.Where(d => Due(d.due)).ToList();
            destroys.RemoveAll(d => Due(d.due));
            foreach (var d in dead) DestroyNow(d.obj);
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / deltaTime); i > 0; i--) Step();
        }

        public static List<GameObject> Roots => all.Where(g => g.tr.p == null && !g.templateRoot && !g.destroyed).ToList();

        public static void Log(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Console.WriteLine("error: " + e.Message.Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' '));
        }

        static bool Live(MonoBehaviour mb) => !mb.destroyed && mb.awoken && mb.enabled && mb.go.activeInHierarchy;

        static void Collect(GameObject g, List<MonoBehaviour> list)
        {
            if (!g.activeInHierarchy) return;
            foreach (var c in g.comps) if (c is MonoBehaviour mb && mb.enabled && mb.awoken) list.Add(mb);
            foreach (var k in g.tr.kids) Collect(k.go, list);
        }

        internal static MethodInfo Method(Type t, string name)
        {
            if (methods.TryGetValue((t, name), out var m)) return m;
            for (var x = t; x != null && m == null; x = x.BaseType) m = x.GetMethod(name, Any, null, Type.EmptyTypes, null);
            return methods[(t, name)] = m;
        }

        // Calls a parameterless method by name (private too); an IEnumerator result is started as a coroutine.
        internal static void Call(object target, string name)
        {
            var m = Method(target.GetType(), name);
            if (m == null) return;
            try { if (m.Invoke(target, null) is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e); }
            catch (Exception e) { Log(e); }
        }

        // Brings a component's Awake/OnEnable/OnDisable state in line with its object's activity.
        internal static void Sync(Component c)
        {
            if (loading || c.destroyed) return;
            bool act = c.go.activeInHierarchy;
            if (act && !c.awoken) { c.awoken = true; Call(c, "Awake"); act = c.go.activeInHierarchy && !c.destroyed; }
            bool want = act && c is Behaviour b && b.enabled;
            if (want != c.onEnabled) { c.onEnabled = want; Call(c, want ? "OnEnable" : "OnDisable"); }
        }

        internal static void SyncTree(GameObject root)
        {
            if (loading) return;
            foreach (var g in root.Tree()) foreach (var c in g.comps.ToArray()) Sync(c);
            foreach (var co in coroutines) if (!co.owner.go.activeInHierarchy) co.done = true;
        }

        /// <summary>
        /// Nothing destroyed here gets OnDisable or OnDestroy called, unlike in Unity.
        /// </summary>
        internal static void DestroyNow(Object o)
        {
            if (o == null) return;
            if (o is GameObject g)
            {
                g.tr.p?.kids.Remove(g.tr);
                g.tr.p = null;
                foreach (var n in g.Tree())
                {
                    n.destroyed = true; all.Remove(n);
                    foreach (var c in n.comps) c.destroyed = true;
                }
            }
            else if (o is Component c) { if (c is Transform) return; c.go.comps.Remove(c); c.destroyed = true; }
            else o.destroyed = true;
            foreach (var co in coroutines) if (co.owner.destroyed) co.done = true;
            invokes.RemoveAll(i => i.mb.destroyed);
        }
    }

    public class Object
    {
        internal bool destroyed;
        string nm;

        public string name
        {
            get => this is Component c ? c.go?.nm : nm;
            set { if (this is Component c) c.go.nm = value; else nm = value; }
        }

        static bool Dead(Object o) => (object)o == null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

        public static void Destroy(Object obj, float t = 0)
        {
            if (!Dead(obj)) Engine.destroys.Add((Engine.time + t, obj));
        }

        public static Object Instantiate(Object original) => Clone(original, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, (position, rotation));
        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, (position, rotation));

        static Object Clone(Object original, (Vector3 pos, Quaternion rot)? place)
        {
            if (Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is Material mat) return new Material(mat);
            // Only GameObjects, Components and Materials can be cloned here. Instantiating any
            // other Object, such as a Sprite or TextAsset, throws an InvalidCastException, while
            // Unity copies it.
            var src = original as GameObject ?? ((Component)original).go;
            var map = new Dictionary<Object, Object>();
            var root = Build(src, map);
            root.name = src.name + "(Clone)";
            if (place != null) { root.tr.localPosition = place.Value.pos; root.tr.localEulerAngles = place.Value.rot.eulerAngles; }
            foreach (var (s, d) in map)
                if (s is Component sc && !(s is Transform)) CopyFields(sc, d, map);
            Engine.SyncTree(root);
            return map[original];
        }

        static GameObject Build(GameObject s, Dictionary<Object, Object> map)
        {
            var g = new GameObject(s.name) { active = s.active };
            map[s] = g; map[s.tr] = g.tr;
            g.tr.localPosition = s.tr.localPosition; g.tr.localScale = s.tr.localScale; g.tr.localEulerAngles = s.tr.localEulerAngles;
            foreach (var c in s.comps.Skip(1))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = g; g.comps.Add(n); map[c] = n;
                if (c is Behaviour b) ((Behaviour)n).en = b.en;
            }
            foreach (var k in s.tr.kids)
            {
                var kg = Build(k.go, map);
                kg.tr.p = g.tr; g.tr.kids.Add(kg.tr);
            }
            return g;
        }

        static readonly object Skip = new object();
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static bool Serialized(FieldInfo f) => !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized &&
            (f.IsPublic || f.IsDefined(typeof(SerializeField), true));

        static void CopyFields(object s, object d, Dictionary<Object, Object> map, int depth = 0)
        {
            for (var t = s.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(Fields))
                    if (Serialized(f)) { var v = CopyValue(f.GetValue(s), map, depth); if (v != Skip) f.SetValue(d, v); }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            // A null field stays null in the clone, whereas Unity's serializer fills null lists,
            // arrays and serializable-class fields with empty ones.
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return v;
            if (v is Array a)
            {
                var n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { var e = CopyValue(a.GetValue(i), map, depth); if (e != Skip) n.SetValue(e, i); }
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) { var c = CopyValue(e, map, depth); n.Add(c == Skip ? null : c); }
                return n;
            }
            if (v is UnityEventBase ev) return ev.Clone(map);
            if (v is IEnumerable || v is Delegate) return Skip;
            if (t.IsValueType)
            {
                var n = Activator.CreateInstance(t);
                foreach (var f in t.GetFields(Fields)) { var c = CopyValue(f.GetValue(v), map, depth); if (c != Skip) f.SetValue(n, c); }
                return n;
            }
            if ((t.Attributes & TypeAttributes.Serializable) == 0 || depth > 8) return Skip;
            object r;
            try { r = Activator.CreateInstance(t, true); } catch (MissingMethodException) { return Skip; }
            CopyFields(v, r, map, depth + 1);
            return r;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> comps = new();
        internal bool active = true, templateRoot;
        internal Transform tr;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            tr = new Transform { go = this };
            comps.Add(tr);
            Engine.all.Add(this);
        }

        public Transform transform => tr;
        public bool activeSelf => active;
        public bool activeInHierarchy => !destroyed && active && (tr.p == null ? !templateRoot : tr.p.go.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.SyncTree(this);
        }

        internal List<GameObject> Tree()
        {
            var list = new List<GameObject> { this };
            for (int i = 0; i < list.Count; i++) list.InsertRange(i + 1, list[i].tr.kids.Select(k => k.go));
            return list;
        }

        public T GetComponent<T>()
        {
            foreach (var c in comps) if (!c.destroyed && c is T t) return t;
            return default;
        }

        public T AddComponent<T>() where T : Component
        {
            var c = (T)Activator.CreateInstance(typeof(T), true);
            c.go = this;
            comps.Add(c);
            Engine.Sync(c);
            return c;
        }

        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            void Walk(GameObject g)
            {
                list.AddRange(g.comps.Where(c => !c.destroyed).OfType<T>());
                foreach (var k in g.tr.kids) if (k.go.active) Walk(k.go);
            }
            Walk(this);
            return list.ToArray();
        }

        public static GameObject Find(string name)
        {
            if (!name.Contains('/'))
                return Engine.Roots.SelectMany(r => r.Tree()).FirstOrDefault(g => g.name == name && g.activeInHierarchy);
            var parts = name.TrimStart('/').Split('/');
            GameObject Walk(GameObject g, int i)
            {
                if (!g.active || g.name != parts[i]) return null;
                if (i == parts.Length - 1) return g;
                foreach (var k in g.tr.kids) { var r = Walk(k.go, i + 1); if ((object)r != null) return r; }
                return null;
            }
            foreach (var r in Engine.Roots) { var f = Walk(r, 0); if ((object)f != null) return f; }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, onEnabled;
        public GameObject gameObject => go;
        public Transform transform => go.tr;
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        internal bool en = true;
        public bool enabled
        {
            get => en;
            set { if (en == value) return; en = value; if (awoken) Engine.Sync(this); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!go.activeInHierarchy)
            {
                Console.WriteLine($"error: Coroutine couldn't be started because the game object '{name}' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = this };
            co.stack.Add(routine);
            Engine.coroutines.Add(co);
            co.Advance();
            return co;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            var m = Engine.Method(GetType(), methodName);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Console.WriteLine($"error: Coroutine '{methodName}' couldn't be started!");
                return null;
            }
            return StartCoroutine((IEnumerator)m.Invoke(this, null));
        }

        public void StopAllCoroutines()
        {
            foreach (var co in Engine.coroutines) if (co.owner == this) co.done = true;
        }

        public void Invoke(string methodName, float time) => Engine.invokes.Add((Engine.time + time, this, methodName));
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitUntil
    {
        internal Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal List<IEnumerator> stack = new();
        internal bool done;
        internal int frame; // frame of the last yield: never resumed in that same frame
        internal float at;
        internal Func<bool> until;

        internal bool Ready()
        {
            if (Engine.frame <= frame) return false;
            if (until == null) return Engine.Due(at);
            try { return until(); }
            catch (Exception e) { Engine.Log(e); done = true; return false; }
        }

        internal void Advance()
        {
            until = null; at = 0;
            while (!done)
            {
                var top = stack[^1];
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Engine.Log(e); done = true; return; }
                if (done) return;
                if (!more) { stack.RemoveAt(stack.Count - 1); done = stack.Count == 0; continue; }
                var y = top.Current;
                frame = Engine.frame;
                switch (y)
                {
                    case WaitForSeconds w: at = Engine.time + w.seconds; return;
                    case WaitUntil u: until = u.predicate; return;
                    case Coroutine c when c.done: continue;
                    case Coroutine c: // take over the nested coroutine's stack and wait
                        // The nested coroutine is absorbed: its remaining steps run under this
                        // coroutine's owner, and the nested one is marked done. Stopping or
                        // deactivating its own owner then no longer halts those steps. In Unity
                        // the nested coroutine keeps running separately while this one waits for
                        // it.
                        stack.AddRange(c.stack); frame = c.frame; at = c.at; until = c.until; c.done = true; return;
                    case IEnumerator e: stack.Add(e); continue;
                    default: return;
                }
            }
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform p;
        internal List<Transform> kids = new();
        public Vector3 localPosition, localScale = Vector3.one, localEulerAngles;

        public Transform parent { get => p; set => SetParent(value, true); }
        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            // Making an object its own ancestor is silently ignored here, whereas Unity reports an
            // error.
            for (var a = parent; a != null; a = a.p) if (ReferenceEquals(a, this)) return;
            var world = position;
            p?.kids.Remove(this);
            p = parent;
            parent?.kids.Add(this);
            go.templateRoot = false;
            if (worldPositionStays) position = world;
            Engine.SyncTree(go);
        }

        public int childCount => kids.Count;
        /// <summary>
        /// An index out of range throws ArgumentOutOfRangeException here, whereas Unity throws a
        /// UnityException with this message.
        /// </summary>
        public Transform GetChild(int index) =>
            index >= 0 && index < kids.Count ? kids[index] : throw new ArgumentOutOfRangeException(nameof(index), "Transform child out of bounds");

        public Transform Find(string name)
        {
            var t = this;
            foreach (var part in name.Split('/'))
                if ((t = t.kids.FirstOrDefault(k => k.name == part)) == null) return null;
            return t;
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetSiblingIndex(int index)
        {
            // Root objects cannot be reordered here, unlike in Unity, where the index changes
            // their order in the scene.
            if (p == null) return;
            p.kids.Remove(this);
            p.kids.Insert(Math.Clamp(index, 0, p.kids.Count), this);
        }
        public int GetSiblingIndex() => p != null ? p.kids.IndexOf(this) : Engine.Roots.IndexOf(go);

        public Vector3 position
        {
            get => p == null ? localPosition : p.TransformPoint(localPosition);
            set => localPosition = p == null ? value : p.InverseTransformPoint(value);
        }
        public Vector3 lossyScale => p == null ? localScale : Vector3.Scale(p.lossyScale, localScale);
        /// <summary>
        /// Only the object's own local angles are read and written. Parent rotations are not
        /// combined into a world rotation as Unity does.
        /// </summary>
        public Quaternion rotation
        {
            get => new Quaternion { eulerAngles = localEulerAngles };
            set => localEulerAngles = value.eulerAngles;
        }

        /// <summary>
        /// Rotation is ignored: a point is only scaled and offset. Unity's version also applies the
        /// rotations of the object and its parents, and InverseTransformPoint below is the same.
        /// </summary>
        public Vector3 TransformPoint(Vector3 v) => position + Vector3.Scale(lossyScale, v);
        public Vector3 InverseTransformPoint(Vector3 v)
        {
            Vector3 d = v - position, s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
        }

        public IEnumerator GetEnumerator() => kids.ToList().GetEnumerator();
    }
}
