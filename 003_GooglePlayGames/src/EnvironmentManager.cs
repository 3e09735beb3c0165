/*
 * Switches the shown environment on each level change by hiding the current object and showing the
 * next one in the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnvironmentManager : MonoBehaviour
{
    public List<GameObject> m_environments = new List<GameObject>();

    private int m_nCurrentEnvironment;

    public void OnGoToNextLevel()
    {
        if (m_environments.Count == 0)
        {
            return;
        }
        m_environments[m_nCurrentEnvironment].SetActive(false);
        // Wraps past the end: with three environments, index 2 goes to (2 + 1) % 3 = 0.
        m_nCurrentEnvironment = (m_nCurrentEnvironment + 1) % m_environments.Count;
        m_environments[m_nCurrentEnvironment].SetActive(true);
    }
}
