/*
 * Marks a teleport point between floors. Start attaches the floor teleport effect unless the
 * destination is "world". SetExplorTeleportInfo turns the link's two floors and port indices into
 * labels. When a unit with an ExplorUnitController enters the trigger, the point passes itself to
 * ExplorSceneManager.TeleportStart, but only while the scene is not ending.
 */
using UnityEngine;

public class ExplorTeleport : MonoBehaviour
{
    public string sceneFrom;
    public int sceneFromPort;

    public string sceneGoto;
    public int sceneGotoPort;

    public ExplorTeleportInfo teleportInfo;

    // Use this for initialization
    void Start()
    {
        if (sceneGoto == "world")
        {
            // 暂时关闭，作为回到大地图用
            return;
        }
        GameObject teleobj = PLPResources.PLPToolObj("FX_scene_TeleportFloor");
        teleobj.transform.parent = transform;
        teleobj.transform.localPosition = new Vector3(0, 0, 0);
        teleobj.transform.localScale = Vector3.one;
        teleobj.transform.localEulerAngles = new Vector3(0, 180, 0);
    }

    public void SetExplorTeleportInfo(ExplorTeleportInfo teleportinfo)
    {
        this.teleportInfo = teleportinfo;
        // Labels are built as "id" + floorid + ":" + sencename + " F" + floorIndex. For example,
        // floor 3 named cave at index 2 gives "id3:cave F2".
        sceneFrom = "id" + teleportInfo.thisfloor.floorid + ":" + teleportInfo.thisfloor.sencename + " F" + teleportInfo.thisfloor.floorIndex;
        sceneFromPort = teleportInfo.thisIndex;
        sceneGoto = "id" + teleportInfo.gotofloor.floorid + ":" + teleportInfo.gotofloor.sencename + " F" + teleportInfo.gotofloor.floorIndex;
        sceneGotoPort = teleportInfo.gotoIndex;
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        // While SceneEnd is set, for example during a door-opening sequence, arrivals are ignored,
        // so no teleport starts while another sequence holds the scene.
        if (ExplorSceneManager.Instance.SceneEnd)
        {
            return;
        }
        ExplorUnitController otherE = other.GetComponent<ExplorUnitController>();
        if (otherE != null)
        {
            ExplorSceneManager.Instance.TeleportStart(this);
        }
    }
}
