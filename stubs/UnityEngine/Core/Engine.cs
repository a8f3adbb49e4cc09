// Stand-in for the Unity engine's native core (engine not rebuilt): object registry, life-cycle messages, coroutines, invokes, destroy and clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        internal static readonly List<KeyValuePair<Object, double>> s_Destroys = new List<KeyValuePair<Object, double>>();
        internal static string ActiveSceneName = "";
        internal static int Phase;
        internal static int ExceptionCount;

        internal sealed class InvokeEntry
        {
            internal MonoBehaviour Owner;
            internal string Name;
            internal double At;
            internal float Rate;
            internal int Frame;
            internal bool Cancelled;
        }

        // ---------------- registry ----------------

        internal static void Register(GameObject g)
        {
            s_Objects.Add(g);
        }

        internal static void Attach(GameObject g, Component c)
        {
            c.m_GameObject = g;
            g.m_Components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null) s_Behaviours.Add(mb);
            if (c is Animator) Animator.s_All.Add((Animator)c);
        }

        internal static List<GameObject> LiveGameObjects()
        {
            return s_Objects;
        }

        internal static List<Transform> Subtree(Transform root)
        {
            List<Transform> res = new List<Transform>();
            AddSubtree(root, res);
            return res;
        }

        static void AddSubtree(Transform t, List<Transform> res)
        {
            res.Add(t);
            for (int i = 0; i < t.m_Children.Count; i++) AddSubtree(t.m_Children[i], res);
        }

        internal static List<Transform> SiblingList(Transform t)
        {
            if (t.m_Parent != null) return t.m_Parent.m_Children;
            // Root objects of every scene form one sibling list here, while Unity keeps a separate
            // root order for each scene.
            List<Transform> roots = new List<Transform>();
            foreach (GameObject g in s_Objects)
                if (g.m_Transform.m_Parent == null) roots.Add(g.m_Transform);
            return roots;
        }

        internal static GameObject FindGameObject(string name)
        {
            if (name == null) return null;
            if (name.IndexOf('/') < 0)
            {
                foreach (GameObject g in s_Objects)
                    if (g.m_Name == name && g.activeInHierarchy) return g;
                return null;
            }
            bool rooted = name.StartsWith("/");
            string path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            string rest = slash < 0 ? "" : path.Substring(slash + 1);
            foreach (GameObject g in s_Objects.ToArray())
            {
                if (g.m_Name != first || (rooted && g.m_Transform.m_Parent != null)) continue;
                Transform t = g.m_Transform.Find(rest);
                if (t != null && t.m_GameObject.activeInHierarchy) return t.m_GameObject;
            }
            return null;
        }

        internal static Object[] FindObjects(Type type, bool firstOnly)
        {
            List<Object> res = new List<Object>();
            // Asked for Object itself, this returns GameObjects only, while Unity's
            // FindObjectsOfType also returns their components and other loaded objects.
            bool wantGo = type.IsAssignableFrom(typeof(GameObject));
            foreach (GameObject g in s_Objects)
            {
                if (!g.activeInHierarchy) continue;
                if (wantGo) res.Add(g);
                else
                    foreach (Component c in g.m_Components)
                        if (!c.m_Destroyed && type.IsInstanceOfType(c)) res.Add(c);
                if (firstOnly && res.Count > 0) break;
            }
            return res.ToArray();
        }

        // ---------------- reflection of script messages ----------------

        static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> s_Methods = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

        static bool IsEngineBase(Type t)
        {
            return t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
                || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(Transform);
        }

        internal static MethodInfo[] Methods(Type type, string name)
        {
            Dictionary<string, MethodInfo[]> byName;
            if (!s_Methods.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, MethodInfo[]>();
                s_Methods[type] = byName;
            }
            MethodInfo[] found;
            if (!byName.TryGetValue(name, out found))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; !IsEngineBase(t); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
                found = list.ToArray();
                byName[name] = found;
            }
            return found;
        }

        static MethodInfo Method0(Type type, string name)
        {
            MethodInfo[] ms = Methods(type, name);
            for (int i = 0; i < ms.Length; i++)
                if (ms[i].GetParameters().Length == 0) return ms[i];
            return null;
        }

        static MethodInfo MethodFor(Type type, string name, object value, out bool withArg)
        {
            withArg = false;
            MethodInfo[] ms = Methods(type, name);
            MethodInfo none = null, one = null;
            foreach (MethodInfo m in ms)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0) { if (none == null) none = m; }
                else if (one == null && (value == null ? !ps[0].ParameterType.IsValueType || Nullable.GetUnderlyingType(ps[0].ParameterType) != null : ps[0].ParameterType.IsInstanceOfType(value)))
                    one = m;
            }
            if (value != null && one != null) { withArg = true; return one; }
            if (none != null) return none;
            if (one != null) { withArg = true; return one; }
            return null;
        }

        internal static object Invoke(MethodInfo m, object target, object[] args)
        {
            try
            {
                return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        internal static void SafeCall(Action a)
        {
            try
            {
                a();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        // Calls a parameterless message (Awake, Update...) if the script has it.
        internal static object CallMessage(Object target, string name)
        {
            MethodInfo m = Method0(target.GetType(), name);
            if (m == null) return null;
            object r = Invoke(m, target, null);
            MonoBehaviour mb = target as MonoBehaviour;
            if (r is IEnumerator && mb != null && name == "Start" && !mb.m_Destroyed)
                StartCoroutine(mb, (IEnumerator)r, null);
            return r;
        }

        internal static bool HasMethod(Object target, string name)
        {
            return Methods(target.GetType(), name).Length > 0;
        }

        internal static object CallByName(Object target, string name, object value)
        {
            bool withArg;
            MethodInfo m = MethodFor(target.GetType(), name, value, out withArg);
            if (m == null) return null;
            return Invoke(m, target, withArg ? new object[] { value } : null);
        }

        internal static bool SendMessageTo(GameObject g, string name, object value)
        {
            if (!g.activeInHierarchy) return false;
            bool got = false;
            foreach (Component c in g.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed) continue;
                bool withArg;
                MethodInfo m = MethodFor(mb.GetType(), name, value, out withArg);
                if (m == null) continue;
                got = true;
                Invoke(m, mb, withArg ? new object[] { value } : null);
            }
            return got;
        }

        // ---------------- components and activation ----------------

        internal static Component AddComponent(GameObject g, Type type)
        {
            if (g.m_Destroyed || type == null) return null;
            if (typeof(Transform).IsAssignableFrom(type))
                return ReplaceTransform(g, type);
            if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
            {
                Debug.LogError("AddComponent asking for invalid type " + type);
                return null;
            }
            foreach (object attr in type.GetCustomAttributes(true))
            {
                if (attr.GetType().Name != "RequireComponent") continue;
                foreach (FieldInfo f in attr.GetType().GetFields())
                    if (f.FieldType == typeof(Type)) AddRequired(g, (Type)f.GetValue(attr));
                foreach (PropertyInfo p in attr.GetType().GetProperties())
                    if (p.PropertyType == typeof(Type) && p.GetIndexParameters().Length == 0) AddRequired(g, (Type)p.GetValue(attr));
            }
            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(type, true);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
            InitSerializedFields(c);
            Attach(g, c);
            if (g.activeInHierarchy) Wake(c);
            return c;
        }

        // As the engine's serializer leaves a new component: its serialized arrays, lists and
        // serializable objects (UnityEvent, the game's [Serializable] classes) are empty, never null.
        internal static void InitSerializedFields(Component c)
        {
            foreach (FieldInfo f in FieldsOf(c.GetType(), true))
            {
                if (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.GetValue(c) != null)
                    continue;
                Type ft = f.FieldType;
                if (ft.IsArray && ft.GetArrayRank() == 1)
                    f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                    f.SetValue(c, Activator.CreateInstance(ft));
                else if (ft.IsClass && !ft.IsAbstract && ft.IsSerializable && ft != typeof(string) && !typeof(Object).IsAssignableFrom(ft)
                    && ft.GetConstructor(Type.EmptyTypes) != null)
                    f.SetValue(c, Activator.CreateInstance(ft));
            }
        }

        static void AddRequired(GameObject g, Type t)
        {
            if (t != null && g.GetComponent(t) == null && !t.IsAbstract) AddComponent(g, t);
        }

        static Transform ReplaceTransform(GameObject g, Type type)
        {
            Transform old = g.m_Transform;
            if (type.IsInstanceOfType(old)) return old;
            if (old.GetType() != typeof(Transform) || type.IsAbstract) return null;
            Transform t = Transform.CreateFor(type);
            t.CopyLocal(old);
            t.m_GameObject = g;
            t.m_Parent = old.m_Parent;
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = t;
            foreach (Transform c in old.m_Children)
            {
                c.m_Parent = t;
                t.m_Children.Add(c);
            }
            old.m_Children.Clear();
            old.m_Parent = null;
            old.m_Destroyed = true;
            g.m_Components[0] = t;
            g.m_Transform = t;
            return t;
        }

        // The object of c is active in hierarchy: Awake once, then OnEnable if enabled.
        internal static void Wake(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null || b.m_Destroyed) return;
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                CallMessage(b, "Awake");
            }
            if (b.m_Destroyed || !b.m_GameObject.activeInHierarchy) return;
            if (b.m_Enabled && !b.m_OnEnabled)
            {
                b.m_OnEnabled = true;
                CallMessage(b, "OnEnable");
            }
        }

        // The object of c went inactive (or c is being destroyed): OnDisable if it was enabled; coroutines end.
        static void Sleep(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null) return;
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb != null) StopAllCoroutines(mb);
            if (b.m_OnEnabled)
            {
                b.m_OnEnabled = false;
                CallMessage(b, "OnDisable");
            }
        }

        internal static void RefreshEnabled(Behaviour b)
        {
            if (b.m_Destroyed || b.m_GameObject == null) return;
            if (b.m_Enabled)
            {
                if (b.m_GameObject.activeInHierarchy) Wake(b);
            }
            else if (b.m_OnEnabled)
            {
                b.m_OnEnabled = false;
                CallMessage(b, "OnDisable");
            }
        }

        internal static void SetActive(GameObject g, bool value)
        {
            g.m_ActiveSelf = value;
            RefreshSubtree(g.m_Transform);
        }

        static void RefreshSubtree(Transform root)
        {
            foreach (Transform t in Subtree(root))
            {
                GameObject g = t.m_GameObject;
                if (g.m_Destroyed) continue;
                bool active = g.activeInHierarchy;
                foreach (Component c in g.m_Components.ToArray())
                {
                    if (c.m_Destroyed || c.m_GameObject != g) continue;
                    if (active)
                    {
                        if (!g.activeInHierarchy) break;
                        Wake(c);
                    }
                    else Sleep(c);
                }
            }
        }

        internal static void Reparent(Transform t, Transform p)
        {
            GameObject g = t.m_GameObject;
            bool wasActive = g.activeInHierarchy;
            GameObject oldRoot = t.root.m_GameObject;
            if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
            t.m_Parent = p;
            if (p != null) p.m_Children.Add(t);
            else
            {
                g.m_Scene = oldRoot.m_Scene;
                g.m_DontDestroy = oldRoot.m_DontDestroy;
            }
            if (g.activeInHierarchy != wasActive) RefreshSubtree(t);
        }

        // ---------------- destroy ----------------

        internal static void ScheduleDestroy(Object obj, float t)
        {
            double at = t > 0f ? Time.s_Time + t : double.NegativeInfinity;
            s_Destroys.Add(new KeyValuePair<Object, double>(obj, at));
        }

        internal static void ProcessDestroys()
        {
            if (s_Destroys.Count == 0) return;
            List<Object> due = new List<Object>();
            for (int i = 0; i < s_Destroys.Count; i++)
            {
                if (s_Destroys[i].Value <= Time.s_Time + 1e-6)
                {
                    due.Add(s_Destroys[i].Key);
                    s_Destroys.RemoveAt(i);
                    i--;
                }
            }
            foreach (Object o in due)
                if (!o.m_Destroyed) DestroyNow(o);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            GameObject g = obj as GameObject;
            Component comp = obj as Component;
            if (g != null)
            {
                List<Transform> sub = Subtree(g.m_Transform);
                foreach (Transform t in sub)
                    foreach (Component c in t.m_GameObject.m_Components.ToArray())
                        Sleep(c);
                foreach (Transform t in sub)
                    foreach (Component c in t.m_GameObject.m_Components.ToArray())
                    {
                        Behaviour b = c as Behaviour;
                        if (b != null && b.m_Awoken && !b.m_Destroyed) CallMessage(b, "OnDestroy");
                    }
                if (g.m_Transform.m_Parent != null) g.m_Transform.m_Parent.m_Children.Remove(g.m_Transform);
                g.m_Transform.m_Parent = null;
                foreach (Transform t in sub)
                {
                    GameObject x = t.m_GameObject;
                    s_Objects.Remove(x);
                    foreach (Component c in x.m_Components) Kill(c);
                    x.m_Destroyed = true;
                }
            }
            else if (comp != null)
            {
                if (comp is Transform)
                {
                    Debug.LogError("Can't destroy Transform component of '" + comp.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                    return;
                }
                Sleep(comp);
                Behaviour b = comp as Behaviour;
                if (b != null && b.m_Awoken && !b.m_Destroyed) CallMessage(b, "OnDestroy");
                if (comp.m_GameObject != null) comp.m_GameObject.m_Components.Remove(comp);
                Kill(comp);
            }
            else
            {
                if (obj is ScriptableObject)
                {
                    CallMessage(obj, "OnDisable");
                    CallMessage(obj, "OnDestroy");
                }
                obj.m_Destroyed = true;
            }
        }

        static void Kill(Component c)
        {
            c.m_Destroyed = true;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                StopAllCoroutines(mb);
                CancelInvokes(mb, null);
            }
        }

        // ---------------- coroutines ----------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: routine is null");
                return null;
            }
            if (owner.m_Destroyed || !owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.m_Owner = owner;
            co.m_MethodName = methodName;
            co.m_Routine = routine;
            co.m_Stack.Push(routine);
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    co.m_Done = true;
                    Debug.LogException(e);
                    return;
                }
                if (co.m_Done) return;
                if (!more)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0)
                    {
                        co.m_Done = true;
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator && !(y is CustomYieldInstruction))
                {
                    co.m_Stack.Push((IEnumerator)y);
                    continue;
                }
                co.m_Wait = y;
                co.m_YieldFrame = Time.s_FrameCount;
                co.m_YieldPhase = Phase;
                WaitForSeconds w = y as WaitForSeconds;
                if (w != null) co.m_ResumeAt = Time.s_Time + w.m_Seconds;
                WaitForSecondsRealtime rt = y as WaitForSecondsRealtime;
                if (rt != null) rt.Begin();
                return;
            }
        }

        // kind: 0 = after Update, 1 = fixed update, 2 = end of frame
        internal static void RunCoroutines(int kind)
        {
            if (s_Coroutines.Count == 0) return;
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                if (co.m_Owner.m_Destroyed || !co.m_Owner.m_GameObject.activeInHierarchy)
                {
                    co.m_Done = true;
                    continue;
                }
                if (Ready(co, kind)) Advance(co);
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        static bool Ready(Coroutine co, int kind)
        {
            object w = co.m_Wait;
            if (w is WaitForEndOfFrame) return kind == 2 && co.m_YieldPhase < Phase;
            if (w is WaitForFixedUpdate) return kind == 1 && co.m_YieldPhase < Phase;
            if (kind != 0 || Time.s_FrameCount <= co.m_YieldFrame) return false;
            if (w == null) return true;
            if (w is WaitForSeconds) return Time.s_Time + 1e-5 >= co.m_ResumeAt;
            CustomYieldInstruction cy = w as CustomYieldInstruction;
            if (cy != null)
            {
                try
                {
                    return !cy.keepWaiting;
                }
                catch (Exception e)
                {
                    co.m_Done = true;
                    Debug.LogException(e);
                    return false;
                }
            }
            AsyncOperation op = w as AsyncOperation;
            if (op != null) return op.isDone;
            Coroutine other = w as Coroutine;
            if (other != null) return other.m_Done;
            return true;
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine, Coroutine co, string methodName)
        {
            foreach (Coroutine c in s_Coroutines)
            {
                if (!ReferenceEquals(c.m_Owner, owner)) continue;
                if (routine != null && c.m_Routine == routine) c.m_Done = true;
                if (co != null && ReferenceEquals(c, co)) c.m_Done = true;
                if (methodName != null && c.m_MethodName == methodName) c.m_Done = true;
            }
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in s_Coroutines)
                if (ReferenceEquals(c.m_Owner, owner)) c.m_Done = true;
        }

        // ---------------- invokes ----------------

        internal static void AddInvoke(MonoBehaviour owner, string name, float time, float rate)
        {
            if (owner.m_Destroyed) return;
            if (!HasMethod(owner, name))
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + name + " couldn't be called.");
                return;
            }
            InvokeEntry e = new InvokeEntry();
            e.Owner = owner;
            e.Name = name;
            e.At = Time.s_Time + Math.Max(0f, time);
            e.Rate = rate;
            e.Frame = Time.s_FrameCount;
            s_Invokes.Add(e);
        }

        internal static void RunInvokes()
        {
            if (s_Invokes.Count == 0) return;
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (e.Cancelled) continue;
                if (e.Owner.m_Destroyed) { e.Cancelled = true; continue; }
                if (Time.s_FrameCount <= e.Frame || Time.s_Time + 1e-5 < e.At) continue;
                if (e.Rate < 0f) e.Cancelled = true;
                else
                {
                    e.At = e.Rate > 0f ? e.At + e.Rate : Time.s_Time;
                    e.Frame = Time.s_FrameCount;
                }
                // With a null value and no parameterless overload, a method whose one parameter is
                // a reference type is called with null here; Unity's Invoke calls only
                // parameterless methods.
                CallByName(e.Owner, e.Name, null);
            }
            s_Invokes.RemoveAll(x => x.Cancelled);
        }

        internal static void CancelInvokes(MonoBehaviour owner, string name)
        {
            foreach (InvokeEntry e in s_Invokes)
                if (ReferenceEquals(e.Owner, owner) && (name == null || e.Name == name)) e.Cancelled = true;
        }

        internal static bool IsInvoking(MonoBehaviour owner, string name)
        {
            foreach (InvokeEntry e in s_Invokes)
                if (!e.Cancelled && ReferenceEquals(e.Owner, owner) && (name == null || e.Name == name)) return true;
            return false;
        }

        // ---------------- frame ----------------

        internal static void CallAll(string message, bool needStarted)
        {
            MonoBehaviour[] all = s_Behaviours.ToArray();
            for (int i = 0; i < all.Length; i++)
            {
                MonoBehaviour mb = all[i];
                if (!mb.m_OnEnabled || mb.m_Destroyed) continue;
                if (needStarted && !mb.m_Started) continue;
                if (message == "Start")
                {
                    if (mb.m_Started) continue;
                    mb.m_Started = true;
                }
                CallMessage(mb, message);
            }
        }

        internal static void Compact()
        {
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            Animator.s_All.RemoveAll(a => a.m_Destroyed);
        }

        internal static void DestroyAll()
        {
            foreach (GameObject g in s_Objects.ToArray())
                if (!g.m_Destroyed && g.m_Transform.m_Parent == null) DestroyNow(g);
            s_Objects.Clear();
            s_Behaviours.Clear();
            Animator.s_All.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_Destroys.Clear();
        }

        // ---------------- Instantiate ----------------

        internal static Object Clone(Object original, Transform parent, bool worldStays, bool setPose, Vector3 pos, Quaternion rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject go = original as GameObject;
            Component comp = original as Component;
            if (go == null && comp == null) return original.CloneSimple();
            GameObject src = go ?? comp.m_GameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject clone = CloneObject(src, map, pairs);
            foreach (KeyValuePair<Component, Component> p in pairs)
                CopyFields(p.Key, p.Value, map);
            clone.m_Name = src.m_Name + "(Clone)";
            Transform ct = clone.m_Transform;
            if (parent != null)
            {
                ct.m_Parent = parent;
                parent.m_Children.Add(ct);
                if (worldStays)
                {
                    ct.position = src.m_Transform.position;
                    ct.rotation = src.m_Transform.rotation;
                }
            }
            else if (src.m_Transform.m_Parent != null)
            {
                ct.position = src.m_Transform.position;
                ct.rotation = src.m_Transform.rotation;
                ct.localScale = src.m_Transform.lossyScale;
            }
            if (setPose)
            {
                ct.position = pos;
                ct.rotation = rot;
            }
            RefreshSubtree(ct);
            return comp != null ? (Object)map[comp] : clone;
        }

        static GameObject CloneObject(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject g = new GameObject(true);
            g.m_Name = src.m_Name;
            g.m_Tag = src.m_Tag;
            g.m_Layer = src.m_Layer;
            g.m_ActiveSelf = src.m_ActiveSelf;
            g.m_Scene = ActiveSceneName;
            g.isStatic = src.isStatic;
            map[src] = g;
            Register(g);
            foreach (Component c in src.m_Components)
            {
                if (c.m_Destroyed) continue;
                Component n;
                if (c is Transform)
                {
                    Transform t = Transform.CreateFor(c.GetType());
                    t.CopyLocal((Transform)c);
                    g.m_Transform = t;
                    n = t;
                }
                else
                {
                    try
                    {
                        n = (Component)Activator.CreateInstance(c.GetType(), true);
                    }
                    catch (TargetInvocationException e)
                    {
                        Debug.LogException(e.InnerException ?? e);
                        continue;
                    }
                }
                Behaviour b = c as Behaviour;
                if (b != null) ((Behaviour)n).m_Enabled = b.m_Enabled;
                Attach(g, n);
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (Transform child in src.m_Transform.m_Children)
            {
                GameObject cg = CloneObject(child.m_GameObject, map, pairs);
                cg.m_Transform.m_Parent = g.m_Transform;
                g.m_Transform.m_Children.Add(cg.m_Transform);
            }
            return g;
        }

        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        static FieldInfo[] FieldsOf(Type type, bool stopAtEngine)
        {
            FieldInfo[] res;
            if (s_Fields.TryGetValue(type, out res)) return res;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && !(stopAtEngine && IsEngineBase(t)); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.IsNotSerialized) list.Add(f);
            res = list.ToArray();
            s_Fields[type] = res;
            return res;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            // Every instance field except delegates and [NonSerialized] ones is copied here,
            // private ones too, and objects of types CopyValue can't copy are shared. Unity's
            // Instantiate copies only serialized fields and leaves the rest as the new component's
            // constructor set them.
            foreach (FieldInfo f in FieldsOf(src.GetType(), true))
                f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            object mapped;
            Object o = v as Object;
            if (o != null) return map.TryGetValue(o, out mapped) ? mapped : o;
            Type t = v.GetType();
            if (t.IsValueType || v is string || v is Delegate || v is Type) return v;
            // An object reached twice gives one shared copy here, which keeps identity and cycles.
            // Unity's serializer writes such plain objects inline unless SerializeReference is
            // used, so its clone would hold separate copies.
            if (map.TryGetValue(v, out mapped)) return mapped;
            Array a = v as Array;
            if (a != null)
            {
                if (a.Rank != 1) return a.Clone();
                Array na = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = na;
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList src = (IList)v;
                IList nl = (IList)Activator.CreateInstance(t, src.Count);
                map[v] = nl;
                foreach (object e in src) nl.Add(CopyValue(e, map, depth + 1));
                return nl;
            }
            // Nesting stops at depth 8 here, below which the original object is shared. Unity's
            // serializer goes to depth 10 and leaves deeper fields out.
            if (depth < 8 && (t.Attributes & TypeAttributes.Serializable) != 0 && t.Assembly != typeof(object).Assembly && (t.Namespace == null || !t.Namespace.StartsWith("System")))
            {
                object n = RuntimeHelpers.GetUninitializedObject(t);
                map[v] = n;
                foreach (FieldInfo f in FieldsOf(t, false))
                    f.SetValue(n, CopyValue(f.GetValue(v), map, depth + 1));
                return n;
            }
            return v;
        }
    }
}
