/*
 * Reads and writes the whole save as one string, with a string callback, m_onSaveSync.
 */
using UnityEngine.Events;

public interface ISaveService {
	string GetSave();
	void SetSave(string data);

	UnityAction<string> m_onSaveSync { get; set; }
}
