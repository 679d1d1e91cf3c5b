/// <summary>
/// Plain integer enums for collider kind, item ids, obstacle shape and colour, tutorial mode,
/// mmFunc and overlap handling, each numbered from 0 in order.
/// </summary>
public enum ColliderTypeChoices
{
	Polygon_Collider = 0,
	Edge_Collider = 1,
}

public enum ItemId
{
	item1 = 0,
	item2 = 1,
	item3 = 2,
	item4 = 3,
}

public enum ObstacleShape
{
	None = 0,
	Square = 1,
	Circle = 2,
	Polygon = 3,
	Custom = 4,
}

public enum ObstacleType
{
	Green = 0,
	Yellow = 1,
}

public enum TutorialType
{
	Auto = 0,
	Manual = 1,
	None = 2,
	BG_Tip = 3,
}

public enum mmFunc
{
	order_n = 0,
	order_time = 1,
	query = 2,
	unsubscribe = 3,
}

public enum overlapHandlingChoices
{
	Follow_The_Edge = 0,
	Cut_After_Collision = 1,
	None = 2,
}
