/*
 * Lazily finds and caches the first loaded object of type T on first access; when none exists it
 * logs, returns null and searches again on the next access.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{

    private static T s_instance;

    public static T Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = FindObjectOfType<T>();
                if (s_instance == null)
                {
                    Debug.Log("Instance of " + typeof(T) + " not found!");
                }
                return s_instance;
            }

            return s_instance;
        }
        set
        {
            s_instance = value;
        }

    }
    
}
