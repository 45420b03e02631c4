/*
 * Runs the screen where the current pet consumes a stored pet of the same nature to turn its
 * potential into trainable points. Init shows the current pet and an empty slot, then FillPetArea
 * asks FilterPet for the candidates and builds one grid item per pet. Clicking an item selects it
 * through ClickPetBut, which fills the right-hand slot and shows the confirm button. ClickOkBut
 * starts ExecFxMov, which plays two effects, moves the points, removes the consumed pet from
 * storage and from the parent panel's list, saves, and redraws. The static panelobj keeps at most
 * one live instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 培养器输出
/// </summary>
public class PanelPublicStorageOperateExec : MonoBehaviour
{
    /// <summary>
    /// The open instance. ShowPanel reuses it instead of building a second one; after Destroy,
    /// Unity's overloaded == makes it compare equal to null again.
    /// </summary>
    public static GameObject panelobj = null;

    public Transform currModelRoot;
    public Transform otherModelRoot;

    public Transform petTemp;
    public Transform petGrid;

    public Transform fxXL;
    public Transform fxXLZ;

    public Text txtCurrDes;
    public Text txtCurrLv;
    public Text txtCurrPote;
    public Text txtCurrName;
    public Text txtOtherDes;
    public Text txtOtherLv;
    public Text txtOtherPote;

    /// <summary>
    /// The pet that receives points. Its Nature and Level drive the filtering and its PoteAdd
    /// limits each transfer.
    /// </summary>
    public PLPPetData currPetData;
    /// <summary>
    /// The pet chosen for consumption, or null when nothing is selected; ClickOkBut does nothing
    /// while it is null.
    /// </summary>
    public PLPPetData otherPetData;
    /// <summary>
    /// Candidates in display order. FillPetArea names each grid item by its index in this list.
    /// </summary>
    public List<PLPPetData> petData = new List<PLPPetData>();

    /// <summary>
    /// The grid item that is currently highlighted, or null; ClickPetBut compares new clicks
    /// against it.
    /// </summary>
    public GameObject currPetBut;
    public GameObject butok;

    private bool execRunning = false;

    public RawImage currModelImage;
    public RawImage otherModelImage;

    void Awake()
    {
        petTemp = transform.FindChild("root/petarea/area/area/temp");
        petGrid = transform.FindChild("root/petarea/area/area/grid");
        // The template stays hidden so only its clones appear in the grid.
        petTemp.gameObject.SetActive(false);

        currModelRoot = transform.FindChild("root/currpet/modelroot");
        txtCurrDes = transform.FindChild("root/currpet/des").GetComponent<Text>();
        txtCurrLv = transform.FindChild("root/currpet/lv").GetComponent<Text>();
        txtCurrName = transform.FindChild("root/currpet/name").GetComponent<Text>();
        txtCurrPote = transform.FindChild("root/currpet/pote").GetComponent<Text>();
        currModelImage = transform.FindChild("root/currpet/modelimage").GetComponent<RawImage>();

        // The empty-slot marker starts hidden; ShowOtherPet(null) in Init turns it back on.
        transform.FindChild("root/otherpet/wu").gameObject.SetActive(false);
        otherModelRoot = transform.FindChild("root/otherpet/you/modelroot");
        txtOtherDes = transform.FindChild("root/otherpet/you/des").GetComponent<Text>();
        txtOtherLv = transform.FindChild("root/otherpet/you/lv").GetComponent<Text>();
        txtOtherPote = transform.FindChild("root/otherpet/you/pote").GetComponent<Text>();
        otherModelImage = transform.FindChild("root/otherpet/you/modelimage").GetComponent<RawImage>();

        butok = transform.FindChild("root/butok").gameObject;

        fxXL = transform.FindChild("fx/xunlian");
        fxXLZ = transform.FindChild("fx/xunlianzi");
        // Both effect objects are only templates; ExecFxMov shows copies of them.
        fxXL.gameObject.SetActive(false);
        fxXLZ.gameObject.SetActive(false);
    }

    void Start()
    {
        Init(PLPGameContainer.Instance.currPetdata);
    }

    void Update()
    {
    }

    /// <summary>
    /// The order matters: the current pet must be set before FillPetArea, because FilterPet reads
    /// its Nature and Level.
    /// </summary>
    public void Init(PLPPetData data)
    {
        currPetData = data;
        ShowCurrPet(currPetData);
        ShowOtherPet(null);
        FillPetArea();
    }

    public void ShowCurrPet(PLPPetData data)
    {
        if (data == null)
            return;

        txtCurrName.text = data.Name;
        // This slot shows the potential still available to convert, which ExecFxMov lowers.
        txtCurrDes.text = "" + data.PoteAdd;//潜
        txtCurrLv.text = "" + data.Level;
        txtCurrPote.text = "" + data.PoteBase;

        // The previous model is removed first; the new one is named "model" so the next call can
        // find and remove it.
        if (currModelRoot.FindChild("camera/model") != null)
            Destroy(currModelRoot.FindChild("camera/model").gameObject); // 先清模型
        var tempObj = PLPResources.PLPGetUnit(data.ModelId);
        tempObj.name = "model";
        tempObj.transform.parent = currModelRoot.FindChild("camera");
        // The model copies the pose of the "camera/temp" marker so every pet is framed the same
        // way.
        tempObj.transform.localPosition = currModelRoot.FindChild("camera/temp").localPosition;
        tempObj.transform.localScale = Vector3.one;
        tempObj.transform.localRotation = currModelRoot.FindChild("camera/temp").localRotation;
        PLPTools.SetObjLayer(tempObj, "FX");

        // The first call gives the camera a 256×256 render texture that later calls reuse, and the
        // RawImage displays what that camera sees.
        if (currModelRoot.FindChild("camera").GetComponent<Camera>().targetTexture == null)
            currModelRoot.FindChild("camera").GetComponent<Camera>().targetTexture = new RenderTexture(256, 256, 1);
        currModelImage.texture = currModelRoot.FindChild("camera").GetComponent<Camera>().targetTexture;
        currModelRoot.FindChild("camera").GetComponent<Camera>().depth = 1;
    }

    public void ShowOtherPet(PLPPetData data)
    {
        // Null means no selection. The slot shows "wu", hides "you" and hides the confirm button,
        // so a transfer cannot start without a chosen pet.
        if (data == null)
        {
            transform.FindChild("root/otherpet/wu").gameObject.SetActive(true);
            transform.FindChild("root/otherpet/you").gameObject.SetActive(false);
            butok.SetActive(false);
            return;
        }
        butok.SetActive(true);
        transform.FindChild("root/otherpet/wu").gameObject.SetActive(false);
        transform.FindChild("root/otherpet/you").gameObject.SetActive(true);

        // This slot shows PoteChange, the amount that consuming this pet would yield, as FilterPet
        // computed it.
        txtOtherDes.text = "" + data.PoteChange;//潜
        txtOtherLv.text = "" + data.Level;
        txtOtherPote.text = "" + data.PoteBase;

        if (otherModelRoot.FindChild("camera/model") != null)
            Destroy(otherModelRoot.FindChild("camera/model").gameObject); // 先清模型
        var tempObj = PLPResources.PLPGetUnit(data.ModelId);
        tempObj.name = "model";
        tempObj.transform.parent = otherModelRoot.FindChild("camera");
        tempObj.transform.localPosition = otherModelRoot.FindChild("camera/temp").localPosition;
        tempObj.transform.localScale = Vector3.one;
        tempObj.transform.localRotation = otherModelRoot.FindChild("camera/temp").localRotation;
        PLPTools.SetObjLayer(tempObj, "FX");

        if (otherModelRoot.FindChild("camera").GetComponent<Camera>().targetTexture == null)
            otherModelRoot.FindChild("camera").GetComponent<Camera>().targetTexture = new RenderTexture(256, 256, 1);
        otherModelImage.texture = otherModelRoot.FindChild("camera").GetComponent<Camera>().targetTexture;
        otherModelRoot.FindChild("camera").GetComponent<Camera>().depth = 1;
    }


    /// <summary>
    /// Keeps only the stored pets that share the current pet's nature and writes each one's
    /// PoteChange directly onto the stored object. It then orders them by PoteChange descending,
    /// then Level descending, then Id descending.
    /// </summary>
    public void FilterPet()
    {
        petData = new List<PLPPetData>();

        int nature = currPetData.Nature;
        for (int i = 0; i < PLPGameContainer.Instance.plpPlayerData.petsStorage.Count; i++)
        {
            if (PLPGameContainer.Instance.plpPlayerData.petsStorage[i].Nature == nature)
            {
                int levelDiff = PLPGameContainer.Instance.plpPlayerData.petsStorage[i].Level - currPetData.Level;
                // The yield depends on the candidate's level, its level minus the current pet's
                // level, and its rarity.
                PLPGameContainer.Instance.plpPlayerData.petsStorage[i].PoteChange =
                    PLPFunctionContainer.GetExecAdd(PLPGameContainer.Instance.plpPlayerData.petsStorage[i].Level,
                        levelDiff, PLPGameContainer.Instance.plpPlayerData.petsStorage[i].Rarity);

                petData.Add(PLPGameContainer.Instance.plpPlayerData.petsStorage[i]);
            }
        }
        // The current pet can be in storage with its own nature, so it is taken out here and can
        // never consume itself.
        petData.Remove(currPetData);

        // With zero or one candidate the list is already in order.
        if (petData.Count < 2)
            return;
        try
        {
            // 先根据addition的值顺序排序
            for (int i = 0; i < petData.Count - 1; i++)
            {
                // Adjacent pairs swap when the left item ranks lower, so the best item sinks to
                // the front. For example, A(PoteChange 5, Lv 3), B(5, Lv 7) and C(8, Lv 1) end up
                // ordered C, B, A.
                for (int j = 0; j < petData.Count - i - 1; j++)
                {
                    if (petData[j].PoteChange < petData[j + 1].PoteChange)
                    {
                        PLPPetData temp = petData[j];
                        petData[j] = petData[j + 1];
                        petData[j + 1] = temp;
                    }
                    else if (petData[j].PoteChange == petData[j + 1].PoteChange)
                    {
                        if (petData[j].Level < petData[j + 1].Level)
                        {
                            PLPPetData temp = petData[j];
                            petData[j] = petData[j + 1];
                            petData[j + 1] = temp;
                        }
                        else if (petData[j].Level == petData[j + 1].Level)
                        {
                            if (petData[j].Id < petData[j + 1].Id)
                            {
                                PLPPetData temp = petData[j];
                                petData[j] = petData[j + 1];
                                petData[j + 1] = temp;
                            }
                        }
                    }
                }
            }
        }
        catch (Exception)
        {
            throw;
        }
    }

    public void FillPetArea()
    {
        // Destroy takes effect at the end of the frame, so childCount stays stable while this loop
        // runs.
        for (int i = 0; i < petGrid.childCount; i++)
        {
            Destroy(petGrid.GetChild(i).gameObject);
        }

        FilterPet();

        for (int i = 0; i < petData.Count; i++)
        {
            var tran = GameObject.Instantiate(petTemp);
            // The item is named by its index into petData.
            tran.name = "" + i;
            tran.transform.parent = petGrid;
            tran.transform.localScale = Vector3.one;
            tran.gameObject.SetActive(true);

            var temp = tran.gameObject.AddComponent<StorageOperateExecPetInfo>();
            temp.Init(petData[i]);

            // Pressing an item also starts the drag scroll, so the list scrolls from any item.
            PLPEventTriggerListener.Get(tran.gameObject).onDown = PetIconDown;
            if (petData[i].Level >= currPetData.Level)
            {
                PLPEventTriggerListener.Get(tran.gameObject).onClick = ClickPetBut;
            }
            else
            {
                PLPEventTriggerListener.Get(tran.gameObject).onClick = ClickPetBut;
            }
        }
    }

    //点击头像
    public void PetIconDown(GameObject o)
    {
        StartCoroutine(PetIconDownDrag());
    }

    /// <summary>
    /// While the button is held, the grid follows the pointer's vertical movement each frame. After
    /// release, the last frame's delta keeps scrolling it and shrinks by 5% per frame until it
    /// reaches 0.01 or less. For example, a delta of 10 fades out in about 135 frames.
    /// </summary>
    IEnumerator PetIconDownDrag()
    {
        float speed = 0f;
        Vector3 tempv = Input.mousePosition;
        while (Input.GetMouseButton(0))
        {
            speed = Input.mousePosition.y - tempv.y;
            petGrid.localPosition += new Vector3(0, speed, 0);
            tempv = Input.mousePosition;
            yield return null;
        }
        while (Mathf.Abs(speed) > 0.01f)
        {
            speed *= 0.95f;
            petGrid.localPosition += new Vector3(0, speed, 0);
            yield return null;
        }
    }

    /// <summary>
    /// Clicking an unselected item selects it, clicking another item moves the highlight to that
    /// one, and clicking the selected item again clears the selection. ClickOff returns null, which
    /// clears otherPetData.
    /// </summary>
    public void ClickPetBut(GameObject o)
    {
        if (currPetBut == null)
        {
            currPetBut = o;
            otherPetData = o.GetComponent<StorageOperateExecPetInfo>().ClickOn();
            SetPetAsFirst(currPetBut.transform);
        }
        else if (currPetBut != o)
        {
            currPetBut.GetComponent<StorageOperateExecPetInfo>().ClickOff();
            currPetBut = o;
            otherPetData = o.GetComponent<StorageOperateExecPetInfo>().ClickOn();
            SetPetAsFirst(currPetBut.transform);
        }
        else if (currPetBut == o)
        {
            currPetBut = null;
            otherPetData = o.GetComponent<StorageOperateExecPetInfo>().ClickOff();
        }

        ShowOtherPet(otherPetData);
    }

    /// <summary>
    /// 选中的左右移动
    /// </summary>
    /// <param name="tran">Tran.</param>
    public void SetPetAsFirst(Transform tran)
    {
        // After this round trip the item sits under petGrid again, and SetAsFirstSibling makes the
        // selected pet its first child.
        tran.parent = petGrid.parent;
        tran.parent = petGrid;
        tran.SetAsFirstSibling();
    }

    /// <summary>
    /// Nothing happens without a selection, and the tip is shown when the current pet has less than
    /// 1 potential left.
    /// </summary>
    public void ClickOkBut()
    {
        if (otherPetData == null)
            return;
        if (currPetData.PoteAdd < 1)
        {
            PageTips.ShowTextTip("宠物没有潜力值");
            return;
        }
        if (execRunning)
            return;
        execRunning = true;
        StartCoroutine("ExecFxMov");
    }

    /// <summary>
    /// The first effect plays for 2 seconds before the second one starts, and the data only changes
    /// after that wait.
    /// </summary>
    IEnumerator ExecFxMov()
    {
        Transform fxxl = Transform.Instantiate(fxXL);
        fxxl.gameObject.SetActive(true);
        fxxl.SetParent(fxXL.parent);
        fxxl.localPosition = Vector3.zero;
        fxxl.localRotation = Quaternion.identity;
        fxxl.localScale = Vector3.one;
        Destroy(fxxl.gameObject, 2);

        yield return new WaitForSeconds(2);

        Transform fxxlz = Transform.Instantiate(fxXLZ);
        fxxlz.gameObject.SetActive(true);
        fxxlz.SetParent(fxXLZ.parent);
        fxxlz.localPosition = Vector3.zero;
        fxxlz.localRotation = Quaternion.identity;
        fxxlz.localScale = Vector3.one;
        Destroy(fxxlz.gameObject, 3);

        int maxValue = currPetData.PoteAdd;
        // The transfer cannot exceed the remaining potential. For example, with PoteAdd 5 and
        // PoteChange 8, addValue is 5, PoteAdd becomes 0 and ExecAdd rises by 5.
        int addValue = Mathf.Clamp(otherPetData.PoteChange, 0, maxValue); // 潜力
        currPetData.PoteAdd -= addValue; // 源宠物自身潜力减少
        currPetData.ExecAdd += addValue; // 源宠物可训练值增加
        // The consumed pet is removed both from storage and from the parent panel's list before
        // saving, so the two screens stay in agreement.
        PLPGameContainer.Instance.plpPlayerData.petsStorage.Remove(otherPetData); // 删除所选择宠物
        PanelPublic_StorageOperate.panelobj.GetComponent<PanelPublic_StorageOperate>().petstorageShow.Remove(otherPetData);
        PLPGameContainer.Instance.gameSaveData.SaveData_Petstorage();

        // Rebuilding runs FilterPet again against the reduced storage.
        FillPetArea();
        ShowCurrPet(currPetData);
        ShowOtherPet(null);
        execRunning = false;

        yield return null;
    }

    /// <summary>
    /// A live panel is replayed with "show". Stopping its coroutines also cancels a pending
    /// ClosePanelMov destroy.
    /// </summary>
    public static void ShowPanel()
    {
        if (panelobj != null)
        {
            PanelPublicStorageOperateExec temp = panelobj.GetComponent<PanelPublicStorageOperateExec>();
            temp.StopAllCoroutines();
            temp.execRunning = false;
            temp.GetComponent<Animator>().Play("show");
            return;
        }
        Transform canvas = GameObject.FindObjectOfType<Canvas>().transform;
        if (canvas == null)
            return;

        var tempRect = PLPResources.PLPUIObj("PanelPublic_StorageOperate_exec");
        tempRect.SetParent(canvas);
        tempRect.localScale = Vector3.one;
        // With anchors from 0 to 1 and a zero sizeDelta, the panel stretches to fill the canvas.
        tempRect.anchorMin = Vector2.zero;
        tempRect.anchorMax = new Vector2(1, 1);
        tempRect.localPosition = Vector3.zero;
        tempRect.sizeDelta = new Vector2(0, 0);
        panelobj = tempRect.gameObject;

        if (CityUIController.Instance != null)
            CityUIController.Instance.panelPublicStorageOperateExec = tempRect.GetComponent<PanelPublicStorageOperateExec>();
    }

    /// <summary>
    /// The hide animation and the destroy coroutine start together.
    /// </summary>
    public void ClosePanel()
    {
        GetComponent<Animator>().Play("hide");
        StartCoroutine(ClosePanelMov());
    }

    IEnumerator ClosePanelMov()
    {
        // 显示父级页面
        PanelPublic_StorageOperate.panelobj.GetComponent<PanelPublic_StorageOperate>().ReShowFromExec();

        // The parent panel is shown again at once, and this panel is destroyed 0.5 seconds later.
        yield return new WaitForSeconds(0.5f);
        Destroy(gameObject);
    }
}
