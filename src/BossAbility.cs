/// <summary>
/// Marks an animal as a boss (red map mark; its body is special food).
/// </summary>
public class BossAbility : Ability
{
}
