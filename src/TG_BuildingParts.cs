using UnityEngine;

/// <summary>
/// One ground set of a theme.
/// </summary>
[System.Serializable]
public class TG_BuildingParts {
	public GameObject roof;
}
