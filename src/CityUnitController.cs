/*
 * Sets up the player unit for the city: it adds the move and animator components before the base
 * setup runs, and saves the unit's position for the current city each time its ground object
 * changes.
 */
using UnityEngine;

/// <summary>
/// 单位控制器
/// </summary>
public class CityUnitController : PLPUnitController
{
    public override void Awake()
    {
        if (gameObject.GetComponent<CityUnitMove>() == null)
        {
            gameObject.AddComponent<CityUnitMove>();
        }
        if (gameObject.GetComponent<CityUnitAnimator>() == null)
        {
            gameObject.AddComponent<CityUnitAnimator>();
        }
        base.Awake();
    }
    
    

    public override void ChangLandObj(GameObject o)
    {
        base.ChangLandObj(o);
        PLPGameContainer.Instance.plpPlayerData.SetUnitPos(this.transform, PLPGameContainer.Instance.cityData.Id);
    }




    
}
