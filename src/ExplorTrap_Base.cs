/*
 * Shared behaviour of map objects. Init stores the data and creates a hidden click panel under the
 * child "UI". The panel is shown when the player's unit enters the trigger: the exploration unit,
 * or the town unit in a city scene. It is hidden when the unit leaves. Clicking calls TrapClick,
 * which subclasses override for their effect. An isuse of 1 marks the object as spent, and its
 * panel no longer opens.
 */
using UnityEngine;

public class ExplorTrap_Base : MonoBehaviour
{
    public ExplorTrapData trapData;                        // 数据
    public PageClickTip pageClick;                         // 点击面板

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    public virtual void Update()
    {
        // Null-checked because this class also runs in city scenes, which use CitySceneManager
        // instead.
        if (ExplorSceneManager.Instance!=null&&ExplorSceneManager.Instance.SceneEnd)
        {
            return;
        }
        if (CitySceneManager.Instance != null)
        {
        }
    }

    // 碰撞
    public virtual void OnTriggerEnter(Collider other)
    {
        // 野外探索
        if (ExplorSceneManager.Instance != null)
        {
            if (trapData.isuse == 1)
            {
                return;
            }
            if (other.gameObject == ExplorSceneManager.Instance.explorUnit.gameObject)
            {
                if (pageClick == null)
                {
                    // The panel is created here if Init left none, for example when
                    // ShowClickTipExplor returned null; later entries only reactivate it and
                    // replay "show".
                    pageClick = PageClickTip.ShowClickTip(transform.FindChild("UI"), TrapClick);
                }
                else
                {
                    pageClick.gameObject.SetActive(true);
                    pageClick.gameObject.GetComponentInChildren<Animator>().Play("show");
                }
            }
        }
        // 城镇
        if (CitySceneManager.Instance != null)
        {
            if (trapData.isuse == 1)
            {
                return;
            }
            // The town unit may not exist yet, so return before using it.
            if (CitySceneManager.Instance.unit == null)
            {
                return;
            }
            if (other.gameObject == CitySceneManager.Instance.unit.gameObject)
            {
                if (pageClick == null)
                {
                    pageClick = PageClickTip.ShowClickTip(transform.FindChild("UI"), TrapClick);
                }
                else
                {
                    pageClick.gameObject.SetActive(true);
                    pageClick.gameObject.GetComponentInChildren<Animator>().Play("show");
                }
            }
        }
    }

    public virtual void OnTriggerExit(Collider other)
    {
        if (ExplorSceneManager.Instance != null)
        {
            if (other.gameObject == ExplorSceneManager.Instance.explorUnit.gameObject)
            {
                if (pageClick != null)
                {
                    // The panel is hidden by animation only; it is not deactivated here.
                    pageClick.gameObject.GetComponentInChildren<Animator>().Play("hide");
                }
            }
        }
        // 城镇
        if (CitySceneManager.Instance != null)
        {
            if (other.gameObject == CitySceneManager.Instance.unit.gameObject)
            {
                if (pageClick != null)
                {
                    pageClick.gameObject.GetComponentInChildren<Animator>().Play("hide");
                }
            }
        }
    }

    public virtual void Init(ExplorTrapData data)
    {
        this.trapData = data;

        // The panel starts inactive so that it appears only when the player enters; trapData must
        // be set here before the trigger callbacks read it.
        pageClick = PageClickTip.ShowClickTipExplor(transform.FindChild("UI"), TrapClick);
        if (pageClick!=null)
        {
            pageClick.gameObject.SetActive(false);
        }

    }

    // 触发
    public virtual void TrapClick(GameObject o)
    {
        // The return only leaves this method, so each override that calls it first still does its
        // own checks.
        if (trapData.isuse == 1)
        {
            return;
        }
    }
}
