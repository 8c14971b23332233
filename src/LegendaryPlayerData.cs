/// <summary>
/// Three parallel arrays in which index i of models, numbers and names describes the same legendary
/// player. All three have 11 entries and must keep the same length and order.
/// </summary>
public static class LegendaryPlayerData
{
	#region constants
	public static AvatarEdit.MODEL[] models = new AvatarEdit.MODEL[] {
		AvatarEdit.MODEL.BIRD,
		AvatarEdit.MODEL.CHAMBERLAIN,
		AvatarEdit.MODEL.ERVING,
		AvatarEdit.MODEL.JORDAN,
		AvatarEdit.MODEL.LISA,
		AvatarEdit.MODEL.MAGIC,
		AvatarEdit.MODEL.MANIGAULT,
		AvatarEdit.MODEL.MARAVICH,
		AvatarEdit.MODEL.MARBURY,
		AvatarEdit.MODEL.PETROVICH,
		AvatarEdit.MODEL.KAREEEM,
	};

	public static string[] numbers = new string[] {
		"33",
		"13",
		"32",
		"23",
		"9",
		"32",
		string.Empty,
		"7",
		"3",
		"3",
		"33",
	};

	/// <summary>
	/// Display names, one for each entry of models, in the same order.
	/// </summary>
	public static string[] names = new string[] {
		"拉里",
		"威尔特",
		"医生",
		"迈克尔",
		"丽莎",
		"玛蒂科",
		"山羊",
		"手枪",
		"斯蒂芬",
		"德拉赞",
		"天钩",
	};
	#endregion
}
