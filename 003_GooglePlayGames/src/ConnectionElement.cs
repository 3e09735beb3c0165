using UnityEngine;

[System.Serializable]
//utility class to store element connection and rotation
public class ConnectionElement {

    public int m_startID;
    public int m_endID;
    public float m_rotationZ = -2.2222222e+08f;

    public ConnectionElement(int startID, int endID,float fRotation = -2.2222222e+08f) {

        m_startID = startID;
        m_endID = endID;
        m_rotationZ = fRotation;
    }
    public ConnectionElement(){ }
}
