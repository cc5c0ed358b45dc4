using UnityEngine;

/// <summary>
/// Enum levelItemType.
/// </summary>
public enum levelItemType
{
	/// <summary>
	/// Level kinds are numbered 0 to 2 explicitly.
	/// </summary>
	普通 = 0,
	波斯 = 1,
	奖励 = 2,

}
