// The scene table: for each scene the scripts at its root and the inspector values a job needs.
// Every other unset inspector reference gets a placeholder when the scene loads (the engine stand-in).
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scenes
{
    public const string Boot = "Boot";

    public static void Register()
    {
        SceneManager.RegisterScene(Boot, BuildBoot);
        SceneManager.RegisterScene("E_Scene_ChaMake", BuildChaMake);
        SceneManager.RegisterScene("Scene_HomeManager", () => Root<HomeManager>("HomeManager"));
    }

    /// <summary>A scene object carrying a script; it stands for the scene's object with its children,
    /// so the script finds the parts it looks up.</summary>
    private static T Root<T>(string name) where T : Component
    {
        return Placeholders.Make(name, 0).AddComponent<T>();
    }

    /// <summary>The objects that live through every scene, in the order their Awake must run.</summary>
    private static void BuildBoot()
    {
        PlayerPrefManager playerPrefManager = Root<PlayerPrefManager>("PlayerPrefManager");
        GameObject soundObj = new GameObject("SoundManager");
        soundObj.AddComponent<SoundManager>();
        soundObj.transform.parent = playerPrefManager.transform;
        playerPrefManager.soundManagerObj = soundObj;
        Root<GameData>("GameData");
        Root<TextData>("TextData");

        GameManager gameManager = Root<GameManager>("GameManager");
        Root<BackEndManager>("BackEndManager");
        gameManager.inventoryAction = Root<InventoryAction>("InventoryAction");
        gameManager.ui_quickSlot = Root<UI_QuickSlot>("UI_QuickSlot");
        gameManager.ui_PCState = Root<UI_PCState>("UI_PCState");
        gameManager.ui_Currency = Root<UI_Currenty>("UI_Currenty");
        gameManager.worldMapAction = Root<UI_WorldMap>("UI_WorldMap");
        Root<UI_GameOption>("UI_GameOption");
        Root<UI_InApp>("UI_InApp");
        Root<UI_Question>("UI_Question");

        gameManager.npcAniClips = Clips("npcAni", 35);
        gameManager.bottomBtnGroupObj = new GameObject[5];
        gameManager.blackBack = new GameObject("BlackBack");
        gameManager.blackBack.SetActive(false);
        gameManager.blackBack.transform.parent = gameManager.transform;
        gameManager.briefMessageObj = Hidden("BriefMessage", gameManager.transform);
        gameManager.briefTitleLabel = Label("Title_Label", gameManager.briefMessageObj);
        gameManager.briefTextLabel = Label("Text_Label", gameManager.briefMessageObj);
        gameManager.systemMessageObj = Hidden("SystemMessage", gameManager.transform);
        gameManager.systemTitleLabel = Label("Title_Label", gameManager.systemMessageObj);
        gameManager.systemTextLabel = Label("Text_Label", gameManager.systemMessageObj);
        gameManager.guideMessageObj = Hidden("GuideMessage", gameManager.transform);
        gameManager.guideMessageLabel = Label("Text_Label", gameManager.guideMessageObj);

        foreach (GameObject g in EngineLoop.AllObjects())
        {
            if (g.transform.parent == null)
            {
                Object.DontDestroyOnLoad(g);
            }
        }
    }

    private static GameObject Hidden(string name, Transform parent)
    {
        GameObject g = new GameObject(name);
        g.transform.parent = parent;
        g.SetActive(false);
        return g;
    }

    private static UILabel Label(string name, GameObject parent)
    {
        GameObject g = new GameObject(name);
        g.transform.parent = parent.transform;
        return g.AddComponent<UILabel>();
    }

    private static AnimationClip[] Clips(string prefix, int count)
    {
        AnimationClip[] clips = new AnimationClip[count];
        for (int i = 0; i < count; i++)
        {
            clips[i] = new AnimationClip { name = prefix + i };
        }
        return clips;
    }

    /// <summary>Scene 0, character creation.</summary>
    private static void BuildChaMake()
    {
        SceneSC_ChaCreat chaCreat = Root<SceneSC_ChaCreat>("SceneSC_ChaCreat");
        chaCreat.genderSelectSprites = new UISprite[2];
    }
}
