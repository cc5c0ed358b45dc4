/// <summary>
/// Gives each item kind a fixed integer ID: currencies, swords, shop packs and rewards take 1 to
/// 23, guns take 30 to 44, later entries follow at 45 to 48, and 24 to 29 stay unassigned.
/// </summary>
public enum ItemIdEnum
{
	//id1-22预留给钻石、金币、体力、关卡、星尘、奥特曼、凌云峡，升级包

	ZuanShi = 1,
	JinBi = 2,
	TiLi = 3,
	GuanKa = 4,
	XingZhiChen = 5,
	AoTeShuiJing= 6,
	LYX= 7,

	Sword0_0 = 8,
	Sword0_1 = 9,
	Sword0_2 = 10,
	Sword1 = 11,
	Sword2 = 12,

	JinBi20000=13,
	JinBi65000=14, 
	JinBi150000 = 15, 
	ZuanShi165=16,
	ZuanShi715=17,
	Zuanshi1500=18,
	ShopVideoJinBi=19,
	ShopVideoZuanShi=20,
	Exp = 21,
	DoubleExpBag = 22,
	Vip =23,

	//枪械ID
	gunAk = 30,
	gunAWN=31,
	gunHK416=32,
	gunM12=33,
	gunM249=34,
	gunMK23=35,
	gunSCAR=36,
	gunStr95=37,
	gunUMP45=38,
	gunUTS=39,
	gunUZI=40,
	gunENFILD=41,
	gunQBZ95=42,
	gunSPAS=43,
	gunM500 = 44,
	//宝箱
	GunsBag=45,

	Moneybag=46,
	//新增复活id
	Relive=47,

	RatetionAward=48
}
