/*
 * Holds one player avatar's look as item IDs, gender and race flags, a shirt name and a two-digit
 * number, and fills it at random. The constructors and random() all end in createFromBase, which
 * draws each part from God.itemCollection, so that collection must be loaded first. The cache-name
 * methods turn the current fields into file names under Application.persistentDataPath, and the
 * texture getters read PNGs saved there by AvatarEditController.save.
 */
using UnityEngine;
using System.IO;

public class AvatarEdit
{
	public enum MODEL{
		GENERIC,	
		KAREEEM,
		BIRD,
		CHAMBERLAIN,
		ERVING,
		JORDAN,
		LISA,
		MAGIC,
		MANIGAULT,
		MARAVICH,
		MARBURY,
		PETROVICH,
		BOSS1,
		BOSS2,
		BOSS3,
		BOSS4,
		BOSS5,
		BOSS6,
		BOSS7,
		BOSS8,
		BOSS9,
		BOSS10,
		BOSS11,
		BOSS12,
		BOSS13,
		BOSS14,
		BOSS15
	}
	const int maxHairColor = 5;
	
	/// <summary>
	/// Gender and race flags choose the random item pools, the name list and the first two letters
	/// of both cache names, e.g. male and white give "MW".
	/// </summary>
	public bool isMale;
	public bool isBlack;
	
	/// <summary>
	/// IDs of items from God.itemCollection; applyEdit looks each one up with findById to get its
	/// texture name.
	/// </summary>
	public int skin;
	public int hair;
	public int eyes;
	public int mouth;
	
	public string number = "01";
	public string name = string.Empty;
	

	/// <summary>
	/// -1 means no arm item; applyEdit then uses the race's own arm texture from EditorAtlas.
	/// </summary>
	public int armNumber 		= -1;
	public int shirtNumber 		= -1;
	
	public int band;
	public int shoes;
	public int ball;
	
	public MODEL model;
	
	private static string[] maleNames = {"摩根","麦克尼尔","约翰","艾西多斯","菲尔","克莱恩","皮特","奥尼尔","史密斯","朱贡","乔丹","杰克","狮子","老虎","比利","拉马尔","迈克","金克斯","凤凰","卡斯特","伊戈尔","伊万","新","安迪","汉斯","约翰","赛吉奥","姚","雅约","保罗","亚历克斯","奎姆","詹姆斯","大卫","马克","彼得","乔","乔治","很多","阿尔伯特","亚历克斯","阿尔弗雷德","阿朗佐","安布罗斯·","阿努尔夫","亚撒","艾弗里","本尼","比尔","布莱恩","鲍里斯","博伊德","黑雁","布莱斯•","布罗德","布鲁诺","芽","克星","凯西","塞德里克","切特","这本","克莱奥","克林特·","科里","克雷格","克里斯多","大门","戴维斯","迪昂","丹尼斯","杜威","多米诺骨牌","唐","德温","迪伦","埃迪","埃德加","埃德蒙","埃夫伦","埃米利奥","以诺","制造商","欧内斯特","埃罗尔","尤金","埃文","艾弗特","弗雷德","弗里茨","德国","格里","格雷迪","格瑞","海","哈罗德","赫克托耳","亨利","霍勒斯","欧文","以色列","成龙","詹姆","碧玉","哈维尔","杰夫","杰弗里","杰尔","杰罗姆","杰洛米","朱厄尔","吉姆","吉米","可","穆","约瑟夫","胡安","凯利","肯尼斯","嘉里","库尔特","兰斯","林肯","朗","朗尼","卢皮","男人","马","玛丽亚","马龙","侯爵","马特","梅尔","默尔","迈克","摩罗伊斯","米洛","谦虚","内德","尼","奥伦","派克","拍","帕特","昆特","奎姆","雷","控制","勒","瑞德","利克酒","罗比","罗伯特","洛克","岩石","罗德里","滚","罗伊斯","鲁弗斯","萨尔","塞穆尔","圣","苏格兰人","苏格兰狗","鲱鱼","谢尔","托托","特蕾西","特雷弗","文兹","冯","华纳","威尔福德","威利","威利","怀亚特","马蒂","泽维尔","扎克"};
	private static string[] femaleNames = {"劳拉","劳拉","春","山姆","莎拉","杰斯","安","海伦","拉娅","海","3月","克莱奥","天使","糖果","糖","莉莉","莉卢","桑迪","常春藤","艾米","朱丽叶","克莱尔","玛莎","佐伊","阿黛尔","艾迪娜","两个","艾米","盟友","天使","安吉拉","安妮","安尼塔","阿丽亚娜","阿尔","阿勒特","阿林达","阿曼德","贝伦","贝妮塔","柏维利","布兰卡","布里奇特","布","凯特琳","糖果","携带","奇奇","战士","小故事","科瑞娜","水晶","达契亚","迪恩娜","迪斯利","多维","伯爵","乌木","艾莉莎","艾伦","时代","埃塞尔","埃特","福斯塔","菲利帕","乔治","格兰尼","格林达","恩典","黑","海德薇格","结构","希尔德里","红","华","伊泽塔","雅克","简妮","雅兹米","杰西克","琼妮","约翰","乔维塔","快乐","凯西","吴雨霏","凯茜","凯尔西","科屯","氪星","兰奈尔","拉丝海","罗莉","勒","岁","莉莉","平民","月神","琳达","琳达","莱尼特","疯狂","迈达","玛格","麦格利","玛丽","麦克塔","马瑞","玛瓦","玛塔","玛蒂","梅格","梅兰妮","米利亚","纳丁","娜西亚","奈德拉","涅瓦河","奥琳","波拉","药","诗","波西娅","女王","拉盖尔","兰蒂","玲子","里克","罗莎","玫瑰","罗西奥","伤疤","谢里塔","希拉","索尼娅","斯塔西","斯蒂芬","斯特拉","女巫","塔比塔","塔姆","塔玛基","塔妮卡","塔莎","提吉","富美子","饰扣","天","崔西","维尼","威廉","杨"};
	
	public AvatarEdit()
	{
		model = MODEL.GENERIC;
		random();
	}
	
	public AvatarEdit(bool isM, bool isB)
	{
		model = MODEL.GENERIC;
		isMale = isM;
		isBlack = isB;
		
		createFromBase();
	}
	
	/// <summary>
	/// Gender and race are drawn first because createFromBase uses them; Range(0,100) gives 0 to
	/// 99, so &gt;40 keeps 59 values (59% male) and &gt;65 keeps 34 (34% black).
	/// </summary>
	public void random()
	{
		model = MODEL.GENERIC;
		isMale = Random.Range(0,100)>40;
		isBlack = Random.Range(0,100)>65;
		
		createFromBase();
		
	}
	
	/// <summary>
	/// Overwrites every part, the name and the number for the current isMale and isBlack, so
	/// earlier values of those fields are lost.
	/// </summary>
	void createFromBase()
	{
		model = MODEL.GENERIC;
		
		skin 	= God.itemCollection.getRandomItem(ItemClothing.ItemType.Skins, isMale, isBlack,1).ItemID;
		hair 	= God.itemCollection.getRandomItem(ItemClothing.ItemType.Hair, isMale, isBlack,1).ItemID;
		band 	= God.itemCollection.getRandomItem(ItemClothing.ItemType.Bands, isMale, isBlack,1).ItemID;
		eyes 	= God.itemCollection.getRandomItem(ItemClothing.ItemType.Eyes, isMale, isBlack,1).ItemID;
		mouth 	= God.itemCollection.getRandomItem(ItemClothing.ItemType.Mouth, isMale, isBlack,1).ItemID;
		
		shoes 	= God.itemCollection.getRandomItem(ItemClothing.ItemType.Shoes, isMale, isBlack,1).ItemID;
		ball 	= God.itemCollection.Closet[ItemClothing.ItemType.Balls][0].ItemID;
		
		// Values 21 to 99 (79 of 100) leave no arm item; otherwise one is drawn, and -1 is kept if
		// none comes back.
		if(Random.Range(0,100)>20)
		{
			armNumber = -1;
		}
		else
		{
			ItemClothing tmpArm = God.itemCollection.getRandomItem(ItemClothing.ItemType.Arms, isMale, isBlack, 1);
			if(tmpArm == null)
			{
				armNumber = -1;
			}
			else
			{		
				armNumber 	= tmpArm.ItemID;
			}
		}
		shirtNumber 	= God.itemCollection.getRandomItem(ItemClothing.ItemType.Shirt, isMale, isBlack,1).ItemID;
		
		if(isMale)
		{
			name = maleNames[Random.Range(0, maleNames.Length)];
		}
		else
		{
			name = femaleNames[Random.Range(0, femaleNames.Length)];
		}
		
		// Range(0,40) gives 0 to 39; a single digit gets a leading zero, so 7 becomes "07" while
		// 23 stays "23".
		number = string.Empty + Random.Range(0,40);
		
		if(number.Length<=1)
			number = "0" + number;
	}
	
	/// <summary>
	/// Rerolls skin, hair, eyes, mouth, name and shirt for the same gender and race; band, shoes,
	/// arm, ball and number are kept.
	/// </summary>
	public void generateNewFace()
	{
		skin 	= God.itemCollection.getRandomItem(ItemClothing.ItemType.Skins, isMale, isBlack,1).ItemID;
		hair 	= God.itemCollection.getRandomItem(ItemClothing.ItemType.Hair, isMale, isBlack,1).ItemID;
		eyes 	= God.itemCollection.getRandomItem(ItemClothing.ItemType.Eyes, isMale, isBlack,1).ItemID;
		mouth 	= God.itemCollection.getRandomItem(ItemClothing.ItemType.Mouth, isMale, isBlack,1).ItemID;
		
		if(isMale)
		{
			name = maleNames[Random.Range(0, maleNames.Length)];
		}
		else
		{
			name = femaleNames[Random.Range(0, femaleNames.Length)];
		}
		shirtNumber 	= God.itemCollection.getRandomItem(ItemClothing.ItemType.Shirt, isMale, isBlack,1).ItemID;
	}
	
	/// <summary>
	/// Reads EditorAtlas.male or female, which stay null until EditorAtlas.Init has run.
	/// </summary>
	public EditorAtlas.Race getMyRace()
	{
		EditorAtlas.Gender myGender = (isMale)?EditorAtlas.male:EditorAtlas.female;
		if(isBlack)
			return myGender.black;
		else
			return myGender.white;
	}
	
	#region caches
	
	public Texture2D getTextureSkin()
	{
		return getTexture(getCacheNameSkin(),AvatarEditController.TEXTURE_SKIN_WIDTH,AvatarEditController.TEXTURE_SKIN_HEIGHT);
	}
	
	public Texture2D getTextureShirt()
	{
		return getTexture(getCacheNameShirt(),AvatarEditController.TEXTURE_SHIRT_WIDTH,AvatarEditController.TEXTURE_SHIRT_HEIGHT);
	}
	
	/// <summary>
	/// Returns null if the file is missing; otherwise LoadImage decodes it and resizes the texture
	/// to the image's own size.
	/// </summary>
	private Texture2D getTexture(string filename, int width, int height)
	{
		  Texture2D img = null;
		
		if(File.Exists(Application.persistentDataPath + "/" + filename))
		{
			byte[] imgData = File.ReadAllBytes(Application.persistentDataPath + "/" + filename);
			img = new Texture2D(width, height);
			img.LoadImage(imgData);
		}
		return img;
	}
	
	/// <summary>
	/// With male, black, shirtNumber 12 and number "07" the key is "MB_12_07_" followed by the
	/// name, so any change to these points to a new file.
	/// </summary>
	public string getCacheNameShirt()
	{
		return ((isMale ? "M" : "F") + (isBlack ? "B" : "W") ) + "_" + shirtNumber+ "_" +number+ "_" +name;			
	}
	
	/// <summary>
	/// Joins every body item ID; armNumber -1 is written as "_-1" at the end.
	/// </summary>
	public string getCacheNameSkin()
	{
		return ((isMale ? "M" : "F") + (isBlack ? "B" : "W") ) + "_" + skin +"_" +hair +"_" + eyes +"_" + mouth +"_" + band +"_" + shoes +"_" + armNumber;
			
	}
	#endregion
}
