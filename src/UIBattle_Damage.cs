/*
 * Builds a floating damage number over a unit from digit sprites. It shows either a miss label, or
 * coloured digits with an optional critical or armour-break mark, and adds a yellow second popup
 * half a second later for nature damage. Each popup follows its target and destroys itself after
 * two seconds.
 */
using UnityEngine;
using System.Collections;

public class UIBattle_Damage : MonoBehaviour
{
    public GameObject obj;

    void LateUpdate()
    {
        if (obj != null)
        {
            // Objects without a BattleUnitController are placed from their own transform by
            // PLPTools instead.
            if (obj.GetComponent<BattleUnitController>() != null)
                transform.localPosition = BattleTools.WorldToScreen(obj.GetComponent<BattleUnitController>().battleUnitBodyPart.UI.position);
            else
                transform.localPosition = PLPTools.WorldToUIposition(obj.transform.position);
        }
    }

    /// <summary>
    /// 0 伤害 1 暴击 2 破防
    /// </summary>
    public void Init(GameObject o, BattleUnitDamage damage)
    {
        obj = o;

        Transform tra = transform;
        if (damage.isAvoid)
        {
            Transform avoid = transform.FindChild("common/avoid");
            avoid.gameObject.SetActive(true);
            // Made the last sibling so it draws over the other parts of the popup.
            avoid.SetAsLastSibling();
            avoid = transform.FindChild("common/0");

            if (avoid != null)
                avoid.gameObject.SetActive(false);
        }
        else
        {
            string type = string.Empty;
            // Types 0 and 1 share the red digit set and type 2 uses the green set. The prefix is
            // joined to each digit character to name its sprite.
            switch (damage.Type)
            {
                case 0:
                    type = "hong";
                    break;
                case 1:
                    type = "hong";
                    break;
                case 2:
                    type = "lv";
                    break;
                default:
                    break;
            }

            string damageString = damage.Num + string.Empty;
            // Digits are 26 apart and centred on the template. The rightmost digit goes 26 ×
            // (length / 2, rounded down) to the right of it, less 13 for even lengths. For "123"
            // that offset is 26, giving digits at -26, 0 and 26. For "12" it is 13, giving digits
            // at -13 and 13.
            Vector3 weizhi = tra.FindChild("common/num").localPosition + new Vector3(13 * 2 * (damageString.Length / 2), 0);
            if (damageString.Length % 2 == 0)
                weizhi -= new Vector3(13, 0);

            for (int i = 0; i < damageString.Length; i++)
            { 
                // Each digit is a clone of the template, named after its character and placed
                // under the same parent.
                RectTransform temp = (RectTransform)Instantiate(tra.FindChild("common/num"));
                temp.gameObject.SetActive(true);
                temp.name = damageString.Substring(i, 1);
                temp.GetComponentInChildren<UnityEngine.UI.Image>().sprite = PLPResources.PLPUIBattleDamageSprite(type + damageString.Substring(i, 1));
                temp.SetParent(tra.FindChild("common/num").parent);
                temp.localPosition = weizhi - new Vector3(26 * (damageString.Length - i - 1), 0);
                temp.localScale = Vector3.one;
            }

            switch (damage.Type)
            {
                case 1:
                    // The critical mark goes 50 beyond the number's half-width, on its left side,
                    // and every child of "common" plays the "baoji" animation.
                    tra.FindChild("common/baoji").localPosition = tra.FindChild("common/num").localPosition - new Vector3(13 * (damageString.Length) + 50, 0);
                    tra.FindChild("common/baoji").gameObject.SetActive(true);
                    foreach (Transform temp in tra.FindChild("common"))
                    {
                        temp.GetComponent<Animator>().enabled = true;
                        temp.GetComponent<Animator>().Play("baoji");
                    }
                    break;
                case 2:
                    RectTransform temp2 = (RectTransform)Instantiate(tra.FindChild("common/num"));
                    temp2.gameObject.SetActive(true);
                    temp2.name = "lvjia";
                    temp2.GetComponentInChildren<UnityEngine.UI.Image>().sprite = PLPResources.PLPUIBattleDamageSprite("lvjia");
                    temp2.GetComponentInChildren<UnityEngine.UI.Image>().SetNativeSize();
                    temp2.SetParent(tra.FindChild("common/num").parent);
                    // The armour-break mark sits one digit step (26) to the left of the leftmost
                    // digit.
                    temp2.localPosition = tra.FindChild("common/num").localPosition - new Vector3(13 * (damageString.Length + 1), 0);
                    temp2.localScale = Vector3.one;

                    break;
                default:
                    break;
            }

            if (damage.NatureValue > 0)
            {
                // Nature damage is shown half a second later as a separate popup.
                StartCoroutine(DamageNatureMov(o, damage));
            }
        }
        // This runs on both paths, so the miss label animates too.
        foreach (Transform temp in tra.FindChild("common"))
        {
            temp.GetComponent<Animator>().enabled = true;
        }
        // The popup is destroyed two seconds after Init. A pending nature coroutine stops along
        // with it, but its 0.5 s delay has already ended by then.
        Destroy(tra.gameObject, 2);
    }

    /// <summary>
    /// Builds a separate popup from the "damage" prefab under the canvas. It uses the same digit
    /// centring as Init, with yellow digits and the nature mark to their left, and destroys itself
    /// two seconds later. It is positioned once and does not follow the unit.
    /// </summary>
    IEnumerator DamageNatureMov(GameObject o, BattleUnitDamage damage)
    {
        yield return new WaitForSeconds(0.5f);

        RectTransform temp = PLPResources.PLPUIObj("damage");
        temp.SetParent(BattleUIContoller.instance.canvas.FindChild("DamageSet"));
        temp.localPosition = BattleTools.WorldToScreen(o.GetComponent<BattleUnitController>().battleUnitBodyPart.UI.position);
        temp.localScale = Vector3.one;
        temp.localRotation = Quaternion.identity;

        string damageString = damage.NatureValue + string.Empty;
        Vector3 weizhi = temp.FindChild("nature/num").localPosition + new Vector3(13 * 2 * (damageString.Length / 2), 0);
        if (damageString.Length % 2 == 0)
            weizhi -= new Vector3(13, 0);

        for (int i = 0; i < damageString.Length; i++)
        {
            RectTransform tempo = (RectTransform)Instantiate(temp.FindChild("nature/num"));
            tempo.gameObject.SetActive(true);
            tempo.name = damageString.Substring(i, 1);
            tempo.GetComponentInChildren<UnityEngine.UI.Image>().sprite = PLPResources.PLPUIBattleDamageSprite("huang" + damageString.Substring(i, 1));
            tempo.SetParent(temp.FindChild("nature/num").parent);
            tempo.localPosition = weizhi - new Vector3(26 * (damageString.Length - i - 1), 0);
            tempo.localScale = Vector3.one;
        }
        temp.FindChild("nature/nature").localPosition = temp.FindChild("nature/num").localPosition - new Vector3(13 * damageString.Length + 50, 0);
        temp.FindChild("nature").gameObject.SetActive(true);
        temp.FindChild("common").localPosition = temp.FindChild("common").localPosition + new Vector3(0, 50);
        // A critical hit also plays "baoji" on the nature row.
        if (damage.Type == 1)
        {
            foreach (Transform trantemp in temp.FindChild("nature"))
            {
                trantemp.GetComponent<Animator>().enabled = true;
                trantemp.GetComponent<Animator>().Play("baoji");
            }
        }
        else
        {
            foreach (Transform trantemp in temp.FindChild("nature"))
            {
                trantemp.GetComponent<Animator>().enabled = true;
            }
        }
        Destroy(temp.gameObject, 2);
    }
}
