/*
 * Drives one townsperson in the city hub. It gives itself physics and a 1.5-unit trigger sphere,
 * wanders at random around its start point and shows a random chat bubble on a timer. When the
 * player's unit enters the trigger, it stops chatting and wandering, shows a click tip and turns
 * to face the player. Update advances both timers every frame, and RandomTalk and RandomMove each
 * start a coroutine that animates the bubble or the walk. The isShowTip flag, set by the trigger
 * callbacks, is the shared state that pauses chat and wandering and enables facing, and clicking
 * the tip forwards npcId to the scenario system.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 城市NPC构造
/// </summary>
public class CityNPCController : MonoBehaviour
{

    private Animator npcAni;

    /// <summary>
    /// Nonzero ids are reported to the scenario system on click; an id of 0 makes a click only play
    /// the tip animation.
    /// </summary>
    public int npcId;
    public PageClickType pageClickType;

    //提示监听器
    public PageClickTip pageClick;

    //对话框监听器
    public PageTalkTip pageTalk;

    //提示状态
    private bool isShowTip;

    /// <summary>
    /// 显示文本
    /// </summary>
    public string Text;

    public List<int> butHave = new List<int>();

    /// <summary>
    /// 随机对话
    /// </summary>
    public List<string> talk = new List<string>();

    /// <summary>
    /// 随机对话名字
    /// </summary>
    public string Name;

    /// <summary>
    /// 随机对话时间间隔
    /// </summary>
    public float TalkTime;

    /// <summary>
    /// 随机对话显示时间
    /// </summary>
    public float TalkTimeOn;

    //对话倒计时
    public float TalkTimeTi;

    /// <summary>
    /// When false, the NPC keeps its heading while the player is near instead of turning toward
    /// them.
    /// </summary>
    public bool canLook = true;
    /// <summary>
    /// When false, no click tip is created in Start or shown on trigger entry.
    /// </summary>
    public bool canClickTip = true;

    /// <summary>
    /// 随机移动最大半径
    /// </summary>  
    public float maxRadius;

    /// <summary>
    /// 随机移动最小半径
    /// </summary>
    public float minRadius;

    /// <summary>
    /// 随机移动时间间隔
    /// </summary>
    public float moveTime;

    /// <summary>
    /// 随机移动速度
    /// </summary>
    public float moveSpeed;

    /// <summary>
    /// Seconds since the last wander attempt; it is reset to 0 each time RandomMove is called.
    /// </summary>
    private float moveTimeTi;

    //位置记录
    private Vector3 initPos;

    //是否有任务
    private bool haveTask;

    void Awake()
    {

        // Unity only reports trigger contacts when one of the pair has a Rigidbody; a kinematic,
        // fully frozen one lets this NPC raise them without being pushed or falling.
        if (gameObject.GetComponent<Rigidbody>() == null)
        {
            Rigidbody tempo = gameObject.AddComponent<Rigidbody>();
            tempo.useGravity = false;
            tempo.isKinematic = true;
            tempo.constraints = RigidbodyConstraints.FreezeAll;
        }

        // Solid body collider, added only when none is set up in the scene, 1.6 tall and centred
        // at 0.8 so it stands on the pivot.
        CapsuleCollider colidertempo = gameObject.GetComponent<CapsuleCollider>();
        if (colidertempo == null)
        {
            colidertempo = gameObject.AddComponent<CapsuleCollider>();
            colidertempo.center = new Vector3(0, 0.8f, 0);
            colidertempo.radius = 0.5f;
            colidertempo.height = 1.6f;
        }

        // This trigger sphere is the proximity zone: a player unit entering its 1.5 radius fires
        // OnTriggerEnter.
        SphereCollider    tempo2 = gameObject.GetComponent<SphereCollider>();
        if (tempo2 == null)
        {
            tempo2 = gameObject.AddComponent<SphereCollider>();
            tempo2.radius = 1.5f;
            tempo2.isTrigger = true;
        }
    }

    // Use this for initialization
    void Start()
    {
        npcAni = this.transform.GetComponent<Animator>();
        // Wander targets are only accepted within maxRadius of this start position, which keeps
        // repeated walks anchored here.
        initPos = this.transform.position;

        // Both widgets are built hidden under the child named UI; the bubble is built only when
        // there are lines to say.
        if (talk.Count > 0)
        {
            pageTalk = PageTalkTip.ShowTalkTip(string.Empty, this.transform.FindChild("UI"));
            pageTalk.gameObject.SetActive(false);
        }
        if (canClickTip)
        {
            pageClick = PageClickTip.ShowClickTipByType(this.transform.FindChild("UI"), NPCClick, pageClickType);
            pageClick.gameObject.SetActive(false);
        }


        if (pageClickType == PageClickType.gonghui)
        {
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Timers run even while the player is near; RandomTalk and RandomMove bail out while
        // isShowTip is set, so the timer just restarts.
        TalkTimeTi += Time.deltaTime;
        if (TalkTimeTi >= TalkTime)
        {
            TalkTimeTi = 0;
            RandomTalk();
        }

        moveTimeTi += Time.deltaTime;
        if (moveTimeTi >= moveTime)
        {
            moveTimeTi = 0;
            RandomMove();
        }


        // The early return only skips facing; both timers have already advanced this frame.
        if (isShowTip && canLook)
        {
            if (CitySceneManager.Instance.unit == null)
            {
                return;
            }
            Face2Player(CitySceneManager.Instance.unit.transform.position);
        }
    }

    public virtual void Init()
    {

    }

    /// <summary>
    /// Callback handed to the click tip in Start; the GameObject argument is not used.
    /// </summary>
    public void NPCClick(GameObject o)
    {
        if (pageClick != null)
        {
            pageClick.gameObject.GetComponentInChildren<Animator>().Play("click");
        }

        if (npcId == 0)
        {

            return;
        }
        PLPScenarioContainer.Instance.ScenarioCondition_ClickNpc(npcId);


    }


    #region 随机对话
    public void RandomTalk()
    {

        // Skipped while the player is inside the trigger, where OnTriggerEnter has hidden the
        // bubble, or when there are no lines.
        if (isShowTip || talk.Count < 1)
        {
            return;
        }


        StartCoroutine("RandomTalkMov");
    }

    IEnumerator RandomTalkMov()
    {
        // Rebuilds the bubble if Start did not create it or it has been destroyed.
        if (pageTalk == null)
        {
            pageTalk = PageTalkTip.ShowTalkTip(string.Empty, this.transform.FindChild("UI"));
        }

        pageTalk.gameObject.SetActive(true);
        // Every Text under the bubble gets the same random line; the int overload of Random.Range
        // excludes its upper bound, so any index from 0 to Count-1 can come up.
        Text[] txts = pageTalk.gameObject.GetComponentsInChildren<Text>();
        string str = talk[Random.Range(0, talk.Count)];
        for (int i = 0; i < txts.Length; i++)
        {
            txts[i].text = str;
        }

        pageTalk.gameObject.GetComponentInChildren<Animator>().Play("show");

        // The bubble stays up for TalkTimeOn seconds; if TalkTime is shorter, a new bubble can
        // start before this one hides.
        yield return new WaitForSeconds(TalkTimeOn);

        if (pageTalk != null && pageTalk.gameObject.activeInHierarchy)
        {
            pageTalk.gameObject.GetComponentInChildren<Animator>().Play("hide");
        }

    }

    public void RandomMove()
    {
        // Needs maxRadius above zero and above minRadius; otherwise the NPC stays put.
        if (maxRadius <= 0 || maxRadius <= minRadius)
        {
            
            return;
        }
        if (isShowTip)
        {
            return;
        }
        bool havefind = false;
        
        Vector3 initpos = this.transform.position;
        Vector3 posRadius = Vector3.zero;
        while (!havefind)
        {
            // Picks a random flat direction and a length from minRadius up to twice maxRadius,
            // keeping the sample only if the point lies within maxRadius of the start position.
            // For example, with minRadius 1 and maxRadius 3 at the start, a length of 4 is
            // rejected and a length of 2 accepted. Sampling past maxRadius lets an NPC that has
            // walked away reach targets on the far side of its start.
            posRadius = Vector3.Normalize(new Vector3(Random.Range(-1f, 1f), 0, Random.Range(-1f, 1f)));
            posRadius *= Random.Range(minRadius,maxRadius*2);
            

            if ((initpos + posRadius - initPos).magnitude< maxRadius)
            {
                havefind = true;
            }

        }
        
        
        StartCoroutine(this.RandomMoveMov(posRadius + initpos));
    }

    IEnumerator RandomMoveMov(Vector3 pos)
    {
        PlayRun();
        Vector3 dirtemp = pos - this.transform.position;
        float distemp = dirtemp.magnitude;
        // Moves moveSpeed units per frame and turns 20% of the remaining angle each frame. The
        // loop test uses the distance measured before the latest step, so it ends once that
        // distance is at most moveSpeed, then the NPC idles.
        while (distemp > moveSpeed)
        {
            distemp = dirtemp.magnitude;
            this.transform.position += dirtemp.normalized * moveSpeed;
            yield return null;
            dirtemp = pos - this.transform.position;

            this.transform.localRotation = Quaternion.Lerp(this.transform.localRotation, Quaternion.LookRotation(dirtemp.normalized), 0.2f);
        }
        PlayIdle();
    }

    #endregion

    #region Moodese

    private void Face2Player(Vector3 playerPos)
    {
        // The height difference is dropped so the NPC only turns about the vertical axis.
        Vector3 tempo = new Vector3((playerPos - this.transform.position).x, 0, (playerPos - this.transform.position).z);

        this.transform.rotation = Quaternion.LookRotation(tempo);
    }

    private void PlayRun()
    {
        // The Animator may be missing, in which case animation calls are skipped.
        if (npcAni == null)
        {
            return;
        }
        npcAni.Play("Run");
    }

    private void PlayIdle()
    {
        if (npcAni == null)
        {
            return;
        }
        npcAni.Play("Idle");
    }

    #endregion



    private void OnTriggerEnter(Collider other)
    {
        // Only the player's unit counts; other colliders entering the sphere are ignored.
        if (other.GetComponent<CityUnitController>() != null)
        {
            if (canClickTip)
            {
                pageClick.gameObject.SetActive(true);
                pageClick.gameObject.GetComponentInChildren<Animator>().Play("show");
            }
            // Setting isShowTip pauses random chat and wandering and turns on facing in Update.
            isShowTip = true;
            if (pageTalk != null)
            {
                pageTalk.gameObject.SetActive(false);
            }

            PlayIdle();


        }

    }

    void OnTriggerExit(Collider other)
    {
        if (other.GetComponent<CityUnitController>() != null)
        {
            // With a pending task, the task states are refreshed first. While IsTaskStateById(1)
            // returns true, the exit is ignored, leaving the tip up and isShowTip set.
            if (haveTask)
            {
                PLPGameContainer.Instance.UpdateTaskState();
                if (PLPGameContainer.Instance.IsTaskStateById(1))
                {
                    haveTask = true;
                    return;
                }
                else
                {
                    haveTask = false;
                }
            }
            if (canClickTip && pageClick != null)
            {
                pageClick.gameObject.GetComponentInChildren<Animator>().Play("hide");
            }
            // Any open NPC dialog panel is closed when the player walks away.
            if (PanelCity_NPCDialog.panelobj != null)
            {
                PanelCity_NPCDialog.panelobj.GetComponent<PanelCity_NPCDialog>().ClosePanel();
            }


            // Clearing the flag lets the next timer ticks resume chat and wandering.
            isShowTip = false;
        }
    }

}
