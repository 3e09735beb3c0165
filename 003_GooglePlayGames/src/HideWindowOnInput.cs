/*
 * Any pointer press on this object's UI element hides whichever window WindowManager treats as
 * topmost.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class HideWindowOnInput : MonoBehaviour, IPointerDownHandler
{
    public void OnPointerDown(PointerEventData eventData)
    {
        WindowManager.StaticHideTopMostWindow();
    }

    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
