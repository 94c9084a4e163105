using System.Collections.Generic;
using UnityEngine;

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
