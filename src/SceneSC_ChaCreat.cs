/*
 * Drives the character creation screen. The player picks gender, hair style 1 to 16 and hair
 * colour 1 to 7, sees the result on a male or female base model, then names and saves the
 * character. Each selection method changes one field and calls ChaRenew, which swaps the visible
 * base, refreshes the labels and replaces the preview hair. ChaMakeConfirm opens the name panel;
 * ChaMakeYes validates and saves the name and model strings before moving to scene 4 at tutorial
 * step 1; ChaMakeNo closes the panel. The screen plays its own BGM while the shared sound manager
 * object is off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SceneSC_ChaCreat : MonoBehaviour
{
    public UIWidget blackBack;
    public UISprite blackBack_Sprite;

    public GameObject PC_Male_Base;
    public GameObject PC_Female_Base;

    /// <summary>
    /// Gender 0 is male and 1 is female; the value also indexes genderSelectSprites and
    /// PC_Male_Hair_Pos.
    /// </summary>
    private int nowSelectGender;
    private int nowSelectHairStyle;
    private int nowSelectHairColor;

    public UISprite[] genderSelectSprites;
    public UILabel hairStyleNameLabel;
    public UILabel hairColorNameLabel;
    public UILabel chaNameInfoLabel;

    public UISprite chaMakeConfirmSprite;
    public UILabel nameInputLabel;
    public UILabel nameMessageLabel;

    /// <summary>
    /// Holds the single preview hair instance, which ChaRenew destroys and replaces on every
    /// refresh.
    /// </summary>
    public GameObject chaHair;
    public GameObject[] PC_Male_Hair_Pos = new GameObject[2];

    private string hairInfo;

    private PCAction_Make maleAction;
    private PCAction_Make femaleAction;

    public GameObject mySoundObj;
    public AudioSource myAudioSource;

    private void Start()
    {
        // The shared sound manager object stays off for this screen and is turned back on only in
        // ChaMakeYes. Meanwhile this screen's own AudioSource plays the BGM.
        Single.Instance.playerPrefManager.soundManagerObj.SetActive(false);

        StartCoroutine(FadeOut());

        // The defaults are male, style 1 and colour 1, set before ChaRenew draws the first
        // preview.
        nowSelectGender = 0;
        nowSelectHairStyle = 1;
        nowSelectHairColor = 1;

        // Both bases get a PCAction_Make, so ChaRenew can call AniChange on whichever base is
        // shown.
        maleAction = PC_Male_Base.AddComponent<PCAction_Make>();
        maleAction.MeSetup();
        femaleAction = PC_Female_Base.AddComponent<PCAction_Make>();
        femaleAction.MeSetup();

        ChaRenew();
    }

    private void Update()
    {

    }

    public void GenderChange_Male()
    {
        // Reselecting the current gender returns early, which skips a needless hair reload.
        if (nowSelectGender == 0) { return; }
        nowSelectGender = 0;
        genderSelectSprites[0].gameObject.SetActive(true);
        genderSelectSprites[1].gameObject.SetActive(false);


        ChaRenew();
    }
    public void GenderChange_Female()
    {
        if (nowSelectGender == 1) { return; }
        nowSelectGender = 1;
        genderSelectSprites[0].gameObject.SetActive(false);
        genderSelectSprites[1].gameObject.SetActive(true);

        ChaRenew();
    }
    public void HairStyleChange_Left()
    {
        // Style stops at 1 and 16, and colour at 1 and 7. A press past either end does nothing and
        // skips ChaRenew.
        if (nowSelectHairStyle <= 1) { return; }
        nowSelectHairStyle--;
        ChaRenew();
        
    }
    public void HairStyleChange_Right()
    {
        if (nowSelectHairStyle >= 16) { return; }
        nowSelectHairStyle++;
        ChaRenew();
    }
    public void HairColorChange_Left()
    {
        if (nowSelectHairColor <= 1) { return; }
        nowSelectHairColor--;
        ChaRenew();
    }
    public void HairColorChange_Right()
    {
        if (nowSelectHairColor >= 7) { return; }
        nowSelectHairColor++;

        ChaRenew();
    }

    /// <summary>
    /// Rebuilds the preview from the three fields. Gender picks the active base and the name label
    /// text; the style and colour numbers form a Resources path. For example, male with style 3 and
    /// colour 5 loads ChaModeling/Head_HumanHair/Hair Male 3_5.
    /// </summary>
    private void ChaRenew()
    {
        string genderName = string.Empty;
        string hairStyleName = string.Empty;
        string hairColorName = string.Empty;

        switch (nowSelectGender)
        {
            case 0:
                PC_Male_Base.gameObject.SetActive(true);
                PC_Female_Base.gameObject.SetActive(false);
                genderName = "Hair Male ";
                chaNameInfoLabel.text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][264];
                maleAction.AniChange(0, 0f);

                break;

            case 1:
                PC_Male_Base.gameObject.SetActive(false);
                PC_Female_Base.gameObject.SetActive(true);
                genderName = "Hair Female ";
                chaNameInfoLabel.text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][265];
                femaleAction.AniChange(0, 0f);
                break;

            default:
                genderName = "Hair Male ";
                break;
        }

        hairStyleName = nowSelectHairStyle.ToString() + "_";

        // The style label is text entry 256 followed by the style number; the colour label uses
        // entries 257 to 263 for colours 1 to 7.
        hairStyleNameLabel.text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][256] + " " + nowSelectHairStyle.ToString();

        switch (nowSelectHairColor)
        {
            case 1:
                hairColorName = "Black";
                hairColorNameLabel.text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][257];
                break;
            case 2:
                hairColorName = "Blonde";
                hairColorNameLabel.text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][258];
                break;
            case 3:
                hairColorName = "Brown";
                hairColorNameLabel.text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][259];
                break;
            case 4:
                hairColorName = "Cyan";
                hairColorNameLabel.text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][260];
                break;
            case 5:
                hairColorName = "Grey";
                hairColorNameLabel.text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][261];
                break;
            case 6:
                hairColorName = "Purple";
                hairColorNameLabel.text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][262];
                break;
            case 7:
                hairColorName = "Red";
                hairColorNameLabel.text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][263];
                break;
            default:
                hairColorName = "Blonde";
                hairColorNameLabel.text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][257];
                break;
        }

        hairInfo = genderName + hairStyleName + nowSelectHairColor.ToString();

        // Resources.Load returns null when no prefab exists at the path, so every gender, style
        // and colour combination the buttons can reach needs a matching prefab.
        GameObject hairObj = Instantiate(Resources.Load("ChaModeling/Head_HumanHair/" + hairInfo, typeof(GameObject)) as GameObject, PC_Male_Hair_Pos[nowSelectGender].transform);

        switch (nowSelectGender)
        {
            case 0:
                hairObj.transform.localRotation = Quaternion.Euler(-90f, PC_Male_Base.transform.rotation.y, 0f);
                break;

            case 1:
                hairObj.transform.localRotation = Quaternion.Euler(-90f, PC_Female_Base.transform.rotation.y, 0f);
                break;
        }
        // The new hair is parented to the anchor indexed by gender and then moved to that anchor's
        // origin.
        hairObj.transform.localPosition = Vector3.zero;

        // The old hair is destroyed only after the new one exists, so one preview hair remains. On
        // the first call, chaHair holds whatever the scene assigned.
        Destroy(chaHair);
        chaHair = null;

        chaHair = hairObj;
    }
    
    /// <summary>
    /// Uses the same cover fade as the cutscene scenes: alpha drops 0.05 every 0.05 s, about one
    /// second from 1 to 0. The BGM loops on this screen's AudioSource once the cover is hidden.
    /// </summary>
    IEnumerator FadeOut()
    {
        blackBack.gameObject.SetActive(true);
        blackBack_Sprite.depth = 10000;
        blackBack.alpha = 1f;
        yield return new WaitForSeconds(0.1f);

        Single.Instance.gameManager.SceneSwapComplete();

        bool isgo = true;

        while (isgo)
        {
            blackBack.alpha -= 0.05f;

            yield return new WaitForSeconds(0.05f);

            if (blackBack.alpha <= 0f)
            {
                blackBack.alpha = 0f;
                isgo = false;
            }
        }

        blackBack.gameObject.SetActive(false);

        // BGM

        AudioClip bgm = null;

        bgm = Resources.Load("Sound/BGM/Go to Success_looped", typeof(AudioClip)) as AudioClip;

        myAudioSource.clip = bgm;
        myAudioSource.Play();

        yield return null;
    }

    /// <summary>
    /// Dims the screen with the cover at alpha 0.6 and prefills the name field with text 20 for
    /// male or 21 for female. It then clears the message and moves the confirm panel to the centre.
    /// </summary>
    public void ChaMakeConfirm()
    {
        blackBack.gameObject.SetActive(true);
        blackBack_Sprite.depth = 10000;
        blackBack.alpha = 0.6f;

        switch (nowSelectGender)
        {
            case 0:
                nameInputLabel.text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][20];
                break;
            case 1:
                nameInputLabel.text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][21];
                break;
        }

        nameMessageLabel.text = string.Empty;
        chaMakeConfirmSprite.transform.localPosition = Vector3.zero;
    }

    public void ChaMakeYes()
    {
        // Names must be 1 to 10 characters. An empty name shows text 196 and a longer one shows
        // text 195; in both cases the panel stays open.
        if(nameInputLabel.text.Length == 0)
        {
            nameMessageLabel.text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][196];
            return;
        }
        else if(nameInputLabel.text.Length > 10)
        {
            nameMessageLabel.text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][195];
            return;
        }

        string nowChaName = nameInputLabel.text;
        SPrefs.SetString("ChaName", nowChaName);
        // The panel closes once the name is saved, before the model strings are written.
        ChaMakeNo();

        // Gender is stored 1-based, so 0 becomes 1 and 1 becomes 2.
        string nowChaGender = (nowSelectGender + 1).ToString();
        string nowChaHair = nowSelectHairStyle.ToString();
        string nowChaHairColor = nowSelectHairColor.ToString();
        
        string equipItem = string.Empty;
        switch (nowSelectGender)
        {
            case 0:
                equipItem = ",23,1,1,";
                SPrefs.SetString("ChaEquipItemID", "0, 140, 0, 0, 0, 0, 0, 0");
                break;

            case 1:
                equipItem = ",20,1,1,";
                SPrefs.SetString("ChaEquipItemID", "0, 100, 0, 0, 0, 0, 0, 0");
                break;
        }

        // Saves 27 comma-separated values in the passer-by model layout, with headgear and beard
        // slots empty. For example, female with style 4 and colour 2 gives
        // 2,20,1,1,2,4,2,1,-1,0,0,-1,0,0,-1,0,0,1,-1,0,0,-1,0,0,-1,0,0.
        SPrefs.SetString("PlayerCharacterModeling", nowChaGender 
            + equipItem
            + nowChaGender + "," + nowChaHair + "," + nowChaHairColor + ",1,-1,0,0,-1,0,0,-1,0,0,1,-1,0,0,-1,0,0,-1,0,0");
        SPrefs.SetInt("PlayerCharacterGender", int.Parse(nowChaGender));

        // Sound control passes back from this screen's audio object to the shared sound manager
        // before the tutorial step is set to 1 and scene 4 loads.
        mySoundObj.SetActive(false);
        Single.Instance.playerPrefManager.soundManagerObj.SetActive(true);

        Single.Instance.gameManager.TutorialStepChange(1);

        Single.Instance.gameManager.SceneChange(4, true);
    }

    /// <summary>
    /// Hides the dimming cover and parks the panel off screen at x = 3000; ChaMakeYes also calls
    /// this after saving the name.
    /// </summary>
    public void ChaMakeNo()
    {
        blackBack.gameObject.SetActive(false);
        chaMakeConfirmSprite.transform.localPosition = new Vector3(3000f, 0f, 0f);
    }
}
