/*
 * Refresh fills each id's row with a pooled or newly made LoopElement, places it below the rows
 * before it, and stops early once SetElement reports the last entry. It then hides the pooled rows
 * it did not use. Start calls Refresh once, after sizing.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stacks one LoopElement per id from ElementPrefab, top down, each as high as its Height(id).
/// Elements are reused on refresh; spare ones are hidden.
/// </summary>
public abstract class LoopElementsController : MonoBehaviour
{
    public GameObject ElementPrefab;
    public Transform Content;

    protected int size;
    public abstract int Size { get; set; }

    /// <summary>
    /// Rows by id, kept across refreshes and never removed.
    /// </summary>
    private List<LoopElement> elements = new List<LoopElement>();

    protected virtual void Start()
    {
        // Unsized lists show test's list.
        if (Size == 0 && test.Instance != null)
            Size = test.Instance.list.Count;
        Refresh();
    }

    public void Refresh()
    {
        Transform root = Content != null ? Content : transform;
        float y = 0;
        int shown = 0;

        for (int id = 0; id < Size; id++)
        {
            LoopElement element;
            if (id < elements.Count)
            {
                element = elements[id];
            }
            else
            {
                GameObject go = Instantiate(ElementPrefab);
                go.transform.SetParent(root);
                go.transform.localScale = Vector3.one;
                element = go.GetComponent<LoopElement>();
                elements.Add(element);
            }

            element.gameObject.SetActive(true);
            bool last = element.SetElement(id);
            // Each row sits at the total height of the rows above it, so heights 100 then 60 put
            // the rows at 0 and -100.
            element.transform.localPosition = new Vector3(0, -y, 0);
            y += element.Height(id);
            shown++;

            if (last)
                break;
        }

        // Hides the pooled rows past those shown, including the rows left over after an early
        // stop.
        for (int i = shown; i < elements.Count; i++)
            elements[i].gameObject.SetActive(false);
    }
}
