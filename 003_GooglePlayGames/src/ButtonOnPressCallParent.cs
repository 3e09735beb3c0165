/*
 * Runs ButtonBase's own press handling first and then always forwards pointer down and up to
 * m_parent, so the parent sees every press on this button.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonOnPressCallParent : ButtonBase
{
	public IParentReceiveAllInputFirst m_parent;
	
	public override void OnPointerDown(PointerEventData eventData)
	{
		base.OnPointerDown(eventData);
		
		m_parent.OnPointerDown(eventData);
	}
	
	public override void OnPointerUp (PointerEventData eventData)
	{
		// While the parent reports a drag, the base release is skipped and only the scale
		// animation plays, but the parent still gets the release.
		if(!m_parent.IsDragging())
		{
			base.OnPointerUp(eventData);
		}
		else
		{
			PointerUpScaleAnim();
		}
		
		m_parent.OnPointerUp(eventData);
	}
}
