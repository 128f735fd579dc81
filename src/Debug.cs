using System;

namespace Assets.Scripts
{
    /// <summary>
    /// The project's log, written through the engine's; it hides UnityEngine.Debug inside the
    /// Assets.Scripts namespaces.
    /// </summary>
    public static class Debug
    {
        public static bool IsDebugBuild { get; set; }

        public static void Log(object message)
        {
            UnityEngine.Debug.Log(message);
        }

        public static void LogWarning(object message)
        {
            UnityEngine.Debug.LogWarning(message);
        }

        public static void LogError(object message)
        {
            UnityEngine.Debug.LogError(message);
        }

        public static void LogException(Exception exception)
        {
            UnityEngine.Debug.LogException(exception);
        }
    }
}
