using UnityEngine;

/// <summary>
/// The shake of a single quad; it shakes as CameraEffect does.
/// </summary>
public class ShakeEffect : CameraEffect {
}
