/*
 * Keeps a player's progress in memory and writes it back through an ISaveService as encrypted
 * JSON. Initialize loads and decrypts the stored string once. Subclasses then change m_saveData
 * and call Sync, which only sets a flag. On the next Update the whole object is serialised,
 * encrypted and stored, and m_onChange is raised, so several changes in one frame cost a single
 * write.
 */
using UnityEngine;
using UnityEngine.Events;

public class BasePlayerSave : MonoBehaviour
{
    private bool m_bIsSaveScheduled = false;
    bool m_bInitialized = false;
    private ISaveService m_save;

    protected PlayerSaveData m_saveData;
    public UnityAction m_onChange { get; set; }

    /// <summary>
    /// Must run before any Sync, since DoSync uses the m_save and m_saveData set here.
    /// </summary>
    public void Initialize(ISaveService save)
    {
        m_save = save;
        m_saveData = GetDecryptedObject(save.GetSave());
        m_bInitialized = true;
        
        enabled = true; // Active o desactiva el scrpt : MonoBehaviour
        gameObject.SetActive(true); // Active o desactiva el objeto : GameObject (y por ende los scripts asociados)
    }

    static string GetEncryptedString(object data)
    {
        if (data == null)
        {
            Debug.LogWarning("Cannot encrypt null data.");
            return string.Empty;
        }
        return StringEncrypt.Encrypt(JsonUtility.ToJson(data));
    }

    /// <summary>
    /// Empty input and JSON that fails to parse both fall back to a fresh PlayerSaveData, whose
    /// constructor reads the package layout from GameManager.
    /// </summary>
    static PlayerSaveData GetDecryptedObject(string data)
    {
        if (string.IsNullOrEmpty(data))
        {
            return new PlayerSaveData();
        }
        PlayerSaveData saveData = new PlayerSaveData();
        string decryptedData = StringEncrypt.Decrypt(data);
        try
        {
            saveData = JsonUtility.FromJson<PlayerSaveData>(decryptedData);
        }
        catch (System.Exception)
        {
            Debug.LogError("Invalid encrypted player save: " + data);
            Debug.LogError("Invalid decrypted player save: " + decryptedData);
        }
        return saveData;
    }

    protected void Sync()
    {
        m_bIsSaveScheduled = true;
    }

    void Update()
    {
        if (m_bIsSaveScheduled)
        {
            DoSync();
        }
    }

    void DoSync()
    {
        m_save.SetSave(GetEncryptedString(m_saveData));
        DispatchOnChange();
        m_bIsSaveScheduled = false;
    }

    void DispatchOnChange()
    {
        Debug.Log("[BasePlayerSave] OnChange");
        if (m_onChange != null)
        {
            m_onChange();
        }
    }
}
