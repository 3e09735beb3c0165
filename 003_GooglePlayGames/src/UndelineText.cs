/*
 * Draws an underline under a character range of its Text by adding a child Image. Each time the
 * generated character count changes, it places and sizes the line from the text generator's cursor
 * positions.
 */
using UnityEngine;
using UnityEngine.UI;

public class UndelineText : MonoBehaviour 
{
    private RectTransform m_textRectTransform ;
    private TextGenerator m_textGenerator ;

    private GameObject m_lineGameObject;
    private Image m_lineImage ;
    private RectTransform m_lineRectTransform ;

    private Text m_text;

    public int m_nUnderlineStart = 0;
    public int m_nUnderlineEnd  = 1000;
    int m_nCharCount = 0;

    void Start()
    {
        m_text = GetComponent<Text>();

        m_textRectTransform = gameObject.GetComponent<RectTransform>();
        m_textGenerator = m_text.cachedTextGenerator;

        m_lineGameObject = new GameObject("Underline");
        m_lineImage = m_lineGameObject.AddComponent<Image>();
        m_lineImage.color = m_text.color;

        m_lineRectTransform = m_lineGameObject.GetComponent<RectTransform>();
        m_lineRectTransform.SetParent(this.transform, false);

        // Anchoring at the text's pivot lets generator positions, which are relative to the pivot,
        // be used directly as anchored positions.
        m_lineRectTransform.anchorMin = m_textRectTransform.pivot;
        m_lineRectTransform.anchorMax = m_textRectTransform.pivot;
    }

    public void Update ()
    {
        // Layout is recomputed only when the character count changes, so a new text of the same
        // length keeps the old line.
        if ( m_nCharCount == m_textGenerator.characterCount )
            return;
        m_nCharCount = m_textGenerator.characterCount;

        if(m_textGenerator.characterCount < 0)
        {
            return;
        }

        UICharInfo[] charactersInfo = m_textGenerator.GetCharactersArray();

        if (m_nUnderlineEnd <= m_nUnderlineStart || m_nUnderlineEnd < 0 || m_nUnderlineStart < 0 || charactersInfo.Length == 0) {
            return;
        }

        // The end index is clamped for this text only, so a later, longer text is underlined up to the field's end.
        int nUnderlineEnd = m_nUnderlineEnd;
        if(nUnderlineEnd >= charactersInfo.Length)
        {
            nUnderlineEnd = charactersInfo.Length - 1;
        }

        UILineInfo[] lines = m_textGenerator.GetLinesArray();

        if (lines.Length < 1)  {
            return;
        }

        float lineHeight = lines[0].height;

        Canvas canvas = gameObject.GetComponentInParent<Canvas>();
        // Generator positions are in pixels, and dividing by the canvas scale gives canvas units.
        // At scale 2, cursors at x 10 and 210 give a line centred at 55 and 100 wide.
        float fScaleFactor = 1 / canvas.scaleFactor;

        // The line sits one line height below the start character's cursor y.
        m_lineRectTransform.anchoredPosition = new Vector2(
            fScaleFactor * (charactersInfo[m_nUnderlineStart].cursorPos.x + charactersInfo[nUnderlineEnd].cursorPos.x) / 2 ,
            fScaleFactor * (charactersInfo[m_nUnderlineStart].cursorPos.y - lineHeight));

        m_lineRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal,
            fScaleFactor * Mathf.Abs(charactersInfo[m_nUnderlineStart].cursorPos.x - charactersInfo[nUnderlineEnd].cursorPos.x));
        // Thickness is a fixed fraction of the first line's height.
        m_lineRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, lineHeight / 17.0f );
    }
}
