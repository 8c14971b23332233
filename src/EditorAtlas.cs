/*
 * Static tables of texture names per gender and race, plus unisex band, shoe and arm lists, all
 * null until Init fills them. AvatarEdit.getMyRace returns one Race from male or female, and
 * AvatarEditController.applyEdit loads an arm texture from it when the avatar has no arm item.
 */
using UnityEngine;

public static class EditorAtlas {
	
	/// <summary>
	/// Texture names that differ by race within one gender.
	/// </summary>
	public class Race{
		public string[] skin;
		public string[] face;
		public string[] arm;
	}
	
	/// <summary>
	/// Per-gender tables: one Race for each race flag, plus hair and shirt names shared by both
	/// races.
	/// </summary>
	public class Gender{
		public Race black;
		public Race white;
		public string[] hair;
		public string[] shirt;
		
	}
	
	/// <summary>
	/// Init replaces all five each time it runs, so it must be called before getMyRace.
	/// </summary>
	public static Gender male;
	public static Gender female;
	public static string[] bands;
	public static string[] shoes;
	public static string[] arms;
	
	
	// Use this for initialization
	public static void Init () {
		
		//MALE BASE
		male = new Gender();
		male.black = new Race();
		// Each race lists a single arm and skin name and five face names.
		male.black.arm = new string[]{"arm_mb_00"};
		male.black.face = new string[]{"face_mb_01","face_mb_02","face_mb_03","face_mb_04","face_mb_05"};
		male.black.skin = new string[]{"skin_mb"};
		male.white = new Race();
		male.white.arm = new string[]{"arm_mw_00"};
		male.white.face = new string[]{"face_mw_01","face_mw_02","face_mw_03","face_mw_04","face_mw_05"};
		male.white.skin = new string[]{"skin_mw"};
		
		
		
		male.hair = new string[]{"hair_m_01","hair_m_02","hair_a_03","hair_m_04","hair_m_05"};
		// Twenty-five shirt names, numbered 11 to 55 in five groups of five.
		male.shirt = new string[]{"shirt_m_11","shirt_m_12","shirt_m_13","shirt_m_14","shirt_m_15","shirt_m_21","shirt_m_22","shirt_m_23","shirt_m_24","shirt_m_25","shirt_m_31","shirt_m_32","shirt_m_33","shirt_m_34","shirt_m_35","shirt_m_41","shirt_m_42","shirt_m_43","shirt_m_44","shirt_m_45","shirt_m_51","shirt_m_52","shirt_m_53","shirt_m_54","shirt_m_55"};
		
		//FEMALE BASE
		female = new Gender();
		female.black = new Race();
		female.black.arm = new string[]{"arm_fb_00"};
		female.black.face = new string[]{"face_fb_01","face_fb_02","face_fb_03","face_fb_04","face_fb_05"};
		female.black.skin = new string[]{"skin_fb"};
		female.white = new Race();
		female.white.arm = new string[]{"arm_fw_00"};
		female.white.face = new string[]{"face_fw_01","face_fw_02","face_fw_03","face_fw_04","face_fw_05"};
		female.white.skin = new string[]{"skin_fw"};
		
		
		
		female.hair = new string[]{"hair_w_01","hair_w_02","hair_a_03","hair_w_04","hair_w_05"};
		female.shirt = new string[]{"shirt_w_11","shirt_w_12","shirt_w_13","shirt_w_14","shirt_w_15","shirt_w_21","shirt_w_22","shirt_w_23","shirt_w_24","shirt_w_25","shirt_w_31","shirt_w_32","shirt_w_33","shirt_w_34","shirt_w_35","shirt_w_41","shirt_w_42","shirt_w_43","shirt_w_44","shirt_w_45","shirt_w_51","shirt_w_52","shirt_w_53","shirt_w_54","shirt_w_55"};

		//UNISEX
		bands = new string[]{"band_01","band_02","band_03","band_04","band_05"};
		shoes = new string[]{"shoes_01","shoes_02","shoes_03","shoes_04","shoes_05","shoes_06","shoes_07","shoes_08","shoes_09","shoes_10","shoes_11"};
		arms = new string[]{"arm_01","arm_02","arm_03","arm_04","arm_05"};

	}
}
