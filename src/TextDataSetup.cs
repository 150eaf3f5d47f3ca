using UnityEngine;

// The texts of TextData: registered in Single at Awake, one English text for each entry the game
// reads; every language slot shares them.
public partial class TextData
{
	void Awake()
	{
		Single.Instance.textData = this;
		TextDataSetup();
		InventoryTextSetup();
		TownTextSetup();
	}

	void TextDataSetup()
	{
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
		texts[965] = "Quit the game?";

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
		if (table[0] == null)
		{
			string[] shared = new string[2000];
			for (int lang = 0; lang < table.Length; lang++)
			{
				table[lang] = shared;
			}
		}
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
		string[] randomNames = { "Hans", "Greta", "Otto", "Lena", "Karl", "Ida", "Bruno", "Frieda", "Emil" };
		for (int i = 0; i < randomNames.Length; i++)
		{
			texts[92 + i] = randomNames[i];
		}
		texts[197] = "Western Kingdoms";
		texts[198] = "Eastern Kingdoms";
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
		int[] standingNames = { 873, 874, 875, 889, 890, 891, 892, 898, 899, 900, 901, 902, 906, 909, 910, 949 };
		string[] standingNameTexts = { "Guard", "Gatekeeper", "Village Chief", "Blacksmith", "Innkeeper", "Priest", "Old Sage", "Captain",
			"Weaponsmith", "Armourer", "Alchemist", "Merchant Guild Master", "Farmer", "Fisherman", "Woodcutter", "Trainee" };
		for (int i = 0; i < standingNames.Length; i++)
		{
			texts[standingNames[i]] = standingNameTexts[i];
		}

		string[] npcNames = npcName[0] ?? new string[100];
		npcNames[0] = "Faber";
		for (int lang = 0; lang < npcName.Length; lang++)
		{
			npcName[lang] = npcNames;
		}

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
}
