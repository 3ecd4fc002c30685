namespace Sellefen
{
    // Coroutine handles
    public sealed class CoroutineHandle
    {
    }
}
