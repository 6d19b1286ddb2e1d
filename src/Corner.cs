/// <summary>
/// The tunnel's corners, where the cube turns onto the next plane.
/// </summary>
public enum Corner
{
	topLeft,
	topRight,
	bottomLeft,
	bottomRight
}
