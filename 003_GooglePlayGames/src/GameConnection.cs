/*
 * Draws a bar between two ring formations and animates it when the link is made. Initialize
 * stretches and rotates this Image from the left formation's anchored position toward the right
 * one's. GoToEndState then enables Update, which widens a child image in step with elapsed time
 * until it spans the whole bar, then invokes a static callback shared by every connection.
 * Initialize must run before Start, because Start calls GoToInitialState, and that uses the child
 * transform cached in Initialize. FadeOut tweens both images to transparent.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using MoreMountains.NiceVibrations;

[RequireComponent(typeof(Image))]
public class GameConnection :  MonoBehaviour
{
    Image m_connectionImage;
    /// <summary>
    /// Child image that grows along the bar in the end state. Start tints it with the
    /// connection-made color while the bar itself gets the plain connection color.
    /// </summary>
    public Image m_animationConnectionImage;
    RectTransform m_animationElementTransform;

    public int m_nRingIDLeft;
    public int m_nRingIDRight;

    RectTransform m_rectTransform;

    bool m_bIsInEndState;

    /// <summary>
    /// One handler list for all connections; it fires each time any connection finishes its grow
    /// animation.
    /// </summary>
    static UnityEngine.Events.UnityAction s_onConnectAnimFinished;

    void Awake()
    {
        m_rectTransform = transform.GetComponent<RectTransform>();
        m_connectionImage = transform.GetComponent<Image>();
    }
	void Start()
    {
        m_animationConnectionImage.color = GameRingFactory.GetInstance().GetConnectionLockedColor();
        m_connectionImage.color = GameRingFactory.GetInstance().GetConnectionUnlockedColor();
        // A connection already sent to the end state before Start keeps its animation running
        // instead of being reset.
        if(!m_bIsInEndState)
        {
            GoToInitialState();
        }
    }
    public float Initialize(GameRingFormation left,GameRingFormation right,int leftID,int rightID) 
    {
        Vector2 LeftCenter = left.GetComponent<RectTransform>().anchoredPosition;
        Vector2 RightCenter = right.GetComponent<RectTransform>().anchoredPosition;


        Vector2 direction = RightCenter - LeftCenter;
        m_rectTransform.anchoredPosition = LeftCenter;
        // Width equals the center-to-center distance; height comes from the game config.
        m_rectTransform.sizeDelta = new Vector2(direction.magnitude,GameRingFactory.GetInstance().GetConnectionHeight());
        m_rectTransform.localScale = new Vector3(1.0f,1.0f,1.0f);

        float fAngle = 90.0f - InfinityUtils.GetVectorAngle(direction);
        m_rectTransform.rotation = Quaternion.Euler(0.0f,0.0f,fAngle);

        m_nRingIDLeft = leftID;
        m_nRingIDRight = rightID;

        m_animationElementTransform = m_animationConnectionImage.GetComponent<RectTransform>();

        m_bIsInEndState = false;

        // Returned as Unity reports euler angles, in the 0 to 360 range.
        return m_rectTransform.rotation.eulerAngles.z;
    }

    public float GetRotation()
    {
        return m_rectTransform.rotation.eulerAngles.z;
    }
    float m_fTimer;

    public void GoToEndState()
    {
        m_bIsInEndState = true;

        enabled = true;
        
        m_fTimer = InfinityUtils.CONNECTION_DURATION_FLOAT;
        m_animationElementTransform.gameObject.SetActive(true);

        Vector2 size = m_animationElementTransform.sizeDelta;
        size.Set(0.0f,m_rectTransform.sizeDelta.y);

    }
    public void GoToInitialState()
    {
        m_bIsInEndState = false;
        enabled = false;
        m_animationElementTransform.gameObject.SetActive(false);
    }
    public bool IsInEndState()
    {
        return m_bIsInEndState;
    }

    public static void RegisterOnConnectionAnimFinished(UnityEngine.Events.UnityAction act)
    {
       s_onConnectAnimFinished += act;
    }
    public static void UnRegisterOnConnectionAnimFinished(UnityEngine.Events.UnityAction act)
    {
        s_onConnectAnimFinished -= act;
    }
    public void FadeOut(float duration,Ease ease,bool instantenous = false)
    {
        m_connectionImage.DOKill();
        if(instantenous)
        {
            Color color = m_connectionImage.color;
            color.a = 0.0f;
            m_connectionImage.color = color;

            m_animationConnectionImage.color = color;

        }
        else
        {
            m_connectionImage.DOFade(0.0f, duration).SetEase(ease);
            m_animationConnectionImage.DOFade(0.0f, duration).SetEase(ease);

        }
    }
    void Update()
    {
        //Animate
        if(m_bIsInEndState && m_fTimer > 0.0f)
        {
            m_fTimer -= Time.deltaTime;

            if(m_fTimer <= 0.0f)
            {
                // On the frame the timer reaches zero, the child is set to the full width and
                // Update stays off until the next GoToEndState.
                enabled = false;
                m_animationElementTransform.sizeDelta = new Vector2(m_rectTransform.sizeDelta.x,m_rectTransform.sizeDelta.y);
                m_fTimer = 0.0f;

                s_onConnectAnimFinished();



            }
            else
            {
                // Width grows linearly with elapsed time: with half the duration left, 1 - 0.5
                // gives a child half as wide as the bar.
                m_animationElementTransform.sizeDelta = new Vector2(m_rectTransform.sizeDelta.x * (1.0f - m_fTimer/InfinityUtils.CONNECTION_DURATION_FLOAT),m_rectTransform.sizeDelta.y);
            }
        }

    }



}
