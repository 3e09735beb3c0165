using UnityEngine;

public class GameRingInputHandler : MonoBehaviour
{
	private float m_distance;

	private void Awake()
	{
		RectTransform rectTransform = GetComponent<RectTransform>();
		
		m_distance = rectTransform.sizeDelta.x * 0.5f;
	}
	
	public float GetRingRadius()
	{
		return m_distance;
	}
}
