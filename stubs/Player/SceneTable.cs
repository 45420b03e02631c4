// Stand-in for the Unity engine's scene files and prefabs: the host's table of what each scene
// places beside the blank scene's camera and light (the game's manager scripts that the code finds
// by FindObjectOfType, GameObject.Find and Instance, and the fewest objects that let the code run:
// grounds, floors, portals, NPCs, the battle UI), and of the shapes of the prefabs the code loads.
// Every object is a placeholder but the battle tiles, which hold their masks and nothing more; only
// the inspector values that the code itself states are set.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class SceneTable
{
    public static readonly List<string> BuildOrder = new List<string>
    {
        "AreaCity", "AreaWorld", "SceneLoader", "ExplorSceneLoader", "BattleLevel01_03",
        "MapleTown", "Forest1", "Forest2", "Forest3", "Cave1", "Cave2", "Cave3", "EmberPort"
    };

    /// <summary>The city scene that the home city's area row names.</summary>
    public const string HomeCityScene = "MapleTown";

    public static void Build(string scene)
    {
        switch (scene)
        {
            case "AreaCity":
                CitySceneManager city = Engine.NewSceneObject("CitySceneManager", typeof(CitySceneManager)).GetComponent<CitySceneManager>();
                city.citySceneName = HomeCityScene;
                // The city camera is the main camera (ScreenShot.TakeShot reads Camera.main).
                Engine.NewSceneObject("CityCamera", typeof(CityCameraController)).GetComponent<CityCameraController>().mainCa.tag = "MainCamera";
                Ui(typeof(CityUIController));
                // The battle level is parked in a container of its own: a battle start deactivates
                // the manager's object and shows the container.
                city.battleSceneContainer = BattleContainer();
                break;
            case "AreaWorld":
                Engine.NewSceneObject("WorldSceneManager", typeof(WorldSceneManager));
                // The camera follows the unit: no animator camera object is wired (only
                // BeginAnimatorCameraObj sets one).
                Engine.NewSceneObject("WorldCamera", typeof(WorldCameraController)).GetComponent<WorldCameraController>().animatorCameraObj = null;
                Ui(typeof(WorldUIController));
                // The unit's start point (GameObject.Find), and the world areas' exploration points
                // on the tiles whose pieces carry their ids (src/StreamingAssets/Terrain/make_terrain.py).
                Engine.NewSceneObject("ExplorPlayer");
                WorldArea(13000000, new[] { 14900001, 14000000 }, new[] { new Vector3(0f, 0f, 0f), new Vector3(-5f, 0f, 0f) });
                WorldArea(13000001, new[] { 14000003 }, new[] { new Vector3(5f, 0f, 5f) });
                break;
            case "SceneLoader":
                Engine.NewSceneObject("SceneLoader", typeof(SceneLoader));
                break;
            case "ExplorSceneLoader":
                // The floor's battle backdrop: the battle level the city also names (CitySceneManager.battleSceneName).
                ExplorSceneManager explor = Engine.NewSceneObject("ExplorSceneManager", typeof(ExplorSceneManager)).GetComponent<ExplorSceneManager>();
                explor.battleSceneName = "BattleLevel01_03";
                // Its camera is the main camera once Init / InitFromBattleScene destroy every "Main Camera".
                ExplorCameraContoller explorCamera = Engine.NewSceneObject("ExplorCamera", typeof(ExplorCameraContoller)).GetComponent<ExplorCameraContoller>();
                explorCamera.mainCa.tag = "MainCamera";
                // No cut-scene camera is set: with one, FixedUpdate follows only it (PLPCameraControlS).
                explorCamera.animatorCameraObj = null;
                SceneCamera(FloorMiddle);
                Ui(typeof(ExplorUIController));
                // The backdrop's container is a root of its own: ComeToFight deactivates the
                // manager's object and then shows the container.
                explor.battleSceneContainer = BattleContainer();
                break;
            case "BattleLevel01_03":
                GameObject root = Engine.NewSceneObject("BattleScene", typeof(BattleSceneManager));
                BattleField field = Child(root, "BattleField", typeof(BattleField)).GetComponent<BattleField>();
                field.fieldX = 6;
                field.fieldY = 4;
                for (int x = 0; x < field.fieldX; x++)
                    for (int y = 0; y < field.fieldY; y++)
                    {
                        // A tile prefab's shape: the four masks that BattleFieldFrag finds by name and
                        // nothing more, so a child it lacks (a skill's "waterfrag") is not there.
                        GameObject tile = new GameObject("field" + x + "_" + y, typeof(BattleFieldFrag), typeof(BoxCollider));
                        tile.transform.SetParent(field.transform, false);
                        foreach (string mask in new[] { "moverange", "movpreview", "skillrange", "skillarea" })
                        {
                            GameObject shown = new GameObject(mask, typeof(Animator)); // shown when set
                            shown.transform.SetParent(tile.transform, false);
                            shown.SetActive(false);
                        }
                        tile.GetComponent<BattleFieldFrag>().skillrangeobj = new List<Transform>(); // as serialized
                        tile.transform.localPosition = new Vector3(x, 0f, y);
                        tile.GetComponent<BoxCollider>().size = new Vector3(1f, 0.01f, 1f); // a flat floor tile
                    }
                // The level's own camera is the battle camera: tagged MainCamera (BattleSceneManager
                // raycasts from Camera.main), under the root that holds its show/hide Animator and
                // CameraTarget. The city sets the whole BattleScene hierarchy to the BattleScene
                // layer, so the tiles answer movLayer; pets stand on Player, enemies on Enemy.
                GameObject cam = Engine.RootObjects.Last(r => r.name == "Main Camera");
                cam.name = "BattleCamera";
                cam.transform.SetParent(root.transform, false);
                BattleCameraControlS battleCam = cam.AddComponent<BattleCameraControlS>();
                battleCam.movLayer = LayerMask.GetMask("BattleScene");
                battleCam.roleLayer = LayerMask.GetMask("Player");
                battleCam.monsterLayer = LayerMask.GetMask("Enemy");
                battleCam.uiLayer = LayerMask.GetMask("UI");
                Child(root, "BattleCaptrue", typeof(BattleCaptrue));
                break;
            case "MapleTown":
            case "EmberPort":
                // A city scene: its camera looks down at the town square, where a new game sets the
                // unit down (the camera's target); the portal to the world map stands under "Misc",
                // its NPCs, the home city's gate to Ember Cave and its pair of pets beside them.
                SceneCamera(TownSquare);
                Point(Engine.NewSceneObject("Misc"), "Point_Teleport_1", TownSquare + new Vector3(0f, 0f, -16f));
                CityGround();
                CityNpcs(scene);
                CityGate(scene);
                CityPets(scene);
                break;
            default:
                Floor(scene);
                break;
        }
    }

    /// <summary>The shape a missing prefab takes, as the real one has it: its colliders, layers, tags,
    /// the children that the code indexes or finds, and the inspector values that the code states.</summary>
    public static void Prefab(string path, GameObject prefab)
    {
        string name = path.Substring(path.LastIndexOf('/') + 1);
        if (path.StartsWith("TerrainField/world_"))
        {
            // A world terrain piece is solid ground that the unit lands on.
            prefab.layer = LayerMask.NameToLayer("Terrain");
            prefab.AddComponent<BoxCollider>();
        }
        if (path.StartsWith("BattleUnit/"))
        {
            // A pet model stands on its feet in its capsule.
            CapsuleCollider capsule = prefab.GetComponent<CapsuleCollider>();
            capsule.center = new Vector3(0f, 0.8f, 0f);
            capsule.height = 1.6f;
        }
        // A floor's traps, springs and pick-ups, the grave, the board's map point, the story's guide
        // marker and the city's portal are met through a trigger.
        if (name.StartsWith("ExplorTrap_") || name == "point_grave" || name == "mappoint" || name == "Guide_MoveTarget" || name == "FX_scene_TeleportCity")
            prefab.AddComponent<SphereCollider>().isTrigger = true;
        // The guide marker's reach: a unit on the ground meets a marker set a little below it.
        if (name == "Guide_MoveTarget") prefab.GetComponent<SphereCollider>().radius = 1f;
        switch (name)
        {
            case "Panel_Joystick":
                // The joystick panel carries its controller, with the reach its code names (100 px),
                // and the arrow that shows it.
                prefab.AddComponent<ZENTATROJoystickController>().offsetRange = 100f;
                prefab.GetComponent<ZENTATROJoystickArrow>().zentatroJoystickController = prefab.GetComponent<ZENTATROJoystickController>();
                break;
            case "point_grave":
                prefab.AddComponent<ExplorGravePoint>();
                prefab.transform.FindChild("enter").gameObject.AddComponent<BoxCollider>().isTrigger = true;
                break;
            case "mappoint":
                prefab.AddComponent<ExplorMapPoint>();
                prefab.transform.FindChild("enter").gameObject.AddComponent<BoxCollider>().isTrigger = true;
                break;
            case "ExplorTrap_RecoveryHMP":
                prefab.transform.FindChild("fx").gameObject.AddComponent<ParticleSystem>(); // its magic circle
                break;
            case "PanelExplor_Grave":
                // The cell templates are the first child of each grid.
                PanelExplor_Grave grave = prefab.GetComponent<PanelExplor_Grave>();
                grave.graveIns.SetParent(grave.graveRoot);
                grave.graveIns.SetSiblingIndex(0);
                grave.bagIns.SetParent(grave.bagRoot);
                grave.bagIns.SetSiblingIndex(0);
                // The item that follows the pointer while a cell is held, a cell of the panel's own.
                grave.dropItem = prefab.transform.FindChild("dropItem").gameObject.AddComponent<PanelExplor_Grave_Item>();
                break;
            case "PanelPublic_TeamConfig":
                // The pet page's skill icons carry their buttons.
                for (int i = 0; i < 4; i++) prefab.transform.FindChild("root/Area_Page1/skillArea/" + i).gameObject.AddComponent<UISkillButton>();
                // The formation page's eight cells (named by row and column, "03") stand 120 apart.
                for (int i = 0; i < 2; i++)
                    for (int j = 0; j < 4; j++) prefab.transform.FindChild("root/Area_Page2/" + i + j).localPosition = new Vector3(j * 120 - 180, i * 120 - 60, 0);
                break;
            case "camerafllow":
                // The story's follow camera: the city camera looks at it until it goes.
                prefab.AddComponent<FX_CameraFllow>();
                break;
            case "PanelPublic_StorageOperate":
                // The first of its three tabs shows; ClickChange shows the others in turn.
                for (int i = 1; i < 3; i++) prefab.transform.FindChild("root/data" + i).gameObject.SetActive(false);
                break;
            case "PanelPublic_StorageOperate_exec":
                // Nothing is picked in the prefab yet.
                prefab.GetComponent<PanelPublicStorageOperateExec>().currPetBut = null;
                break;
            case "PanelCity_Main":
            case "PanelWorld_UIMain":
                for (int i = 0; i < 3; i++) prefab.transform.FindChild("root/playerbar/grid/" + i);
                // The world HUD prefab carries its panel script under another name.
                if (prefab.name == "PanelWorld_UIMain") prefab.AddComponent<WorldUIPanelMain>();
                break;
            case "ExplorUIPanelMain":
                for (int i = 0; i < 3; i++) prefab.transform.FindChild("playerbar/grid/" + i);
                for (int i = 0; i < 3; i++) prefab.transform.FindChild("root/xin/" + i); // the three hearts (xinCount)
                break;
            case "EB_empty":
            case "10500005":
            case "10500004":
            case "mubiaoqiang_eb":
            case "10100012":
            case "10100013":
                // A skill's bullet effect starts at its caster (SetAttachUnit) and flies from there.
                // The blank effect carries no bullet of its own, so it flies at the 0.5 a step that
                // SkillEB gives such an effect.
                if (!path.StartsWith("FXSkill/")) break;
                prefab.AddComponent<BattleSkillFXAttach>().isAttached = false;
                prefab.AddComponent<BattleSkillBullet>().moveSpeed = 0.5f;
                break;
            case "guaiwuchusheng":
                prefab.AddComponent<BattleSkillFXAttach>(); // an enemy's entrance effect, pinned to it
                break;
            case "PanelCity_Evolution":
                // The item page's template stands in its own grid (Init_PageItem clears the
                // template's siblings), not beside the panel's root.
                prefab.transform.FindChild("itemInsMain").SetParent(prefab.transform.FindChild("root/page_item/Area_item/grid"), false);
                break;
            case "PanelBattle_StartMenu":
                // The start button is a collider in front of the menu's own camera, which the menu
                // raycasts on the BattleStart layer.
                PanelBattle_StartMenu menu = prefab.GetComponent<PanelBattle_StartMenu>();
                menu.startCa = prefab.transform.FindChild("Camera").gameObject.AddComponent<Camera>();
                GameObject button = prefab.transform.FindChild("Camera/button").gameObject;
                button.transform.localPosition = new Vector3(2f, 1f, 5f); // up to the right, off the field
                button.AddComponent<BoxCollider>();
                button.layer = LayerMask.NameToLayer("BattleStart");
                break;
            case "FX_Scenario_12100007_StoryScreen0":
            case "Obj_Scenario_12100611_moveRoleAni1":
                // A story clip whose last frame fires EndAni (Scenario_AnimatorPlayer).
                prefab.AddComponent<ClipEvent>().animator = prefab.GetComponent<Scenario_AnimatorPlayer>().player;
                break;
            case "PLPPlayerUnit":
                // The portrait camera is a child of the unit that follows it (Camera2Face.player);
                // it leaves the unit and outlives scene loads only until the unit is gone.
                GameObject face = prefab.transform.FindChild("playercamera").gameObject;
                face.AddComponent<Camera>();
                face.AddComponent<Camera2Face>().player = prefab.transform;
                // The unit is the player; its ground sensor CF is a small trigger box at its feet.
                prefab.tag = "Player";
                BoxCollider sensor = prefab.transform.FindChild("CF").gameObject.AddComponent<BoxCollider>();
                sensor.isTrigger = true;
                sensor.size = Vector3.one * 0.3f;
                break;
        }
    }

    /// <summary>The battle container of a scene that shows battles, holding the battle UI (its panels
    /// hide themselves) beside where the manager parents the battle level's BattleScene, so the
    /// re-layering of BattleScene leaves the start menu's button on the BattleStart layer; the UI's
    /// canvas is itself (DamageSet, HPSet). It comes after the scene's own Canvas, the one that the
    /// code finds (FindObjectOfType&lt;Canvas&gt;) for its tips and pages.</summary>
    static GameObject BattleContainer()
    {
        GameObject container = Engine.NewSceneObject("battleSceneContainer");
        GameObject ui = Child(container, "BattleCanvas", typeof(RectTransform), typeof(Canvas), typeof(GraphicRaycaster), typeof(BattleUIContoller));
        ui.GetComponent<BattleUIContoller>().canvas = (RectTransform)ui.transform;
        return container;
    }

    /// <summary>The middle of a city scene.</summary>
    static readonly Vector3 TownSquare = new Vector3(97f, 0f, 122f);

    /// <summary>A city scene's ground: thirteen by ten field pieces of 4 x 4 (tops at y 0) on the Terrain
    /// layer around the town square, out west to the points that the city's story scripts name
    /// (x 63..115, z 100..140).</summary>
    static void CityGround()
    {
        GameObject ground = Engine.NewSceneObject("Ground");
        for (int x = 0; x < 13; x++)
            for (int z = 0; z < 10; z++)
            {
                GameObject piece = Child(ground, "ground_" + x + "_" + z, typeof(BoxCollider), typeof(PLPFieldFrag));
                piece.layer = LayerMask.NameToLayer("Terrain");
                piece.transform.position = TownSquare + new Vector3(x * 4 - 32, -0.5f, z * 4 - 20);
                piece.GetComponent<BoxCollider>().size = new Vector3(4f, 1f, 4f);
                PLPFieldFrag frag = piece.GetComponent<PLPFieldFrag>();
                frag.x = x;
                frag.z = z;
            }
    }

    /// <summary>A floor scene (Forest1-3, Cave1-3): its posed camera; 24 x 24 unit tiles (tops at y 0)
    /// on the Terrain layer, where enemies and the boss stand on x 12..20, z 3..15 (their patrol and pursuit stay on
    /// the tiles) and traps, springs and pick-ups on x 5..9;
    /// under Misc the portals 1..3 at x 0, z 2 / 8 / 14 facing east and a board, and on the woods'
    /// floors the mystery portal to the area that Mossy Woods connects. Cave1 holds a pick box
    /// and a warning board, and a trail north along x 3 and east along z 70..71 to the ledge (x 40..64,
    /// z 68..72) where its story's guide markers stand.</summary>
    static void Floor(string scene)
    {
        SceneCamera(FloorMiddle);
        GameObject field = Engine.NewSceneObject("Field");
        for (int x = 0; x < 24; x++)
            for (int z = 0; z < 24; z++)
            {
                ExplorFieldFrag frag = Tile(field, x, z);
                frag.canEnmey = frag.canBoss = x >= 12 && x <= 20 && z >= 3 && z <= 15;
                frag.canTrap = frag.canRecover = frag.canPick = x >= 5 && x <= 9;
            }
        if (scene == "Cave1")
        {
            for (int z = 24; z < 70; z++) Tile(field, 3, z);
            for (int x = 3; x < 40; x++)
                for (int z = 70; z <= 71; z++) Tile(field, x, z);
            for (int x = 40; x <= 64; x++)
                for (int z = 68; z <= 72; z++) Tile(field, x, z);
        }
        GameObject misc = Engine.NewSceneObject("Misc");
        for (int i = 1; i <= 3; i++) Point(misc, "Point_Teleport_" + i, new Vector3(0f, 0.5f, 6 * i - 4));
        Point(misc, "Point_board_1", new Vector3(3f, 0.5f, 15f));
        if (scene.StartsWith("Forest")) Point(misc, "Point_Mystery_0", new Vector3(3f, 0.5f, 12f));
        if (scene != "Cave1") return;
        GameObject box = Engine.NewSceneObject("ExplorTrap_PickBox", typeof(SphereCollider), typeof(ExplorTrap_PickBox));
        box.GetComponent<SphereCollider>().isTrigger = true;
        box.transform.position = new Vector3(3f, 0f, 6f);
        ExplorTrap_PickBox pick = box.GetComponent<ExplorTrap_PickBox>();
        pick.floorId = 0; // the area's first floor
        pick.itemId = new List<int> { 27999999, 27010000 };
        pick.itemAmount = new List<int> { 50, 2 };
        GameObject warning = Engine.NewSceneObject("ExplorTrap_WarningBoard", typeof(SphereCollider), typeof(ExplorTrap_WarningBoard));
        warning.GetComponent<SphereCollider>().isTrigger = true;
        warning.transform.position = new Vector3(3f, 0f, 10f);
        warning.GetComponent<ExplorTrap_WarningBoard>().msg = "Lava below";
    }

    /// <summary>The middle of a floor's tiles.</summary>
    static readonly Vector3 FloorMiddle = new Vector3(12f, 0f, 12f);

    /// <summary>The scene's camera up and back from its target child, looking down at it (the city
    /// camera and ExplorCameraContoller.ResetCameraAngle take its offset).</summary>
    static void SceneCamera(Vector3 target)
    {
        GameObject view = Engine.RootObjects.Last(r => r.name == "Main Camera");
        view.transform.position = target + new Vector3(0f, 8f, -8f);
        view.transform.rotation = Quaternion.Euler(45f, 0f, 0f);
        Child(view, "target").transform.position = target;
    }

    static ExplorFieldFrag Tile(GameObject field, int x, int z)
    {
        GameObject tile = Child(field, "grass_field_grass_01 (" + x + "," + z + ")", typeof(BoxCollider), typeof(ExplorFieldFrag));
        tile.layer = LayerMask.NameToLayer("Terrain");
        tile.transform.position = new Vector3(x, 0f, z);
        tile.GetComponent<BoxCollider>().center = new Vector3(0f, -0.5f, 0f); // walked on at its top
        ExplorFieldFrag frag = tile.GetComponent<ExplorFieldFrag>();
        frag.obj = null; // nothing stands on it yet
        frag.canMove = true;
        return frag;
    }

    static void Point(GameObject misc, string name, Vector3 at)
    {
        GameObject point = Child(misc, name);
        point.transform.position = at;
        point.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
    }

    /// <summary>The NPCs that a city scene places (CityNPCController with its npcId and its chat lines).</summary>
    static void CityNpcs(string scene)
    {
        if (scene != HomeCityScene) return;
        // The breeder where the hatching guide looks (12100111) and the rancher where the ranch
        // guide looks (12100211), each with the "UI" child that its click tip and chat bubble follow,
        // a line every 6 seconds, shown for 3.
        int[] ids = { 10000024, 10000023 };
        Vector3[] at = { new Vector3(96f, 0f, 130f), new Vector3(97f, 0f, 117.5f) };
        string[][] talk = { new[] { "Eggs hatch best by the warm well.", "Bring me an egg when you find one!" },
                            new[] { "My ranch has room for the pets you don't walk with.", "Two pets make a team." } };
        for (int i = 0; i < ids.Length; i++)
        {
            // A plain object: its Awake adds the body, collider and trigger sphere that it lacks.
            GameObject npc = new GameObject("NPC_" + ids[i]);
            npc.transform.position = at[i];
            Child(npc, "UI");
            CityNPCController controller = npc.AddComponent<CityNPCController>();
            controller.npcId = ids[i];
            controller.talk = new List<string>(talk[i]);
            controller.TalkTime = 6f;
            controller.TalkTimeOn = 3f;
        }
    }

    /// <summary>The home city's gate to Ember Cave (CityExplorTeleport, registered in
    /// CitySceneManager.cityTeleports), west of the town square where 12100317 shows it: a solid box
    /// that the walking unit runs into, and its exit point east of it, where the unit stands on
    /// coming back.</summary>
    static void CityGate(string scene)
    {
        if (scene != HomeCityScene) return;
        GameObject gate = Engine.NewSceneObject("Gate_EmberCave", typeof(BoxCollider), typeof(CityExplorTeleport));
        gate.transform.position = TownSquare + new Vector3(-8f, 0f, 0f);
        BoxCollider box = gate.GetComponent<BoxCollider>();
        box.center = new Vector3(0f, 1f, 0f);
        box.size = new Vector3(1f, 2f, 2f);
        CityExplorTeleport teleport = gate.GetComponent<CityExplorTeleport>();
        teleport.explorId = 14000003;
        teleport.exitPoint.transform.localPosition = new Vector3(3f, 0f, 0f); // its child "exitPoint"
    }

    /// <summary>The home city's pair of pets (CityPetController) east of the town square: each wanders
    /// within 2 of where it stands and chats, and they duel, the first striking on its Start.</summary>
    static void CityPets(string scene)
    {
        if (scene != HomeCityScene) return;
        string[] names = { "Pet_Emberling", "Pet_Puddlepup" };
        string[] impact = { "EC_huo", "shui" }; // the fire and the water impact of a skill's nature
        var pets = new CityPetController[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            // A plain object with its model's Animator and the "UI" child that its bubble and the
            // damage number follow; its Awake adds the body and collider. Its projectile is the
            // blank skill bullet (FXSkill/EB_empty), which flies from its caster.
            GameObject pet = new GameObject(names[i], typeof(Animator));
            pet.transform.position = TownSquare + new Vector3(8f + 3f * i, 0f, 4f);
            Child(pet, "UI");
            CityPetController controller = pets[i] = pet.AddComponent<CityPetController>();
            controller.talk = new List<string> { "Play with me!", "Catch me if you can!" };
            controller.attackTalk = new List<string> { "Take this!", "My turn!" };
            controller.behitTalk = new List<string> { "Ouch!", "That hurt!" };
            controller.fx_EB = new List<string> { "EB_empty" };
            controller.fx_EC = new List<string> { impact[i] };
            controller.TalkTime = 7f;
            controller.TalkTimeOn = 2f;
            controller.minRadius = 0.5f;
            controller.maxRadius = 2f;
            controller.moveTime = 4f;
            controller.moveSpeed = 0.05f;
        }
        pets[0].opponent = pets[1];
        pets[1].opponent = pets[0];
        pets[0].isFirstAttack = true;
    }

    static void Ui(Type controller)
    {
        Engine.NewSceneObject("Canvas", typeof(Canvas), typeof(GraphicRaycaster), controller);
        if (GameObject.Find("EventSystem") == null) Engine.NewSceneObject("EventSystem", typeof(EventSystem));
    }

    /// <summary>A WorldAreaPoint with its WorldExplorPoint children, as the world scene places them.</summary>
    static void WorldArea(int areaId, int[] explorIds, Vector3[] at)
    {
        GameObject area = Engine.NewSceneObject("WorldArea" + areaId, typeof(WorldAreaPoint));
        area.GetComponent<WorldAreaPoint>().worldAreaId = areaId;
        for (int i = 0; i < explorIds.Length; i++)
        {
            GameObject point = Child(area, "explorId" + explorIds[i], typeof(WorldExplorPoint));
            point.GetComponent<WorldExplorPoint>().explorId = explorIds[i];
            point.transform.position = at[i];
        }
    }

    static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        GameObject go = Engine.NewSceneObject(name);
        go.transform.SetParent(parent.transform, false);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }
}
