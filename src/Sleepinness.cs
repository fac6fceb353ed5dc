/// <summary>
/// Adds no members, so its value behaves like any Stat's: clamped to 0..maxValue.
/// </summary>
public class Sleepinness : Stat
{
}
