// Stand-in for GoKit (Go, GoTween, GoTweenConfig): tweens the named properties or fields of a
// target linearly over the frames the host runs.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class GoTweenConfig
{
    internal readonly List<(string name, object end, bool relative)> props = new List<(string, object, bool)>();
    internal Action<GoTween> completeHandler;

    public float delay { get; set; }

    private GoTweenConfig Prop(string name, object end, bool relative)
    {
        props.Add((name, end, relative));
        return this;
    }

    public GoTweenConfig floatProp(string name, float end, bool isRelative = false) => Prop(name, end, isRelative);
    public GoTweenConfig colorProp(string name, Color end, bool isRelative = false) => Prop(name, end, isRelative);
    public GoTweenConfig vector2Prop(string name, Vector2 end, bool isRelative = false) => Prop(name, end, isRelative);
    public GoTweenConfig vector3Prop(string name, Vector3 end, bool isRelative = false) => Prop(name, end, isRelative);
    public GoTweenConfig position(Vector3 end, bool isRelative = false) => Prop("position", end, isRelative);
    public GoTweenConfig localPosition(Vector3 end, bool isRelative = false) => Prop("localPosition", end, isRelative);
    public GoTweenConfig scale(Vector3 end, bool isRelative = false) => Prop("localScale", end, isRelative);

    public GoTweenConfig setDelay(float seconds)
    {
        delay = seconds;
        return this;
    }

    public GoTweenConfig onComplete(Action<GoTween> handler)
    {
        completeHandler += handler;
        return this;
    }
}

public class GoTween
{
    private readonly GoTweenConfig config;
    private List<Action<float>> setters;
    private float elapsed;

    internal GoTween(object target, float duration, GoTweenConfig config)
    {
        this.target = target;
        this.duration = duration;
        this.config = config;
    }

    public object target { get; }
    public float duration { get; }
    public bool isComplete { get; private set; }

    public void destroy() => isComplete = true;

    public void complete()
    {
        elapsed = float.MaxValue / 2f;
        Update(0f);
    }

    internal void Update(float dt)
    {
        if (isComplete || (target is UnityEngine.Object o && !o))
        {
            isComplete = true;
            return;
        }
        elapsed += dt;
        float t = elapsed - config.delay;
        if (t < 0f)
        {
            return;
        }
        setters ??= config.props.ConvertAll(p => Setter(p.name, p.end, p.relative));
        float k = duration <= 0f ? 1f : Mathf.Clamp01(t / duration);
        setters.ForEach(s => s?.Invoke(k));
        if (k >= 1f)
        {
            isComplete = true;
            config.completeHandler?.Invoke(this);
        }
    }

    // Reads the start value now and gives a setter from progress 0..1 to the value.
    private Action<float> Setter(string name, object end, bool relative)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        PropertyInfo prop = target.GetType().GetProperty(name, flags);
        FieldInfo field = prop is null ? target.GetType().GetField(name, flags) : null;
        Action<object> set = prop is not null ? v => prop.SetValue(target, v) : field is not null ? v => field.SetValue(target, v) : null;
        switch (prop is not null ? prop.GetValue(target) : field?.GetValue(target))
        {
            case float a:
                float fb = (float)end + (relative ? a : 0f);
                return t => set(a + (fb - a) * t);
            case Color a:
                Color cb = (Color)end + (relative ? a : Color.clear);
                return t => set(a + (cb - a) * t);
            case Vector2 a:
                Vector2 vb = (Vector2)end + (relative ? a : Vector2.zero);
                return t => set(a + (vb - a) * t);
            case Vector3 a:
                Vector3 wb = (Vector3)end + (relative ? a : Vector3.zero);
                return t => set(a + (wb - a) * t);
            default:
                Debug.LogError("GoTween: " + target.GetType().Name + " has no float, colour or vector '" + name + "' to tween.");
                return null;
        }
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

    public static void killAllTweensWithTarget(object target) => tweens.FindAll(t => ReferenceEquals(t.target, target)).ForEach(t => t.destroy());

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
                t.destroy();
            }
        }
        tweens.RemoveAll(t => t.isComplete);
    }
}
