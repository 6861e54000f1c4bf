/// <summary>
/// Seventeen activity kinds numbered 0–16; inserting one renumbers every later member.
/// </summary>
public enum activityName
{
	PlayWithBall,
	ReadNote,
	ReadNewspaper,
	RevealNewspaper,
	PhotoDrawing,
	ReadDiary,
	Craft,
	CraftFood,
	Sleep,
	EatFood,
	SinkActivities,
	BathKid,
	Shop,
	Forest,
	Fishing,
	RockSkipping,
	SelectClothes
}
