/*
 * Shows a looping preview of one ring's move. Initialize sets the starting rotation, sprite,
 * colour and cuts through GameRingFactory, and it caches the transforms, so it must run before
 * Activate. Activate shows the object, adjusts the start and end angles so the turn goes in the
 * requested direction, and starts RotateLoop. The loop repeatedly waits, turns over
 * HINT_DURATION_FLOAT, pauses and jumps back. Deactivate hides the object and stops that loop.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HintRing : MonoBehaviour
{
	//inspector data
	public GameObject m_actualRing;
	public GameRing.eRingSize m_eSize;

	//global data
	private Transform m_transform;
	private List<Sequence> m_activeSequences;
	
	private RectTransform m_rectTransform;
	private IEnumerator m_rotateLoop;
	
	public void Initialize(GameRing.eRingTypes type, List<float> fCutRotation, float fInitialRotation)
	{
		m_activeSequences = new List<Sequence>();
		
		m_transform = GetComponent<Transform>();
		m_rectTransform = GetComponent<RectTransform>();
		
		//rotation
		GetComponent<RectTransform>().rotation = Quaternion.Euler(0.0f, 0.0f, fInitialRotation);
	
		//ring
		Image image = m_actualRing.GetComponent<Image>();
		
		image.sprite = GameRingFactory.GetInstance().GetNormalSpriteForRing(m_eSize, type);
		image.color = GameRingFactory.GetInstance().GetColorForRing(type);
		
		//cuts
		for(int i = 0; i < fCutRotation.Count; ++i)
		{
			// Each cut angle is offset by GameConfig.s_fCutRotateRatio.
			GameRingFactory.GetInstance().CreateGameRingCutAlreadyRot(m_actualRing,
																		fCutRotation[i] + GameConfig.s_fCutRotateRatio);
		}
	}
	
	public void Activate(float fFromRot, float fToRotation, bool bCounterClockWise = false)
	{
		gameObject.SetActive(true);

		m_rectTransform.rotation = Quaternion.Euler(0.0f, 0.0f, fFromRot);
		
		if(bCounterClockWise)
		{
			// Counter-clockwise needs the end above the start, so one side is shifted by 360. For
			// example, from 300 to 30 changes the start to -60, a turn of +90.
			if(fToRotation - fFromRot < 0.0f)
			{
				if(fFromRot >= 180.0f)
				{
					fFromRot -= 360.0f;
				}
				else if(fToRotation >= 180.0f)
				{
					fToRotation -= 360.0f;
				}
				else
				{
					fToRotation += 360.0f;
				}
			}
			
			// The increment is in degrees per second, which is the total turn divided by
			// HINT_DURATION_FLOAT.
			m_rotateLoop = RotateLoop(fFromRot, (fToRotation - fFromRot)/InfinityUtils.HINT_DURATION_FLOAT);
		}
		else
		{
			// Clockwise needs the end below the start. For example, from 30 to 300 changes the end
			// to -60, a turn of -90.
			if(fToRotation - fFromRot > 0)
			{
				if(fFromRot >= 180.0f)
				{
					fFromRot += 360.0f;
				}
				else if(fToRotation >= 180.0f)
				{
					fToRotation -= 360.0f;
				}
				else
				{
					fFromRot += 360.0f;
				}
			}
		
			m_rotateLoop = RotateLoop(fFromRot, (fToRotation - fFromRot)/InfinityUtils.HINT_DURATION_FLOAT);
		}
		StartCoroutine(m_rotateLoop);
	}
	
	private IEnumerator RotateLoop(float fFromRot, float fInc)
	{
		while(true)
		{
			yield return new WaitForSeconds(0.5f);
			
			float fTime = 0.0f;
			
			while(fTime < InfinityUtils.HINT_DURATION_FLOAT)
			{
				yield return new WaitForEndOfFrame();
				fTime += Time.deltaTime;
				
				// Clamping makes the last frame land exactly on the end angle.
				if(fTime >= InfinityUtils.HINT_DURATION_FLOAT)
				{
					fTime = InfinityUtils.HINT_DURATION_FLOAT;
				}
				
				m_rectTransform.rotation = Quaternion.Euler(0.0f, 0.0f, fFromRot + fTime*fInc);
			}
			
			yield return new WaitForSeconds(0.6f);
			
			// After the 0.6 second pause the ring jumps back to the start, and the loop then waits
			// 0.5 seconds before replaying.
			m_rectTransform.rotation = Quaternion.Euler(0.0f, 0.0f, fFromRot);
		}
	}
	
	public void Deactivate()
	{
		gameObject.SetActive(false);
		
		StopCoroutine(m_rotateLoop);
	}
}
