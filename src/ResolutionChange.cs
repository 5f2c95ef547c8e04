using UnityEngine;

/// <summary>
/// Where a HUD object goes and how it is scaled for the current screen, as ResolutionHelper.PercentageTransform works it out.
/// </summary>
public class ResolutionChange {
	public Vector3 worldPosition;
	public Vector3 scaler;
}
