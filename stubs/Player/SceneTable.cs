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
                        GameObject tile = Child(field.gameObject, "field" + x + "_" + y, typeof(BattleFieldFrag), typeof(BoxCollider));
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
                // The battle UI is a root of the level (its panels hide themselves), so the start
                // menu's button keeps the BattleStart layer; its canvas is itself (DamageSet, HPSet).
                GameObject ui = Engine.NewSceneObject("BattleCanvas", typeof(RectTransform), typeof(Canvas), typeof(GraphicRaycaster), typeof(BattleUIContoller));
                ui.GetComponent<BattleUIContoller>().canvas = (RectTransform)ui.transform;
                break;
            case "MapleTown":
            case "EmberPort":
                // A city scene: its markers and portals stand under "Misc", its NPCs beside them.
                Engine.NewSceneObject("Misc");
                CityNpcs(scene);
                break;
            default:
                // A floor scene: its markers and portals stand under "Misc".
                Engine.NewSceneObject("Misc");
                break;
        }
    }

    /// <summary>Shapes of missing prefabs that the code indexes by child (the HUD's three team slots).</summary>
    public static void Prefab(string path, GameObject prefab)
    {
        switch (path.Substring(path.LastIndexOf('/') + 1))
        {
            case "Panel_Joystick":
                // The joystick panel carries its controller, with the reach its code names (100 px).
                prefab.AddComponent<ZENTATROJoystickController>().offsetRange = 100f;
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
                // The start button is a collider that the menu raycasts on the BattleStart layer.
                GameObject button = prefab.transform.FindChild("button").gameObject;
                button.AddComponent<BoxCollider>();
                button.layer = LayerMask.NameToLayer("BattleStart");
                break;
            case "PLPPlayerUnit":
                // The portrait camera is a child of the unit that follows it (Camera2Face.player);
                // it leaves the unit and outlives scene loads only until the unit is gone.
                GameObject face = prefab.transform.FindChild("playercamera").gameObject;
                face.AddComponent<Camera>();
                face.AddComponent<Camera2Face>().player = prefab.transform;
                break;
        }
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
