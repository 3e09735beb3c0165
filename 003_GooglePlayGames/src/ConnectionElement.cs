/*
 * Serializable record linking a start ID to an end ID, with a Z rotation that keeps the
 * uninitialized marker unless a rotation is passed in.
 */
using UnityEngine;

[System.Serializable]
//utility class to store element connection and rotation
public class ConnectionElement {

    public int m_startID;
    public int m_endID;
    public float m_rotationZ = InfinityUtils.UNINITIALIZED_FLOAT;

    public ConnectionElement(int startID, int endID,float fRotation = InfinityUtils.UNINITIALIZED_FLOAT) {

        m_startID = startID;
        m_endID = endID;
        m_rotationZ = fRotation;
    }
    public ConnectionElement(){ }
}
