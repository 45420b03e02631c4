/*
 * Holds the data for one egg card: the item it came from, the pet entity it will hatch, and the
 * price and hatch time derived from them. PanelCity_Hatch reads eggNatue for filtering, and reads
 * eggPrice and eggTime when the egg is selected and hatched.
 */
using UnityEngine;
/// <summary>
/// 孵化的蛋
/// </summary>
public class PanelCity_HatchItem : MonoBehaviour {
    public PLPItemData itemData;
    public BattleUnitDataEntity eggEntity;
    public int itemSort;

    public int eggNatue;
    public int eggLevel;
    public int eggPrice;
    public int eggTime;

    // Use this for initialization
    void Start() {

    }

    /// <summary>
    /// The nature comes from the entity and the level from Attr[2]. Price and time both depend on
    /// level and rarity, and eggTime is in seconds. The timer is hidden because the egg is not
    /// hatching yet.
    /// </summary>
    public void Init(PLPItemData itemdata, BattleUnitDataEntity eggentity,int itemsort) {
        itemData = itemdata;
        eggEntity = eggentity;
        itemSort = itemsort;

        eggNatue = eggentity.Nature;
        eggLevel = itemData.Attr[2];
        //显示UI

        transform.FindChild("obj/lv").GetComponent<UnityEngine.UI.Text>().text = "Lv" + eggLevel;
        transform.FindChild("obj/name").GetComponent<UnityEngine.UI.Text>().text = string.Empty + eggentity.Name;
        transform.FindChild("obj/nature").GetComponent<UnityEngine.UI.Image>().sprite = PLPResources.GetNatureSpriteById(eggNatue);

        transform.FindChild("obj/time").gameObject.SetActive(false);

        //计算价格和孵化时间
        eggPrice = PLPFunctionContainer.GetHatchPrice(eggLevel, eggEntity.Rarity);
        eggTime = PLPFunctionContainer.GetHatchTime(eggLevel, eggEntity.Rarity);
    }

    // Update is called once per frame
    void Update() {

    }

    public void BeSelect() {

    }

    public void UnSelect() {

    }
}
