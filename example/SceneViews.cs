// The small views' part of the scene: the loop list's row prefab and the entries it shows, the
// pulse's curve and speed.
using UnityEngine;

public static partial class Scene
{
    static partial void WireViews()
    {
        ButtonsElement buttons = Get<ButtonsElement>();
        Object.DestroyImmediate(buttons.ElementPrefab);
        buttons.ElementPrefab = Prefab(typeof(ButtonElement));
        Get<test>().list.AddRange(new[] { "Play", "Shop", "Quit" });

        PulseElementController pulse = Get<PulseElementController>();
        pulse.speed = 1f;
        pulse.ac = new AnimationCurve(new Keyframe(0, 1), new Keyframe(0.5f, 1.5f), new Keyframe(1, 1));
    }
}
