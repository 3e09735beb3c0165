/*
 * Wraps a cut's transform: InitializeWithRotation adds a relative z turn, RotateTo sets an
 * absolute one, and GetRotation reads the world z angle.
 */
using UnityEngine;

public class GameRingCut : MonoBehaviour
{
    Transform m_transform;
    void Awake()
    {
        m_transform = gameObject.transform;
    }
    public void InitializeWithRotation(float fZRotation)
    {
        m_transform.Rotate(0.0f,0.0f,fZRotation);
    }
    public void RotateTo(float fZRotation)
    {
        m_transform.rotation = Quaternion.Euler(0.0f,0.0f,fZRotation);
    }
    public float GetRotation()
    {
        return m_transform.eulerAngles.z;
    }
}
