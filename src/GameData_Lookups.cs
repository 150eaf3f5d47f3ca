/*
 * Lookup and derivation helpers on the partial GameData MonoBehaviour: a scene-name table, orc
 * attack and HP scaling, fixed item prices, skill-book and weapon-skill mappings, and item stat
 * values. Item ids above 9999999 are read as composite 8-digit ids: the first three digits pick
 * the itemData row, the next three are a grade number and the last two an enchant number. Several
 * methods repeat this parsing. Graded stats go through GetMItemAddRate and then
 * GetMitemEnchantRate, so the two bonuses compound. The tables read here (itemData, orcData,
 * gradeAddValue, getFameValueAtLevel) must be filled before any lookup runs, and some methods
 * reach them through Single.Instance.gameData.
 */
using UnityEngine;
 


public partial class GameData : MonoBehaviour {

	public void SceneNameDataSetup()
	{
		// Only indices 0 to 10 are assigned below; the other slots of the 500 stay null.
		sceneName = new string[500];
		      
		//------------ 기본 페이지 ------------

		sceneName[0]="E_Scene_ChaMake";
		sceneName[1]="Scene_Town";
		sceneName[2]="Scene_ArenaManager";
		sceneName[3]="Scene_Camp";

		sceneName[4]="Scene_HomeManager";
        sceneName[5] = "E_Scene_FaberHome_1";
		sceneName[6]="Scene_ResourceManager";
        sceneName[7] = "E_Scene_OrcRaid";

		sceneName[8]="Scene_PCHome0";
		sceneName[9]="Scene_PCCamp0";
		sceneName[10]="Scene_D_BattleManager";





	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

	public ulong GetBaseAttack(int orc_id, int level, int fame_level, int grade)
	{
		ulong result = 0;

		int target_orc_id = orcData[orc_id][1];
		 
		// The base grows geometrically with level, and the cast to ulong drops the fraction. At
		// level 0, Pow gives 1, so the base is 60.
		ulong origin_result = (ulong)(60.0f * Mathf.Pow(BASE_ATTACK_VALUE, level));

		// The rate is a percentage: orc column 5 plus grade column 0, scaled by 0.01. For example,
		// 100 + 20 gives 1.2, so a level-0 attack is 72.
		float rate = (orcData[orc_id][5] + gradeAddValue[grade][0]) * 0.01f;
		result =(ulong)((float)origin_result * rate);
		
		
		return result;
	}

	public ulong GetBaseHP(int orc_id, int level, int fame_level, int grade)
	{
		ulong result = 0;

		int target_orc_id = orcData[orc_id][1];
		 
		// The HP base is twelve times the attack base, so level 0 gives 720 before the rate is
		// applied.
		ulong origin_result = (ulong)(60.0f * Mathf.Pow(BASE_ATTACK_VALUE, level) * 12.0f);
		 
		// Same percentage scheme as attack, but it uses orc column 6 and grade column 1.
		float rate = (orcData[orc_id][6] +  gradeAddValue[grade][1]) * 0.01f;
		result = (ulong)((float)origin_result * rate);

		return result;
	}

	/// <summary>
	/// Fixed prices cover only item numbers 17 to 36; any other number falls through and costs 0.
	/// </summary>
	private int GetNeedItemPrice(int item_num)
	{
		int money = 0;

		switch (item_num) {
		case 17 :
			money = 6;
			break;
		case 18 :
			money = 8;
			break;
		case 19 :
			money = 10;
			break;
		case 20 :
			money = 12;
			break;
		case 21 :
			money = 1;
			break;
		case 22 :
			money = 2;
			break;
		case 23 :
			money = 2;
			break;
		case 24 :
			money = 5;
			break;
		case 25 :
			money = 2;
			break;
		case 26 :
			money = 2;
			break;
		case 27 :
			money = 3;
			break;
		case 28 :
			money = 20;
			break;
		case 29 :
			money = 10;
			break;
		case 30 :
			money = 16;
			break;
		case 31 :
			money = 1;
			break;
		case 32 :
			money = 1;
			break;
		case 33 :
			money = 3;
			break;
		case 34 :
			money = 6;
			break;
		case 35 :
			money = 12;
			break;
		case 36 :
			money = 18;
			break;
		}

		return money;
	}
	// 매핑된 아이템 ID 에서 -> 마지막수부분 제거 시켜서 아이템 키 원본 획득 -> 거기서 정보 가져옴
	public int GetStateAtItem(int state_type, int item_id)
	{
		int state = 0;
		
		// Ids of 0 or below return 0 before itemData is touched.
		if (item_id < 1)
			return state;
		
		bool is_mapping = false;
		int id = 0;

		// A composite id maps to its row by its first three digits; for example, 12304507 reads
		// row 123.
		if (item_id > 9999999)
		{
			id = int.Parse(item_id.ToString().Substring(0,3));
			is_mapping = true;
		}
		else
			id = item_id;

		// Each row holds four (type, value) pairs, in columns 15/16, 17/18, 19/20 and 21/22. Every
		// pair whose type matches adds its value, so repeated types sum.
		if (itemData [id][15] == state_type)
			state +=itemData[id][16];
			
		if (itemData [id][17] == state_type)
			state +=itemData [id][18];

		if (itemData [id][19] == state_type)
			state +=itemData [id][20];

		if (itemData [id][21] == state_type)
			state +=itemData [id][22];



		// Bonuses apply only to composite ids with a positive base. Grade is applied first, then
		// enchant, each step truncated. For example, state 100 with grade 045 becomes 145, and
		// enchant 07 then adds (int)(145 * 0.7) = 101, giving 246.
		if ((state > 0) && is_mapping) 
		{
			float grade_rate = 0;
			float enchant_rate = 0;
			
			grade_rate = Single.Instance.gameData.GetMItemAddRate(item_id);
			enchant_rate = Single.Instance.gameData.GetMitemEnchantRate(item_id);

			int new_state = state + (int)(state * grade_rate);
			state = new_state + (int)(new_state * enchant_rate);
		}

		return state;
	}
	/// <summary>
	/// Books 1100 to 1163 come in runs of four. The skill is (id - 1100) / 4 + 1 and the level is
	/// (id - 1100) % 4; for example, 1109 gives skill 3, level 1. Any other id returns {0, 0}.
	/// </summary>
	public int[] ConvertSkillBookToSkillIDAndLevel(int item_id)
	{
		
		int[] result = new int[2];


		switch (item_id) {
			
			case 1100 : 
				result[0] = 1;
				result[1] = 0;
				break;
			case 1101 :
				result[0] = 1;
				result[1] = 1;
				break;
			case 1102 :
				result[0] = 1;
				result[1] = 2;
				break;
			case 1103 :
				result[0] = 1;
				result[1] = 3;
				break;
			
			case 1104 : 
				result[0] = 2;
				result[1] = 0;
				break;
			case 1105 :
				result[0] = 2;
				result[1] = 1;
				break;
			case 1106 :
				result[0] = 2;
				result[1] = 2;
				break;
			case 1107 :
				result[0] = 2;
				result[1] = 3;
				break;

				
			case 1108 :
                result[0] = 3;
                result[1] = 0;
				break;
			case 1109 :
                result[0] = 3;
                result[1] = 1;
				break;
			case 1110 :
                result[0] = 3;
                result[1] = 2;
				break;
			case 1111 :
                result[0] = 3;
                result[1] = 3;
                break;

                
			case 1112 :
				result[0] = 4;
				result[1] = 0;
				break;
			case 1113 :
				result[0] = 4;
				result[1] = 1;
				break;
			case 1114 :
				result[0] = 4;
				result[1] = 2;
				break;
			case 1115 :
				result[0] = 4;
				result[1] = 3;
				break;


			case 1116 :
				result[0] = 5;
				result[1] = 0;
				break;
			case 1117 :
				result[0] = 5;
				result[1] = 1;
				break;
			case 1118 :
				result[0] = 5;
				result[1] = 2;
				break;
			case 1119 :
				result[0] = 5;
				result[1] = 3;
				break;


			case 1120 :
				result[0] = 6;
				result[1] = 0;
				break;
			case 1121 :
				result[0] = 6;
				result[1] = 1;
				break;
			case 1122 :
				result[0] = 6;
				result[1] = 2;
				break;
			case 1123 :
				result[0] = 6;
				result[1] = 3;
				break;


				
			case 1124 :
				result[0] = 7;
				result[1] = 0;
				break;
			case 1125 :
				result[0] = 7;
				result[1] = 1;
				break;
			case 1126 :
				result[0] = 7;
				result[1] = 2;
				break;
			case 1127 :
				result[0] = 7;
				result[1] = 3;
				break;

				
			case 1128 :
				result[0] = 8;
				result[1] = 0;
				break;
			case 1129 :
				result[0] = 8;
				result[1] = 1;
				break;
			case 1130 :
				result[0] = 8;
				result[1] = 2;
				break;
			case 1131 :
				result[0] = 8;
				result[1] = 3;
				break;


			case 1132 :
				result[0] = 9;
				result[1] = 0;
				break;
			case 1133 :
				result[0] = 9;
				result[1] = 1;
				break;
			case 1134 :
				result[0] = 9;
				result[1] = 2;
				break;
			case 1135 :
				result[0] = 9;
				result[1] = 3;
				break;


			case 1136 :
				result[0] = 10;
				result[1] = 0;
				break;
			case 1137 :
				result[0] = 10;
				result[1] = 1;
				break;
			case 1138 :
				result[0] = 10;
				result[1] = 2;
				break;
			case 1139 :
				result[0] = 10;
				result[1] = 3;
				break;


			case 1140 :
				result[0] = 11;
				result[1] = 0;
				break;
			case 1141 :
				result[0] = 11;
				result[1] = 1;
				break;
			case 1142 :
				result[0] = 11;
				result[1] = 2;
				break;
			case 1143 :
				result[0] = 11;
				result[1] = 3;
				break;


			case 1144 :
				result[0] = 12;
				result[1] = 0;
				break;
			case 1145 :
				result[0] = 12;
				result[1] = 1;
				break;
			case 1146 :
				result[0] = 12;
				result[1] = 2;
				break;
			case 1147 :
				result[0] = 12;
				result[1] = 3;
				break;


			case 1148 :
				result[0] = 13;
				result[1] = 0;
				break;
			case 1149 :
				result[0] = 13;
				result[1] = 1;
				break;
			case 1150 :
				result[0] = 13;
				result[1] = 2;
				break;
			case 1151 :
				result[0] = 13;
				result[1] = 3;
				break;


			case 1152 :
				result[0] = 14;
				result[1] = 0;
				break;
			case 1153 :
				result[0] = 14;
				result[1] = 1;
				break;
			case 1154 :
				result[0] = 14;
				result[1] = 2;
				break;
			case 1155 :
				result[0] = 14;
				result[1] = 3;
				break;


			case 1156 :
				result[0] = 15;
				result[1] = 0;
				break;
			case 1157 :
				result[0] = 15;
				result[1] = 1;
				break;
			case 1158 :
				result[0] = 15;
				result[1] = 2;
				break;
			case 1159 :
				result[0] = 15;
				result[1] = 3;
				break;



			case 1160 :
				result[0] = 16;
				result[1] = 0;
				break;
			case 1161 :
				result[0] = 16;
				result[1] = 1;
				break;
			case 1162 :
				result[0] = 16;
				result[1] = 2;
				break;
			case 1163 :
				result[0] = 16;
				result[1] = 3;
				break;


		}

		return result;
	}

	// 스킬 사용 가능 여부(해당 무기가 사용가능한 스킬인지)
	public bool IsSkillActiveOfWeapon(int weapon_item_id, int skill_id)
	{
		// Ids of 0 or below never allow a skill.
		if (weapon_item_id < 1)
			return false;

		if (weapon_item_id > 9999999) 
		{
			weapon_item_id = int.Parse(weapon_item_id.ToString().Substring(0,3));
		}
			// Column 3 of the item row holds the weapon type that selects the skill list.
			int weapon_type = itemData[weapon_item_id][3];
			int[] usable_skill = new int[5];
		
			switch (weapon_type)
			{
				case 15 : //막대
						usable_skill = new int[]{6};
						break;
				case 18 : //권법장갑
						usable_skill = new int[]{7, 8};
						break;
				case 19 : //채찍
						usable_skill = new int[]{5};
						break;
				case 20 : //본 스틱
						usable_skill = new int[]{13, 14, 15, 16};
						break;
				case 21 : //대검
						usable_skill = new int[]{1, 2, 3, 4};
						break;
				case 22 : //한손검
						usable_skill = new int[]{9, 10, 11, 12};
						break;
				// Types 22 and 23 share the same skills, 9 to 12.
				case 23 : //한손검
						usable_skill = new int[]{9, 10, 11, 12};
						break;
			}

			bool result = false;
			for(int i = 0; i <usable_skill.Length; i++)
			{
				if (usable_skill[i] == skill_id)
				{
					return true;
				}
			}

		return result;

	}


	/// <summary>
	/// This is the reverse of the lists in IsSkillActiveOfWeapon. Skills 9 to 12 map only to type
	/// 22, never to 23, and unlisted skills return 0.
	/// </summary>
	public int GetNeedWeaponTypeOfSkillID(int skill_id)
	{
		int weapon_type = 0;

		switch (skill_id) {
   
			case 1:
				weapon_type = 21;  //대검
				break;
			case 2:
				weapon_type = 21;  //대검
				break;
			case 3:
				weapon_type = 21;  //대검
				break;
			case 4:
				weapon_type = 21;  //대검
				break;
		
			case 5:
				weapon_type = 19;  //채찍
				break;
		
			case 6:
				weapon_type = 15;  //지팡이
				break;

			case 7 :
				weapon_type = 18;
				break;
			case 8:
				weapon_type = 18;
				break;


			case 9 :
                weapon_type = 22;
				break;
			case 10:
                weapon_type = 22;
				break;
			case 11:
                weapon_type = 22;
				break;
			case 12:
                weapon_type = 22;
                break;
				

			case 13:
				weapon_type = 20;
				break;
			case 14:
				weapon_type = 20;
				break;
			case 15:
				weapon_type = 20;
				break;
			case 16:
				weapon_type = 20;
				break;


		}


		return weapon_type;

	}

	/// <summary>The itemData row of an item id: a graded 8-digit id starts with its row.</summary>
	public int GetItemDataRow(int item_id)
	{
		// Ids up to 9999999 are already plain rows and come back unchanged.
		if(item_id > 9999999)
		{
			return int.Parse(item_id.ToString().Substring(0,3));
		}
		return item_id;
	}

	public int GetMItemGrade(int item_id)
	{
		// A plain id reads its grade from column 7. A composite id buckets digits 4 to 6: 0 gives
		// 0, 1–29 gives 1, 30–59 gives 2, 60–99 gives 3, 100–149 gives 4, and 150 or more gives 5.
		// For example, 12304507 has grade number 045 and returns 2.
		if(item_id < 9999999)
		{
			return Single.Instance.gameData.itemData[item_id][7];
		}
		else
		{
			int grade_num = int.Parse(item_id.ToString().Substring(3,3));  // 하드코딩
			if(grade_num == 0)
			{
				return 0;
			}
			else if((grade_num > 0) && (grade_num < 30))
			{
				return 1;
			}
			else if((grade_num >= 30) && (grade_num < 60))
			{
				return 2;
			}
			else if((grade_num >= 60) && (grade_num < 100))
			{
				return 3;
			}
			else if((grade_num >= 100) && (grade_num < 150))
			{
				return 4;
			}
			else
			{
				return 5;
			}
		}
	
	}	

	public float GetMItemAddRate(int item_id)
	{
		float result = 0f;
		
		// Plain ids carry no grade bonus.
		if(item_id < 9999999)
		{
			return result;
		}
		else
		{
			int grade_num = 	int.Parse(item_id.ToString().Substring(3,3));  // 하드코딩
			// Each grade point adds one percent; for example, 045 becomes 0.45.
			result = grade_num * 0.01f;
		}

		return result;
	
	}	
	public float GetMitemEnchantRate(int item_id)
	{
		float result = 0f;
		
		if(item_id < 9999999)
		{
			return result;
		}
		else
		{
			// The last two digits give a tenth per point; for example, 07 becomes 0.7, and 99
			// gives at most 9.9.
			int enchant_num = 	int.Parse(item_id.ToString().Substring(6,2));  // 하드코딩
			result = enchant_num * 0.1f;
		}

		return result;
	
	

	}
	
	/// <summary>
	/// Both ids get the same grade-then-enchant compounding as GetStateAtItem, applied to column
	/// 16. The result is 1 if the base is stronger, 2 if the compared item is stronger, and 3 on a
	/// tie.
	/// </summary>
	public int GetItemCompareNum(int base_item_id, int compare_item_id)
	{
		
		// 레드 : 1, 그린 : 2, 블루 : 3
		 int result = 0;

		
		// The row is always taken from the first three digits, so a plain three-digit id still
		// works with zero rates, but an id with fewer than three digits makes Substring throw.
		int base_state = Single.Instance.gameData.itemData[int.Parse(base_item_id.ToString().Substring(0,3))][16];// [16]은 무기 방어력 수치이다.
		float base_grade_rate = 0;
		float base_enchant_rate = 0;
		
		base_grade_rate = Single.Instance.gameData.GetMItemAddRate(base_item_id);
		base_enchant_rate = Single.Instance.gameData.GetMitemEnchantRate(base_item_id);

		int new_base_state = base_state + (int)(base_state * base_grade_rate);
		base_state = new_base_state + (int)(new_base_state * base_enchant_rate);
		
		
		// Same derivation as the base item above, repeated for the item being compared.
		int compare_state = Single.Instance.gameData.itemData[int.Parse(compare_item_id.ToString().Substring(0,3))][16];// [16]은 무기 방어력 수치이다.
		float compare_grade_rate = 0;
		float compare_enchant_rate = 0;

		compare_grade_rate = Single.Instance.gameData.GetMItemAddRate(compare_item_id);
		compare_enchant_rate = Single.Instance.gameData.GetMitemEnchantRate(compare_item_id);

		int new_compare_state = compare_state + (int)(compare_state * compare_grade_rate);
		compare_state = new_compare_state + (int)(new_compare_state * compare_enchant_rate);

		if (base_state > compare_state)
		{
			result = 1;
		}
		else if (base_state < compare_state)
		{
			result = 2;
		}
		else 
		{
			result = 3;
		}
		
		return result; 
	}

	/// <summary>
	/// The fame gain comes from the PC level's tens and units digits. For example, level 16 gives
	/// getFameValueAtLevel[1][1] + 6 * getFameValueAtLevel[2][0]; level 7 gives 7 *
	/// getFameValueAtLevel[1][0]; level 20 gives getFameValueAtLevel[2][1] alone.
	/// </summary>
	public int GetNowAddFameValue()
	{
		int result = 0;

		int pc_level = Single.Instance.gameManager.GetPCLevel();


		int now_level_row = (int)(pc_level * 0.1f); // 0 부터 진행 정수 10 의 자리수를 반환 ex) pc_level == 16 -> now_level_row == 1
		int now_level_col = pc_level % 10; // 0 부터 진행 정수 1 의 자리수를 반환

		

		// Row 0 contributes nothing from column 1, so levels below 10 use only the units term.
		if (now_level_row > 0) {
			result += getFameValueAtLevel [now_level_row][1];
		}
		if (now_level_col > 0) {
			// The units term reads the next row's column 0, so the table needs a row at the tens
			// digit plus one.
			result += now_level_col * getFameValueAtLevel [now_level_row + 1][0];
		}
		 
		
		return result;


	}



}
