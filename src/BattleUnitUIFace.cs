/*
 * Shows emotion icons over a unit as its health drops. Update watches the controller's HP and
 * tries each low-health face at most once, and AddFace places an icon on the battle canvas that
 * follows the unit and disappears after 2 s.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Battle unit u i face.
/// 定制怪物UI表情
/// </summary>
public class BattleUnitUIFace : MonoBehaviour
{

    BattleUnitController con;
    bool willdieLoaded;
    bool jiongLoaded;

    // Use this for initialization
    void Awake()
    {
        con = GetComponent<BattleUnitController>();
    }

    void Start()
    {

    }

    void Update()
    {
        // The band is strictly between 25% and 50% of HPMax. The flag is set even when the 50%
        // roll fails, so there is only one try. With HPMax 200, HP 80 is inside the band.
        if (con.HPnow < 0.5f * con.HPMax && con.HPnow > 0.25f * con.HPMax && !jiongLoaded)
        {
            AddFace(BattleUnitFaceState.jiong, 0.5f, true);
            jiongLoaded = true;
        }
        // Rate 1 always shows this face. A hit from 120 straight to 40 out of 200 never passes
        // through the band, so only this face appears.
        if (con.HPnow < 0.25f * con.HPMax && !willdieLoaded)
        {
            AddFace(BattleUnitFaceState.kuaisile, 1f, true);
            willdieLoaded = true;
        }
    }

    public GameObject AddFace(BattleUnitFaceState face, float rate, bool isDestroy)
    {

        // rate is the chance to show the icon; a roll above it returns null and nothing is
        // created.
        float random = Random.Range(0f, 1f);
        if (random > rate)
        {
            return null;
        }

        string spriteString=string.Empty;

        switch (face)
        {
            case BattleUnitFaceState.ku:
                spriteString = "ku";
                break;
            case BattleUnitFaceState.xiao:
                spriteString = "xiao";
                break;
            case BattleUnitFaceState.wuyu:
                spriteString = "wuyu";
                break;
            case BattleUnitFaceState.kuaisile:
                spriteString = "kuaisile";
                break;
            case BattleUnitFaceState.jiong:
                spriteString = "jiong";
                break;
            case BattleUnitFaceState.shengqi:
                spriteString = "ku";
                break;

            default:
                break;
        }
               
        RectTransform tempobj=PLPResources.PLPUIObj("face");
        tempobj.SetParent(BattleUIContoller.instance.canvas);

        // Starts at the screen position of the unit's UI part; FollowUnitUIPos is reused if the
        // prefab already has one and is pointed at this unit.
        tempobj.localPosition = BattleTools.WorldToScreen(con.battleUnitBodyPart.UI.position);
        if (tempobj.gameObject.GetComponent<FollowUnitUIPos>() == null)
        {
            FollowUnitUIPos fuup = tempobj.gameObject.AddComponent<FollowUnitUIPos>();
            fuup.o = con.gameObject;
        }
        else
        {
            tempobj.gameObject.GetComponent<FollowUnitUIPos>().o = con.gameObject;
        }
        
        tempobj.localScale = Vector3.one;
        tempobj.localRotation = Quaternion.identity;
        tempobj.gameObject.GetComponentInChildren<Image>().sprite = PLPResources.PLPSpriteByType("Battle_Face", spriteString);

        if (isDestroy)
        {
            Destroy(tempobj.gameObject, 2);
        }

        return tempobj.gameObject;
    }
}
