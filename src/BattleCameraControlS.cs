/*
 * Battle camera that follows a target at a stored offset, scales its distance and the fog range by
 * pinch zoom and a war offset, and shakes on request. When an animator camera object is set, the
 * camera instead eases toward that object. BeginSkillShow creates such an object for each skill,
 * and BeginSkillShowMov moves it along the skill's projectile until the caster stands again, then
 * destroys it so normal following resumes. Initialize or ResetCameraPos must run before following,
 * since they capture the base rotation, offset and distance.
 */
using UnityEngine;
using System.Collections;

public class BattleCameraControlS : MonoBehaviour
{
    public static BattleCameraControlS Instance;
    public bool inWar;
    public Transform cameraTarget;
    public Vector3 cameraTargetPos;

    /// <summary>
    /// Clamp range for the distance multiplier in LateUpdate: 0.5 halves the base distance and 2
    /// doubles it.
    /// </summary>
    public Vector2 distanceLimt = new Vector2(0.5f, 2.0f);
    public Vector3 cameraOffset;
    Vector3 camreadir;
    Quaternion cameraRot0;
    /// <summary>
    /// Accumulated pinch zoom; positive values move the camera out.
    /// </summary>
    public float CameraScale;
    /// <summary>
    /// targetDis0 is the base distance captured at setup; targetDis1 is the current scaled
    /// distance.
    /// </summary>
    public float targetDis0, targetDis1;
    //-------------
    public float warOffset;
    //-------------
    public Transform targetObj;
    //---------------------------------
    public LayerMask uiLayer, movLayer, monsterLayer, roleLayer;
    //---------------------------------
    public bool inGesture;
    //---------------------------------
    bool canmov;
    public GameObject animatorCameraObj;
    //拉近屏幕用的变量
    public float animatorCameraforce = 0.2f;
    /// <summary>
    /// Distance to the animator camera object when it was set, used to scale the rotation blend.
    /// </summary>
    float animatorDis = 0.1f;
    //-------------------
    float fogStart0, fogEnd0;
    public Camera mainCa;
    public Renderer bgPic;
    private BattleSkillBullet bullettemp;
    //---------------------------------
    //---------------------------------
    //Initialize
    public void Awake()
    {
        Instance = this;
        mainCa = GetComponent<Camera>();
        cameraTarget = transform.parent.FindChild("CameraTarget");
        if (ExplorSceneManager.Instance != null)
        {
            bgPic.material.mainTexture = ExplorSceneManager.Instance.explorCameraContoller.screenShot;
        }
        // If both scene managers exist, the city screenshot wins because it is assigned last.
        if (CitySceneManager.Instance != null)
        {
            bgPic.material.mainTexture = CitySceneManager.Instance.cityCameraController.screenShot;
        }
    }

    //---------------------------------
    //---------------------------------
    //Initialize
    public void Initialize()
    {
        enabled = true;
        cameraRot0 = transform.rotation;
        cameraOffset = transform.position - cameraTarget.position;
        camreadir = cameraOffset.normalized;
        targetDis1 = targetDis0 = cameraOffset.magnitude;
        CameraScale = 0;

        // Fog baselines, scaled in LateUpdate by the same multiplier as the distance.
        fogStart0 = RenderSettings.fogStartDistance;
        fogEnd0 = RenderSettings.fogEndDistance;

        mainCa.gameObject.SetActive(true);
        StartCoroutine(movtime());
    }
    //开启增加景深的方法
    public void BeginAnimatorCameraObj(GameObject animatorcameraobj)
    {
        animatorCameraObj = animatorcameraobj;
        // Stops shake, pinch and earlier skill-show coroutines so none of them fights the new
        // target. inGesture is cleared because a stopped pinch coroutine can no longer clear it.
        StopAllCoroutines();
        animatorDis = (animatorcameraobj.transform.position - transform.position).magnitude;
        inGesture = false;
    }
    //重设摄像机 退出探索的使用
    public void ResetCameraPos(Transform caPos, Transform cameratarget)
    {
        transform.position = caPos.position;
        transform.rotation = caPos.rotation;
        Instance = this;
        cameraTarget = cameratarget;
        cameraRot0 = transform.rotation;
        cameraOffset = transform.position - cameraTarget.position;
        camreadir = cameraOffset.normalized;
        targetDis1 = targetDis0 = cameraOffset.magnitude;
        CameraScale = 0;
    }
    //--------------------
    IEnumerator movtime()
    {
        yield return new WaitForSeconds(0.1f);
        canmov = true;
        if (canmov)
            yield return null;
    }
    //----------
    //---Update
    void LateUpdate()
    {   //做景深
        if (animatorCameraObj != null)
        {
            transform.position = Vector3.Lerp(transform.position, animatorCameraObj.transform.position, animatorCameraforce);
            // The rotation blend grows as the camera closes on the object: halfway there, the
            // weight is 0.2 × 0.5 = 0.1.
            transform.rotation = Quaternion.Lerp(transform.rotation, animatorCameraObj.transform.rotation, animatorCameraforce * (1.0f - (animatorCameraObj.transform.position - transform.position).magnitude / animatorDis));
            return;
        }
        //-------
        if (cameraTarget == null)
            return;
        //每一帧先恢复偏移值
        cameraOffset = camreadir * targetDis1;
        // Rotation eases back to the base rotation captured at setup.
        transform.rotation = Quaternion.Lerp(transform.rotation, cameraRot0, animatorCameraforce);

        cameraTargetPos = cameraTarget.position;
        float a;
        // Example: a CameraScale of 0.3 with a warOffset of 0 gives a = 1.3, so distance and fog
        // ranges become 1.3 times their baselines; a sum of 2.5 clamps to 2.
        a = Mathf.Clamp(1 + CameraScale + warOffset, distanceLimt.x, distanceLimt.y);

        targetDis1 = a * targetDis0;
        RenderSettings.fogStartDistance = fogStart0 * a;
        RenderSettings.fogEndDistance = fogEnd0 * a;

        // Moves half the remaining gap each frame, capped at one unit per frame.
        Vector3 dirmove = (cameraTargetPos + cameraOffset - transform.position) * 0.5f;
        if (dirmove.magnitude > 1)
            dirmove = dirmove.normalized;

        transform.position += dirmove;
        // Input is skipped while time is nearly frozen; the following above still runs.
        if (Time.timeScale < 0.1f)
            return;
        //-----------------
        int rayRev = 0;
        if (Input.GetMouseButtonDown(0) && !inGesture)
        {
            // Codes from rayInput: 0 nothing hit, 1 pointer over UI, 2 monster, 3 role.
            rayRev = rayInput();
        }
        // A second touch starts one pinch coroutine; inGesture blocks further starts until it
        // ends.
        if (Input.touchCount > 1 && !inGesture)
        {
            StartCoroutine(gestureInput());
        }

        if (Input.GetMouseButtonDown(0) && rayRev == 0)
        {
            ShowRocker();
        }
    }
    void ShowRocker()
    {
    }
    int rayInput()
    {
        if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
        {
            return 1;
        }
        RaycastHit rayhitInfo;
        // Monsters are tested before roles, so a ray that crosses both reports a monster.
        if (Physics.Raycast(mainCa.ScreenPointToRay(Input.mousePosition), out rayhitInfo, 1000, monsterLayer))
        {   //Ray a Monster
            return 2;
        }
        if (Physics.Raycast(mainCa.ScreenPointToRay(Input.mousePosition), out rayhitInfo, 1000, roleLayer))
        {   //Ray a Role
            return 3;
        }
        return 0;
    }
    //--------------
    IEnumerator gestureInput()
    {
        inGesture = true;
        float tempdis0 = (Input.touches[0].position - Input.touches[1].position).magnitude;
        while (Input.touchCount > 1)
        {
            float tempdis = (Input.touches[0].position - Input.touches[1].position).magnitude;
            // Each frame adds the relative shrink in finger spread: going from 100 to 80 pixels
            // adds 0.2 and moves the camera out, while spreading the fingers lowers the value and
            // moves it in.
            CameraScale += 1 - tempdis / tempdis0;
            tempdis0 = tempdis;
            yield return null;
        }
        yield return null;
        inGesture = false;
    }
    //--------------
    public static void ShockCamera(float range, float time)
    {
        // Shakes are dropped while the camera component is disabled, and ShockCamera1 also drops
        // them during a skill show.
        if (!Instance.enabled)
            return;
        Instance.ShockCamera1(range, time);
    }

    public void ShockCamera1(float range, float time)
    {
        if (animatorCameraObj == null)
            StartCoroutine(ShockCameraTime(range, time));
    }
    //----------------
    public void WarCamera()
    {
        inWar = true;
    }
    public void PeaceCamera()
    {
        inWar = false;
    }
    IEnumerator ShockCameraTime(float range, float time)
    {
        canmov = false;
        float timeStart = Time.time;
        while (Time.time - timeStart < time)
        {
            if (!Instance.enabled)
                yield break;
            // Each frame places the camera at a random point, within range on every axis, around
            // its follow position.
            transform.position = cameraTargetPos + cameraOffset + new Vector3(Random.Range(-range, range), Random.Range(-range, range), Random.Range(-range, range));
            yield return null;
        }
        canmov = true;
    }

    public static void BeginSkillShow(BattleUnitSkillBase skillbase)
    {
        if (Instance == null)
            return;
        // A skill show that is still running is ended: its coroutines stop and its rig root is
        // destroyed before a new one is built.
        if (Instance.animatorCameraObj != null && Instance.animatorCameraObj.transform.parent != null && Instance.animatorCameraObj.transform.parent.name == "CameraSkillShow")
        {
            Instance.StopAllCoroutines();
            Destroy(Instance.animatorCameraObj.transform.parent.gameObject);
        }

        //long distance
        Bounds bounds = new Bounds(skillbase.battleUnitController.transform.position, Vector3.one * 0.5f);
        // Bounds start as a 0.5 cube at the caster and are widened on each axis to include every
        // target position.
        if (skillbase.targetObjs.Count > 0)
        {
            for (int i = 0; i < skillbase.targetObjs.Count; i++)
            {   
                if (skillbase.targetObjs[i].transform.position.x > bounds.max.x)
                    bounds.max = new Vector3(skillbase.targetObjs[i].transform.position.x, bounds.max.y, bounds.max.z);

                if (skillbase.targetObjs[i].transform.position.y > bounds.max.y)
                    bounds.max = new Vector3(bounds.max.x, skillbase.targetObjs[i].transform.position.y, bounds.max.z);

                if (skillbase.targetObjs[i].transform.position.z > bounds.max.z)
                    bounds.max = new Vector3(bounds.max.x, bounds.max.y, skillbase.targetObjs[i].transform.position.z);
                //--
                if (skillbase.targetObjs[i].transform.position.x < bounds.min.x)
                    bounds.min = new Vector3(skillbase.targetObjs[i].transform.position.x, bounds.min.y, bounds.min.z);

                if (skillbase.targetObjs[i].transform.position.y < bounds.min.y)
                    bounds.min = new Vector3(bounds.min.x, skillbase.targetObjs[i].transform.position.y, bounds.min.z);

                if (skillbase.targetObjs[i].transform.position.z < bounds.min.z)
                    bounds.min = new Vector3(bounds.min.x, bounds.min.y, skillbase.targetObjs[i].transform.position.z);
            }
        }


        GameObject obj = PLPResources.PLPToolObj("CameraSkillShow");
        obj.name = "CameraSkillShow";
        //--
        if (skillbase.fxEB.name == "EB_empty")
        {   //把摄像机放到近战的中央去
            // With the empty projectile, the rig sits above the middle of caster and targets and
            // is scaled up with their spread: a 5-unit diagonal gives scale 2, and anything under
            // 3 stays at 1.
            obj.transform.position = bounds.center + Vector3.up * 0.5f;
            obj.transform.localScale = Vector3.one * Mathf.Max(1, (bounds.size.magnitude - 1) / 2);
        }
        else
        {
            // Otherwise the rig starts above the caster at unit scale, and BeginSkillShowMov
            // carries it after the projectile.
            obj.transform.position = skillbase.battleUnitController.transform.position + Vector3.up * 0.5f;
            obj.transform.localScale = Vector3.one;
        }

        // The rig's child named Camera becomes the object LateUpdate eases toward.
        Instance.BeginAnimatorCameraObj(obj.transform.FindChild("Camera").gameObject);
        // Started after BeginAnimatorCameraObj, whose StopAllCoroutines would otherwise cancel it.
        Instance.StartCoroutine(Instance.BeginSkillShowMov(skillbase, obj));
    }
    public IEnumerator BeginSkillShowMov(BattleUnitSkillBase skillbase, GameObject ca)
    {
        bullettemp = null;
        // Skilleb keeps the latest projectile the skill reports in bullettemp.
        skillbase.delegate_SkillEB += Skilleb;
        while (skillbase.battleUnitController.sta != BattleUnitController.State.Stand)
        {
            // Only a projectile owned by this skill that is not an EB_empty clone is followed.
            if (bullettemp != null && bullettemp.bulletOwner == skillbase.gameObject && bullettemp.name !="EB_empty(Clone)")
            {
                Vector3 bulletpos = bullettemp.transform.position;
                while (bullettemp.gameObject.activeSelf)
                {
                    bulletpos = bullettemp.transform.position;
                    // The rig keeps its own height and moves 30% of the horizontal gap per frame.
                    bulletpos.y = ca.transform.position.y;
                    ca.transform.position += (bulletpos - ca.transform.position) * 0.3f;
                    yield return null;
                }
                // After the projectile deactivates, 20 more frames settle the rig on its last
                // position.
                for (int i = 0; i < 20; i++)
                {
                    ca.transform.position += (bulletpos - ca.transform.position) * 0.3f;
                    yield return null;
                }
            }
            yield return null;
        }

        yield return new WaitForSeconds(0.1f);
        // Destroying the rig makes animatorCameraObj compare equal to null, so LateUpdate goes
        // back to following cameraTarget.
        Destroy(ca);
        yield return null;
    }

    private void Skilleb(BattleSkillBullet bullet)
    {
        bullettemp = bullet;
    }
}
