/*
 * A data asset listing the level packages in order.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "PackageObjectContainer", menuName = "SylaNia/PackageObjectContainer")]
public class PackageObjectContainer : ScriptableObject {
	public List<LevelObjectContainer> m_packages;
}
