/*
 * Binds one pet's level, name, icon and nature sprite to a grid item and toggles its "select"
 * child, which starts hidden. ClickOn returns the pet and ClickOff returns null, so a caller can
 * store either result directly as its selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class StorageOperateExecPetInfo : MonoBehaviour
{
    public PLPPetData data;

    public void Init(PLPPetData petdata)
    {
        data = petdata;

        // Level and name are written to both the "select" and "attr" children, so they stay
        // visible whether or not the item is highlighted.
        transform.FindChild("select/lv").GetComponent<Text>().text = "Lv." + data.Level;
        transform.FindChild("select/name").GetComponent<Text>().text = "" + data.Name;

        transform.FindChild("attr/lv").GetComponent<Text>().text = "Lv." + data.Level;
        transform.FindChild("attr/name").GetComponent<Text>().text = "" + data.Name;
        transform.FindChild("icon/icon").GetComponent<Image>().sprite = PLPResources.PLPSpriteByType("Icon_Role", data.ModelId);
        transform.FindChild("icon/nature").GetComponent<Image>().sprite = PLPResources.GetNatureSpriteById(data.Nature);

        transform.FindChild("select").gameObject.SetActive(false);
    }

    public PLPPetData ClickOn()
    {
        transform.FindChild("select").gameObject.SetActive(true);
        return data;
    }

    public PLPPetData ClickOff()
    {
        transform.FindChild("select").gameObject.SetActive(false);
        return null;
    }
}
