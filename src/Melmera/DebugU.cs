namespace Melmera
{
    /// <summary>
    /// Debug-build switch: extra logs and short test timers. Off in release.
    /// </summary>
    public static class DebugU
    {
        public static bool enabled = false;
    }
}
