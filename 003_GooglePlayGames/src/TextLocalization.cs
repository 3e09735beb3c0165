/*
 * When it starts, puts the localized font and the string for m_strKey on its Text.
 */
using UnityEngine;
using UnityEngine.UI;
[RequireComponent(typeof(Text))]
public class TextLocalization : MonoBehaviour 
{
    protected Text m_text;


    public string m_strKey = null;

    void Start ()
	{
		m_text = GetComponent<Text>();
		if (LocalizationService.font != null)
			m_text.font = LocalizationService.font;
		m_text.text = LocalizationService.GetLocalization(m_strKey);
	}

	public void SetString(string str)
	{
		m_strKey = str;
		// Before Start runs, the key is only stored and Start resolves it later.
		if (m_text != null)
			m_text.text = LocalizationService.GetLocalization(str);
	}
}
