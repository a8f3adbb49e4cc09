// Stand-in for Unity's player loop and UnityEngine.Time (engine not rebuilt): simulated frames of fixed length; EngineLoop is stand-in-only API.
using System;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public static float FrameTime = 0.02f;

        public static int ExceptionCount
        {
            get { return Engine.ExceptionCount; }
        }

        public static void Step()
        {
            float dt = FrameTime;
            Time.s_FrameCount++;
            Time.s_UnscaledDelta = dt;
            Time.s_Unscaled += dt;
            Time.s_Realtime += dt;
            Time.s_Delta = dt * Time.s_TimeScale;
            Time.s_Time += Time.s_Delta;

            Engine.Phase++;
            Engine.CallAll("Start", false);

            double fixedDelta = Time.fixedDeltaTime > 0f ? Time.fixedDeltaTime : 0.02;
            // Every fixed step that has fallen due runs in this one frame with no cap, unlike
            // Unity, where Time.maximumDeltaTime limits how much fixed time a single frame may
            // catch up.
            while (Time.s_FixedTime + fixedDelta <= Time.s_Time + 1e-6)
            {
                Time.s_FixedTime += fixedDelta;
                Time.s_InFixed = true;
                try
                {
                    Engine.CallAll("FixedUpdate", true);
                }
                finally
                {
                    Time.s_InFixed = false;
                }
                Engine.Phase++;
                Engine.RunCoroutines(1);
            }

            Engine.Phase++;
            Engine.CallAll("Update", true);
            Engine.Phase++;
            Engine.RunInvokes();
            Engine.RunCoroutines(0);
            Animator.UpdateAll();
            Engine.Phase++;
            Engine.CallAll("LateUpdate", true);
            Engine.Phase++;
            Engine.RunCoroutines(2);
            Engine.ProcessDestroys();
            SceneManager.ProcessPending();
            Engine.Compact();
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++) Step();
        }

        public static void Run(float seconds)
        {
            double done = 0;
            while (done + 1e-6 < seconds)
            {
                Step();
                done += Time.s_Delta > 0f ? Time.s_Delta : Time.s_UnscaledDelta;
            }
        }

        public static bool RunUntil(Func<bool> done, float maxSeconds)
        {
            if (done()) return true;
            double spent = 0;
            while (spent + 1e-6 < maxSeconds)
            {
                Step();
                spent += Time.s_Delta > 0f ? Time.s_Delta : Time.s_UnscaledDelta;
                if (done()) return true;
            }
            return false;
        }

        public static void Reset()
        {
            Engine.DestroyAll();
            SceneManager.ResetAll();
            Resources.ClearCache();
            EngineSettings.IsDebugBuild = false;
            Time.s_Time = 0;
            Time.s_Unscaled = 0;
            Time.s_Realtime = 0;
            Time.s_FixedTime = 0;
            Time.s_LevelLoadTime = 0;
            Time.s_Delta = 0;
            Time.s_UnscaledDelta = 0;
            Time.s_FrameCount = 0;
            Time.s_TimeScale = 1f;
            Time.fixedDeltaTime = 0.02f;
            Engine.Phase = 0;
            Engine.ExceptionCount = 0;
            Debug.s_Logger.logEnabled = true;
            Debug.s_Logger.filterLogType = LogType.Log;
            Random.ResetState();
            Application.ResetState();
        }
    }

    public static class Time
    {
        internal static double s_Time;
        internal static double s_Unscaled;
        internal static double s_Realtime;
        internal static double s_FixedTime;
        internal static double s_LevelLoadTime;
        internal static float s_Delta;
        internal static float s_UnscaledDelta;
        internal static int s_FrameCount;
        internal static float s_TimeScale = 1f;
        internal static bool s_InFixed;

        public static float time
        {
            get { return (float)(s_InFixed ? s_FixedTime : s_Time); }
        }

        public static float deltaTime
        {
            get { return s_InFixed ? fixedDeltaTime : s_Delta; }
        }

        public static float unscaledTime
        {
            get { return (float)s_Unscaled; }
        }

        public static float unscaledDeltaTime
        {
            get { return s_UnscaledDelta; }
        }

        public static float smoothDeltaTime
        {
            // Returns the raw scaled frame delta with no smoothing, unlike Unity, which smooths
            // deltaTime over recent frames.
            get { return s_Delta; }
        }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value < 0f ? 0f : value; }
        }

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float fixedTime
        {
            get { return (float)s_FixedTime; }
        }



        public static float realtimeSinceStartup
        {
            // Advances only by the simulated frame length added in EngineLoop.Step, not by
            // wall-clock time as in Unity.
            get { return (float)s_Realtime; }
        }

        public static float timeSinceLevelLoad
        {
            get { return (float)(s_Time - s_LevelLoadTime); }
        }

        public static int frameCount
        {
            get { return s_FrameCount; }
        }

    }
}
