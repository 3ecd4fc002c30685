// Stand-in for Unity's Debug: lines go to EngineHost.log (and the console when EngineHost.echo is set) (not the real engine)
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { EngineHost.Write(message == null ? "Null" : message.ToString()); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { EngineHost.Write("[Warning] " + (message == null ? "Null" : message.ToString())); }
        public static void LogError(object message) { EngineHost.Write("[Error] " + (message == null ? "Null" : message.ToString())); }
        public static void LogException(Exception exception) { EngineHost.Write("[Exception] " + exception); }

        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }
}
