/// <summary>
/// Small enums for role movement and stop reasons; RoleType and SelfType declare identical names
/// and values.
/// </summary>
public enum RoleMoveState
{
	Move = 0,
	Stop = 1,
}

public enum RoleStopType
{
	DoEvent,
	DoHurt,
	HaveFrontEnemy,
	DoDead,
}

public enum RoleType
{
	Player = 0,

	Enemy = 1,

	GoodDog = 2
}

public enum SelfType
{
	Player = 0,

	Enemy = 1,

	GoodDog = 2
}

public enum TimeValue
{
	time = 0,
	speed = 1,
}
