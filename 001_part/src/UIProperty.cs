using UnityEngine;

/// <summary>
/// One named picture of the UI atlas: where it sits in the atlas and its size on screen.
/// </summary>
public class UIProperty {
	public	Vector2	uv;
	public	int	width;
	public	int	height;
}
