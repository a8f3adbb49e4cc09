// Stand-in for Unity's UnityEngine.ParticleSystem (engine not rebuilt): plain; emits nothing, keeps module settings and play state (a non-looping system stops after duration plus lifetime).
using System;

namespace UnityEngine
{
    public enum ParticleSystemCurveMode
    {
        Constant = 0,
        Curve = 1,
        TwoCurves = 2,
        TwoConstants = 3
    }

    public enum ParticleSystemGradientMode
    {
        Color = 0,
        Gradient = 1,
        TwoColors = 2,
        TwoGradients = 3,
        RandomColor = 4
    }

    public enum ParticleSystemStopBehavior
    {
        StopEmittingAndClear = 0,
        StopEmitting = 1
    }

    public enum ParticleSystemSimulationSpace
    {
        Local = 0,
        World = 1,
        Custom = 2
    }

    public sealed class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            private ParticleSystemCurveMode m_Mode;
            private float m_ConstantMin;
            private float m_ConstantMax;
            private float m_Multiplier;

            public MinMaxCurve(float constant)
            {
                m_Mode = ParticleSystemCurveMode.Constant;
                m_ConstantMin = constant;
                m_ConstantMax = constant;
                m_Multiplier = 1f;
            }

            public MinMaxCurve(float min, float max)
            {
                m_Mode = ParticleSystemCurveMode.TwoConstants;
                m_ConstantMin = min;
                m_ConstantMax = max;
                m_Multiplier = 1f;
            }

            public ParticleSystemCurveMode mode { get { return m_Mode; } set { m_Mode = value; } }
            public float constant { get { return m_ConstantMax; } set { m_ConstantMax = value; } }
            public float constantMin { get { return m_ConstantMin; } set { m_ConstantMin = value; } }
            public float constantMax { get { return m_ConstantMax; } set { m_ConstantMax = value; } }
            public float curveMultiplier { get { return m_Multiplier; } set { m_Multiplier = value; } }

            public float Evaluate(float time) { return Evaluate(time, 1f); }

            /// <summary>
            /// In Curve and TwoCurves modes no curve data is held, so this returns constantMax and
            /// ignores both time and curveMultiplier. Unity instead evaluates the curve at time and
            /// scales the result by the multiplier.
            /// </summary>
            public float Evaluate(float time, float lerpFactor)
            {
                if (m_Mode == ParticleSystemCurveMode.TwoConstants) return Mathf.Lerp(m_ConstantMin, m_ConstantMax, lerpFactor);
                return m_ConstantMax;
            }

            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        public struct MinMaxGradient
        {
            private ParticleSystemGradientMode m_Mode;
            private Color m_ColorMin;
            private Color m_ColorMax;

            public MinMaxGradient(Color color)
            {
                m_Mode = ParticleSystemGradientMode.Color;
                m_ColorMin = color;
                m_ColorMax = color;
            }

            public MinMaxGradient(Color min, Color max)
            {
                m_Mode = ParticleSystemGradientMode.TwoColors;
                m_ColorMin = min;
                m_ColorMax = max;
            }

            public ParticleSystemGradientMode mode { get { return m_Mode; } set { m_Mode = value; } }
            public Color color { get { return m_ColorMax; } set { m_ColorMax = value; } }
            public Color colorMin { get { return m_ColorMin; } set { m_ColorMin = value; } }
            public Color colorMax { get { return m_ColorMax; } set { m_ColorMax = value; } }

            public Color Evaluate(float time) { return Evaluate(time, 1f); }

            /// <summary>
            /// In the Gradient, TwoGradients and RandomColor modes this returns colorMax and
            /// ignores time. Unity instead evaluates the gradient, or picks a random color.
            /// </summary>
            public Color Evaluate(float time, float lerpFactor)
            {
                if (m_Mode == ParticleSystemGradientMode.TwoColors) return Color.Lerp(m_ColorMin, m_ColorMax, lerpFactor);
                return m_ColorMax;
            }

            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }

        // Module settings live on the system; the module structs are views onto it, as in Unity.
        private float m_Duration = 5f;
        private bool m_Loop = true;
        private bool m_PlayOnAwake = true;
        private MinMaxCurve m_StartLifetime = 5f;
        private MinMaxCurve m_StartSpeed = 5f;
        private MinMaxCurve m_StartSize = 1f;
        private MinMaxCurve m_StartDelay = 0f;
        private MinMaxCurve m_StartRotation = 0f;
        private MinMaxCurve m_GravityModifier = 0f;
        private MinMaxGradient m_StartColor = Color.white;
        private int m_MaxParticles = 1000;
        private float m_SimulationSpeed = 1f;
        private ParticleSystemSimulationSpace m_SimulationSpace;
        private bool m_EmissionEnabled = true;
        private MinMaxCurve m_RateOverTime = 10f;
        private MinMaxCurve m_RateOverDistance = 0f;

        private bool m_Playing;
        private bool m_Paused;
        private double m_StartedAt;
        private float m_Time;
        private int m_ParticleCount;

        public struct MainModule
        {
            internal ParticleSystem m_ParticleSystem;

            public float duration { get { return m_ParticleSystem.m_Duration; } set { m_ParticleSystem.m_Duration = value; } }
            public bool loop { get { return m_ParticleSystem.m_Loop; } set { m_ParticleSystem.m_Loop = value; } }
            public bool playOnAwake { get { return m_ParticleSystem.m_PlayOnAwake; } set { m_ParticleSystem.m_PlayOnAwake = value; } }
            public MinMaxCurve startLifetime { get { return m_ParticleSystem.m_StartLifetime; } set { m_ParticleSystem.m_StartLifetime = value; } }
            public float startLifetimeMultiplier { get { return m_ParticleSystem.m_StartLifetime.constant; } set { m_ParticleSystem.m_StartLifetime.constant = value; } }
            public MinMaxCurve startSpeed { get { return m_ParticleSystem.m_StartSpeed; } set { m_ParticleSystem.m_StartSpeed = value; } }
            public float startSpeedMultiplier { get { return m_ParticleSystem.m_StartSpeed.constant; } set { m_ParticleSystem.m_StartSpeed.constant = value; } }
            public MinMaxCurve startSize { get { return m_ParticleSystem.m_StartSize; } set { m_ParticleSystem.m_StartSize = value; } }
            public float startSizeMultiplier { get { return m_ParticleSystem.m_StartSize.constant; } set { m_ParticleSystem.m_StartSize.constant = value; } }
            public MinMaxCurve startDelay { get { return m_ParticleSystem.m_StartDelay; } set { m_ParticleSystem.m_StartDelay = value; } }
            public MinMaxCurve startRotation { get { return m_ParticleSystem.m_StartRotation; } set { m_ParticleSystem.m_StartRotation = value; } }
            public MinMaxCurve gravityModifier { get { return m_ParticleSystem.m_GravityModifier; } set { m_ParticleSystem.m_GravityModifier = value; } }
            public MinMaxGradient startColor { get { return m_ParticleSystem.m_StartColor; } set { m_ParticleSystem.m_StartColor = value; } }
            public int maxParticles { get { return m_ParticleSystem.m_MaxParticles; } set { m_ParticleSystem.m_MaxParticles = value; } }
            public float simulationSpeed { get { return m_ParticleSystem.m_SimulationSpeed; } set { m_ParticleSystem.m_SimulationSpeed = value; } }
            public ParticleSystemSimulationSpace simulationSpace { get { return m_ParticleSystem.m_SimulationSpace; } set { m_ParticleSystem.m_SimulationSpace = value; } }
        }

        public struct EmissionModule
        {
            internal ParticleSystem m_ParticleSystem;

            public bool enabled { get { return m_ParticleSystem.m_EmissionEnabled; } set { m_ParticleSystem.m_EmissionEnabled = value; } }
            public MinMaxCurve rateOverTime { get { return m_ParticleSystem.m_RateOverTime; } set { m_ParticleSystem.m_RateOverTime = value; } }
            public float rateOverTimeMultiplier { get { return m_ParticleSystem.m_RateOverTime.constant; } set { m_ParticleSystem.m_RateOverTime.constant = value; } }
            public MinMaxCurve rateOverDistance { get { return m_ParticleSystem.m_RateOverDistance; } set { m_ParticleSystem.m_RateOverDistance = value; } }
        }

        [System.Obsolete("playOnAwake property is deprecated. Use main.playOnAwake instead.")]
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }

        public MainModule main { get { return new MainModule { m_ParticleSystem = this }; } }
        public EmissionModule emission { get { return new EmissionModule { m_ParticleSystem = this }; } }

        private static double Now { get { return Time.s_Time; } }

        private float RunLength { get { return m_StartDelay.constant + m_Duration + m_StartLifetime.constant; } }

        public bool isPlaying
        {
            get
            {
                if (!m_Playing || m_Paused) return false;
                if (m_Loop) return true;
                return (Now - m_StartedAt) * m_SimulationSpeed < RunLength || Now == m_StartedAt;
            }
        }

        public bool isPaused { get { return m_Paused; } }
        public bool isStopped { get { return !isPlaying && !m_Paused; } }
        public bool isEmitting { get { return isPlaying && m_EmissionEnabled; } }
        /// <summary>
        /// This count changes only through Emit, Clear and a StopEmittingAndClear stop. Playing
        /// emits nothing here, and particles never die at the end of their lifetime, unlike in
        /// Unity.
        /// </summary>
        public int particleCount { get { return m_ParticleCount; } }

        public float time
        {
            get
            {
                if (m_Paused || !m_Playing) return m_Time;
                float t = m_Time + (float)((Now - m_StartedAt) * m_SimulationSpeed);
                return m_Loop && m_Duration > 0f ? t % m_Duration : Math.Min(t, m_Duration);
            }
            set
            {
                m_Time = value;
                m_StartedAt = Now;
            }
        }

        public void Play() { Play(true); }

        public void Play(bool withChildren)
        {
            if (!m_Paused)
            {
                m_Time = 0f;
                if (!isPlaying) m_StartedAt = Now;
            }
            else m_StartedAt = Now;
            m_Playing = true;
            m_Paused = false;
            if (withChildren) ForChildren(ps => ps.Play(false));
        }

        public void Stop() { Stop(true, ParticleSystemStopBehavior.StopEmitting); }

        public void Stop(bool withChildren) { Stop(withChildren, ParticleSystemStopBehavior.StopEmitting); }

        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            m_Playing = false;
            m_Paused = false;
            m_Time = 0f;
            if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) m_ParticleCount = 0;
            if (withChildren) ForChildren(ps => ps.Stop(false, stopBehavior));
        }

        public void Pause() { Pause(true); }

        public void Pause(bool withChildren)
        {
            if (m_Playing && !m_Paused)
            {
                m_Time = time;
                m_Paused = true;
            }
            if (withChildren) ForChildren(ps => ps.Pause(false));
        }

        public void Clear() { Clear(true); }

        public void Clear(bool withChildren)
        {
            m_ParticleCount = 0;
            if (withChildren) ForChildren(ps => ps.Clear(false));
        }

        public void Emit(int count) { m_ParticleCount = Math.Min(m_MaxParticles, m_ParticleCount + Math.Max(0, count)); }

        public void Simulate(float t) { Simulate(t, true, true); }

        /// <summary>
        /// Here withChildren is ignored and children are not simulated, whereas Unity advances
        /// child systems too when it is true. No particles are produced either, so only the stored
        /// time and the paused play state change.
        /// </summary>
        public void Simulate(float t, bool withChildren, bool restart)
        {
            m_Time = restart ? t : m_Time + t;
            m_Paused = true;
            m_Playing = true;
        }

        public bool IsAlive() { return IsAlive(true); }

        /// <summary>
        /// Here withChildren is ignored, so child systems never keep this one alive. Unity counts
        /// living children when it is true.
        /// </summary>
        public bool IsAlive(bool withChildren) { return isPlaying || m_ParticleCount > 0; }

        private void ForChildren(Action<ParticleSystem> action)
        {
            if (transform == null) return;
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
                if (ps != this) action(ps);
        }
    }
}
