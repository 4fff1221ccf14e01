// Stand-in for Unity's Time, advanced by the host's frame loop (Engine.Frame).
namespace UnityEngine
{
    public static class Time
    {
        static float m_DeltaTime;
        static double m_Time;
        static double m_Realtime;
        internal static bool inFixedStep;

        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount { get; private set; }

        // Inside FixedUpdate and after WaitForFixedUpdate this is the fixed step, as in the engine.
        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : m_DeltaTime; } }
        public static float time { get { return (float)m_Time; } }
        public static double timeAsDouble { get { return m_Time; } }
        public static float realtimeSinceStartup { get { return (float)m_Realtime; } }

        internal static void BeginFrame(float frameTime)
        {
            frameCount++;
            m_Realtime += frameTime;
            m_DeltaTime = frameTime * timeScale;
            m_Time += m_DeltaTime;
        }
    }
}
