using System.Collections.Generic;
using UnityEngine;

#pragma warning disable CS8981 // the scene names this class in lower case

/// <summary>
/// The entries that ButtonElement rows show.
/// </summary>
public class test : MonoBehaviour
{
    public static test Instance;

    public List<string> list = new List<string>();

    void Awake()
    {
        Instance = this;
    }
}
