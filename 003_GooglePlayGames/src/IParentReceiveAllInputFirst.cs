using UnityEngine.EventSystems;

/// <summary>
/// Lets a parent receive pointer down and up events and report whether it is dragging.
/// </summary>
public interface IParentReceiveAllInputFirst {
	void OnPointerUp(PointerEventData eventData);
	void OnPointerDown(PointerEventData eventData);
	bool IsDragging();
}
