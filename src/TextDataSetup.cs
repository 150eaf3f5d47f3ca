/*
 * Fills the game's text tables once, when the object wakes. Awake runs the setups in a fixed
 * order. TextDataSetup makes the one message array and hangs it in every language slot, and each
 * later setup writes more indices through slot 0, so its texts reach all languages without a copy.
 * The talk, tip, name and grade tables follow the same pattern: each setup reuses slot 0 when an
 * earlier one has filled it, and the item tables go through SharedTable. Every index written must
 * lie inside the array that holds it, because a write past the end throws.
 */
using UnityEngine;

// The texts of TextData: registered in Single at Awake, one English text for each entry the game
// reads; every language slot shares them.
public partial class TextData
{
	void Awake()
	{
		Single.Instance.textData = this;
		// TextDataSetup must stay first. It makes the array that every later setup reaches through
		// textValue[0], and calling it later would hang a fresh array in all slots and drop what
		// the earlier setups wrote.
		TextDataSetup();
		InventoryTextSetup();
		// TownTextSetup is the first setup that fills passerbyMeaninglessTalk, so it makes that
		// 175-entry table when slot 0 is empty. ResourceTextSetup, MercenaryTextSetup and
		// RaidTextSetup then take slot 0 and add their lines to the same array.
		TownTextSetup();
		CraftTextSetup();
		ResourceTextSetup();
		MercenaryTextSetup();
		RaidTextSetup();
		DefenseTextSetup();
		PlunderTextSetup();
	}

	/// <summary>The plunder battle's end: no defender is left standing.</summary>
	void PlunderTextSetup()
	{
		// This writes into the message array TextDataSetup hung in every slot, so both lines show
		// in any language.
		string[] texts = textValue[0];
		texts[680] = "Plunder";
		texts[681] = "Victory! No defender is left standing.";
	}

	/// <summary>The defense battle's messages: no mercenary fit to fight, auto battle refused on a
	/// stage whose boss is not yet beaten, the treasure boxes' names and the lost box, the
	/// countdowns home and to the next round; the story guides shown on entering a battle
	/// (playTip 2-4); the names of the gear a box holds.</summary>
	void DefenseTextSetup()
	{
		// Reuses the tip table already in slot 0, else makes one of 10 entries. Only 2-4 are
		// written here, and the loop then points every language slot at this one array, replacing
		// whatever table a slot held.
		string[] tips = playTip[0] ?? new string[10];
		tips[2] = "Call the first wave when your mercenaries stand ready around the crystal.";
		tips[3] = "Tap a mercenary, then the ground, to send it to hold that place.";
		tips[4] = "Pick up the boxes the enemies leave: they hold materials, scrolls and gear.";
		for (int lang = 0; lang < playTip.Length; lang++)
		{
			playTip[lang] = tips;
		}

		string[] texts = textValue[0];
		texts[631] = "No mercenary";
		texts[632] = "No mercenary is fit to fight. Hire one, or let them rest in the camp.";
		texts[663] = "Treasure box";
		texts[664] = "Locked box";
		texts[665] = "Box lost";
		texts[666] = "Too many boxes lie on the field: this one was lost.";
		texts[751] = "Auto battle works only on a stage whose boss you have beaten.";
		texts[774] = "Going home in";
		texts[775] = "The next round starts in";

		// InventoryTextSetup runs earlier, so SharedTable returns the same item-name array it
		// filled and these staff and blade names are added to it.
		string[] names = SharedTable(itemName);
		names[230] = "Oak Staff";
		names[240] = "Bone Wand";
		names[250] = "Iron Blade";
	}

	/// <summary>Gathering and the resource scene: the gathering refusals, the trades' and the golden
	/// bell's messages, the tutorial's gathering task, the pub's lines (passerbyMeaninglessTalk) and
	/// the names of the traded items.</summary>
	void ResourceTextSetup()
	{
		// ResourceManager's refusals pair title 41 with 840 (fame) or 841 (relics), and every
		// finished trade shows 842 with 843.
		string[] texts = textValue[0];
		texts[53] = "Cannot gather";
		texts[54] = "Take a pickaxe or an axe in hand from the quick slot first.";
		texts[55] = "A sickle cannot gather stone, ore or wood.";
		texts[56] = "A two-handed axe cannot cut trees.";
		texts[840] = "You do not have enough fame for this trade.";
		texts[841] = "You do not have the relics this exchange asks for.";
		texts[842] = "Trade";
		texts[843] = "The trade is done.";
		texts[844] = "Golden bell";
		texts[845] = "The pub master pours a round for everyone!";
		// 846 is the system message ResourceManager.Start shows when the tutorial stands at step
		// 4.
		texts[846] = "Take the pickaxe from your quick slot and gather five bark from a tree and five stone dust from a stone.";

		// By now TownTextSetup has made the talk table, so slot 0 is reused and the town's lines
		// stay. The 175-entry fallback applies only if slot 0 is still empty.
		string[] talk = passerbyMeaninglessTalk[0] ?? new string[175];
		string[] lines = {
			// 123-125: the pub master pours; 126-128: a mercenary gets its drink
			"A round for everyone!", "Drinks for all, paid by our guest!", "Raise your mugs!",
			"Cheers! I could work for someone this generous.", "Now that is a fine ale.", "Ha! Ask me, and my sword is yours.",
		};
		// The six lines go to consecutive indices: lines[0] lands on 123 and lines[5] on 128.
		for (int i = 0; i < lines.Length; i++)
		{
			talk[123 + i] = lines[i];
		}
		// 139-141: the pub master back behind the bar
		talk[139] = "Who wants another?";
		talk[140] = "The mugs are empty again.";
		talk[141] = "Ring the bell any time.";
		// Pointing every slot at the array again changes nothing when the slots already share it,
		// and joins them when the fallback made a new one.
		for (int lang = 0; lang < passerbyMeaninglessTalk.Length; lang++)
		{
			passerbyMeaninglessTalk[lang] = talk;
		}

		string[] names = SharedTable(itemName);
		names[75] = "Helm of Honour";
		names[150] = "Tunic of Honour";
		names[210] = "Blade of Honour";
		names[380] = "Ancient Coin";
		names[381] = "Old Seal";
		names[382] = "Broken Idol";
		names[383] = "Dragon Scale";
		names[384] = "Lost Crown";
		names[803] = "Amulet of Learning";
		names[1020] = "Scroll of Might";

		string[] infos = SharedTable(itemInfo);
		infos[130] = "In battle: strengthens your whole army for a while.";
		infos[300] = "A fine one-handed sword for a mercenary, given for fame.";
		infos[301] = "A tunic worn by the honoured.";
		infos[302] = "A helm worn by the honoured.";
		infos[303] = "Worn as an amulet: 20% more experience.";
		// The five descriptions go to info entries 304-308, each with the same closing sentence
		// appended. For example, relicInfos[0] becomes infos[304], "A coin of a lost kingdom. The
		// relic dealer pays gems for it."
		string[] relicInfos = { "A coin of a lost kingdom.", "A seal of an old house.", "What is left of an old god.",
			"A scale of a dragon long dead.", "The crown of a forgotten king." };
		for (int i = 0; i < relicInfos.Length; i++)
		{
			infos[304 + i] = relicInfos[i] + " The relic dealer pays gems for it.";
		}

		SharedTable(itemTypeName)[12] = "Amulet";
	}

	/// <summary>The mercenaries' texts: the hire offer and its refusals, the camp's messages and the
	/// package of the first boss kill, the names a mercenary gets (mercenaryName), the grade names
	/// (gradeTextName), the camp mercenaries' lines (passerbyMeaninglessTalk) and the skill book of
	/// the package.</summary>
	void MercenaryTextSetup()
	{
		string[] texts = textValue[0];
		texts[105] = "Helper";
		// 299 (gold) and 818 (gems) are also the texts ResourceManager shows when the golden bell,
		// the gold change or an item purchase cannot be paid.
		texts[299] = "Not enough gold.";
		texts[300] = "No room for another mercenary.";
		texts[790] = "A new mercenary joined you. It waits in the camp.";
		texts[791] = "The package box is empty.";
		texts[794] = "Package";
		texts[795] = "A reward for your first victory over the fourth boss.";
		texts[797] = "Only items of the kind of the mercenary's weapon can be combined.";
		texts[805] = "Mercenary";
		texts[818] = "Not enough gems.";
		// The six grades fill two tables in one pass. Grade 0 gives texts[809] "Common Mercenary"
		// and gradeNames[0] "Common", up to grade 5 at texts[814]. A new 10-entry grade table
		// leaves entries 6-9 empty.
		string[] grades = { "Common", "Skilled", "Veteran", "Elite", "Heroic", "Legendary" };
		string[] gradeNames = gradeTextName[0] ?? new string[10];
		for (int grade = 0; grade < grades.Length; grade++)
		{
			texts[809 + grade] = grades[grade] + " Mercenary";
			gradeNames[grade] = grades[grade];
		}

		// The fifty names fill indices 0-49. When slot 0 is empty the new table has exactly 50
		// entries, so the list cannot grow without enlarging it.
		string[] names = mercenaryName[0] ?? new string[50];
		string[] mercenaryNames = { "Aldric", "Brenna", "Cedric", "Dagny", "Edmund", "Freya", "Gunnar", "Hilda", "Ivar", "Jorunn",
			"Kjell", "Liv", "Magnus", "Nora", "Osric", "Petra", "Quentin", "Runa", "Sigurd", "Thyra",
			"Ulf", "Vigdis", "Wulfric", "Yrsa", "Alaric", "Bodil", "Corwin", "Dalla", "Eirik", "Fenna",
			"Godric", "Halla", "Ingram", "Jarla", "Kolbeinn", "Lothar", "Marta", "Njal", "Odile", "Ragna",
			"Sten", "Tove", "Uther", "Valka", "Werner", "Ylva", "Arne", "Britt", "Canute", "Disa" };
		for (int i = 0; i < mercenaryNames.Length; i++)
		{
			names[i] = mercenaryNames[i];
		}
		// The loop runs over mercenaryName's length but also indexes gradeTextName, so
		// gradeTextName needs at least as many language slots.
		for (int lang = 0; lang < mercenaryName.Length; lang++)
		{
			mercenaryName[lang] = names;
			gradeTextName[lang] = gradeNames;
		}

		string[] talk = passerbyMeaninglessTalk[0] ?? new string[175];
		// The nulls hold places 23-25. lines[i] goes to talk[20 + i], and the null check below
		// leaves the town's lines at 23-25 ("Suit yourself." and the rest) untouched.
		string[] lines = {
			// 20-22: back to its point; 26-28: up from the chair (and a hired helper on its way)
			"Ready when you are.", "Back to my post.", "What are my orders?", null, null, null,
			"I feel rested.", "That did me good.", "Off I go.",
		};
		for (int i = 0; i < lines.Length; i++)
		{
			if (lines[i] != null)
			{
				talk[20 + i] = lines[i];
			}
		}
		// The seventeen lines fill 99-115 in order; for example, campLines[5] "How it sparkles!"
		// becomes talk[104].
		string[] campLines = {
			// 99-103: dismissed; 104-107: a jewel given; 108-111: a weapon given; 112-115: another item given
			"So this is farewell.", "I will find another master.", "You will miss me.", "Fine, I am off.", "Goodbye, then.",
			"How it sparkles!", "For me? Thank you!", "I will wear it with pride.", "Beautiful!",
			"A fine blade!", "Let me try it out.", "Now we talk!", "This will serve me well.",
			"Thank you.", "I will put it to good use.", "Much obliged.", "Good, I can use this.",
		};
		for (int i = 0; i < campLines.Length; i++)
		{
			talk[99 + i] = campLines[i];
		}
		for (int lang = 0; lang < passerbyMeaninglessTalk.Length; lang++)
		{
			passerbyMeaninglessTalk[lang] = talk;
		}

		// These go through SharedTable, so item 1136, info 17 and type 10 join the same item
		// tables the other setups fill.
		SharedTable(itemName)[1136] = "Skill Book: Volley";
		SharedTable(itemInfo)[17] = "A mercenary with a bow who holds this book learns Volley.";
		SharedTable(itemTypeName)[10] = "Mercenary item";
	}

	/// <summary>The home's crafting: the furnace's states and buttons, the titles and lists of the
	/// anvil, workbench and alchemy table, the forge's refusals, the crafting messages, the names of
	/// the materials, bars and products, and the PC skills of the skill stand (pcSkillName).</summary>
	void CraftTextSetup()
	{
		string[] texts = textValue[0];
		// 57-58 are the full-inventory pair that ResourceManager's trades show; they are separate
		// from 49-50, which InventoryTextSetup sets.
		texts[57] = "Inventory full";
		texts[58] = "There is no room in the inventory for more items.";
		texts[63] = "Anvil";
		texts[67] = "Workbench";
		string[] lists = { "Basics", "Swords", "Greatswords", "Healer Staves", "Shields", "Armour",
			"Tools", "Potions", "Scrolls", "Bows", "Helmets", "Clothes" };
		// The twelve list titles fill 68-79 in order: "Basics" at 68, "Clothes" at 79.
		for (int i = 0; i < lists.Length; i++)
		{
			texts[68 + i] = lists[i];
		}
		texts[280] = "Light the fire to smelt.";
		texts[281] = "The furnace is busy with another recipe.";
		texts[282] = "The fire burns.";
		texts[283] = "The fire is out.";
		texts[284] = "Light";
		texts[285] = "Put out";
		texts[286] = "Can make";
		texts[637] = "Alchemy Table";
		string[] alcheLists = { "Elixirs", "Tonics", "Powders", "Oils", "Essences", "Relics" };
		// The six alchemy lists fill 638-643 in order.
		for (int i = 0; i < alcheLists.Length; i++)
		{
			texts[638 + i] = alcheLists[i];
		}
		texts[727] = "Only mercenary weapons can be forged.";
		texts[728] = "Pick a weapon of the same kind as the first one.";
		texts[824] = "This weapon cannot be forged.";

		string[] names = SharedTable(itemName);
		names[20] = "Copper Ore";
		names[21] = "Iron Ore";
		names[26] = "Copper Bar";
		names[27] = "Iron Bar";
		names[28] = "Glass";
		names[29] = "Steel";
		names[44] = "Totem";
		names[200] = "Copper Sword";

		string[] infos = SharedTable(itemInfo);
		infos[9] = "Ore to smelt into copper bars.";
		infos[10] = "Ore to smelt into iron bars.";
		infos[11] = "Copper for the anvil.";
		infos[12] = "Iron for the anvil.";
		infos[13] = "Clear glass for bottles.";
		infos[14] = "Hardened iron for fine blades.";
		infos[15] = "A carved totem that holds a blessing.";
		infos[16] = "A plain one-handed sword for a mercenary.";

		SharedTable(itemTypeName)[4] = "Mercenary weapon";
		SharedTable(itemOptionName)[2] = "Attack";

		// skillNames is indexed like pcSkillLevel. Positions 8-17 hold the ten make skills in the
		// order of SkillWindowIndex, from 8 "Weapon Making" to 17 "Nixcrevasse Set Making".
		// Entries 2 and 3 are null, and with no null check in this loop they are written as null.
		string[] skills = pcSkillName[0] ?? new string[50];
		string[] skillNames = { "Master Smith", "Quick Hands", null, null, "Persuasion", "Haggling", "Workbench Speed", "Thrift",
			"Weapon Making", "Shield Making", "Helmet Making", "Robe Making", "Arm Guard Making", "Boot Making", "Armless Set Making",
			"Hel Set Making", "Stormpeak Set Making", "Nixcrevasse Set Making", "Dash", "Dash Strike", "Swiftness", "Might", "Vitality",
			"Leadership", "Rest" };
		for (int i = 0; i < skillNames.Length; i++)
		{
			skills[i] = skillNames[i];
		}
		for (int lang = 0; lang < pcSkillName.Length; lang++)
		{
			pcSkillName[lang] = skills;
		}
	}

	void TextDataSetup()
	{
		// 966 entries give indices 0-965. 965 is the highest index any setup writes into this
		// array, so a message at 966 or above needs a larger size here.
		string[] texts = new string[966];
		texts[20] = "Hero";
		texts[21] = "Heroine";
		texts[24] = "OK";
		texts[195] = "A name may have at most 10 characters.";
		texts[196] = "Please enter a name.";
		texts[256] = "Hair style";
		texts[257] = "Black";
		texts[258] = "Blonde";
		texts[259] = "Brown";
		texts[260] = "Cyan";
		texts[261] = "Grey";
		texts[262] = "Purple";
		texts[263] = "Red";
		texts[264] = "Male";
		texts[265] = "Female";
		texts[269] = "Yes";
		texts[605] = "Give up this battle and go home?";
		texts[739] = "Notice";
		texts[919] = "The new language is used from the next start. Quit the game now?";
		texts[920] = "Your save was loaded from the server.";
		texts[921] = "No connection to the server.";
		texts[922] = "A server error occurred.";
		texts[923] = "Automatic sign-in failed. You can sign in from the options.";
		texts[931] = "Signing in...";
		texts[932] = "Sign-in failed.";
		texts[933] = "Something went wrong: ";
		texts[934] = "The server is busy. Please try again later.";
		texts[935] = "Signed in.";
		texts[936] = "Please sign in first.";
		texts[937] = "Saving to the server...";
		texts[938] = "Saved to the server.";
		texts[939] = "Load your save from the server? It replaces the game on this device.";
		texts[940] = "Loading from the server...";
		texts[941] = "Loaded from the server. The game restarts.";
		texts[942] = "There is no save on the server.";
		texts[943] = "A save of yours is on the server. Load it?";
		texts[950] = "Next load in";
		texts[955] = "Buy these gems?";
		texts[956] = "The store is not available. ";
		texts[957] = "50 gems were added.";
		texts[958] = "110 gems were added.";
		texts[959] = "360 gems were added.";
		texts[960] = "The purchase did not go through. ";
		texts[961] = "Connecting to the store...";
		texts[964] = "Items of this grade cannot be sold.";
		texts[965] = "Quit the game?";

		// Every language slot gets the same array reference, not a copy, so a text written later
		// through textValue[0] shows in all of them.
		for (int lang = 0; lang < textValue.Length; lang++)
		{
			textValue[lang] = texts;
		}
	}

	/// <summary>The messages of the inventory, the equipment panel and the quick slot, and the item
	/// tables: itemName[id], itemInfo[itemData[id][5]], itemTypeName[itemData[id][2]],
	/// itemOptionName[option kind].</summary>
	void InventoryTextSetup()
	{
		string[] texts = textValue[0];
		// 41 is the refusal title that ResourceManager's trade refusals also use.
		texts[41] = "Not possible";
		texts[42] = "This item cannot go into the quick slot.";
		texts[45] = "Cannot equip";
		texts[46] = "Only mercenaries can use this item.";
		texts[47] = "This item is made for women.";
		texts[48] = "This item is made for men.";
		texts[49] = "Inventory full";
		texts[50] = "There is no free slot in the inventory.";
		texts[59] = "This item is not worn there.";
		texts[603] = "Use item";
		texts[604] = "Use items work only in battle.";
		texts[673] = "Change";
		texts[674] = "Equip";
		texts[827] = "Essential items cannot be deleted.";
		texts[864] = "Tools cannot be deleted.";

		// These names cover the ids that PlayerPrefManager.DefaultDataSeed puts in a new inventory
		// (1002, 25, 2, 1013, 70) and quick slot (1).
		string[] names = SharedTable(itemName);
		names[1] = "Old Pickaxe";
		names[2] = "Old Axe";
		names[25] = "Ashes";
		names[31] = "Bark";
		names[37] = "Stone Dust";
		names[70] = "Leather Cap";
		names[100] = "Linen Dress";
		names[140] = "Linen Tunic";
		names[1001] = "Small Heal Potion";
		names[1002] = "Heal Potion";
		names[1013] = "Water Shield Scroll";

		string[] infos = SharedTable(itemInfo);
		infos[1] = "Breaks stone and ore.";
		infos[2] = "Cuts wood and bark.";
		infos[3] = "Plain clothes for a man.";
		infos[4] = "Plain clothes for a woman.";
		infos[5] = "A cap of hardened leather.";
		infos[6] = "What is left when wood has burnt.";
		infos[7] = "Fuel for the furnace.";
		infos[8] = "Ground stone for the workshop.";
		infos[90] = "In battle: heals an ally by 30% of their life.";
		infos[91] = "In battle: heals an ally by 40% of their life.";
		infos[102] = "In battle: puts a water shield on an ally for a while.";

		string[] types = SharedTable(itemTypeName);
		types[0] = "Material";
		types[1] = "Tool";
		types[3] = "Clothes";
		types[7] = "Use item";
		types[11] = "Helmet";

		SharedTable(itemOptionName)[1] = "Defense";
	}

	/// <summary>An item table that every language shares, made by the first setup that fills it
	/// (2000 entries, one for each itemData row).</summary>
	static string[] SharedTable(string[][] table)
	{
		// Only slot 0 is checked. Once it holds an array, the table is taken as shared and that
		// array is returned.
		if (table[0] == null)
		{
			// 2000 entries allow ids 0-1999; the highest id these setups write is 1136.
			string[] shared = new string[2000];
			for (int lang = 0; lang < table.Length; lang++)
			{
				table[lang] = shared;
			}
		}
		// Returning slot 0 lets callers write straight into the shared array, as in
		// SharedTable(itemTypeName)[12] = "Amulet".
		return table[0];
	}

	/// <summary>The town's texts: the stand, the merchant, the passers-by and townsfolk (their names
	/// and passerbyMeaninglessTalk lines), the heal lesson, the world map and the mentor's name.</summary>
	void TownTextSetup()
	{
		string[] texts = textValue[0];
		texts[22] = "Tutorial";
		texts[61] = "Not possible";
		texts[84] = "Stand";
		texts[85] = "The item does not fit into the inventory and stays on the stand.";
		texts[86] = "The stand holds no more of this item.";
		texts[87] = "This item cannot be put on a stand.";
		texts[88] = "Heal the two wounded guards: tap the heal potion in your quick slot.";
		texts[89] = "Both guards are healed. Follow Faber.";
		// The nine random names fill 92-100 in order.
		string[] randomNames = { "Hans", "Greta", "Otto", "Lena", "Karl", "Ida", "Bruno", "Frieda", "Emil" };
		for (int i = 0; i < randomNames.Length; i++)
		{
			texts[92 + i] = randomNames[i];
		}
		texts[197] = "Western Kingdoms";
		texts[198] = "Eastern Kingdoms";
		// The twenty kingdom names fill 201-220, after the two region titles at 197-198.
		string[] kingdoms = { "Ardenia", "Brightvale", "Calmoor", "Dunhelm", "Eastreach", "Falkmark", "Greywater", "Highcrest", "Ironwood", "Jadeport",
			"Kharos", "Lowmere", "Mistfall", "Northwatch", "Oakenshield", "Pyreholm", "Queensrest", "Redcliff", "Stormgate", "Thornwall" };
		for (int i = 0; i < kingdoms.Length; i++)
		{
			texts[201 + i] = kingdoms[i];
		}
		texts[301] = "Villager";
		texts[302] = "Royal Agent";
		texts[304] = "Scarecrow Seller";
		texts[651] = "Wounded Guard";
		// standingNames and standingNameTexts are paired by position, so both arrays must keep the
		// same length and order: 873 gets "Guard" and 949 gets "Trainee".
		int[] standingNames = { 873, 874, 875, 889, 890, 891, 892, 898, 899, 900, 901, 902, 906, 909, 910, 949 };
		string[] standingNameTexts = { "Guard", "Gatekeeper", "Village Chief", "Blacksmith", "Innkeeper", "Priest", "Old Sage", "Captain",
			"Weaponsmith", "Armourer", "Alchemist", "Merchant Guild Master", "Farmer", "Fisherman", "Woodcutter", "Trainee" };
		for (int i = 0; i < standingNames.Length; i++)
		{
			texts[standingNames[i]] = standingNameTexts[i];
		}

		// Only entry 0 is named here. "Faber" matches the name in the heal lesson's texts[89].
		string[] npcNames = npcName[0] ?? new string[100];
		npcNames[0] = "Faber";
		for (int lang = 0; lang < npcName.Length; lang++)
		{
			npcName[lang] = npcNames;
		}

		// This is normally where the 175-entry talk array, indices 0-174, is made, since this
		// setup reaches the table before the others.
		string[] talk = passerbyMeaninglessTalk[0] ?? new string[175];
		string[] lines = {
			// 0-12: a passer-by tapped again and again
			"Fine weather today.", "Hello there.", "Busy day at the market.", "Mind your step.", "Have we met?", "The bread is cheap today.",
			"You again?", "I am in a hurry.", "Do you want something?", "My feet hurt from walking.",
			"Please, let me be.", "That is enough talking.", "I have nothing more to say.",
			// 13-16: townsfolk
			"Good day to you.", "Stay safe out there.", "The roads are dangerous lately.", "Need something?",
			// 17-19: an informant who knows a helper
			"Psst! I know someone looking for work.", "Want a helper? I know just the one.", "A strong lad needs a master. Interested?",
		};
		// The twenty lines fill 0-19: passers-by 0-12, townsfolk 13-16, informants 17-19.
		for (int i = 0; i < lines.Length; i++)
		{
			talk[i] = lines[i];
		}
		talk[23] = "Suit yourself.";
		talk[24] = "Your loss.";
		talk[25] = "Maybe another time, then.";
		talk[29] = "A fine deal!";
		talk[30] = "Take good care of him.";
		talk[31] = "Pleasure doing business.";
		talk[32] = "He is yours now.";
		talk[33] = "I have heard where the orcs gather.";
		talk[34] = "Want to know where the next battle is?";
		talk[35] = "I know news of the front.";
		talk[39] = "Good luck in battle!";
		talk[40] = "Come back alive.";
		talk[41] = "May the gods guard you.";
		string[] buyLines = {
			// 42-44: looking at a stand
			"Oh, what is on that stand?", "Let me have a look.", "Something good for sale?",
			// 45-48: at the stand
			"Hmm, not bad.", "How much is this?", "I could use one of these.", "Looks well made.",
			// 49-52: too expensive
			"Too expensive!", "I cannot pay that much.", "Robbery!", "Maybe when it is cheaper.",
			// 53-56: already sold
			"Oh, it is gone.", "Someone was faster.", "Nothing left?", "Sold out already.",
			// 57-59: walks on
			"Not today.", "I will come back later.", "Just looking.",
		};
		// The eighteen stand lines fill 42-59 in order.
		for (int i = 0; i < buyLines.Length; i++)
		{
			talk[42 + i] = buyLines[i];
		}
		talk[119] = "Thank you! I feel much better.";
		talk[121] = "The pain is gone. Thanks, friend!";
		string[] standingLines = {
			// 142-150, 152-174: the townsfolk standing in the town (151 unused)
			"Keep the peace in town.", "Move along.", "The gate closes at night.", "Welcome to our town, young one!",
			"Business is good these days.", "Have you tried the smith's new blades?", "Prices are up again.",
			"The gods watch over us.", "Pray before a long journey.", null,
			"Steel must be struck while hot.", "A good blade needs good ore.", "Bring me iron and I will make you a sword.",
			"A room for the night?", "The stew is fresh today.", "Back in my day, orcs stayed in the hills.",
			"Patience is the best weapon.", "Recruits, fall in!", "Keep your shield up.", "The old fort is lost to the orcs.",
			"Armour saves lives.", "Potions, fresh potions!", "The guild buys at fair prices.", "The harvest looks good.",
			"The fish bite well today.", "The river is high this year.", "Fresh timber for sale.", "This axe never fails me.",
			"One, two! One, two!", "My arms are so tired.", "Again!", "Watch and learn.", "Practice makes perfect.",
		};
		// The thirty-three entries map to 142-174, the table's last index. The null at position 9
		// skips 151, which keeps whatever it held.
		for (int i = 0; i < standingLines.Length; i++)
		{
			if (standingLines[i] != null)
			{
				talk[142 + i] = standingLines[i];
			}
		}
		for (int lang = 0; lang < passerbyMeaninglessTalk.Length; lang++)
		{
			passerbyMeaninglessTalk[lang] = talk;
		}
	}

	/// <summary>The orc raid's bubbles (passerbyMeaninglessTalk 60-92, Event_OrcRaid.TalkProcessing):
	/// the townsfolk at the square, the player and the mentor, the orcs.</summary>
	void RaidTextSetup()
	{
		// Slot 0 already holds the table built by the town and mercenary setups, so these lines
		// join it.
		string[] talk = passerbyMeaninglessTalk[0] ?? new string[175];
		string[] lines = {
			// 60-62, 65-66: the townsfolk wait for the carriage; 63: they look at it; 64, 67-68: the player; 69: the mentor
			"Look, the carriage from the capital!", "Is it the cloth merchant again?", "What a fine day for the market!",
			"Who is in that carriage?", "Master, there is something odd about that carriage.",
			"The driver wears a deep hood.", "He has not moved at all...",
			"The doors are opening...", "Are those... orcs?", "Stay behind me!",
			// 70: an orc steps out; 71-76: the townsfolk flee
			"Hahaha! A square full of humans!", "Orcs! Orcs in the town!", "Run for your lives!",
			"Help! Somebody help us!", "The guards! Where are the guards?", "My children are at home!", "Don't let them catch you!",
			// 77-85: the orcs go at the townsfolk (81 their war cry)
			"Take everything!", "Leave no one standing!", "Smash it all!", "Where is the old smith?", "Waaagh!",
			"Get them, boys!", "Kill! Kill!", "Too slow, human!", "Burn it down!",
			// 86-92: the orcs turn to the mentor
			"That was too easy.", "There he is! The old smith!", "Faber, the master smith. We have looked for you.",
			"Our chief wants your hammer.", "Come with us, or this town burns.", "And the young one? Kill it?", "The old man first!",
		};
		for (int i = 0; i < lines.Length; i++)
		{
			// The thirty-three raid lines fill 60-92 in order, lines[0] at 60 and lines[32] at 92,
			// between the stand lines ending at 59 and the camp lines starting at 99.
			talk[60 + i] = lines[i];
		}
		for (int lang = 0; lang < passerbyMeaninglessTalk.Length; lang++)
		{
			passerbyMeaninglessTalk[lang] = talk;
		}
	}
}
