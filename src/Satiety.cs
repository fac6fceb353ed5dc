/// <summary>
/// Only Stat's behaviour; the example's player drains it at 5 per second from full.
/// </summary>
public class Satiety : Stat
{
}
