/*
 * Shows a status popup over a battle unit, either a sprite chosen from a status effect or a line
 * of text. The popup stays above the unit's UI anchor every frame and is removed shortly after it
 * appears.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UIBattle_Buff : MonoBehaviour
{
    GameObject obj;

    void LateUpdate()
    {
        if (obj != null)
        {
            // Reads the unit's UI body part, so obj must carry a BattleUnitController.
            transform.localPosition = BattleTools.WorldToScreen(obj.GetComponent<BattleUnitController>().battleUnitBodyPart.UI.position);
        }
    }

    public void Init(GameObject o, BattleUnitBuff buff)
    {
        obj = o;
        string type = string.Empty;
        switch (buff)
        {
            case BattleUnitBuff.xuanyun:
                type = "xuanyun";
                break;
            case BattleUnitBuff.meihuo:
                type = "meihuo";
                break;
            case BattleUnitBuff.shihua:
                type = "shihua";
                break;
            default:
                break;
        }
        // The root is hidden here and shown by InitMov after half a second. The popup is destroyed
        // one second after that, 1.5 seconds after Init.
        Transform tra = transform;
        tra.GetComponentInChildren<Image>().sprite = PLPResources.PLPUIBattleDamageSprite(type);
        tra.FindChild("root").gameObject.SetActive(false);


        StartCoroutine(InitMov(tra));
    }

    IEnumerator InitMov(Transform temp)
    {
        yield return new WaitForSeconds(0.5f);
        temp.FindChild("root").gameObject.SetActive(true);

        Destroy(temp.gameObject, 1f);
    }

    /// <summary>
    /// 根据文字
    /// </summary>
    public void Init_1(GameObject o, string des)
    {
        obj = o;
        
        Transform tra = transform;
        // Hides the icon and shows the text label in its place.
        tra.FindChild("root/0/0").gameObject.SetActive(false);
        tra.FindChild("root/0/des").gameObject.SetActive(true);
        tra.FindChild("root/0/des").GetComponent<Text>().text = des;
        tra.FindChild("root").gameObject.SetActive(false);


        StartCoroutine(InitMov(tra));
    }
}
