using System.Collections;
using System.Threading;

/// <summary>
/// Plays Unity's coroutine scheduler: steps a coroutine once a frame, running an IEnumerator
/// that it yields to its end before going on.
/// </summary>
public static class Frames
{
    public static void Run(IEnumerator routine)
    {
        while (routine.MoveNext())
        {
            if (routine.Current is IEnumerator inner)
                Run(inner);
            else
                Thread.Sleep(16);
        }
    }
}
