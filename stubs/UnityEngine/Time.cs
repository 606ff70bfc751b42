// Stand-in for UnityEngine.Time: a fixed step of 1/60 s per frame, scaled by timeScale.
namespace UnityEngine
{
    public static class Time
    {
        /// <summary>The real time one frame stands for.</summary>
        internal const float FrameTime = 1f / 60f;

        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = FrameTime;
            deltaTime = FrameTime * timeScale;
            unscaledTime += unscaledDeltaTime;
            time += deltaTime;
        }
        internal static void Reset() { timeScale = 1f; deltaTime = unscaledDeltaTime = time = unscaledTime = 0; frameCount = 0; }
    }
}
