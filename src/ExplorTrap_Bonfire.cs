/*
 * Campfire that heals the team. Init sizes the trigger sphere and the radius marker from
 * PLPTrapData and reads the heal amount and the lifetime. It also records in trapParam the
 * exploration time at which the fire was first placed. OnTriggerStay heals once for each second of
 * continuous stay, and Update destroys the fire once its lifetime has passed.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;

/// <summary>
/// 篝火
/// </summary>
public class ExplorTrap_Bonfire : ExplorTrap_Base
{
    public float rValue;

    public float rTime;

    /// <summary>
    /// Lifetime in explorTimer units; 0 or less means the fire never expires, because Update
    /// returns at once.
    /// </summary>
    public int durTime;

    public SphereCollider sphereCollider;

    public Transform tranRadius;

    public bool loaded;

    void Awake()
    {
        sphereCollider = transform.GetComponent<SphereCollider>();
        tranRadius = transform.FindChild("root/radius");
    }

    // Use this for initialization
    void Start()
    {

    }

    public override void Update()
    {
        if (durTime <= 0 || trapData == null)
        {
            return;
        }
        if (trapData.trapParam != string.Empty)
        {
            float pVal = (float.Parse(trapData.trapParam, CultureInfo.InvariantCulture));
            float ret = ExplorSceneManager.Instance.explorTimer - pVal;
            if (ret > durTime)
            {
                Destroy(gameObject);
            }
        }
    }

    public override void Init(ExplorTrapData data)
    {
        this.trapData = data;
        this.sphereCollider.radius = data.trapData.Radius;
        // Radius is truncated before doubling: a radius of 2.5 gives (int)2.5 = 2, so r = 4.
        int r = ((int)data.trapData.Radius * 2);
        this.tranRadius.localScale = new Vector3(r, r, 0);
        this.rValue = data.trapData.OrganEffect;
        this.durTime = data.trapData.Duration;
        if (durTime > 0)
        {
            float tempVal = ExplorSceneManager.Instance.explorTimer;
            if (data.trapParam == string.Empty)
            {
                // On first placement the current explorTimer is stored as the stamp; on later
                // loads the saved stamp is compared instead, so the lifetime counts from the first
                // placement. Example: stamp 100, Duration 60 and timer 170 give 70 > 60, so the
                // fire is destroyed.
                data.trapParam = tempVal.ToString();
            }
            else
            {
                float pVal = (float.Parse(data.trapParam, CultureInfo.InvariantCulture));
                float ret = tempVal - pVal;
                if (ret > data.trapData.Duration)
                {
                    Destroy(gameObject);
                }
            }
        }
    }

    IEnumerator InitMov()
    {
        ExplorSceneManager.Instance.explorUnit.explorUnitMove.SetPick(true);
        yield return new WaitForSeconds(2f);
    }

    public override void OnTriggerExit(Collider other)
    {
        base.OnTriggerExit(other);
        if (other.gameObject != ExplorSceneManager.Instance.explorUnit.gameObject)
        {
            return;
        }
        // Leaving resets the count, so the heal needs a full second of uninterrupted stay.
        rTime = 0f;
    }

    void OnTriggerStay(Collider other)
    {
        if (other.gameObject != ExplorSceneManager.Instance.explorUnit.gameObject)
        {
            return;
        }
        // Example: at 60 fps deltaTime is about 0.0167, so rTime passes 1 after about 61 frames
        // and one heal is applied.
        rTime += Time.deltaTime;
        if (rTime > 1f)
        {
            rTime = 0f;
            PLPGameContainer.Instance.plpPlayerData.AddCurrTeamHMP(rValue);
            ExplorUIController.Instance.explorUiPanelMain.UpdatePetIcon_HMP();
        }
    }
}
