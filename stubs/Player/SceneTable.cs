// Stand-in for the Unity engine's scenes: the host's table of what each scene's root objects
// carry. Only the game's own manager scripts that the code finds there (FindObjectOfType,
// GameObject.Find, Instance) and the inspector values the code itself states are listed; every
// object is a placeholder and everything else is the blank scene's camera and light.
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
                // The battle level is parked in a container of its own: a battle start deactivates
                // the manager's object and shows the container.
                city.battleSceneContainer = Engine.NewSceneObject("battleSceneContainer");
                // The city camera is the main camera (ScreenShot.TakeShot reads Camera.main).
                Engine.NewSceneObject("CityCamera", typeof(CityCameraController)).GetComponent<CityCameraController>().mainCa.tag = "MainCamera";
                Ui(typeof(CityUIController));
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
                // The backdrop's container is a root of its own: ComeToFight deactivates the
                // manager's object and then shows the container.
                explor.battleSceneContainer = Engine.NewSceneObject("battleSceneContainer");
                // Its camera is the main camera once Init / InitFromBattleScene destroy every "Main Camera".
                ExplorCameraContoller explorCamera = Engine.NewSceneObject("ExplorCamera", typeof(ExplorCameraContoller)).GetComponent<ExplorCameraContoller>();
                explorCamera.mainCa.tag = "MainCamera";
                // No cut-scene camera is set: with one, FixedUpdate follows only it (PLPCameraControlS).
                explorCamera.animatorCameraObj = null;
                Ui(typeof(ExplorUIController));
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
                // The battle UI stands beside BattleScene (its panels hide themselves), so the
                // re-layering of BattleScene leaves the start menu's button on the BattleStart layer;
                // its canvas is itself (DamageSet, HPSet). It goes with the level into the container
                // that shows it and that an exploration keeps through its floors' loads.
                GameObject ui = Engine.NewSceneObject("BattleCanvas", typeof(RectTransform), typeof(Canvas), typeof(GraphicRaycaster), typeof(BattleUIContoller));
                ui.GetComponent<BattleUIContoller>().canvas = (RectTransform)ui.transform;
                GameObject container = GameObject.Find("/battleSceneContainer");
                if (container != null) ui.transform.SetParent(container.transform, false);
                break;
            case "MapleTown":
            case "EmberPort":
                // A city scene: its camera looks down at the town square, where a new game sets the
                // unit down (the camera's target); the portal to the world map stands under "Misc",
                // its NPCs beside them.
                GameObject view = Engine.RootObjects.Last(r => r.name == "Main Camera");
                view.transform.position = TownSquare + new Vector3(0f, 8f, -8f);
                view.transform.rotation = Quaternion.Euler(45f, 0f, 0f);
                Child(view, "target").transform.position = TownSquare;
                Point(Engine.NewSceneObject("Misc"), "Point_Teleport_1", TownSquare + new Vector3(0f, 0f, -16f));
                CityGround();
                CityNpcs(scene);
                break;
            default:
                Floor(scene);
                break;
        }
    }

    /// <summary>Shapes of missing prefabs that the code indexes by child (the HUD's three team slots).</summary>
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
                break;
            case "PanelPublic_TeamConfig":
                // The pet page's skill icons carry their buttons.
                for (int i = 0; i < 4; i++) prefab.transform.FindChild("root/Area_Page1/skillArea/" + i).gameObject.AddComponent<UISkillButton>();
                break;
            case "camerafllow":
                // The story's follow camera: the city camera looks at it until it goes.
                prefab.AddComponent<FX_CameraFllow>();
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

    /// <summary>The middle of a city scene.</summary>
    static readonly Vector3 TownSquare = new Vector3(97f, 0f, 122f);

    /// <summary>A city scene's ground: ten by ten field pieces of 4 x 4 (tops at y 0) on the Terrain
    /// layer around the town square.</summary>
    static void CityGround()
    {
        GameObject ground = Engine.NewSceneObject("Ground");
        for (int x = 0; x < 10; x++)
            for (int z = 0; z < 10; z++)
            {
                GameObject piece = Child(ground, "ground_" + x + "_" + z, typeof(BoxCollider), typeof(PLPFieldFrag));
                piece.layer = LayerMask.NameToLayer("Terrain");
                piece.transform.position = TownSquare + new Vector3(x * 4 - 20, -0.5f, z * 4 - 20);
                piece.GetComponent<BoxCollider>().size = new Vector3(4f, 1f, 4f);
                PLPFieldFrag frag = piece.GetComponent<PLPFieldFrag>();
                frag.x = x;
                frag.z = z;
            }
    }

    /// <summary>A floor scene (Forest1-3, Cave1-3): 24 x 24 unit tiles (tops at y 0) on the Terrain
    /// layer, where enemies and the boss stand on x 12..20, z 3..15 (their patrol and pursuit stay on
    /// the tiles) and traps, springs and pick-ups on x 5..9;
    /// under Misc the portals 1..3 at x 0, z 2 / 8 / 14 facing east and a board, and on the woods'
    /// floors the mystery portal to the area that Mossy Woods connects. Cave1 holds a pick box
    /// and a warning board, and a trail north along x 3 and east along z 70..71 to the ledge (x 40..64,
    /// z 68..72) where its story's guide markers stand.</summary>
    static void Floor(string scene)
    {
        GameObject field = Engine.NewSceneObject("Field");
        for (int x = 0; x < 24; x++)
            for (int z = 0; z < 24; z++)
            {
                ExplorFieldFrag frag = Tile(field, x, 0, z);
                frag.canEnmey = frag.canBoss = x >= 12 && x <= 20 && z >= 3 && z <= 15;
                frag.canTrap = frag.canRecover = frag.canPick = x >= 5 && x <= 9;
            }
        if (scene == "Cave1")
        {
            for (int z = 24; z < 70; z++) Tile(field, 3, 0, z);
            for (int x = 3; x < 40; x++)
                for (int z = 70; z <= 71; z++) Tile(field, x, 0, z);
            for (int x = 40; x <= 64; x++)
                for (int z = 68; z <= 72; z++) Tile(field, x, 0, z);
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

    static ExplorFieldFrag Tile(GameObject field, int x, int y, int z)
    {
        GameObject tile = Child(field, "grass_field_grass_01 (" + x + "," + z + ")", typeof(BoxCollider), typeof(ExplorFieldFrag));
        tile.layer = LayerMask.NameToLayer("Terrain");
        tile.transform.position = new Vector3(x, y, z);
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

    /// <summary>The NPCs that a city scene places (CityNPCController with its npcId).</summary>
    static void CityNpcs(string scene)
    {
        if (scene != HomeCityScene) return;
        // The breeder where the hatching guide looks (12100111) and the rancher where the ranch
        // guide looks (12100211), each with the "UI" child that its click tip follows.
        int[] ids = { 10000024, 10000023 };
        Vector3[] at = { new Vector3(96f, 0f, 130f), new Vector3(97f, 0f, 117.5f) };
        for (int i = 0; i < ids.Length; i++)
        {
            GameObject npc = Engine.NewSceneObject("NPC_" + ids[i]);
            npc.transform.position = at[i];
            Child(npc, "UI");
            // Its body, collider and trigger sphere, as its Awake sets up missing ones.
            Rigidbody body = npc.AddComponent<Rigidbody>();
            body.useGravity = false;
            body.isKinematic = true;
            CapsuleCollider capsule = npc.AddComponent<CapsuleCollider>();
            capsule.center = new Vector3(0f, 0.8f, 0f);
            capsule.height = 1.6f;
            SphereCollider zone = npc.AddComponent<SphereCollider>();
            zone.radius = 1.5f;
            zone.isTrigger = true;
            npc.AddComponent<CityNPCController>().npcId = ids[i];
        }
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
