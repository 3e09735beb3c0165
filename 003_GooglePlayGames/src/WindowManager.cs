/*
 * Keeps one persistent manager that stacks open pop-ups; the last one added counts as topmost.
 * Show adds a window to the list, starts its show tween and parents it under this object. Each
 * hide path removes the window from the list, starts its hide tween and destroys it in a coroutine
 * after the delay the tween reports. After every change, the shared dimming overlay is moved and
 * faded again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class WindowManager : MonoBehaviour
{
	public Image m_overlayFade;

	private Transform m_transform;
	private static WindowManager s_instance;
	private List<WindowBasic> m_windows = new List<WindowBasic>();

	[SerializeField]
	private float m_fadeDuration = 0.2f;
	[SerializeField, Range(0.0f, 1.0f)]
	private float m_fadeAmount = 0.2f;

	void Awake()
	{
		// A later copy destroys itself, so the static entry points always reach the first
		// instance. Before any instance has awoken, s_instance is null and those calls throw.
		if (s_instance != null)
		{
			Destroy(gameObject);
		}
		else
		{
			s_instance = this;
			m_transform = GetComponent<Transform>();
			DontDestroyOnLoad(gameObject);
		}
	}

	void Start()
	{
		Hide();
	}

	private void Hide()
	{
		foreach (var window in m_windows)
		{
			StartCoroutine(RemoveWindow(window.gameObject, window.StartHideAnim()));
		}
		m_windows.Clear();
		UpdateOverlay();
	}

	private void Show(WindowBasic window)
	{
		m_windows.Add(window);
		window.StartShowAnim();
		// Passing false keeps the local offset that StartShowAnim just set, so the slide stays
		// relative to this parent.
		window.transform.SetParent(m_transform, false);
		UpdateOverlay();
	}

	private void Hide(WindowBasic window)
	{
		// Remove returns false for a window that is not in the list, so hiding the same window
		// twice does nothing the second time.
		if (m_windows.Remove(window))
		{
			StartCoroutine(RemoveWindow(window.gameObject, window.StartHideAnim()));
			UpdateOverlay();
		}
	}

	private void HideTopMostWindow()
    {
		if (m_windows.Count >= 1)
		{
			WindowBasic topMostView = m_windows[m_windows.Count - 1];
			if (topMostView.m_bHideOnInputOutside)
			{
				topMostView.Hide();
			}
		}
	}

	public void HideWindowOfType<T>()
	{
		for (int i = 0; i < m_windows.Count; i++)
		{
			var window = m_windows[i];
			if (window is T)
			{
				StartCoroutine(RemoveWindow(window.gameObject, window.StartHideAnim()));
				// Stepping i back after RemoveAt stops the loop from skipping the window that
				// shifted into this slot.
				m_windows.RemoveAt(i);
				i--;
			}
		}
		UpdateOverlay();
	}

	private void UpdateOverlay()
	{
		// Three open windows put the overlay at sibling index 2. With no windows, Max keeps the
		// index at 0 instead of -1.
		m_overlayFade.transform.SetSiblingIndex(Mathf.Max(m_windows.Count - 1, 0));
		if(m_windows.Count > 0)
		{
			m_overlayFade.CrossFadeAlpha(m_fadeAmount, m_fadeDuration, false);
			m_overlayFade.raycastTarget = true;
		}
		else
		{
			m_overlayFade.CrossFadeAlpha(0.0f, m_fadeDuration, false);
			m_overlayFade.raycastTarget = false;
		}
	}

	IEnumerator RemoveWindow(GameObject window, float fDelay)
	{
		yield return new WaitForSeconds(fDelay);
		Destroy(window);
	}

	public static void ShowWindow(WindowBasic window)
	{
		s_instance.Show(window);
	}

	public static void HideWindow(WindowBasic window)
	{
		Debug.Log("HideWindow(WindowBasic window) " + window);
		s_instance.Hide(window);
	}

	public static void HideWindow<T>()
	{
		Debug.Log("HideWindow<T>()");
		s_instance.HideWindowOfType<T>();
	}

	public static void StaticHideTopMostWindow()
	{
		Debug.Log("HideTopMostWindow>()");
		s_instance.HideTopMostWindow();
	}
}
