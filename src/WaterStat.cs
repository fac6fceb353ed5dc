/// <summary>
/// A Stat with no members of its own, levelled through Stat.UpdateLevel by cloud data.
/// </summary>
public class WaterStat : Stat
{
}
