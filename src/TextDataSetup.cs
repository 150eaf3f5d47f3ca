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
}
