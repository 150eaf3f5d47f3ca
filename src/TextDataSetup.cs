using UnityEngine;

// The texts of TextData: registered in Single at Awake, one English text for each entry the game
// reads; every language slot shares them.
public partial class TextData
{
	void Awake()
	{
		Single.Instance.textData = this;
		TextDataSetup();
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
		texts[739] = "Notice";

		for (int lang = 0; lang < textValue.Length; lang++)
		{
			textValue[lang] = texts;
		}
	}
}
