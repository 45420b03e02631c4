/*
 * Drives the exploration HUD: Awake finds every widget by fixed child paths, and Init must run
 * after it to bind press and click handlers, the hearts, the weather icon and the live portrait.
 * Update then rewrites the clock and gold each frame. The three team slots are redrawn by the
 * UpdatePetIcon variants. Each variant reads teamBattle[teamIndex] to turn a slot number into an
 * index into petsBattle, where a negative value marks an empty slot. Slot i of petIcons lines up
 * with index i of the head, nature, level, HP and MP lists built in Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ExplorUIPanelMain : MonoBehaviour
{

#region 字段

private bool isInit;

private Text txtbagcount;

public Transform mapRoot;

/// <summary>
/// Each child holds a "you" object and a "wu" object, and exactly one of the two is shown, decided
/// by comparing the child index with xinCount.
/// </summary>
public Transform xinGrid;
public Transform enterobj;

public Transform weatherTip;
public Transform timeTip;
public Image weatherIcon;
public Text txtWeather;
public Text txtAreaName;
public Text txtTime;
public Text txtGoldNum;

public Text [] txtweatherTips;

public RawImage roleIcon;

/// <summary>
/// 显示的距离比例
/// </summary>
public float disScale = 0.01f;

/// <summary>
/// 地图范围
/// </summary>
public float disLimit = 75f; 
public List<Transform> telobjs = new List<Transform>();

/// <summary>
/// Rebuilt in Awake from the children of playerbar/grid, in child order, so a slot's list index is
/// its sibling index.
/// </summary>
public List<Transform> petIcons = new List<Transform>(); 
private List<Image> petHps;
private List<Image> petMps;
private List<Image> petHeads;
private List<Image> petNatures;
private List<Text> petLvs;


#endregion

/// <summary>
/// All lookups use fixed prefab paths, so renaming a child makes FindChild return null and the
/// GetComponent call throw. The per-slot lists always take exactly three entries, so playerbar/grid
/// needs at least three children. Both tip popups start hidden and are shown only while pressed.
/// </summary>
void Awake()
{
	txtGoldNum   = transform.FindChild("root/goldnum").GetComponent<Text>();
	
	xinGrid      = transform.FindChild("root/xin");
	
	txtAreaName  = transform.FindChild("root/areaname").GetComponent<Text>();
	txtTime      = transform.FindChild("root/time").GetComponent<Text>();
	weatherIcon  = transform.FindChild("root/weathericon").GetComponent<Image>();
	weatherTip   = transform.FindChild("root/tip");
	weatherTip.gameObject.SetActive(false);
	timeTip      = transform.FindChild("root/tiptime");
	timeTip.gameObject.SetActive(false);
	
	roleIcon     = transform.FindChild("root/roleicon").GetComponent<RawImage>();

	Transform teamRoot = transform.FindChild("playerbar/grid");

	petIcons = new List<Transform> ();
	for(int i = 0; i< teamRoot.childCount; i++)
	{
		petIcons.Add(teamRoot.GetChild(i));
	}

	petHeads = new List<Image>();
	petNatures = new List<Image>();
	petHps = new List<Image>();
	petMps = new List<Image>();
	petLvs = new List<Text>();
	for(int i = 0; i< 3; i++)
	{
		petHeads.Add( petIcons[i].FindChild("iconbg/icon").GetComponent<Image>() );
		petNatures.Add( petIcons[i].FindChild("iconbg/nature").GetComponent<Image>() );
		petHps.Add( petIcons[i].FindChild("hpbg/hp").GetComponent<Image>() );
		petMps.Add( petIcons[i].FindChild("mpbg/mp").GetComponent<Image>() );
		petLvs.Add( petIcons[i].FindChild("iconbg/lv").GetComponent<Text>() );
	}
}	

public void Init(PLPExploAreaData data)
{
    // -------------- 屏幕摄影 --------------
	Camera playerCam = FindObjectOfType<Camera2Face> ().playerCam;
	// The player camera renders into a 256x256 texture with a depth buffer of 1, and the portrait
	// RawImage displays that same texture, so the portrait shows the live view from that camera.
	if (playerCam != null) 
	{
		// 创建一个RenderTexture 对象
		RenderTexture renderTexture = new RenderTexture(256,256,1);

		playerCam.targetTexture = renderTexture;
		roleIcon.texture = playerCam.targetTexture;
	}

	// The floor info is compared with the boss floor held by the game container, and only on a
	// match does the area name get the boss-floor suffix.
	if (ExplorSceneManager.Instance.floorInfo == PLPGameContainer.Instance.explorFloorBoss)
	{
		txtAreaName.text = data.Name + " Boss层";
	}
	else
	{
		txtAreaName.text = data.Name;
	}

	// Clicking any team slot opens team setup, and clicking the portrait opens the bag.
	for (int i = 0; i < petIcons.Count; i++)
	{
		PLPEventTriggerListener.Get(petIcons[i].gameObject).onClick = OpenTeamConfig; 
	}
	PLPEventTriggerListener.Get(transform.FindChild("root/roleicon").gameObject).onClick = OpenBag;

	// With 5 hearts and xinCount 2, children 0 and 1 show "you" and children 2 to 4 show "wu".
	for (int i = 0; i < xinGrid.childCount; i++) 
	{
	    if (i < ExplorSceneManager.Instance.xinCount)
		{
		    xinGrid.GetChild(i).FindChild("you").gameObject.SetActive(true);
			xinGrid.GetChild(i).FindChild("wu").gameObject.SetActive(false);
		}
	    else
		{
		    xinGrid.GetChild(i).FindChild("you").gameObject.SetActive(false);
			xinGrid.GetChild(i).FindChild("wu").gameObject.SetActive(true);
		}
    }

	weatherIcon.sprite = PLPResources.PLPSpriteByType("Icon_Weather", ExplorSceneManager.Instance.currWeatherData.Icon); 
	// Pressing the weather icon shows the weather description, and releasing it hides it again.
	PLPEventTriggerListener.Get(weatherIcon.gameObject).onDown = OnDownWeatherTip;
	PLPEventTriggerListener.Get(weatherIcon.gameObject).onUp = OnUpWeatherTip;
	
	PLPEventTriggerListener.Get(txtTime.gameObject).onDown = OnDownTimeTip;
	PLPEventTriggerListener.Get(txtTime.gameObject).onUp = OnUpTimeTip;

	UpdatePetIcon ();
}	

/// <summary>
/// The HUD clock shows only HH:mm. While pressed, this popup fills every Text under it with the
/// full date and time.
/// </summary>
public void OnDownTimeTip(GameObject o)
{
	timeTip.gameObject.SetActive(true);
	Text [] txts = timeTip.GetComponentsInChildren<Text>();
	for(int i = 0; i < txts.Length; i++)
	{
		txts[i].text = PLPGameContainer.Instance.GetCurrentTime().ToString("yyyy-MM-dd HH:mm");
	}
}

public void OnUpTimeTip(GameObject o)
{
	timeTip.gameObject.SetActive(false);
}

/// <summary>
/// Repeats the heart loop from Init, so call it whenever xinCount changes after Init.
/// </summary>
public void SetXinCount()
{
	for (int i = 0; i < xinGrid.childCount; i++) 
	{
	    if (i < ExplorSceneManager.Instance.xinCount)
		{
		    xinGrid.GetChild(i).FindChild("you").gameObject.SetActive(true);
			xinGrid.GetChild(i).FindChild("wu").gameObject.SetActive(false);
		}
	    else
		{
		    xinGrid.GetChild(i).FindChild("you").gameObject.SetActive(false);
			xinGrid.GetChild(i).FindChild("wu").gameObject.SetActive(true);
		}
    }	
}

void Start ()
{

}

void Update ()
{
	// Both values are rewritten every frame, so they need no separate refresh call.
	txtTime.text = PLPGameContainer.Instance.GetCurrentTime().ToString("HH:mm");
	txtGoldNum.text = PLPGameContainer.Instance.plpPlayerData.goldNum.ToString() + "";
}	

public void OnDownWeatherTip(GameObject o)
{
	weatherTip.gameObject.SetActive(true);
	Text [] txts = weatherTip.GetComponentsInChildren<Text>();
	for(int i = 0; i < txts.Length; i++)
	{
		txts[i].text = ExplorSceneManager.Instance.currWeatherData.Des;
	}
}

public void OnUpWeatherTip(GameObject o)
{
	weatherTip.gameObject.SetActive(false);
}

/// <summary>
/// Redraws all three slots at once with no easing on the bars. Empty slots are hidden and filled
/// slots are shown again. The warning marker shows while the HP fill is below 0.3.
/// </summary>
public void UpdatePetIcon()
{
	for(int i = 0; i < 3; i++)
	{
		int id = PLPGameContainer.Instance.plpPlayerData.teamBattle[PLPGameContainer.Instance.plpPlayerData.teamIndex][i];
		if (id < 0)
		{
			if(petIcons[i].gameObject.activeSelf)
			{
				petIcons[i].gameObject.SetActive(false);
			}
			continue;
		}
		if(!petIcons[i].gameObject.activeSelf)
		{
			petIcons[i].gameObject.SetActive(true);
		}
		// Only x moves, by 20% of its distance to 0 per call, while y is kept and z is pulled
		// toward 0. For example, x=100 becomes 80 and then 64 on the next call.
		petIcons[i].localPosition += ( new Vector3(0f, petIcons[i].localPosition.y, 0f) - petIcons[i].localPosition ) * 0.2f ;

		PLPPetData pet = PLPGameContainer.Instance.plpPlayerData.petsBattle [id];
		petHeads [i].sprite = PLPResources.PLPSpriteByType ("Icon_Role", pet.ModelId);
		petNatures [i].sprite = PLPResources.GetNatureSpriteById (pet.Nature);
		petLvs [i].text = "Lv" + pet.Level;
		petHps [i].fillAmount = pet.HpNow / pet.HP;
		petMps [i].fillAmount = pet.MpNow / pet.MP;

		if(petHps [i].fillAmount < 0.3f)
		{
			petIcons[i].FindChild("warn").gameObject.SetActive(true);
		}
		else
		{
			petIcons[i].FindChild("warn").gameObject.SetActive(false);
		}

	}
}

public void SetPetIconBonfireFX()
{
	for(int i = 0; i < 3; i++)
	{
		if(petIcons[i].gameObject.activeSelf)
		{
			// Plays the flash only on slots that are currently active.
			StartCoroutine( BonfireFXMov( petIcons[i].FindChild("light").GetComponent<Image>() ) );
		}
	}
}

/// <summary>
/// Alpha goes up by 0.1 each frame for 10 frames, then down by 0.1 for 10 frames, and the image is
/// then hidden. Starting from alpha 0, it peaks at 1 and returns to 0.
/// </summary>
IEnumerator BonfireFXMov(Image ima)
{
	ima.gameObject.SetActive(true);
	for(int i = 0; i < 10; i++)
	{
		ima.color += new Color(0f,0f,0f,0.1f);
		yield return null;
	}
	for(int i = 0; i < 10; i++)
	{
		ima.color -= new Color(0f,0f,0f,0.1f);
		yield return null;
	}
	ima.gameObject.SetActive(false);
}

/// <summary>
/// Plays the flash, then sets HP and MP straight to their current ratios. Empty slots are skipped
/// but not hidden, unlike UpdatePetIcon.
/// </summary>
public void UpdatePetIcon_HMP()
{
	SetPetIconBonfireFX ();

	for(int i = 0; i < 3; i++)
	{
		int id = PLPGameContainer.Instance.plpPlayerData.teamBattle[PLPGameContainer.Instance.plpPlayerData.teamIndex][i];
		if (id < 0)
		{
			continue;
		}
		if(!petIcons[i].gameObject.activeSelf)
		{
			petIcons[i].gameObject.SetActive(true);
		}

		PLPPetData pet = PLPGameContainer.Instance.plpPlayerData.petsBattle [id];
		petHps [i].fillAmount = pet.HpNow / pet.HP;
		petMps [i].fillAmount = pet.MpNow / pet.MP;

		if(petHps [i].fillAmount < 0.3f)
		{
			petIcons[i].FindChild("warn").gameObject.SetActive(true);
		}
		else
		{
			petIcons[i].FindChild("warn").gameObject.SetActive(false);
		}
	}
}

#region 血量闪电图标移动

/// <summary>
/// Eases one slot toward its target and must be called repeatedly, for example every frame, to get
/// there.
/// </summary>
public void UpdatePetIcon_HP(int i)
{ 
        int id = PLPGameContainer.Instance.plpPlayerData.teamBattle[PLPGameContainer.Instance.plpPlayerData.teamIndex][i];
		if (id < 0)
		{
			if(petIcons[i].gameObject.activeSelf)
			{
				petIcons[i].gameObject.SetActive(false);
			}
			return;
		}

		if(!petIcons[i].gameObject.activeSelf)
		{
			petIcons[i].gameObject.SetActive(true);
		}

		// 移动
	    petIcons[i].localPosition += ( new Vector3(0f, petIcons[i].localPosition.y, 0f) - petIcons[i].localPosition ) * 0.2f ;

		PLPPetData pet = PLPGameContainer.Instance.plpPlayerData.petsBattle [id];

        // Each call closes 20% of the remaining gap. A bar at 1.0 with a target of 0.5 becomes
        // 0.9, then 0.82, and never jumps straight to the target.
        petLvs[i].text = "Lv" + pet.Level;

        //---血条移动 0.2为速度ugui速度
        petHps[i].fillAmount += (pet.HpNow / pet.HP - petHps[i].fillAmount) * 0.2f;
        //---蓝条移动
        petMps[i].fillAmount += (pet.MpNow / pet.MP - petMps[i].fillAmount) * 0.2f;

}
#endregion

#region 直接更新

/// <summary>
/// Sets one slot's bars at once. It maps slot i through teamBattle like the other variants and
/// leaves an empty slot untouched.
/// </summary>
public void UpdatePetIcon_HPFast(int i) {
       int id = PLPGameContainer.Instance.plpPlayerData.teamBattle[PLPGameContainer.Instance.plpPlayerData.teamIndex][i];
       if (id < 0)
       {
           return;
       }
       // 移动
	    petIcons[i].localPosition += ( new Vector3(0f, petIcons[i].localPosition.y, 0f) - petIcons[i].localPosition ) * 0.2f ;

		PLPPetData pet = PLPGameContainer.Instance.plpPlayerData.petsBattle [id];

        //--血条
        petHps[i].fillAmount = pet.HpNow / pet.HP;
        //---蓝条
        petMps[i].fillAmount = pet.MpNow / pet.MP;
}
#endregion

/// <summary>
/// Maps the world offset from the explorer onto the flat map. World z becomes map y, and the result
/// is scaled by disScale and clamped to disLimit. An offset of (200, h, -500) becomes (2, -5), with
/// magnitude about 5.4, well inside 75.
/// </summary>
private Vector3 GetMapPos(Transform worldobj)
{
	Vector3 v = worldobj.position - ExplorSceneManager.Instance.explorUnit.transform.position;
	v = new Vector3(v.x, v.z, 0);
	v *= disScale;
	if (v.magnitude > disLimit) 
	{
		v = v.normalized * disLimit;
	}
	return v;
}

public void ShowUIText()
{
}

public void ReturnBigMap(GameObject o)
{
	// explorResult is set to 2 before the dialog appears. Confirming calls GotoWorld, and
	// declining calls ClickNo, which does nothing.
	PLPGameContainer.Instance.explorResult = 2;
	PageConfirm.ShowConfirm("退出迷宫所有物品会丢失，\n是否退出", ExplorSceneManager.Instance.GotoWorld, ClickNo);
}

public void ClickNo(GameObject o)
{
}

/// <summary>
/// Opens the bag panel and the team setup panel through their static ShowPanel calls.
/// </summary>
public void OpenBag(GameObject o)
{
	ExplorUIPanelBag.ShowPanel();
}	

public void OpenTeamConfig(GameObject o)
{
	PanelPublic_TeamConfig.ShowPanel();
}

public void OpenSetting()
{
	PanelPublic_Setting.ShowPanel ();
}
}
