/*
 * Row of page dots for the carousel. Initialize reuses the prefab field as the first dot,
 * selected, and adds copies for the other pages, deselected. OnSelect brightens the dot at the
 * given index and dims the rest. With nPages 1, only the original dot exists.
 */
using UnityEngine;
using System.Collections.Generic;

public class PageIndicator : MonoBehaviour
{
    public PagePoint m_pointPrefab;
    private List<PagePoint> m_pages = new List<PagePoint>();

    public void Initialize(int nPages)
    {
        Transform t = GetComponent<Transform>();
        m_pages.Add(m_pointPrefab);
        for (int i = 0; i < nPages - 1; i++)
        {
            PagePoint p = GameObject.Instantiate(m_pointPrefab);
            p.transform.SetParent(t);
            p.Initialize();
            p.DeSelect();
            m_pages.Add(p);
        }
        m_pointPrefab.Initialize();
        m_pointPrefab.Select();
    }

    public void OnSelect(int nCurrentPage)
    {
        for (int i = 0; i < m_pages.Count; i++)
        {
            if (nCurrentPage != i)
            {
                m_pages[i].DeSelect();
            }
            else
            {
                m_pages[i].Select();
            }
        }
    }
}
