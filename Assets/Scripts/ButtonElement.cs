/*
 * Shows test.Instance.list entries by index, each at the same fixed height.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonElement : LoopElement
{
    public Text text;

    public override int Height(int id)
    {
        return layouHeight;
    }

    public override bool SetElement(int id)
    {
        text.text = test.Instance.list[id];

        // True only at the final index, such as 4 when the list holds 5.
        return id == test.Instance.list.Count - 1;
    }
}
