/// <summary>
/// How much meter each multiplier level needs before the next one.
/// </summary>
public class MultiplierMeter
{
	/// <summary>
	/// Grows with the level: level 1 needs 4 pickups, level 8 needs 18.
	/// </summary>
	public static float NextRequiredMeter(int multiplier)
	{
		return 2f + multiplier * 2f;
	}
}
