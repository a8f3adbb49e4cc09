// Stand-in for Unity's UnityEngine.Animator, animation clips and controllers (engine not rebuilt): keeps parameters and the state last played while enabled; with a controller, plays its states' clips on the engine's frames, takes its transitions, calls the clips' animation events and poses the local positions and scales and the enabled states their curves animate (no other pose).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;

namespace UnityEngine
{
    public enum AnimatorCullingMode
    {
        AlwaysAnimate = 0,
        CullUpdateTransforms = 1,
        CullCompletely = 2
    }

    public enum AnimatorUpdateMode
    {
        Normal = 0,
        AnimatePhysics = 1,
        UnscaledTime = 2
    }

    public sealed class AnimationEvent
    {
        public string stringParameter { get; set; } = "";
        public float floatParameter { get; set; }
        public int intParameter { get; set; }
        public Object objectReferenceParameter { get; set; }
        public string functionName { get; set; } = "";
        public float time { get; set; }
    }

    public sealed class AnimationClip : Object
    {
        private readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();

        public AnimationClip() { }

        // Stand-in-only: a blank clip of the given length carrying its events (what the editor stores in the clip asset).
        public AnimationClip(string name, float length, params AnimationEvent[] events)
        {
            this.name = name;
            this.length = length;
            this.events = events;
        }

        public float length { get; internal set; }
        public float frameRate { get; set; } = 60f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; }
        /// <summary>
        /// Here "empty" depends only on the length being 0 or less. Unity's property is true when
        /// the clip has no curves and no events.
        /// </summary>
        public bool empty { get { return length <= 0f; } }
        public bool isLooping { get { return wrapMode == WrapMode.Loop; } }

        public AnimationEvent[] events
        {
            get { return m_Events.ToArray(); }
            set
            {
                m_Events.Clear();
                if (value != null) m_Events.AddRange(value);
            }
        }

        public void AddEvent(AnimationEvent evt)
        {
            if (evt == null) throw new ArgumentNullException("evt");
            m_Events.Add(evt);
        }

        private readonly List<(string path, Type type, string property, AnimationCurve curve)> m_Curves = new List<(string, Type, string, AnimationCurve)>();

        // A curve of a transform's local position or scale (localPosition.x, .y or .z; localScale.x, .y or .z), or of a
        // component's enabled (m_Enabled, on where not 0), at the path below the animator's object.
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
            // Curves of any other property or component type are dropped without an error in this
            // stub; Unity's SetCurve can animate other properties.
            if (type == typeof(Transform) && (propertyName.StartsWith("localPosition.", StringComparison.Ordinal) || propertyName.StartsWith("localScale.", StringComparison.Ordinal))
                || typeof(Behaviour).IsAssignableFrom(type) && propertyName == "m_Enabled")
                m_Curves.Add((relativePath, type, propertyName, curve));
        }

        // The pose at the time: each curve's value set on its transform or component.
        internal void Pose(Transform root, float time)
        {
            foreach ((string path, Type type, string property, AnimationCurve curve) in m_Curves)
            {
                Transform t = path.Length == 0 ? root : root.Find(path);
                if (t == null) continue;
                if (property == "m_Enabled")
                {
                    if (t.GetComponent(type) is Behaviour b) b.enabled = curve.Evaluate(time) != 0f;
                    continue;
                }
                bool scale = property.StartsWith("localScale.", StringComparison.Ordinal);
                Vector3 p = scale ? t.localScale : t.localPosition;
                p["xyz".IndexOf(property[property.Length - 1])] = curve.Evaluate(time);
                if (scale) t.localScale = p;
                else t.localPosition = p;
            }
        }
    }

    public class RuntimeAnimatorController : Object
    {
        internal AnimationClip[] m_Clips = new AnimationClip[0];
        internal readonly List<Arrow> m_Transitions = new List<Arrow>();
        internal readonly Dictionary<string, string> m_SpeedParameters = new Dictionary<string, string>();

        internal sealed class Arrow
        {
            internal string from, to, trigger;
            internal KeyValuePair<string, object>[] conditions;
        }

        public virtual AnimationClip[] animationClips { get { return (AnimationClip[])m_Clips.Clone(); } }

        // Stand-in-only: what the editor stores in a controller asset. Each state plays the clip of its name, its speed
        // multiplied by the float parameter named (if any); the first added is the default state.
        public RuntimeAnimatorController State(AnimationClip clip, string speedParameter = null)
        {
            Array.Resize(ref m_Clips, m_Clips.Length + 1);
            m_Clips[m_Clips.Length - 1] = clip;
            if (speedParameter != null) m_SpeedParameters[clip.name] = speedParameter;
            return this;
        }

        // Stand-in-only: a transition from a state (null: Any State) taken when its trigger is set (and then consumed)
        // and each condition holds (a bool or an int parameter equal to the value); one with neither is taken at
        // the end of its state's clip (exit time 1).
        public RuntimeAnimatorController Transition(string from, string to, string trigger, params (string parameter, object value)[] conditions)
        {
            m_Transitions.Add(new Arrow
            {
                from = from,
                to = to,
                trigger = trigger,
                conditions = Array.ConvertAll(conditions, c => new KeyValuePair<string, object>(c.parameter, c.value))
            });
            return this;
        }
    }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        private readonly Dictionary<string, AnimationClip> m_Overrides = new Dictionary<string, AnimationClip>();

        public AnimatorOverrideController() { }

        public AnimatorOverrideController(RuntimeAnimatorController controller) { runtimeAnimatorController = controller; }

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public AnimationClip this[string name]
        {
            get
            {
                AnimationClip c;
                if (name != null && m_Overrides.TryGetValue(name, out c)) return c;
                return null;
            }
            set
            {
                if (name == null) return;
                if (value == null) m_Overrides.Remove(name);
                else m_Overrides[name] = value;
            }
        }

        public AnimationClip this[AnimationClip clip]
        {
            get { return clip == null ? null : this[clip.name]; }
            set { if (clip != null) this[clip.name] = value; }
        }

        public int overridesCount { get { return runtimeAnimatorController == null ? 0 : runtimeAnimatorController.animationClips.Length; } }

        public override AnimationClip[] animationClips
        {
            get
            {
                if (runtimeAnimatorController == null) return new AnimationClip[0];
                AnimationClip[] clips = runtimeAnimatorController.animationClips;
                for (int i = 0; i < clips.Length; i++)
                {
                    AnimationClip o = clips[i] == null ? null : this[clips[i].name];
                    if (o != null) clips[i] = o;
                }
                return clips;
            }
        }

        public void GetOverrides(List<KeyValuePair<AnimationClip, AnimationClip>> overrides)
        {
            if (overrides == null) throw new ArgumentNullException("overrides");
            overrides.Clear();
            if (runtimeAnimatorController == null) return;
            foreach (AnimationClip c in runtimeAnimatorController.animationClips)
                overrides.Add(new KeyValuePair<AnimationClip, AnimationClip>(c, this[c]));
        }

        public void ApplyOverrides(IList<KeyValuePair<AnimationClip, AnimationClip>> overrides)
        {
            if (overrides == null) throw new ArgumentNullException("overrides");
            foreach (KeyValuePair<AnimationClip, AnimationClip> p in overrides) this[p.Key] = p.Value;
        }
    }

    public struct AnimatorStateInfo
    {
        internal int m_FullPath;
        internal int m_Name;
        internal float m_NormalizedTime;
        internal float m_Length;
        internal float m_Speed;
        internal bool m_Loop;

        public bool IsName(string name)
        {
            int h = Animator.StringToHash(name);
            return h == m_FullPath || h == m_Name;
        }

        /// <summary>
        /// Always false in this stub, because states carry no tags here; Unity compares the name
        /// with the tag set on the state.
        /// </summary>
        public bool IsTag(string tag) { return false; }

        public int fullPathHash { get { return m_FullPath; } }
        public int nameHash { get { return m_FullPath; } }
        public int shortNameHash { get { return m_Name; } }
        public float normalizedTime { get { return m_NormalizedTime; } }
        public float length { get { return m_Length; } }
        public float speed { get { return m_Speed; } }
        /// <summary>
        /// Always 1 in this stub, even while a speed parameter scales the state; in Unity this
        /// property gives the multiplier parameter's value.
        /// </summary>
        public float speedMultiplier { get { return 1f; } }
        /// <summary>
        /// Always 0 in this stub; Unity gives the hash of the state's tag.
        /// </summary>
        public int tagHash { get { return 0; } }
        public bool loop { get { return m_Loop; } }
    }

    public struct AnimatorClipInfo
    {
        internal AnimationClip m_Clip;
        internal float m_Weight;

        public AnimationClip clip { get { return m_Clip; } }
        public float weight { get { return m_Weight; } }
    }

    public class Animator : Behaviour
    {
        private const string BaseLayerName = "Base Layer";

        private sealed class LayerState
        {
            internal string name;
            internal int shortHash;
            internal float normalizedTime;
            internal float weight = 1f;
            internal bool entered; // no frame has played the state yet: its clip's events at the start time are still due
        }

        // Runtime state (parameters, playing states) belongs to this instance only: a copy made by
        // Instantiate starts fresh, like Unity.
        private sealed class RuntimeState
        {
            internal readonly Dictionary<int, float> floats = new Dictionary<int, float>();
            internal readonly Dictionary<int, int> ints = new Dictionary<int, int>();
            internal readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
            internal readonly Dictionary<int, LayerState> layers = new Dictionary<int, LayerState>();
        }

        private static readonly ConditionalWeakTable<Animator, RuntimeState> s_States = new ConditionalWeakTable<Animator, RuntimeState>();
        private static readonly Dictionary<int, string> s_Names = new Dictionary<int, string>();

        private RuntimeState State { get { return s_States.GetValue(this, a => new RuntimeState()); } }

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public AnimatorUpdateMode updateMode { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public bool keepAnimatorControllerStateOnDisable { get; set; }
        public bool isInitialized { get { return runtimeAnimatorController != null; } }
        public bool hasBoundPlayables { get { return false; } }
        /// <summary>
        /// Fixed at 1 in this stub whatever the controller holds; Unity reports the controller's
        /// layer count. Layer indexes other than 0 still get their own state through Layer.
        /// </summary>
        public int layerCount { get { return 1; } }

        public static int StringToHash(string name)
        {
            if (name == null) name = "";
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in Encoding.UTF8.GetBytes(name))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1u) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
            }
            int hash = (int)~crc;
            lock (s_Names) s_Names[hash] = name;
            return hash;
        }

        // ---------------- parameters ----------------

        public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
        public void SetFloat(int id, float value) { State.floats[id] = value; }
        /// <summary>
        /// The damped overloads ignore dampTime and deltaTime in this stub and set the value at
        /// once. Unity moves the parameter toward the value over the damp time.
        /// </summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime) { SetFloat(name, value); }
        public void SetFloat(int id, float value, float dampTime, float deltaTime) { SetFloat(id, value); }

        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }

        public float GetFloat(int id)
        {
            float v;
            return State.floats.TryGetValue(id, out v) ? v : 0f;
        }

        public void SetInteger(string name, int value) { SetInteger(StringToHash(name), value); }
        public void SetInteger(int id, int value) { State.ints[id] = value; }

        public int GetInteger(string name) { return GetInteger(StringToHash(name)); }

        public int GetInteger(int id)
        {
            int v;
            return State.ints.TryGetValue(id, out v) ? v : 0;
        }

        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
        public void SetBool(int id, bool value) { State.bools[id] = value; }

        public bool GetBool(string name) { return GetBool(StringToHash(name)); }

        public bool GetBool(int id)
        {
            bool v;
            return State.bools.TryGetValue(id, out v) && v;
        }

        // A trigger stays set until a transition takes it or ResetTrigger.
        public void SetTrigger(string name) { SetBool(name, true); }
        public void SetTrigger(int id) { SetBool(id, true); }
        public void ResetTrigger(string name) { SetBool(name, false); }
        public void ResetTrigger(int id) { SetBool(id, false); }

        // ---------------- states ----------------

        private LayerState Layer(int layerIndex)
        {
            if (layerIndex < 0) layerIndex = 0;
            LayerState s;
            if (!State.layers.TryGetValue(layerIndex, out s))
            {
                s = new LayerState();
                State.layers[layerIndex] = s;
            }
            return s;
        }

        private static string ShortName(string stateName)
        {
            if (stateName == null) return "";
            if (stateName.StartsWith(BaseLayerName + ".", StringComparison.Ordinal)) return stateName.Substring(BaseLayerName.Length + 1);
            return stateName;
        }

        private void Enter(int shortHash, string name, int layer, float normalizedTime)
        {
            LayerState s = Layer(layer);
            bool same = s.shortHash == shortHash && s.name != null;
            s.shortHash = shortHash;
            s.name = name;
            if (float.IsNegativeInfinity(normalizedTime))
            {
                if (same) return;
                s.normalizedTime = 0f;
            }
            else s.normalizedTime = normalizedTime;
            s.entered = true;
        }

        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
        public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            string shortName = ShortName(stateName);
            Enter(StringToHash(shortName), shortName, layer, normalizedTime);
        }

        public void Play(int stateNameHash) { Play(stateNameHash, -1, float.NegativeInfinity); }
        public void Play(int stateNameHash, int layer) { Play(stateNameHash, layer, float.NegativeInfinity); }

        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            string name;
            lock (s_Names) s_Names.TryGetValue(stateNameHash, out name);
            if (name != null && name.StartsWith(BaseLayerName + ".", StringComparison.Ordinal))
            {
                name = ShortName(name);
                stateNameHash = StringToHash(name);
            }
            Enter(stateNameHash, name ?? "", layer, normalizedTime);
        }

        public void PlayInFixedTime(string stateName, int layer = -1, float fixedTime = float.NegativeInfinity)
        {
            Play(stateName, layer, float.IsNegativeInfinity(fixedTime) ? fixedTime : fixedTime / StateLength(ShortName(stateName)));
        }

        /// <summary>
        /// Jumps to the state like Play, ignoring the transition duration; Unity blends from the
        /// current state over that duration.
        /// </summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity)
        {
            Play(stateName, layer, normalizedTimeOffset);
        }

        public void CrossFade(int stateHashName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity)
        {
            Play(stateHashName, layer, normalizedTimeOffset);
        }

        /// <summary>
        /// The duration is ignored here too. The 0 default offset restarts the state from its
        /// beginning, even when it is already playing.
        /// </summary>
        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer = -1, float fixedTimeOffset = 0f)
        {
            PlayInFixedTime(stateName, layer, fixedTimeOffset);
        }

        // The controller's states are not known here; a state counts as present once it was played.
        public bool HasState(int layerIndex, int stateID)
        {
            foreach (LayerState s in State.layers.Values)
                if (s.name != null && s.shortHash == stateID) return true;
            return false;
        }

        private AnimationClip ClipFor(string stateName)
        {
            if (runtimeAnimatorController == null || string.IsNullOrEmpty(stateName)) return null;
            foreach (AnimationClip c in runtimeAnimatorController.animationClips)
                if (c != null && c.name == stateName) return c;
            return null;
        }

        // An empty state (no clip) lasts one second, as in Unity.
        private float StateLength(string stateName)
        {
            AnimationClip c = ClipFor(stateName);
            return c != null && c.length > 0f ? c.length : 1f;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            LayerState s = Layer(layerIndex);
            AnimatorStateInfo info = new AnimatorStateInfo();
            string name = s.name ?? "";
            info.m_Name = s.name == null ? 0 : s.shortHash;
            info.m_FullPath = s.name == null ? 0 : StringToHash(BaseLayerName + "." + name);
            info.m_NormalizedTime = s.normalizedTime;
            info.m_Length = StateLength(name);
            info.m_Speed = 1f;
            AnimationClip c = ClipFor(name);
            info.m_Loop = c != null && c.isLooping;
            return info;
        }

        /// <summary>
        /// Always an empty info in this stub, since nothing ever blends here; in Unity, during a
        /// transition this describes the state being entered.
        /// </summary>
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }

        /// <summary>
        /// Always false in this stub, because every switch of state is immediate; Unity reports
        /// true while a transition runs.
        /// </summary>
        public bool IsInTransition(int layerIndex) { return false; }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            AnimationClip c = ClipFor(Layer(layerIndex).name);
            if (c == null) return new AnimatorClipInfo[0];
            return new AnimatorClipInfo[] { new AnimatorClipInfo { m_Clip = c, m_Weight = 1f } };
        }

        public int GetCurrentAnimatorClipInfoCount(int layerIndex) { return GetCurrentAnimatorClipInfo(layerIndex).Length; }

        /// <summary>
        /// Always empty in this stub; in Unity, during a transition this lists the clips of the
        /// next state.
        /// </summary>
        public AnimatorClipInfo[] GetNextAnimatorClipInfo(int layerIndex) { return new AnimatorClipInfo[0]; }

        /// <summary>
        /// Only the base layer has a name in this stub; other indexes give null instead of the
        /// controller's layer names.
        /// </summary>
        public string GetLayerName(int layerIndex) { return layerIndex == 0 ? BaseLayerName : null; }

        public int GetLayerIndex(string layerName) { return layerName == BaseLayerName ? 0 : -1; }

        public float GetLayerWeight(int layerIndex) { return layerIndex == 0 ? 1f : Layer(layerIndex).weight; }

        public void SetLayerWeight(int layerIndex, float weight) { Layer(layerIndex).weight = weight; }

        // The engine's frame: every enabled animator with a controller plays on by the frame's time (the unscaled
        // time in UnscaledTime mode).
        internal static readonly List<Animator> s_All = new List<Animator>();

        internal static void UpdateAll()
        {
            foreach (Animator a in s_All.ToArray())
                if (a.isActiveAndEnabled && a.runtimeAnimatorController != null)
                    a.Update(a.updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime);
        }

        private bool Holds(KeyValuePair<string, object> condition)
        {
            if (condition.Value is bool) return GetBool(condition.Key) == (bool)condition.Value;
            return GetInteger(condition.Key) == Convert.ToInt32(condition.Value);
        }

        // Enters the default state at first, then takes the first transition whose trigger and conditions hold.
        private void Transit(LayerState s)
        {
            RuntimeAnimatorController c = runtimeAnimatorController;
            if (c == null) return;
            if (s.name == null && c.m_Clips.Length > 0)
                Play(c.m_Clips[0].name, 0, 0f);
            foreach (RuntimeAnimatorController.Arrow t in c.m_Transitions)
            {
                if (t.from != null && t.from != s.name) continue;
                bool onExit = t.trigger == null && t.conditions.Length == 0;
                if (onExit ? s.name == null || s.normalizedTime < 1f : t.trigger != null && !GetBool(t.trigger)) continue;
                if (!Array.TrueForAll(t.conditions, Holds)) continue;
                if (t.trigger != null) ResetTrigger(t.trigger);
                Play(t.to, 0, 0f);
                return;
            }
        }

        // Plays on by deltaTime at the animator's speed (as the engine does each frame): the transitions first, then each
        // playing state's time, posing its clip there and calling the events it passes (those at the start time too on its
        // first frame).
        public void Update(float deltaTime)
        {
            Transit(Layer(0));
            foreach (LayerState s in new List<LayerState>(State.layers.Values))
            {
                if (s.name == null) continue;
                string name = s.name;
                float length = StateLength(name);
                string speedParameter;
                float multiplier;
                if (runtimeAnimatorController == null || !runtimeAnimatorController.m_SpeedParameters.TryGetValue(name, out speedParameter)
                    || !State.floats.TryGetValue(StringToHash(speedParameter), out multiplier))
                    multiplier = 1f; // also the speed parameter's value in the placeholder controller until the code sets it
                float stateSpeed = speed * multiplier;
                float from = s.normalizedTime * length, to = from + deltaTime * stateSpeed;
                bool first = s.entered;
                s.entered = false;
                s.normalizedTime = to / length;
                AnimationClip clip = ClipFor(name);
                if (clip == null) continue;
                clip.Pose(transform, clip.isLooping ? Mathf.Repeat(to, length) : Mathf.Clamp(to, 0f, length));
                foreach (AnimationEvent e in clip.events)
                {
                    float at = e.time;
                    if (clip.isLooping)
                        at += Mathf.Ceil((from - e.time) / length) * length; // its first time at or after from
                    for (; clip.isLooping ? at <= to : at <= length; at += length)
                    {
                        // Played backwards (a negative speed), a clip passes its events the other way.
                        bool passed = to >= from ? at <= to && (at > from || (first && at == from)) : !clip.isLooping && at >= to && (at < from || (first && at == from));
                        if (passed) Fire(e);
                        if (s.name != name || s.entered || !isActiveAndEnabled) return; // the event played another state, or this one again
                        if (!clip.isLooping) break;
                    }
                }
            }
        }

        // As the engine calls an animation event: the function of that name on each script of the animator's object,
        // given the event's parameter of the type it takes.
        private void Fire(AnimationEvent e)
        {
            bool got = false;
            foreach (Component c in gameObject.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed) continue;
                System.Reflection.MethodInfo[] ms = Engine.Methods(mb.GetType(), e.functionName);
                if (ms.Length == 0) continue;
                System.Reflection.ParameterInfo[] ps = ms[0].GetParameters();
                object arg = ps.Length == 0 ? null : ps[0].ParameterType == typeof(float) ? e.floatParameter : ps[0].ParameterType == typeof(int) ? e.intParameter
                    : ps[0].ParameterType == typeof(string) ? e.stringParameter : ps[0].ParameterType == typeof(AnimationEvent) ? (object)e : e.objectReferenceParameter;
                Engine.Invoke(ms[0], mb, ps.Length == 0 ? null : new[] { arg });
                got = true;
            }
            if (!got) Debug.LogError("'" + e.functionName + "' AnimationEvent has no receiver! Are you missing a component?");
        }

        // As the engine does, a disabled animator (or one whose object goes inactive) starts again from its default state,
        // its parameters cleared, unless it keeps its state on disable.
        private void OnDisable()
        {
            if (!keepAnimatorControllerStateOnDisable) Rebind();
        }

        // Back to the default state with every parameter cleared.
        public void Rebind()
        {
            RuntimeState st = State;
            st.floats.Clear();
            st.ints.Clear();
            st.bools.Clear();
            st.layers.Clear();
        }
    }
}
