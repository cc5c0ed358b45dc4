public enum PromotionPos
{
	/// <summary>
	/// NONE takes the default 0, so an unset field reads as NONE.
	/// </summary>
	NONE,//None
		封面 = 1,//Cover
		失败 = 2,//Faild
		胜利 = 3,//Win
}

public enum PromotionType
{
	ICON = 0,
	Banner = 1,
}
