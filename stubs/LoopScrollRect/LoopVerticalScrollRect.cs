// Stands in for LoopVerticalScrollRect of the LoopScrollRect package (a recycling vertical list):
// only what ChatWin calls.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A vertical list of totalCount rows, of which at most shownCount are on screen at a time. Rows are
/// clones of the first child of its "Content" child (the template, kept inactive); each shown row's
/// RenderItem.Index is its data index, and onShow is called to fill it.
/// </summary>
public class LoopVerticalScrollRect : MonoBehaviour
{
    public delegate void OnShowItem(Transform item, int idx);

    public OnShowItem onShow;
    public int totalCount;
    public int shownCount = 6;

    List<GameObject> rows = new List<GameObject>();

    public void SetTotalCount(int count)
    {
        totalCount = count;
    }

    /// <summary>
    /// Shows the last rows, the newest at the bottom.
    /// </summary>
    public void LoopRefillCellsFromEnd()
    {
        Transform content = transform.Find("Content");
        if (content == null || content.childCount == 0)
        {
            Debug.LogError("LoopVerticalScrollRect: no row template under " + name + "/Content");
            return;
        }
        GameObject template = content.GetChild(0).gameObject;
        int first = System.Math.Max(0, totalCount - shownCount);
        int count = totalCount - first;
        while (rows.Count < count)
        {
            GameObject row = Instantiate(template, content);
            row.name = template.name + rows.Count;
            rows.Add(row);
        }
        for (int i = 0; i < rows.Count; i++)
        {
            rows[i].SetActive(i < count);
            if (i < count)
            {
                RenderItem.Get(rows[i]).Index = first + i;
                if (onShow != null)
                {
                    onShow(rows[i].transform, first + i);
                }
            }
        }
    }
}
