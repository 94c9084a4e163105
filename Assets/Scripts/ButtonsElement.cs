/*
 * Overrides Size to read and write the inherited size field directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonsElement : LoopElementsController
{
    public override int Size { get => size; set => size = value; }
}
