/*
 * Reports half of the RectTransform's width, read once in Awake, as the ring's radius.
 */
using UnityEngine;

public class GameRingInputHandler : MonoBehaviour
{
	private float m_distance;

	private void Awake()
	{
		m_distance = GetComponent<RectTransform>().sizeDelta.x * 0.5f;
	}
	
	public float GetRingRadius()
	{
		return m_distance;
	}
}
