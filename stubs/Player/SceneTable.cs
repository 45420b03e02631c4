// Stand-in for the Unity engine's scenes: the host's table of what each scene's root objects
// carry. Only the game's own manager scripts that the code finds there (FindObjectOfType,
// GameObject.Find, Instance) and the inspector values the code itself states are listed; every
// object is a placeholder and everything else is the blank scene's camera and light.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class SceneTable
{
    public static readonly List<string> BuildOrder = new List<string>
    {
        "AreaCity", "AreaWorld", "SceneLoader", "ExplorSceneLoader", "BattleLevel01_03",
        "MapleTown", "Forest1", "Forest2", "Forest3", "Cave1", "Cave2", "Cave3"
    };

    /// <summary>The city scene that the home city's area row names.</summary>
    public const string HomeCityScene = "MapleTown";

    public static void Build(string scene)
    {
        switch (scene)
        {
            case "AreaCity":
                Engine.NewSceneObject("CitySceneManager", typeof(CitySceneManager)).GetComponent<CitySceneManager>().citySceneName = HomeCityScene;
                Engine.NewSceneObject("CityCamera", typeof(CityCameraController));
                Ui(typeof(CityUIController));
                break;
            case "AreaWorld":
                Engine.NewSceneObject("WorldSceneManager", typeof(WorldSceneManager));
                Engine.NewSceneObject("WorldCamera", typeof(WorldCameraController));
                Ui(typeof(WorldUIController));
                break;
            case "SceneLoader":
                Engine.NewSceneObject("SceneLoader", typeof(SceneLoader));
                break;
            case "ExplorSceneLoader":
                // The floor's battle backdrop: the battle level the city also names (CitySceneManager.battleSceneName).
                Engine.NewSceneObject("ExplorSceneManager", typeof(ExplorSceneManager)).GetComponent<ExplorSceneManager>().battleSceneName = "BattleLevel01_03";
                Engine.NewSceneObject("ExplorCamera", typeof(ExplorCameraContoller));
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
                    }
                Child(root, "BattleCamera", typeof(BattleCameraControlS));
                Child(root, "BattleCaptrue", typeof(BattleCaptrue));
                Child(root, "Canvas", typeof(Canvas), typeof(GraphicRaycaster), typeof(BattleUIContoller));
                break;
            default:
                // A city or floor scene: its markers and portals stand under "Misc".
                Engine.NewSceneObject("Misc");
                break;
        }
    }

    /// <summary>Shapes of missing prefabs that the code indexes by child (the HUD's three team slots).</summary>
    public static void Prefab(string path, GameObject prefab)
    {
        switch (path.Substring(path.LastIndexOf('/') + 1))
        {
            case "PanelCity_Main":
            case "PanelWorld_UIMain":
                for (int i = 0; i < 3; i++) prefab.transform.FindChild("root/playerbar/grid/" + i);
                break;
            case "ExplorUIPanelMain":
                for (int i = 0; i < 3; i++) prefab.transform.FindChild("playerbar/grid/" + i);
                for (int i = 0; i < 3; i++) prefab.transform.FindChild("root/xin/" + i); // the three hearts (xinCount)
                break;
        }
    }

    static void Ui(Type controller)
    {
        Engine.NewSceneObject("Canvas", typeof(Canvas), typeof(GraphicRaycaster), controller);
        if (GameObject.Find("EventSystem") == null) Engine.NewSceneObject("EventSystem", typeof(EventSystem));
    }

    static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        GameObject go = Engine.NewSceneObject(name);
        go.transform.SetParent(parent.transform, false);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }
}
