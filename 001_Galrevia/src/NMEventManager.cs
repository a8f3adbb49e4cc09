using System;

/// <summary>
/// An event that passes one value to its listeners, e.g. a download's progress.
/// </summary>
public class NMEventManager<T>
{
    public event Action<T> OnInvoke;

    public void Invoke(T value)
    {
        if (OnInvoke != null)
        {
            OnInvoke(value);
        }
    }
}
