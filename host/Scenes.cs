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
        SceneManager.RegisterScene("Scene_HomeManager", BuildHome);
        SceneManager.RegisterScene("E_Scene_FaberHome_1", BuildFaberHome);
        SceneManager.RegisterScene("Scene_PCHome0", BuildPCHome);
    }

    /// <summary>A world object at a place: what a tap or a script finds in the scene.</summary>
    private static GameObject Place(string name, Vector3 position, string tag = "Untagged")
    {
        GameObject g = new GameObject(name);
        g.transform.position = position;
        g.tag = tag;
        return g;
    }

    /// <summary>A station or door: ObjBaseInfo gives its kind and number.</summary>
    private static GameObject Station(string name, ObjBaseInfo.ObjType type, int num, Vector3 position)
    {
        GameObject g = Place(name, position);
        ObjBaseInfo info = g.AddComponent<ObjBaseInfo>();
        info.myObjType = type;
        info.myObjNum = num;
        return g;
    }

    /// <summary>Scene 4: the home manager, its station panels and the camera; the map comes additively.</summary>
    private static void BuildHome()
    {
        HomeManager home = Root<HomeManager>("HomeManager");
        InspectorFill.LeaveUnset(home, "faberHome", "nowSelectAnvilHitAction");
        home.pcStartTR = Place("PCStartPoint", new Vector3(0f, 0f, -3f)).transform;
        home.furnaceAction = Root<FurnaceAction>("FurnaceAction");
        home.lockerAction = Root<LockerAction>("LockerAction");
        home.ui_AnvilWorkbench = Root<UI_AnvilWorkbench>("UI_AnvilWorkbench");
        Place("Main Camera", new Vector3(0f, 12f, -10f), "MainCamera").AddComponent<Camera>();
    }

    /// <summary>The stations both home maps hold; the anvil is struck while crafting.</summary>
    private static void HomeStations()
    {
        Place("Ground", Vector3.zero, "Land");
        Station("Furnace", ObjBaseInfo.ObjType.furnace, 0, new Vector3(-6f, 0f, 4f));
        Station("Locker", ObjBaseInfo.ObjType.locker, 0, new Vector3(6f, 0f, 4f));
        GameObject anvil = Station("Anvil", ObjBaseInfo.ObjType.anvil, 0, new Vector3(-3f, 0f, 6f));
        anvil.tag = "Anvil";
        anvil.AddComponent<HitAction>();
        Station("Workbench", ObjBaseInfo.ObjType.workbench, 0, new Vector3(3f, 0f, 6f));
    }

    /// <summary>Scene 5, the mentor's home (tutorial): its layout follows the tutorial step.</summary>
    private static void BuildFaberHome()
    {
        HomeStations();
        SceneSC_FaberHome faberHome = Root<SceneSC_FaberHome>("SceneSC_FaberHome");
        faberHome.alcheTable = Station("AlcheTable", ObjBaseInfo.ObjType.alche, 0, new Vector3(0f, 0f, 7f));
        faberHome.table = Place("Table", new Vector3(0f, 0f, 3f));
        faberHome.door = Station("Door", ObjBaseInfo.ObjType.door, 0, new Vector3(0f, 0f, -8f));
    }

    /// <summary>Scene 8, the player's own home after the raid.</summary>
    private static void BuildPCHome()
    {
        HomeStations();
        Station("AlcheTable", ObjBaseInfo.ObjType.alche, 0, new Vector3(0f, 0f, 7f));
        Station("Forge", ObjBaseInfo.ObjType.forge, 0, new Vector3(-8f, 0f, 0f));
        Station("SkillStand", ObjBaseInfo.ObjType.skillStand, 0, new Vector3(8f, 0f, 0f));
        Station("Door_Town", ObjBaseInfo.ObjType.door, 0, new Vector3(0f, 0f, -8f));
        Station("Door_Cave", ObjBaseInfo.ObjType.door, 2, new Vector3(-8f, 0f, -8f));
        Station("Door_Hall", ObjBaseInfo.ObjType.door, 3, new Vector3(8f, 0f, -8f));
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
        InspectorFill.LeaveUnset(gameManager, "playerCharacter", "pcAction", "talkerPC", "mainCamera");
        BackEndManager backEndManager = Root<BackEndManager>("BackEndManager");
        gameManager.inventoryAction = Root<InventoryAction>("InventoryAction");
        gameManager.ui_quickSlot = Root<UI_QuickSlot>("UI_QuickSlot");
        gameManager.ui_PCState = Root<UI_PCState>("UI_PCState");
        gameManager.ui_Currency = Root<UI_Currenty>("UI_Currenty");
        gameManager.worldMapAction = Root<UI_WorldMap>("UI_WorldMap");
        backEndManager.ui_GameOption = Root<UI_GameOption>("UI_GameOption");
        Root<UI_InApp>("UI_InApp");
        backEndManager.ui_Question = Root<UI_Question>("UI_Question");
        backEndManager.ui_Question.nowQtype = -1;

        gameManager.npcAniClips = Clips("npcAni", 35);
        gameManager.talkFrameOrg = Prefab("UI/UI_TalkFrame");
        gameManager.pcTalkFrameOrg = Prefab("UI/UI_TalkFrame_PC");
        gameManager.pcTalkFrameOrg.AddComponent<UI_Talk>();
        gameManager.pcTalkFrameOrg.AddComponent<UIBillboard>();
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

    /// <summary>A prefab: an asset that runs nothing until it is instantiated.</summary>
    private static GameObject Prefab(string path)
    {
        return Resources.Load(path, typeof(GameObject)) as GameObject;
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
