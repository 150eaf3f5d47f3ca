// The scene table: for each scene the scripts at its root and the inspector values a job needs.
// Every other unset inspector reference gets a placeholder when the scene loads (the engine stand-in).
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scenes
{
    public const string Boot = "Boot";
    /// The hero's own scene: no scene of the game holds HeroAction and MonAction.
    public const string HeroScene = "Scene_Hero";
    /// The plunder battle's scene: it has no scene number (GameData.sceneName), nothing loads it by one.
    public const string PlunderScene = "Scene_P_BattleManager";

    public static void Register()
    {
        SceneManager.RegisterScene(Boot, BuildBoot);
        SceneManager.RegisterScene("E_Scene_ChaMake", BuildChaMake);
        SceneManager.RegisterScene("Scene_HomeManager", BuildHome);
        SceneManager.RegisterScene("E_Scene_FaberHome_1", BuildFaberHome);
        SceneManager.RegisterScene("Scene_PCHome0", BuildPCHome);
        SceneManager.RegisterScene("Scene_Town", BuildTown);
        SceneManager.RegisterScene("E_Scene_OrcRaid", BuildOrcRaid);
        SceneManager.RegisterScene(HeroScene, BuildHero);
        SceneManager.RegisterScene("Scene_Camp", BuildCamp);
        SceneManager.RegisterScene("Scene_PCCamp0", BuildCave);
        SceneManager.RegisterScene("Scene_ResourceManager", BuildResource);
        SceneManager.RegisterScene("Scene_D_BattleManager", BuildDefense);
        for (int n = 1; n <= 20; n++)
        {
            SceneManager.RegisterScene("Defense" + n, BuildDefenseMap);
        }
        SceneManager.RegisterScene("Scene_ArenaManager", BuildArena);
        SceneManager.RegisterScene("Map_Arena0", BuildArenaMap);
        SceneManager.RegisterScene(PlunderScene, BuildPlunder);
        SceneManager.RegisterScene("Plunder001", BuildPlunderMap);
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
        // The furnace's notice holds its text, so hiding the notice hides the text.
        home.furnaceAction.notMakingInfoSprite = Hidden("NotMakingInfo", home.furnaceAction.transform);
        home.furnaceAction.notMakingInfoLabel = Label("notMakingInfoLabel", home.furnaceAction.notMakingInfoSprite);
        home.lockerAction = Root<LockerAction>("LockerAction");
        // The locker's tooltip, as the inventory's: layout 0 holds the info label, layout 1 the options.
        home.lockerAction.tooltipType0Obj = Hidden("TooltipType0", home.lockerAction.transform);
        home.lockerAction.tooltipItemInfoLabel0 = Label("tooltipItemInfoLabel0", home.lockerAction.tooltipType0Obj);
        home.lockerAction.tooltipType1Obj = Hidden("TooltipType1", home.lockerAction.transform);
        for (int i = 0; i < 4; i++)
        {
            home.lockerAction.itemOptionLabel[i] = Label("itemOptionLabel" + i, home.lockerAction.tooltipType1Obj);
        }
        home.ui_AnvilWorkbench = Root<UI_AnvilWorkbench>("UI_AnvilWorkbench");
        home.skillManageWidgetObj = Hidden("SkillManage", home.transform);
        home.skillListLabel = Label("skillListLabel", home.skillManageWidgetObj);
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

    /// <summary>Scene 1, the town: the town manager with its route points, the merchant (object type
    /// 24, which ObjBaseInfo.ObjType has no name for), ten stands (the save opens six), the heal
    /// lesson's mentor script and wounded guards, the townsfolk, a door home, the camera. The world map
    /// is the persistent one.</summary>
    private static void BuildTown()
    {
        Place("Ground", Vector3.zero, "Land");
        Place("Main Camera", new Vector3(0f, 15f, -15f), "MainCamera").AddComponent<Camera>();
        Station("Door_Home", ObjBaseInfo.ObjType.door, 1, new Vector3(-20f, 0f, -12f));

        TownManager town = Root<TownManager>("TownManager");
        InspectorFill.LeaveUnset(town, "passerbyHuman", "passerbyHumanAction", "passerbyOrc", "passerbyOrcAction", "slaveAction", "tutoHealEff", "tutoHealEffPS", "uiWorldMap");
        // Gates 0-5 and 9-12 (west, east, north), stand fronts 6-8 and 16-21, crossings 13-15.
        float[,] points = { { -25f, -8f }, { -25f, 0f }, { -25f, 8f }, { 25f, -8f }, { 25f, 0f }, { 25f, 8f },
            { -9f, 0f }, { 3f, 0f }, { 7f, 0f }, { -5f, 20f }, { 0f, 20f }, { 5f, 20f }, { 0f, -20f },
            { -3f, 10f }, { 3f, 10f }, { 8f, 10f }, { -5f, 0f }, { 11f, 0f }, { -1f, 0f }, { -6f, 6f }, { 0f, 6f }, { 6f, 6f } };
        for (int i = 0; i < 22; i++)
        {
            town.movePointTR[i] = Place("MovePoint" + i, new Vector3(points[i, 0], 0f, points[i, 1])).transform;
        }
        for (int i = 0; i < 12; i++)
        {
            town.slaveHoldTR[i] = Place("SlaveHoldPoint" + i, new Vector3(-14f + i * 2f, 0f, -14f)).transform;
        }
        for (int i = 0; i < 10; i++)
        {
            GameObject stand = Station("Stand" + (i + 1), ObjBaseInfo.ObjType.stand, i, new Vector3(-10f + i * 4f, 0f, 3f));
            StandInfo standInfo = stand.AddComponent<StandInfo>();
            standInfo.sellInfoWidgetObj = new GameObject("SellInfo");
            standInfo.sellInfoWidgetObj.transform.parent = stand.transform;
            standInfo.sellItemNameLabel = Label("sellItemNameLabel", standInfo.sellInfoWidgetObj);
            standInfo.sellItemNumLabel = Label("sellItemNumLabel", standInfo.sellInfoWidgetObj);
            standInfo.sellItemPriceLabel = Label("sellItemPriceLabel", standInfo.sellInfoWidgetObj);
            town.standInfo[i] = standInfo;
        }
        town.sellItemNPCObj = Station("Merchant", (ObjBaseInfo.ObjType)24, 0, new Vector3(-12f, 0f, -6f));
        town.ui_stand = Root<UI_Stand>("UI_Stand");
        town.tutorial_Town = Root<Tutorial_Town>("Tutorial_Town");
        for (int i = 0; i < 2; i++)
        {
            town.tutoNpc[i] = Place("WoundedGuard" + (i + 1), new Vector3(-2f - i * 1.5f, 0f, -8f - i * 0.5f));
            town.tutoNpc[i].AddComponent<Animation>();
            town.tutoNPCAction[i] = town.tutoNpc[i].AddComponent<NormalNPCAction>();
        }

        Townsperson("VillageChief", 2, 2, new Vector3(12f, 0f, -6f));
        Townsperson("Guard", 0, 0, new Vector3(-22f, 0f, -3f));
        Townsperson("Innkeeper", 4, 5, new Vector3(14f, 0f, -10f));
        GameObject talker = Place("Spectator1", new Vector3(16f, 0f, 12f));
        talker.AddComponent<Animation>();
        talker.AddComponent<SpectatorAction>().actionType = SpectatorAction.MyActionType.talking;
        GameObject watcher = Place("Spectator2", new Vector3(17f, 0f, 13f));
        watcher.AddComponent<Animation>();
        watcher.AddComponent<SpectatorAction>().actionType = SpectatorAction.MyActionType.watching;
        Place("Couple", new Vector3(-16f, 0f, 10f)).AddComponent<TalkAction>();
        Place("Cart", new Vector3(-15f, 0f, 14f)).AddComponent<BoxMove>();
    }

    /// <summary>Scenes 3 and 9, the camp: its manager, a chair and a standing point for each of the
    /// twelve mercenary slots, the package box, the door home, the camp's panels and the camera.</summary>
    private static void BuildCamp()
    {
        Place("Ground", Vector3.zero, "Land");
        Place("Main Camera", new Vector3(0f, 12f, -12f), "MainCamera").AddComponent<Camera>();
        Station("Door_Home", ObjBaseInfo.ObjType.door, 1, new Vector3(0f, 0f, -10f));
        Station("PackageBox", ObjBaseInfo.ObjType.packageBox, 0, new Vector3(9f, 0f, -6f));

        PCCampManager camp = Root<PCCampManager>("PCCampManager");
        InspectorFill.LeaveUnset(camp, "slaveAction");
        camp.pcStartTR = Place("PCStartPoint", new Vector3(0f, 0f, -7f)).transform;
        for (int i = 0; i < 12; i++)
        {
            camp.chairTR[i] = Place("Chair" + i, new Vector3(-11f + i * 2f, 0f, 8f)).transform;
            camp.idlePointTR[i] = Place("MercenaryPoint" + i, new Vector3(-11f + i * 2f, 0f, 2f)).transform;
        }
    }

    /// <summary>Scene 9, the cave: the camp with the resource nodes the player gathers from.</summary>
    private static void BuildCave()
    {
        BuildCamp();
        ResourceNodes(new Vector3(-6f, 0f, -3f), new Vector3(6f, 0f, -3f));
    }

    /// <summary>Scene 6, the pub and trading hall: the resource manager; the pub master, the golden
    /// bell and the round's path past the six seats that make the pub's mercenaries; the fame shops
    /// (object types 11-15), relic dealers (16-20), gold change (21) and item shops (22-23); a stone and
    /// a tree in the yard with the tutorial's pointer; the door home and the camera.</summary>
    private static void BuildResource()
    {
        Place("Ground", Vector3.zero, "Land");
        Place("Main Camera", new Vector3(0f, 12f, -14f), "MainCamera").AddComponent<Camera>();
        Station("Door_Home", ObjBaseInfo.ObjType.door, 1, new Vector3(0f, 0f, -12f));

        ResourceManager resource = Root<ResourceManager>("ResourceManager");
        resource.pcStartTR = Place("PCStartPoint", new Vector3(0f, 0f, -9f)).transform;
        resource.goldenBellPrice = 100;
        resource.goldChangeNeedGem = 10;
        resource.tutoFinger8 = Place("TutoFinger8", new Vector3(-4f, 2f, 12f));

        Station("GoldenBell", ObjBaseInfo.ObjType.goldenBell, 0, new Vector3(0f, 0f, 7f));
        resource.pubMaster = Place("PubMaster", new Vector3(3f, 0f, 8f)).AddComponent<MoveAndTalkUnit>();
        resource.pubMaster.myName = 890;
        float[,] round = { { -5f, 5f }, { -5f, 1.5f }, { 0f, 1.5f }, { 5f, 1.5f }, { 5f, 6f }, { 3f, 8f } };
        for (int i = 0; i < 6; i++)
        {
            resource.pubMaster.movingPoint[i] = Place("PubMasterPoint" + i, new Vector3(round[i, 0], 0f, round[i, 1])).transform;
        }
        resource.mercenaryMaker = new MercenaryMaker[6];
        for (int i = 0; i < 6; i++)
        {
            resource.mercenaryMaker[i] = Place("PubSeat" + i, new Vector3(-6f + (i / 2) * 5f + (i % 2) * 2f, 0f, 3f)).AddComponent<MercenaryMaker>();
            resource.mercenaryMaker[i].myNum = i;
        }

        string[] fameShops = { "FameShop_Weapon", "FameShop_Clothes", "FameShop_Helmet", "FameShop_Amulet", "FameShop_Scroll" };
        for (int i = 0; i < 5; i++)
        {
            Station(fameShops[i], (ObjBaseInfo.ObjType)(11 + i), 0, new Vector3(-14f, 0f, -8f + i * 4f));
            Station("RelicDealer" + i, (ObjBaseInfo.ObjType)(16 + i), 0, new Vector3(14f, 0f, -8f + i * 4f));
        }
        Station("GoldChange", (ObjBaseInfo.ObjType)21, 0, new Vector3(-8f, 0f, -11f));
        Station("ItemShop_Gold", (ObjBaseInfo.ObjType)22, 0, new Vector3(6f, 0f, -11f));
        Station("ItemShop_Gem", (ObjBaseInfo.ObjType)23, 0, new Vector3(10f, 0f, -11f));
        ResourceNodes(new Vector3(-8f, 0f, 12f), new Vector3(-4f, 0f, 12f));
    }

    /// <summary>A stone and a tree: ResourceRegenControl makes each node from its prefab at its point
    /// and grows a used-up one back after regenTime seconds.</summary>
    private static void ResourceNodes(Vector3 stone_pos, Vector3 tree_pos)
    {
        ResourceRegenControl regen = Place("ResourceRegenControl", Vector3.zero).AddComponent<ResourceRegenControl>();
        regen.resourceOrg = new[] { ResourcePrefab("Stone", ResourAction.ResourceType.stone), ResourcePrefab("Tree", ResourAction.ResourceType.tree_standard) };
        regen.resourcePoint = new[] { Place("StonePoint", stone_pos).transform, Place("TreePoint", tree_pos).transform };
        regen.regenTime = 20f;
    }

    /// <summary>A resource node's prefab: its kind and its hit reaction.</summary>
    private static GameObject ResourcePrefab(string name, ResourAction.ResourceType type)
    {
        GameObject prefab = Prefab("Resource/" + name);
        ResourAction node = prefab.GetComponent<ResourAction>();
        node.myResourceType = type;
        InspectorFill.LeaveUnset(node, "myControler", "myTr");
        InspectorFill.LeaveUnset(prefab.GetComponent<HitAction>(), "myTr");
        return prefab;
    }

    /// <summary>A townsperson standing in the town and talking when tapped.</summary>
    private static void Townsperson(string name, int name_type, int talk_type, Vector3 position)
    {
        StandingNPC npc = Place(name, position).AddComponent<StandingNPC>();
        npc.myNameType = name_type;
        npc.myTalkType = talk_type;
        npc.baseActionType = 2;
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
        InventoryPanels(gameManager.inventoryAction);
        gameManager.ui_quickSlot = Root<UI_QuickSlot>("UI_QuickSlot");
        gameManager.ui_PCState = Root<UI_PCState>("UI_PCState");
        gameManager.ui_Currency = Root<UI_Currenty>("UI_Currenty");
        gameManager.worldMapAction = WorldMap();
        backEndManager.ui_GameOption = Root<UI_GameOption>("UI_GameOption");
        Root<UI_InApp>("UI_InApp");
        backEndManager.ui_Question = Root<UI_Question>("UI_Question");
        backEndManager.ui_Question.nowQtype = -1;

        // Clip 37 carries the pub master's bowl; PCAction sets the speed of its swings by the names.
        gameManager.npcAniClips = Clips("npcAni", 38);
        gameManager.npcAniClips[9].name = "Chop Tree";
        gameManager.npcAniClips[19].name = "Take Damage";
        gameManager.npcAniClips[20].name = "Die";
        gameManager.npcAniClips[21].name = "Melee Right Attack 01";
        gameManager.npcAniClips[22].name = "Melee Right Attack 02";
        // The defense's enemies swing, shoot and cast by these (NPCAction: 21-23, 24-25, 26-27, 28, 29-31).
        string[] npcAttacks = { "Melee Right Attack 03", "Left Punch Attack", "Melee Left Attack 01", "TH Sword Melee Attack 01",
            "TH Sword Melee Attack 02", "Crossbow Shoot Attack", "Fly Melee Right Attack 01", "Fly Melee Right Attack 02", "Fly Melee Right Attack 03" };
        for (int i = 0; i < npcAttacks.Length; i++)
        {
            gameManager.npcAniClips[23 + i].name = npcAttacks[i];
        }
        // The orcs' attack clips, which their code also plays by name.
        gameManager.orkAniClips = Clips("orkAni", 27);
        string[] orkAttacks = { "Melee Right Attack 02", "Melee Right Attack 03", "Left Punch Attack", "Melee Left Attack 01",
            "TH Sword Melee Attack 01", "TH Sword Melee Attack 02" };
        for (int i = 0; i < orkAttacks.Length; i++)
        {
            gameManager.orkAniClips[4 + i].name = orkAttacks[i];
        }
        gameManager.orkAniClips[11].name = "Right Punch Attack";
        // The arena's fighters flinch with clip 17, whose speed they set by its name.
        gameManager.orkAniClips[17].name = "Take Damage";
        // The defense's mercenaries use the same clips (MercenaryAction: up to 25), and these by name.
        string[] mercenaryAttacks = { "Melee Right Attack 01", "Crossbow Attack", "Longbow Shoot Attack 01", "Fly Cast Spell 02",
            "Fly Melee Right Attack 01", "Fly Melee Right Attack 02", "Fly Melee Right Attack 03", "Die" };
        for (int i = 0; i < mercenaryAttacks.Length; i++)
        {
            gameManager.orkAniClips[19 + i].name = mercenaryAttacks[i];
        }
        gameManager.bloods = new Sprite[4];
        gameManager.talkFrameOrg = Prefab("UI/UI_TalkFrame");
        gameManager.pcTalkFrameOrg = Prefab("UI/UI_TalkFrame_PC");
        gameManager.slaveInfoUIOrg = Prefab("UI/UI_SlaveInfo");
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
        gameManager.talkEventWidgetObj = Hidden("TalkEvent", gameManager.transform);
        gameManager.talkNameLabel = Label("Name_Label", gameManager.talkEventWidgetObj);
        gameManager.talkTextLabel = Label("Text_Label", gameManager.talkEventWidgetObj);
        gameManager.pcSkillEff_O = new GameObject[8];
        DefensePrefabs(gameManager);
        PlunderPrefabs(gameManager);

        foreach (GameObject g in EngineLoop.AllObjects())
        {
            if (g.transform.parent == null)
            {
                Object.DontDestroyOnLoad(g);
            }
        }
    }

    /// <summary>The prefabs the defense battle builds its units, shots, effects and loot from: the
    /// enemies' HP bar (found by its name), the bolt and the two magic shots, the melee hit effects,
    /// the mercenaries' sixteen skill effects, the pools of the player's scroll effects (heals 0-2,
    /// the area heal one per mercenary; the mercenaries make their own buff effects 3-7) and a
    /// treasure box for each grade; and the HUD's four buff icons with their time left.</summary>
    private static void DefensePrefabs(GameManager gameManager)
    {
        gameManager.buffIconBackObj = new GameObject[4];
        gameManager.buffTimeLabel = new UILabel[4];
        gameManager.monHPSlider = Prefab("UI/UI_MonHPSlider");
        gameManager.bulletObj = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            gameManager.bulletObj[i] = Prefab("Battle/Bullet" + i);
            gameManager.bulletObj[i].GetComponent<BulletAction>().myBulletType = i < 2 ? BulletAction.BulletType.crossbow : BulletAction.BulletType.magic;
        }
        gameManager.meleeHitEffObj = new GameObject[4];
        gameManager.skillEffOrigne = new GameObject[16];
        gameManager.pcSkillEffMakeNum = new[] { 2, 2, -1, 0, 0, 0, 0, 0 };
        gameManager.treasureBox = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            gameManager.treasureBox[i] = Prefab("Battle/TreasureBox" + i);
            gameManager.treasureBox[i].GetComponent<TreasureBoxAction>().myGrade = i;
        }
    }

    /// <summary>The plunder battle's orcs by orc number (GameManager.Orcs; orcData gives their class and
    /// skills): each with the Animation and agent its script takes and the weapon it carries.</summary>
    private static void PlunderPrefabs(GameManager gameManager)
    {
        OrcAction.WeaponType[] weapons = { OrcAction.WeaponType.meleeWeapon_right, OrcAction.WeaponType.meleeWeapon_right,
            OrcAction.WeaponType.meleeWeapon_twoHand, OrcAction.WeaponType.crossbow, OrcAction.WeaponType.meleeWeapon_both,
            OrcAction.WeaponType.meleeWeapon_twoHand, OrcAction.WeaponType.staff, OrcAction.WeaponType.meleeWeapon_both };
        gameManager.Orcs = new GameObject[8];
        for (int i = 0; i < 8; i++)
        {
            gameManager.Orcs[i] = Prefab("Battle/Orc" + i);
            gameManager.Orcs[i].GetComponent<Animation>();
            gameManager.Orcs[i].GetComponent<UnityEngine.AI.NavMeshAgent>();
            OrcAction orc = gameManager.Orcs[i].GetComponent<OrcAction>();
            InspectorFill.LeaveUnset(orc, "myTarget_Action", "myNpcAction");
            orc.myWeaponType = weapons[i];
        }
    }

    /// <summary>The inventory's tooltip holds its info label in layout 0 and its option labels in
    /// layout 1, and the delete question holds its count, so hiding a group hides its labels.</summary>
    private static void InventoryPanels(InventoryAction inventory)
    {
        inventory.tooltipType0Obj = Hidden("TooltipType0", inventory.transform);
        inventory.tooltipItemInfoLabel0 = Label("tooltipItemInfoLabel0", inventory.tooltipType0Obj);
        inventory.tooltipType1Obj = Hidden("TooltipType1", inventory.transform);
        for (int i = 0; i < 4; i++)
        {
            inventory.itemOptionLabel[i] = Label("itemOptionLabel" + i, inventory.tooltipType1Obj);
        }
        inventory.dellCheckPanelObj = Hidden("DellCheckPanel", inventory.transform);
        inventory.dellItemNumLabel = Label("dellItemNumLabel", inventory.dellCheckPanelObj);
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

    /// <summary>The world map: its kingdom pages, each kingdom button holding its name, the panel of the
    /// chosen area with its stages, and the button to the resource yard (GotoResource).</summary>
    private static UI_WorldMap WorldMap()
    {
        UI_WorldMap worldMap = Root<UI_WorldMap>("UI_WorldMap");
        WorldControlManager pages = Root<WorldControlManager>("WorldControlManager");
        pages.transform.parent = worldMap.transform;
        worldMap.worldControlManager = pages;
        pages.mapName_Label = Label("mapName_Label", pages.gameObject);
        for (int i = 0; i < 20; i++)
        {
            GameObject kingdom = new GameObject("Kingdom" + i);
            kingdom.transform.parent = pages.transform;
            pages.kingdom_Buttons[i] = kingdom.AddComponent<UIButton>();
            pages.kingdomName_Labels[i] = Label("kingdomName_Label" + i, kingdom);
        }
        worldMap.areaInfoWidgetObj = Hidden("AreaInfo", worldMap.transform);
        worldMap.areaNameLabel = Label("areaNameLabel", worldMap.areaInfoWidgetObj);
        for (int i = 0; i < 5; i++)
        {
            worldMap.stageLevelLabel[i] = Label("stageLevelLabel" + i, worldMap.areaInfoWidgetObj);
        }
        worldMap.selectStageLabel = Label("selectStageLabel", worldMap.areaInfoWidgetObj);
        GameObject yard = new GameObject("ResourceYardButton");
        yard.transform.parent = worldMap.transform;
        yard.AddComponent<UIButton>();
        return worldMap;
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

    /// <summary>Scene 7, the orc raid that ends the tutorial: the event with its banner, fades and
    /// skip button; eight townsfolk (NPCAction) at the square, the carriage with its hooded orc driver
    /// (OrcNPCAction) and the four orcs (OrcAction) come in it, each going for two of the townsfolk;
    /// the five points the townsfolk flee to, the player's way out and the camera.</summary>
    private static void BuildOrcRaid()
    {
        Place("Ground", Vector3.zero, "Land");
        Place("Main Camera", new Vector3(0f, 15f, -15f), "MainCamera").AddComponent<Camera>();

        Event_OrcRaid raid = Root<Event_OrcRaid>("Event_OrcRaid");
        raid.carriageTr = Place("Carriage", new Vector3(11f, 0f, 8f)).transform;
        raid.pcRunPoint = Place("PCRunPoint", new Vector3(-20f, 0f, -12f)).transform;
        float[,] flee = { { -14f, -10f }, { -16f, 6f }, { 2f, -16f }, { -6f, 16f }, { 16f, -14f } };
        for (int i = 0; i < 5; i++)
        {
            raid.runAwayPoint[i] = Place("RunAwayPoint" + i, new Vector3(flee[i, 0], 0f, flee[i, 1])).transform;
        }
        float[,] folk = { { 1f, 2f }, { 2.5f, 3f }, { 3.5f, 1.5f }, { 0f, 5f }, { 5f, 4.5f }, { -2f, 3f }, { 6f, 0f }, { -3f, 6f } };
        NPCAction.IdleType[] idle = { NPCAction.IdleType.hold_talk_1, NPCAction.IdleType.hold_talk_2, NPCAction.IdleType.hold_talk_3,
            NPCAction.IdleType.hold_idle_1, NPCAction.IdleType.hold_idle_2, NPCAction.IdleType.hold_work_1,
            NPCAction.IdleType.hold_sitting, NPCAction.IdleType.hold_idle_1 };
        for (int i = 0; i < 8; i++)
        {
            GameObject townsfolk = Unit("Townsfolk" + (i + 1), new Vector3(folk[i, 0], 0f, folk[i, 1]));
            raid.npcAction[i] = townsfolk.AddComponent<NPCAction>();
            raid.npcAction[i].myIdleType = idle[i];
            raid.npcAction[i].holdActionDelayTime = new float[] { 3f, 2f };
        }
        Unit("CarriageDriver", new Vector3(11f, 0f, 10f)).AddComponent<OrcNPCAction>().myIdleType = OrcNPCAction.IdleType.hold_sitting;

        OrcAction.WeaponType[] weapons = { OrcAction.WeaponType.meleeWeapon_right, OrcAction.WeaponType.meleeWeapon_twoHand,
            OrcAction.WeaponType.meleeWeapon_both, OrcAction.WeaponType.meleeWeapon_right };
        for (int i = 0; i < 4; i++)
        {
            OrcAction orc = Unit("Orc" + (i + 1), new Vector3(11f + i % 2, 0f, 7f + i)).AddComponent<OrcAction>();
            InspectorFill.LeaveUnset(orc, "myTarget_Action", "myNpcAction");
            orc.myWeaponType = weapons[i];
            orc.maxTarget = 2;
            orc.myNpcAction[0] = raid.npcAction[2 * i];
            orc.myNpcAction[1] = raid.npcAction[2 * i + 1];
            raid.orcAction[i] = orc;
        }
    }

    /// <summary>A character placed in a scene, with its Animation and NavMeshAgent.</summary>
    private static GameObject Unit(string name, Vector3 position, string tag = "Untagged")
    {
        GameObject g = Place(name, position, tag);
        g.AddComponent<Animation>();
        g.AddComponent<UnityEngine.AI.NavMeshAgent>();
        return g;
    }

    /// <summary>The hero's own scene (HeroScene): the hero with its clips, its search sphere and its
    /// melee hit trigger, three monsters near it and the crystal the monsters go for.</summary>
    private static void BuildHero()
    {
        Place("Ground", Vector3.zero, "Land");
        Place("Main Camera", new Vector3(0f, 12f, -10f), "MainCamera").AddComponent<Camera>();
        Place("Crystal", new Vector3(0f, 0f, -8f), "Crystal");

        GameObject hero = Unit("Hero", Vector3.zero);
        hero.AddComponent<HeroAnimation>().heroAniClips = Named("idle", "walk", "attack_1", "attack_2", "attack_3", "death");
        HeroAction heroAction = hero.AddComponent<HeroAction>();
        InspectorFill.LeaveUnset(heroAction, "targetMon");
        heroAction.myHeroNum = HeroType.heroMainMan;
        heroAction.heroMaxTarNum = 2;
        heroAction.mySearchColl = hero.AddComponent<SphereCollider>();
        heroAction.mySearchColl.isTrigger = true;
        GameObject hit = Place("HitColl", Vector3.zero);
        hit.transform.parent = hero.transform;
        SphereCollider hitColl = hit.AddComponent<SphereCollider>();
        hitColl.isTrigger = true;
        hitColl.radius = 1f;
        heroAction.myHitObjTr = hit.transform;
        heroAction.myHitAction = hit.AddComponent<HeroHitColl>();

        float[,] monsters = { { 3f, 2f }, { -2f, 4f }, { 1f, -3f } };
        MonsterRelease release = Root<MonsterRelease>("MonsterRelease");
        release.monsters = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject monster = release.monsters[i] = Unit("Monster" + (i + 1), new Vector3(monsters[i, 0], 0f, monsters[i, 1]), "Monster");
            monster.AddComponent<CapsuleCollider>();
            MonAction mon = monster.AddComponent<MonAction>();
            mon.maxHP = 100;
            AnimationClip[] clips = Named("Idle", "Walk", "Attack", "Hit", "Die");
            mon.anim = new MonAction.Anim { idle = clips[0], walk = clips[1], attack = clips[2], hit = clips[3], die = clips[4] };
        }
    }

    /// <summary>Switches the hero scene's monsters on once they have started (MonAction hides itself at
    /// the end of its Start), as the scene's own spawning would.</summary>
    private class MonsterRelease : MonoBehaviour
    {
        public GameObject[] monsters;

        void Update()
        {
            foreach (GameObject monster in monsters) monster.SetActive(true);
            Destroy(this);
        }
    }

    /// <summary>Clips with the names the scripts play them by.</summary>
    private static AnimationClip[] Named(params string[] names)
    {
        AnimationClip[] clips = new AnimationClip[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            clips[i] = new AnimationClip { name = names[i] };
        }
        return clips;
    }

    /// <summary>Scene 10, the defense battle: its manager with the crystal it guards (the maps mark
    /// where it stands), the battle UI with the end-of-battle countdown and the wave, boss and loot
    /// panels, and the camera; the map "Defense" + n comes additively.</summary>
    private static void BuildDefense()
    {
        Place("Main Camera", new Vector3(0f, 15f, -14f), "MainCamera").AddComponent<Camera>();

        Defense_BattleManager battle = Root<Defense_BattleManager>("Defense_BattleManager");
        InspectorFill.LeaveUnset(battle, "mercenaryObj", "mercenaryAction");
        battle.cristalAction = Place("Cristal", Vector3.zero).AddComponent<CristalAction>();

        Defense_BattleUIManager ui = Root<Defense_BattleUIManager>("Defense_BattleUIManager");
        ui.gotoHomeCountWidgetObj = Hidden("GotoHomeCount", ui.transform);
        ui.countMessageLabel = Label("countMessageLabel", ui.gotoHomeCountWidgetObj);
        ui.gotoHomeCountLabel = Label("gotoHomeCountLabel", ui.gotoHomeCountWidgetObj);
        ui.ui_BattleInfo = Place("UI_BattleInfo", Vector3.zero).AddComponent<UI_BattleInfo>();
        ui.ui_BattleInfo.transform.parent = ui.transform;
        ui.ui_BattleInfo.myTr = ui.ui_BattleInfo.transform;
        ui.ui_BattleInfo.mainDpsLabel = Label("mainDpsLabel", ui.ui_BattleInfo.gameObject);
        ui.ui_BattleInfo.hightDpsLabel = Label("hightDpsLabel", ui.ui_BattleInfo.gameObject);
        ui.ui_BattleInfo.everageHpsLabel = Label("everageHpsLabel", ui.ui_BattleInfo.gameObject);
        ui.bossHPSliderObj = Hidden("BossHP", ui.transform);
        ui.bossHPSlider = new GameObject("bossHPSlider").AddComponent<UISlider>();
        ui.bossHPSlider.transform.parent = ui.bossHPSliderObj.transform;
        ui.needItemGetBackObj = Hidden("NeedItemGetBack", ui.transform);
        ui.needItemSlotGroupObj = Hidden("NeedItemSlotGroup", ui.needItemGetBackObj.transform);
        for (int i = 0; i < 3; i++)
        {
            ui.needItemGetSlotTr[i] = new GameObject("NeedItemSlot" + i).transform;
            ui.needItemGetSlotTr[i].parent = ui.needItemSlotGroupObj.transform;
            ui.needItemGetNumLabel[i] = Label("needItemGetNumLabel" + i, ui.needItemGetSlotTr[i].gameObject);
        }
        ui.equipGetBackObj = Hidden("EquipGetBack", ui.transform);
        ui.equipItemSlotGroupObj = Hidden("EquipItemSlotGroup", ui.equipGetBackObj.transform);
        ui.equipItemNameLabel = Label("equipItemNameLabel", ui.equipItemSlotGroupObj);
    }

    /// <summary>A defense map ("Defense" + n): the ground, the layout tagged MapInfo with the crystal's
    /// stand, the boss prefabs, the player's and the twelve mercenaries' start points in a line before
    /// the crystal and the three points the waves enter by, and the camera's view.</summary>
    private static void BuildDefenseMap()
    {
        Place("Ground", Vector3.zero, "Land");
        MapInfo_D map = Place("MapInfo", Vector3.zero, "MapInfo").AddComponent<MapInfo_D>();
        map.cristal = Place("CristalStand", Vector3.zero).transform;
        map.Npcs = new GameObject[12];
        map.npcMakePos = Place("NpcMakePoint", new Vector3(0f, 0f, 30f)).transform;
        map.PCStartPoint = Place("PCStartPoint", new Vector3(0f, 0f, -3f)).transform;
        map.mercenaryStarPoint = new Transform[12];
        for (int i = 0; i < 12; i++)
        {
            map.mercenaryStarPoint[i] = Place("MercenaryStartPoint" + i, new Vector3(-11f + i * 2f, 0f, 4f)).transform;
        }
        map.waveStartPoint = new[] { new Vector3(-10f, 0f, 22f), new Vector3(0f, 0f, 24f), new Vector3(10f, 0f, 22f) };
    }

    /// <summary>Scene 2, the arena: its manager with the end-of-battle panels, the battle manager and the
    /// camera; the map "Map_Arena" + n comes additively.</summary>
    private static void BuildArena()
    {
        Place("Main Camera", new Vector3(0f, 12f, -12f), "MainCamera").AddComponent<Camera>();
        ArenaManager arena = Root<ArenaManager>("ArenaManager");
        Root<BattleManager>("BattleManager");
        // Each fighter's slot on the result and statistics panels holds its parts, so an empty slot
        // hides them.
        for (int i = 0; i < 6; i++)
        {
            GameObject slot = arena.geSlaveInfoObj[i] = new GameObject("geSlaveInfoObj" + i);
            slot.transform.parent = arena.transform;
            arena.geSlaveClassIconSprite[i] = Widget<UISprite>("geSlaveClassIconSprite" + i, slot);
            arena.geSlaveNameLabel[i] = Label("geSlaveNameLabel" + i, slot);
            arena.geSlaveLevelLabel[i] = Label("geSlaveLevelLabel" + i, slot);
            arena.geSlaveLVUpLabel[i] = Label("geSlaveLVUpLabel" + i, slot);
            arena.geSlaveNowHPSlider[i] = Widget<UISlider>("geSlaveNowHPSlider" + i, slot);
            arena.geSlaveAgoHPSlider[i] = Widget<UISlider>("geSlaveAgoHPSlider" + i, slot);
            arena.geSlaveDieIconObj[i] = Widget<UISprite>("geSlaveDieIcon" + i, slot).gameObject;
            GameObject statistics = arena.geSTSlotObj[i] = new GameObject("geSTSlotObj" + i);
            statistics.transform.parent = arena.transform;
            arena.geSTClassIconSprite[i] = Widget<UISprite>("geSTClassIconSprite" + i, statistics);
            arena.geSTNameLevelLabel[i] = Label("geSTNameLevelLabel" + i, statistics);
            arena.geSTDamageSlider[i] = Widget<UISlider>("geSTDamageSlider" + i, statistics);
            arena.geSTDamageLabel[i] = Label("geSTDamageLabel" + i, statistics);
            arena.geSTHealSlider[i] = Widget<UISlider>("geSTHealSlider" + i, statistics);
            arena.geSTHealLabel[i] = Label("geSTHealLabel" + i, statistics);
            arena.geSTDieIconSpriteObj[i] = Widget<UISprite>("geSTDieIconSprite" + i, statistics).gameObject;
        }
    }

    /// <summary>An arena map: the ground and the layout tagged MapInfo with the six start points of each
    /// side, the mercenaries' on the west, the enemies' on the east.</summary>
    private static void BuildArenaMap()
    {
        Place("Ground", Vector3.zero, "Land");
        MapInfo map = Place("MapInfo", Vector3.zero, "MapInfo").AddComponent<MapInfo>();
        map.slaveStartPoint = new Transform[6];
        map.enemyStartPoint = new Transform[6];
        for (int i = 0; i < 6; i++)
        {
            map.slaveStartPoint[i] = Place("SlaveStartPoint" + i, new Vector3(-6f, 0f, -5f + i * 2f)).transform;
            map.enemyStartPoint[i] = Place("EnemyStartPoint" + i, new Vector3(6f, 0f, -5f + i * 2f)).transform;
        }
    }

    /// <summary>The plunder battle (PlunderScene): its manager, the camera and the battle UI with the eight
    /// summon buttons of the lineup, each holding its orc's icon, grade frame, selection mark, fame, class
    /// and level; the map "Plunder001" comes additively.</summary>
    private static void BuildPlunder()
    {
        Place("Main Camera", new Vector3(0f, 15f, -15f), "MainCamera").AddComponent<Camera>();
        Root<Plunder_BattleManager>("Plunder_BattleManager");
        Plunder_BattleUIManager ui = Root<Plunder_BattleUIManager>("Plunder_BattleUIManager");
        ui.summon_Buttons = new UIButton[8];
        ui.summonOrcIcon_Sprites = new UISprite[8];
        ui.summonOrcGradeFrame_Sprites = new UISprite[8];
        ui.summonSelect_Sprites = new UISprite[8];
        ui.summonFame_Labels = new UILabel[8];
        ui.summonClassIcon_Sprits = new UISprite[8];
        ui.summonLevel_Labels = new UILabel[8];
        for (int i = 0; i < 8; i++)
        {
            GameObject button = new GameObject("SummonButton" + i);
            button.transform.parent = ui.transform;
            ui.summon_Buttons[i] = button.AddComponent<UIButton>();
            ui.summonOrcIcon_Sprites[i] = Widget<UISprite>("summonOrcIcon_Sprite" + i, button);
            ui.summonOrcGradeFrame_Sprites[i] = Widget<UISprite>("summonOrcGradeFrame_Sprite" + i, button);
            ui.summonSelect_Sprites[i] = Widget<UISprite>("summonSelect_Sprite" + i, button);
            ui.summonFame_Labels[i] = Label("summonFame_Label" + i, button);
            ui.summonClassIcon_Sprits[i] = Widget<UISprite>("summonClassIcon_Sprite" + i, button);
            ui.summonLevel_Labels[i] = Label("summonLevel_Label" + i, button);
        }
    }

    private static T Widget<T>(string name, GameObject parent) where T : Component
    {
        GameObject g = new GameObject(name);
        g.transform.parent = parent.transform;
        return g.AddComponent<T>();
    }

    /// <summary>The plunder map "Plunder001": the ground, the summon area shown while an orc is chosen,
    /// the four corners the villagers flee to and six villagers (NPCAction, tagged NPC) about the
    /// square.</summary>
    private static void BuildPlunderMap()
    {
        Place("Ground", Vector3.zero, "Land");
        Place("SummonArea", new Vector3(0f, 0f, -10f), "SummonArea");
        float[,] corners = { { -14f, 14f }, { 14f, 14f }, { -14f, 2f }, { 14f, 2f } };
        for (int i = 0; i < 4; i++)
        {
            Place("RunPoint" + i, new Vector3(corners[i, 0], 0f, corners[i, 1]), "RunPoint");
        }
        float[,] folk = { { -3f, 6f }, { 0f, 8f }, { 3f, 6f }, { -5f, 10f }, { 5f, 10f }, { 0f, 12f } };
        for (int i = 0; i < 6; i++)
        {
            NPCAction villager = Unit("Villager" + (i + 1), new Vector3(folk[i, 0], 0f, folk[i, 1]), "NPC").AddComponent<NPCAction>();
            villager.myIdleType = i % 2 == 0 ? NPCAction.IdleType.hold_idle_1 : NPCAction.IdleType.hold_idle_2;
        }
    }

    /// <summary>Scene 0, character creation.</summary>
    private static void BuildChaMake()
    {
        SceneSC_ChaCreat chaCreat = Root<SceneSC_ChaCreat>("SceneSC_ChaCreat");
        chaCreat.genderSelectSprites = new UISprite[2];
    }
}
