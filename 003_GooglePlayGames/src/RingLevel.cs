/*
 * Holds a ring type value in a private field and has no other members.
 */
using UnityEngine;
using UnityEngine.UI;

public class RingLevel : MonoBehaviour
{
    private GameRing.eRingTypes m_eRingType;
}
