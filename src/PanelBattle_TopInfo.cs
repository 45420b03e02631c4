/*
 * Draws the turn-order bar, with one row per battle unit, ordered so the unit with the least
 * action left comes first. Init builds the rows from a template and then turns the animator on.
 * SortTopUI re-sorts the units and animates the change with a fading copy of the acting unit's
 * row. ClearData destroys the rows and hides the bar. Each row is linked to its unit by the nested
 * TopUIUnitInfo, which also refreshes that row's bars and highlights every frame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class PanelBattle_TopInfo : MonoBehaviour
{
    Animator ani;
    List<BattleUnitController> Units = new List<BattleUnitController>();

    void Awake()
    {
        ani = GetComponent<Animator>();
        ani.enabled = false;
    }

    public void ClearData()
    {
        foreach (Transform tran in transform.FindChild("Panel/area/area"))
        {
            // Destroy takes effect at the end of the frame, so the rows still exist for the rest
            // of this frame.
            Destroy(tran.gameObject);
        }
        gameObject.SetActive(false);
        Units = new List<BattleUnitController>();
    }

    public void Init(List<BattleUnitController> battleUnits)
    {
        gameObject.SetActive(true);
        // Units holds the caller's own list, so the sort inside SetUI reorders that list too.
        Units = battleUnits;
        SetUI(battleUnits, transform.FindChild("Panel/area/area"));
        ani.enabled = true;
    }

    void SetUI(List<BattleUnitController> units, Transform tranP)
    {
        if (units.Count < 1)
            return;
        units = SortByBctionFillAmount(units);
        for (int i = 0; i < units.Count; i++)
        {
            // The "temp" child is the row template, and each clone gets a TopUIUnitInfo that links
            // it back to its unit.
            GameObject temp = Instantiate(transform.FindChild("temp").gameObject);
            TopUIUnitInfo info = temp.AddComponent<TopUIUnitInfo>();
            info.Init(units[i]);
            temp.SetActive(true);
            temp.transform.SetParent(tranP);
            temp.transform.localScale = Vector3.one;
            Image img = temp.transform.FindChild("ui/icon/icon").GetComponent<Image>();
            img.sprite = PLPResources.PLPSpriteByType("Icon_Role", units[i].Icon);
            temp.transform.FindChild("ui/nature").GetComponent<Image>().sprite = PLPResources.GetNatureSpriteById(units[i].Nature);
            if (units[i].tag == "Player")
            {
                temp.transform.FindChild("ui/player").gameObject.SetActive(true);
            }
            else
                temp.transform.FindChild("ui/enemy").gameObject.SetActive(true);

            temp.transform.FindChild("ui/nature").GetComponent<Image>().sprite = PLPResources.GetNatureSpriteById(units[i].Nature);
        }

        SortAreaMov(Units);
    }

    void Update()
    {
        if (Units.Count < 1)
            return;
    }

    public void SortTopUI(BattleUnitController con)
    {
        StartCoroutine(SortTopUIMov(con));
    }

    IEnumerator SortTopUIMov(BattleUnitController con)
    {
        // Sorting first lets SortAreaMov below place the rows in the new order.
        Units = SortByBctionFillAmount(Units);
        foreach (Transform tran in transform.FindChild("Panel/area/area"))
        {
            if (tran.GetComponent<TopUIUnitInfo>().unit == con)
            {
                // The highlights are switched off before copying, so the fading copy carries none.
                tran.FindChild("liang2").gameObject.SetActive(false);
                tran.FindChild("ui/liang1").gameObject.SetActive(false);
                tran.FindChild("liang2 (1)").gameObject.SetActive(false);
                tran.FindChild("ui/liang1 (1)").gameObject.SetActive(false);
                GameObject temp = Instantiate(tran.gameObject);
                temp.SetActive(true);

                // The copy's TopUIUnitInfo is disabled so that its Update cannot turn the
                // highlights back on or hide the copy while it fades.
                temp.GetComponent<TopUIUnitInfo>().enabled = false;
                // The copy is placed three levels up, outside the row container, at the old row's
                // world position, so it stays where it is while the real rows reorder.
                temp.transform.SetParent(tran.parent.parent.parent);
                temp.transform.localScale = Vector3.one;
                temp.transform.position = tran.position;
                yield return null;
                SortAreaMov(Units);
                // The bar is shifted 50 to the right and then slid back 5 per frame over ten
                // frames. Meanwhile the copy's images lose 0.1 alpha per frame, so an image that
                // starts fully opaque is invisible when the copy is destroyed.
                transform.FindChild("Panel/area").localPosition += new Vector3(50, 0);
                transform.FindChild("Panel/area_t").localPosition += new Vector3(50, 0);
                yield return null;
                int i = 0;
                while (i < 10)
                {
                    transform.FindChild("Panel/area").localPosition -= new Vector3(5, 0);
                    transform.FindChild("Panel/area_t").localPosition -= new Vector3(5, 0);
                    Image[] tempimages = temp.GetComponentsInChildren<Image>();
                    for (int j = 0; j < tempimages.Length; j++)
                    {
                        Image t = tempimages[j];
                        t.color -= new Color(0, 0, 0, 0.1f);
                    }
                    yield return null;
                    i++;
                }
                Destroy(temp);
                break;
            }
        }
    }

    /// <summary>
    /// Bubble-sorts the list in place by bctionLeft, smallest first. If the front unit still has
    /// action left, its value is subtracted from every unit through UpdateBctionByLeft, so the
    /// front unit reaches zero. For example, remainders 3, 8 and 5 are sorted to 3, 5, 8 and become
    /// 0, 2, 5. The method returns the same list object it was given.
    /// </summary>
    public List<BattleUnitController> SortByBctionFillAmount(List<BattleUnitController> units)
    {
        for (int i = units.Count, j = 0; j < i - 1; j++)
        {
            for (int n = 0; n < i - j - 1; n++)
            {
                try
                {
                    if (units[n].battleUnitBction.bctionLeft > units[n + 1].battleUnitBction.bctionLeft)
                    {
                        BattleUnitController temp = units[n];
                        units[n] = units[n + 1];
                        units[n + 1] = temp;
                    }
                }
                catch (System.Exception)
                {
                    throw;
                }
            }
        }

        if (units[0].battleUnitBction.bctionLeft > 0)
        {
            float bcaddUnit = units[0].battleUnitBction.bctionLeft;
            for (int i = 0; i < units.Count; i++)
            {
                units[i].battleUnitBction.UpdateBctionByLeft(units[i].battleUnitBction.bctionLeft - bcaddUnit);
            }
        }
        return units;
    }

    /// <summary>
    /// Detaching a row and re-attaching it appends it as the last child, so doing this for each
    /// unit in list order leaves the rows in that order.
    /// </summary>
    void SortAreaMov(List<BattleUnitController> units)
    {
        for (int i = 0; i < units.Count; i++)
        {
            foreach (Transform t in transform.FindChild("Panel/area/area"))
            {
                if (t.GetComponent<TopUIUnitInfo>().unit == units[i])
                {
                    t.SetParent(transform.FindChild("Panel/area"));
                    t.SetParent(transform.FindChild("Panel/area/area"));
                }
            }
        }
    }

    /// <summary>
    /// Sits on each row, keeps a reference to the unit the row shows, and copies that unit's state
    /// into the row every frame.
    /// </summary>
    public class TopUIUnitInfo : MonoBehaviour
    {
        public BattleUnitController unit;

        public void Init(BattleUnitController battleUnit)
        {
            unit = battleUnit;
        }

        void Update()
        {
            if (unit == null)
                return;

            if (unit.HPnow <= 0)
                gameObject.SetActive(false);

            transform.FindChild("hp/hp").GetComponent<Image>().fillAmount = unit.HPnow / unit.HPMax;
            transform.FindChild("hp/mp").GetComponent<Image>().fillAmount = unit.MPnow / unit.MPMax;

            // The mask covers the share of the action bar that is not yet filled.
            transform.FindChild("ui/mask").GetComponent<Image>().fillAmount = 1 - unit.battleUnitBction.bctionRate;

            // A focused unit on the Enemy layer uses the "(1)" highlights, and any other focused
            // unit uses the plain ones. In both cases the row content is scaled to 1.1.
            if (unit.battleUnitEffect.beFoucs)
            {
                if (unit.gameObject.layer == LayerMask.NameToLayer("Enemy"))
                {
                    transform.FindChild("liang2 (1)").gameObject.SetActive(true);
                    transform.FindChild("ui/liang1 (1)").gameObject.SetActive(true);
                    transform.FindChild("ui").localScale = new Vector3(1.1f, 1.1f, 1);
                }
                else
                {
                    transform.FindChild("liang2").gameObject.SetActive(true);
                    transform.FindChild("ui/liang1").gameObject.SetActive(true);
                    transform.FindChild("ui").localScale = new Vector3(1.1f, 1.1f, 1);
                }
            }
            else
            {
                transform.FindChild("liang2 (1)").gameObject.SetActive(false);
                transform.FindChild("ui/liang1 (1)").gameObject.SetActive(false);
                transform.FindChild("liang2").gameObject.SetActive(false);
                transform.FindChild("ui/liang1").gameObject.SetActive(false);
                transform.FindChild("ui/").localScale = Vector3.one;
            }
        }
    }
}
