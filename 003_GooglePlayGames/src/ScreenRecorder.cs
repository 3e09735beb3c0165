/*
 * Declares a component type with no fields or behaviour of its own.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScreenRecorder : MonoBehaviour
{

}
