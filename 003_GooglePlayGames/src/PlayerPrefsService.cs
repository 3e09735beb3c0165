/*
 * Stores the whole save string under one PlayerPrefs key given at construction; GetSave returns an
 * empty string when the key is missing.
 */
using UnityEngine;
using UnityEngine.Events;

public class PlayerPrefsService : ISaveService
{
    readonly string m_strKey;
    public PlayerPrefsService(string key)
    {
        m_strKey = key;
    }

    public UnityAction<string> m_onSaveSync { get; set; }

    public virtual string GetSave()
    {
        return PlayerPrefs.GetString(m_strKey, string.Empty);
    }

    public virtual void SetSave(string data)
    {
        PlayerPrefs.SetString(m_strKey, data);
    }
}
