using UnityEngine;

/// <summary>
/// Properties of a model shown by a detection menu; nothing reads them yet.
/// </summary>
public class ModelProperty {
}
