/*
 * Runs scene changes through an intermediate "SceneLoader" scene that shows a progress bar. A
 * static LoadLevel call stores the target name and callback in static fields, then loads that
 * scene. The loader object in that scene finds loading false in Update, starts LoadLevelPrepear,
 * and from then on redraws the bar each frame from progressV, progressVNow and progressMax. The
 * coroutine loads the target scene asynchronously and can hold at the halfway mark until
 * waitForComplet is cleared. It then fades the loader's images and destroys the object.
 * SceneLoaderPart entries let other code add fixed amounts to progressV as pieces finish.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
public class SceneLoader : MonoBehaviour {
	public static SceneLoader instance;
	public static string loadLevelName;
	public Image uiProgressBar;
	public Image uiProgressDot;

	public static bool loading=false;
	public static bool newSceneReady=false;
	public static bool loadData=false;



	public float progressMax = 50;
	/// <summary>
	/// progressV is the sum of finished parts' amounts; progressVNow is the live progress of the
	/// scene load and the extra wait.
	/// </summary>
	public float progressV=0;
	public float progressVNow=0;
	/// <summary>
	/// 记录每个初始化parts是否加载完成
	/// 如果存在这个部分是否加载完成检查，就每次将加载的part加入，并且加载后删除
	/// 还要注意在进度条当前显示与progressV（这个值在load部分后自增）
	/// </summary>
	public static List<SceneLoaderPart> sceneLoaderParts=new List<SceneLoaderPart>();
	/// <summary>
	/// Called once after the load and the extra wait end, just before the images fade.
	/// </summary>
	public static PLPDelegate_VoidFunction loadLevelend;
	public static bool noCloudAni=false;
	public static bool loginFrom=false;
	/// <summary>
	/// 场景加载完成后，还要再加载一些内容，就演示最后加载内容的进度
	/// 调用方法LoadLevel的时候，就将waitForComplet设置为true，进度条停留在加载中，直到设置为false才关闭
	/// 进度条显示加载中，不管地图有没有加载完成
	/// waitForComplet为false，才会关闭进度条
	/// </summary>
	public static bool waitForComplet=false;
	public static float waitForCompletProc=0;

	public float debugf;
	void Awake(){
		instance=this;
	}
	void Start () {
		// The object survives into the target scene, so the coroutine can keep animating and
		// fading after LoadSceneAsync replaces "SceneLoader".
		DontDestroyOnLoad(this.gameObject);
		// When noCloudAni is set, the cloud mask is hidden and the coroutine also skips its
		// one-second wait.
		if(noCloudAni){
			transform.FindChild("MaskCloud").gameObject.SetActive(false);
		}

		if(loginFrom){
			transform.FindChild("ImageBG").gameObject.SetActive(true);
			loginFrom=false;
		}
	}

	void Update(){
		if(!loading){
			loading=true;
			progressV=0;
			progressMax=50;
			StartCoroutine(LoadLevelPrepear());
		}else{
			// Bar fraction. For example, with waitForComplet set, the scene done,
			// waitForCompletProc 0.5 and no parts: 150/200 = 0.75, so the bar is 0.75*1258 ≈ 943.5
			// wide and the dot sits at -670+0.75*1260 = 275; proc 0 puts the dot at -670 and proc
			// 1 at 590.
			float proc=(progressV+progressVNow)/progressMax;
			uiProgressBar.rectTransform.sizeDelta=new Vector2(proc*(1340-82),uiProgressBar.rectTransform.sizeDelta.y);
			uiProgressDot.transform.localPosition=new Vector3(-670+proc*(670+590),uiProgressDot.transform.localPosition.y,0);
		}
	}

	public static void LoadLevel(string levelname){
		// A load already running is dropped before another starts.
		if(loading){
			instance.ResetLoader();
		}
		LoadLevel(levelname,null);
	}
	public static void LoadLevel(string levelname,bool nocloud){
		if(loading){
			instance.ResetLoader();
		}
		noCloudAni=nocloud;
		LoadLevel(levelname,null);
	}
	public static void LoadLevelByLogin(string levelname){
		if(loading){
			instance.ResetLoader();
		}
		loginFrom=true;
		noCloudAni=true;
		LoadLevel(levelname,null);
	}
	public static void LoadLevel(string levelname,PLPDelegate_VoidFunction loadLevelendfuc){
		if(loading){
			instance.ResetLoader();
		}
		// This overload always sets waitForComplet, so the bar holds at half until other code
		// clears it; the three-argument overload leaves the flag as it was.
		waitForComplet=true;
		SceneManager.LoadScene("SceneLoader");
		// These fields are in place before the loader's Update reads them, because LoadScene takes
		// effect on a later frame.
		loadLevelName=levelname;
		loadLevelend=loadLevelendfuc;
	}
	public static void LoadLevel(string levelname,PLPDelegate_VoidFunction loadLevelendfuc, bool nocloud){
		if(loading){
			instance.ResetLoader();
		}
		noCloudAni=nocloud;
		SceneManager.LoadScene("SceneLoader");
		loadLevelName=levelname;
		loadLevelend=loadLevelendfuc;
	}

	/// <summary>
	/// Destroys the running loader and clears loading, so the loader in the newly loaded
	/// "SceneLoader" scene starts its own load.
	/// </summary>
	public void ResetLoader(){
		Destroy(this.gameObject);
		loading=false;
	}

	IEnumerator LoadLevelPrepear(){
		Resources.UnloadUnusedAssets();
		Time.timeScale=1;
		if(!noCloudAni){
			yield return new WaitForSeconds (1);
		}

		// Cleared after each use, so the next load shows the clouds unless asked otherwise.
		noCloudAni=false;

		progressV=0;
		progressMax=100;
		// progressVNow spans 0–100 for the scene and 100–200 for the extra wait, so a maximum of
		// 200 splits the bar into two halves; without the wait the scene alone fills it.
		if(waitForComplet){
			progressMax=200;
		}
		//加载新的场景
		AsyncOperation loadingOp = SceneManager.LoadSceneAsync (loadLevelName);
		progressVNow=0;
		//正确的加载方式：等待场景加载完成
		while (!loadingOp.isDone) {
			progressVNow=loadingOp.progress*100;
			yield return null;
		}
		// Loops until other code sets waitForComplet false; waitForCompletProc from 0 to 1 moves
		// the bar from half to full.
		while(waitForComplet){
			progressVNow=100+waitForCompletProc*100;
			yield return null;
		}
		//决定何时关闭动画 本场景动画时间长了一个动画片段
		transform.FindChild("MaskCloud").GetComponent<Animator>().Play("hide",0,0.5f);
		Time.timeScale=1;
		// The part list is replaced after each load so leftover entries do not carry into the next
		// one.
		sceneLoaderParts=new List<SceneLoaderPart>();

		if(loadLevelend!=null){
			loadLevelend();
		}

		Image[] images=GetComponentsInChildren<Image>();
		// Ten frames, each subtracting 0.1 alpha, take a fully opaque image to transparent.
		for(int i=0;i<10;i++){
			for(int j=0;j<images.Length;j++){
				Image image=images[j];
				image.color=image.color-new Color(0,0,0,0.1f);
			}
			yield return null;
		}
		yield return new WaitForSeconds (1);
		Destroy(this.gameObject);



		// Runs even after Destroy is requested, because Destroy takes effect at the end of the
		// frame.
		loading=false;
	}


	/// <summary>
	/// Returns the same part so the caller can keep it and call LoadedCallBack when done.
	/// </summary>
	public static SceneLoaderPart AddSceneLoaderPart(SceneLoaderPart slp){
		sceneLoaderParts.Add (slp);
		return slp;
	}
}
public class SceneLoaderPart{
	public string partName="";
	public bool loaded=false;
	public int partAmount=0;
	private float startTime=0;
	public SceneLoaderPart(string partname,int partamount){
		partName=partname;
		partAmount=partamount;
		startTime=Time.time;
	}
	public void LoadedCallBack(){
		Debug.Log("=============================="+this.partName+" LoadedCallBack --> progressV+"+this.partAmount+" at Costtime: "+(Time.time-this.startTime)+"===============================");
		loaded=true;
		// Only registered parts add progress, and removal means a second callback adds nothing; if
		// no loader exists, the part is removed without adding.
		if(SceneLoader.sceneLoaderParts.Contains(this)){
			if(SceneLoader.instance!=null){
				// 在LoadedCallBack 增加进度
				SceneLoader.instance.progressV+=this.partAmount;
			}
			//已誡移除
			SceneLoader.sceneLoaderParts.Remove(this);
		}
	}
}
