using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A grid of cells cloned from its first child, the template (kept inactive). Init shows count cells and
/// calls back for each before it returns; a later Init redraws, reusing the cells it made.
/// </summary>
public class GridCellMgr : MonoBehaviour
{
    public delegate void OnShowCell(GameObject cell, int idx, int realIdx);

    List<GameObject> cells = new List<GameObject>();

    public void Init(int count, OnShowCell onShow)
    {
        if (transform.childCount == 0)
        {
            Debug.LogError("GridCellMgr: no template cell under " + name);
            return;
        }
        GameObject template = transform.GetChild(0).gameObject;
        while (cells.Count < count)
        {
            GameObject cell = Instantiate(template, transform);
            cell.name = template.name + cells.Count;
            cells.Add(cell);
        }
        for (int i = 0; i < cells.Count; i++)
        {
            cells[i].SetActive(i < count);
            if (i < count && onShow != null)
            {
                onShow(cells[i], i, i);
            }
        }
    }
}
