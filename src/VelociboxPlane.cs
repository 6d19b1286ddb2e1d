/// <summary>
/// The four planes of the tunnel that the cube can run on.
/// </summary>
public enum VelociboxPlane
{
	ground,
	ceiling,
	left,
	right
}
