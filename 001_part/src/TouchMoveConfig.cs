using UnityEngine;

/// <summary>
/// Touch-move settings of a detection menu; nothing reads them yet.
/// </summary>
public class TouchMoveConfig : MonoBehaviour {
}
