/// <summary>
/// What a mission task asks for; Mission.Progress reports progress of one of these.
/// </summary>
public enum TaskType
{
	None,
	Eat,
	KillPeacefulAnimal,
	KillPredator,
	KillBoss,
	GrowUp,
	FindFemale,
	GetChildToAGroup,
	GetAllyToAGroup,
	MoveFemaleToHome,
	MakeAChild,
	GrowAChild
}
