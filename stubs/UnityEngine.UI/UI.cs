// Stand-in for Unity UI: graphics, buttons, canvas groups and a plain text layout kept as component state; nothing is rendered.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public float scaleFactor = 1f;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public class CanvasRenderer : Component
    {
        private float m_fAlpha = 1f;

        public void SetAlpha(float fAlpha)
        {
            m_fAlpha = fAlpha;
        }
    }

    public struct UICharInfo
    {
        public Vector2 cursorPos;
    }

    public struct UILineInfo
    {
        public float height;
    }

    public class TextGenerator
    {
        private UnityEngine.UI.Text m_text;

        public TextGenerator(UnityEngine.UI.Text text)
        {
            m_text = text;
        }

        public int characterCount
        {
            get { return m_text.text.Length; }
        }

        private float Scale()
        {
            Canvas canvas = m_text.GetComponentInParent<Canvas>();
            return canvas != null ? canvas.scaleFactor : 1f;
        }

        public UICharInfo[] GetCharactersArray()
        {
            string str = m_text.text;
            RectTransform rectTransform = m_text.rectTransform;
            float fScale = Scale();
            float fLeft = -rectTransform.rect.width * rectTransform.pivot.x * fScale;
            float fX = fLeft;
            float fY = rectTransform.rect.height * (1f - rectTransform.pivot.y) * fScale;
            UICharInfo[] infos = new UICharInfo[str.Length];
            for (int i = 0; i < str.Length; ++i)
            {
                infos[i].cursorPos = new Vector2(fX, fY);
                if (str[i] == '\n')
                {
                    fX = fLeft;
                    fY -= m_text.fontSize * fScale;
                }
                else
                {
                    // Each character advances by half the font size and lines never wrap, unlike
                    // Unity's generator, which measures glyphs from the font.
                    fX += m_text.fontSize * 0.5f * fScale;
                }
            }
            return infos;
        }

        public UILineInfo[] GetLinesArray()
        {
            UILineInfo[] lines = new UILineInfo[m_text.text.Split('\n').Length];
            for (int i = 0; i < lines.Length; ++i)
            {
                lines[i].height = m_text.fontSize * Scale();
            }
            return lines;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
        public bool raycastTarget = true;

        public RectTransform rectTransform
        {
            get { return GetComponent<RectTransform>(); }
        }

        public CanvasRenderer canvasRenderer
        {
            get
            {
                CanvasRenderer renderer = GetComponent<CanvasRenderer>();
                return renderer != null ? renderer : gameObject.AddComponent<CanvasRenderer>();
            }
        }

        public void CrossFadeAlpha(float fAlpha, float fDuration, bool bIgnoreTimeScale)
        {
            // The alpha is set at once, and fDuration and bIgnoreTimeScale are ignored, while
            // Unity fades over the given duration.
            canvasRenderer.SetAlpha(fAlpha);
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;

        public void SetNativeSize()
        {
            if (sprite != null)
            {
                rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
            }
        }
    }

    public class Text : Graphic
    {
        public string text = "";
        public Font font;
        public int fontSize = 14;

        public TextGenerator cachedTextGenerator
        {
            get { return new TextGenerator(this); }
        }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public UnityEvent onClick = new UnityEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && group.enabled && !group.interactable)
                {
                    return;
                }
            }
            if (interactable && enabled && gameObject.activeInHierarchy)
            {
                onClick.Invoke();
            }
        }
    }
}
