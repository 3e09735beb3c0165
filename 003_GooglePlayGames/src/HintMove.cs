using UnityEngine;

//this is a data structure to store move info that will be complete by a hint to reach the finish state 
public class HintMove
{
    public int m_nRingFormationNo;
    public int m_nRingNo;
    public float m_fStartRotation;
    public float m_fEndRotation;
    public float m_fEndRotation2;
    public bool m_bCounterClockwise;
    public HintMove(int nRingFormationNo, int nRingNo, float fStartRotation, float fEndRotation,float fEndRotation2,bool bCounterClockwise)
    {
        m_nRingFormationNo = nRingFormationNo;
        m_nRingNo = nRingNo;
        m_fStartRotation = fStartRotation;
        m_fEndRotation = fEndRotation;
        m_fEndRotation2 = fEndRotation2;
        m_bCounterClockwise = bCounterClockwise;
    }
}
