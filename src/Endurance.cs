/// <summary>
/// Adds nothing of its own: a Stat that is kept within 0 and its max and regenerates.
/// </summary>
public class Endurance : Stat
{
}
