/*
 * Resolves a unit's attachment points once in Awake. Fields left unset in the Inspector are filled
 * by searching the hierarchy, including inactive objects, for fixed child names, and any part not
 * found falls back to this object's own transform. GetPartByType maps the enum to those fields.
 */
using UnityEngine;

#region ▂▂▂ 类 - BattleUnitBodyPart
public class BattleUnitBodyPart : MonoBehaviour
{
    public Transform Root;
    public Transform UI;
    public Transform Body;
    public Transform HandL;
    public Transform HandR;
    public Transform Head;

    private void Awake()
    {
        if (Root == null) { Root = transform; }
        if (UI == null) { UI = GetPartByName("UI"); }
        if (Body == null) { Body = GetPartByName("Body"); }
        if (HandL == null) { HandL = GetPartByName("L Hand"); }
        if (HandR == null) { HandR = GetPartByName("R Hand"); }
        if (Head == null) { Head = GetPartByName("Bip001 Head"); }
    }
    /// <summary>
    /// Matches the name exactly and returns the first hit in hierarchy order; this transform comes
    /// first, so it matches if it bears the name.
    /// </summary>
    public Transform GetPartByName(string partname)
    {
        Transform[] trans = GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < trans.Length; i++)
        {
            if (trans[i].name == partname)
            {
                return trans[i];
            }
        }
        return transform;
    }
    /// <summary>
    /// Any enum value not listed returns this object's transform.
    /// </summary>
    public Transform GetPartByType(BattleUnitBodyPartType bodypartType)
    {
        switch (bodypartType)
        {
            case BattleUnitBodyPartType.Root:
                return Root;
            case BattleUnitBodyPartType.UI:
                return UI;
            case BattleUnitBodyPartType.Body:
                return Body;
            case BattleUnitBodyPartType.HandL:
                return HandL;
            case BattleUnitBodyPartType.HandR:
                return HandR;
            case BattleUnitBodyPartType.Head:
                return Head;
        }
        return transform;
    }

    void Update()
    {

    }
}
#endregion </类 - BattleUnitBodyPart>
