/*
 * A data asset listing each language with its region, its comma-separated text file and an
 * optional font.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class LocalizationData
{
	public string language;
	public string languageRegion;
	public TextAsset textData;
	public Font font;
}

[CreateAssetMenu(fileName = "LocalizationParameters", menuName = "SylaNia/LocalizationParameters")]
public class LocalizationParameters : ScriptableObject 
{
	public List<LocalizationData> localizations;
}
