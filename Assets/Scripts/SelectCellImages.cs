using System;
using UnityEngine;

/// <summary>
/// Highlights of a cloth slot: green where the selected item may go, red where it may not.
/// </summary>
[Serializable]
public class SelectCellImages
{
    public Sprite GreenSelect;
    public Sprite RedSelect;
}
