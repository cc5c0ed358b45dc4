/// <summary>
/// Numbers four page item kinds consecutively from 0 to 3.
/// </summary>
public enum PageItemType
{
	第一章 = 0,
	第二章 = 1,
	第三章 = 2,
	第四章 = 3,
}
