// Stand-in for GoKit (Go, GoTween, GoTweenConfig): tweens the named colour properties or fields of
// a target linearly over the frames the host runs.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Tweens colour properties or fields of a target. Go.to queues a GoTween, and each Go.Update(dt)
/// advances every queued tween linearly. A tween reads its start colours on its first update.
/// Tweens that finish, whose target was destroyed, or that throw (the exception is logged) are
/// dropped from the queue.
/// </summary>
public class GoTweenConfig
{
    internal readonly List<(string name, Color end)> props = new();

    public GoTweenConfig colorProp(string name, Color end)
    {
        props.Add((name, end));
        return this;
    }
}

public class GoTween
{
    private readonly object target;
    private readonly float duration;
    private readonly GoTweenConfig config;
    private List<Action<float>> setters;
    private float elapsed;
    internal bool isComplete;

    internal GoTween(object target, float duration, GoTweenConfig config)
    {
        this.target = target;
        this.duration = duration;
        this.config = config;
    }

    internal void Update(float dt)
    {
        if (isComplete || (target is UnityEngine.Object o && !o))
        {
            isComplete = true;
            return;
        }
        elapsed += dt;
        setters ??= config.props.ConvertAll(p => Setter(p.name, p.end));
        float k = duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
        setters.ForEach(s => s?.Invoke(k));
        isComplete = k >= 1f;
    }

    // Reads the start value now and gives a setter from progress 0..1 to the value.
    private Action<float> Setter(string name, Color end)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        PropertyInfo prop = target.GetType().GetProperty(name, flags);
        FieldInfo field = prop is null ? target.GetType().GetField(name, flags) : null;
        if ((prop is not null ? prop.GetValue(target) : field?.GetValue(target)) is Color a)
        {
            return t => (prop is not null ? (Action<object, object>)prop.SetValue : field.SetValue)(target, a + (end - a) * t);
        }
        Debug.LogError("GoTween: " + target.GetType().Name + " has no colour '" + name + "' to tween.");
        return null;
    }
}

public static class Go
{
    internal static readonly List<GoTween> tweens = new();

    public static GoTween to(object target, float duration, GoTweenConfig config)
    {
        var tween = new GoTween(target, duration, config);
        tweens.Add(tween);
        return tween;
    }

    internal static void Update(float dt)
    {
        foreach (GoTween t in tweens.ToArray())
        {
            try
            {
                t.Update(dt);
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                t.isComplete = true;
            }
        }
        tweens.RemoveAll(t => t.isComplete);
    }
}
