/// <summary>
/// The three difficulty modes, each with its own colours, patterns and best scores.
/// </summary>
public enum Difficulty
{
	basic,
	super,
	ultra
}
