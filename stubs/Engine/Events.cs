// Stand-in for UnityEngine.Events: UnityEvent and UnityAction.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events;

public delegate void UnityAction();
public delegate void UnityAction<T0>(T0 arg0);

public abstract class UnityEventBase
{
    [NonSerialized] internal readonly List<Delegate> calls = new();

    /// <summary>
    /// No persistent listeners exist here, unlike Unity, so this clears every listener.
    /// </summary>
    public void RemoveAllListeners() => calls.Clear();
}

public class UnityEvent : UnityEventBase
{
    public void AddListener(UnityAction call) => calls.Add(call);

    public void Invoke()
    {
        foreach (Delegate d in calls.ToArray())
        {
            ((UnityAction)d)();
        }
    }
}

public class UnityEvent<T0> : UnityEventBase
{
    public void AddListener(UnityAction<T0> call) => calls.Add(call);

    public void Invoke(T0 arg0)
    {
        foreach (Delegate d in calls.ToArray())
        {
            ((UnityAction<T0>)d)(arg0);
        }
    }
}
