/*
 * Fills one player-bar team slot from a pet's data: portrait, nature badge, level label, and HP
 * and MP bar fills computed as HpNow / HP and MpNow / MP. The warn child is shown when that HP
 * ratio is below 0.3 (for example 20 of 100 HP) and is hidden otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMainPetIcon : MonoBehaviour {

    public void Init(PLPPetData petdata)
    {
        transform.FindChild("iconbg/icon").GetComponent<Image>().sprite = PLPResources.PLPSpriteByType("Icon_Role", petdata.ModelId);
        transform.FindChild("iconbg/nature").GetComponent<Image>().sprite = PLPResources.GetNatureSpriteById(petdata.Nature);
        transform.FindChild("iconbg/lv").GetComponent<Text>().text = "Lv" + petdata.Level;
        transform.FindChild("mpbg/mp").GetComponent<Image>().fillAmount = petdata.MpNow / petdata.MP;
        transform.FindChild("hpbg/hp").GetComponent<Image>().fillAmount = petdata.HpNow / petdata.HP;
        if(petdata.HpNow / petdata.HP < 0.3f)
        {
            transform.FindChild("warn").gameObject.SetActive(true);
        }
        else
        {
            transform.FindChild("warn").gameObject.SetActive(false);
        }
    }
}
