/*
 * Runs a pet in the city hub that wanders and chats like a townsperson and can duel a paired pet.
 * While isAttack is false, Update drives random moves and random talk on timers. A duel starts
 * from Start when isFirstAttack is set, or from Attack. The attacker says a line, plays its attack
 * animation, flies a projectile effect from its FX point to the opponent and calls BeHit on it.
 * BeHit shows the impact effect and a random damage number, says a hurt line and five seconds
 * later attacks back, so two pets that name each other as opponent trade blows in an endless loop.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 城市内宠物
/// </summary>
public class CityPetController : MonoBehaviour
{

    private Animator ani;
    
    /// <summary>
    /// 宠物攻击状态
    /// </summary>
    public bool isAttack;
    /// <summary>
    /// 出生攻击
    /// </summary>
    public bool isFirstAttack;
    /// <summary>
    /// Lines said when starting an attack and after being hit; if a list is empty, nothing is said
    /// at that point.
    /// </summary>
    public List<string> attackTalk = new List<string>();
    public List<string> behitTalk = new List<string>();
    /// <summary>
    /// Effect names: fx_EB for the projectile, picked at random per attack, and fx_EC for the
    /// impact on the opponent, which must hold at least one name.
    /// </summary>
    public List<string> fx_EB = new List<string>();
    public List<string> fx_EC = new List<string>();
    /// <summary>
    /// The pet this one shoots at; Attack does nothing while it is null.
    /// </summary>
    public CityPetController opponent;
    /// <summary>
    /// Projectile step per frame; Start overwrites any configured value with 0.2.
    /// </summary>
    public float fx_EB_Speed;


    public PageTalkTip pageTalk;
    public List<string> talk = new List<string>();
    public float TalkTime;
    public float TalkTimeOn;
    private float TalkTimeTi;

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
    private float moveTimeTi;
    //位置记录
    private Vector3 initPos;

    /// <summary>
    /// Anchor for the chat bubble and the world point the damage number is placed at.
    /// </summary>
    private Transform uiPos;
    /// <summary>
    /// Projectile spawn anchor: the child named FX, or the pet's own transform when there is none.
    /// </summary>
    private Transform fxEBPos;


    void Awake()
    {
        // Kinematic and gravity-free so physics neither drops nor pushes the pet; unlike
        // townsfolk, no trigger sphere is added.
        if (gameObject.GetComponent<Rigidbody>() == null)
        {
            Rigidbody tempo = gameObject.AddComponent<Rigidbody>();
            tempo.isKinematic = true;
            tempo.useGravity = false;
        }

        CapsuleCollider colidertempo = gameObject.GetComponent<CapsuleCollider>();
        if (colidertempo == null)
        {
            colidertempo = gameObject.AddComponent<CapsuleCollider>();
            colidertempo.center = new Vector3(0, 0.8f, 0);
            colidertempo.radius = 0.5f;
            colidertempo.height = 1.6f;

        }


    }

    void Start()
    {
        initPos = this.transform.position;
        uiPos = this.transform.FindChild("UI");

        fxEBPos = this.transform.FindChild("FX");
        if (fxEBPos == null)
        {
            fxEBPos = this.transform;
        }
        ani = this.GetComponent<Animator>();
        
        this.fx_EB_Speed = 0.2f;

        // The bubble is always built here, hidden, even with no idle lines, because attack and
        // hurt lines use it too.
        pageTalk = PageTalkTip.ShowTalkTip(string.Empty, uiPos);
        pageTalk.gameObject.SetActive(false);
        if (isFirstAttack)
        {
            Attack();
        }

    }

    void Update()
    {
        // Wandering and chatter only run while isAttack is false.
        if (!isAttack)
        {
            moveTimeTi += Time.deltaTime;
            if (moveTimeTi >= moveTime)
            {
                moveTimeTi = 0;
                RandomMove();
            }

            TalkTimeTi += Time.deltaTime;
            if (TalkTimeTi >= TalkTime)
            {
                TalkTimeTi = 0;
                RandomTalk(talk);
            }
        }
    }


    #region 攻击方法

    public void SetAttachUnit(GameObject skillfxobj, GameObject attachto)
    {


        if (skillfxobj == null)
        {
            return;
        }
        // Searches inactive children too, and adds the component to the effect root when none
        // exists before pointing it at attachto.
        BattleSkillFXAttach tempo = skillfxobj.GetComponentInChildren<BattleSkillFXAttach>(true);
        if (tempo == null)
        {
            tempo = skillfxobj.AddComponent<BattleSkillFXAttach>();
        }
        tempo.attachUnit = attachto;
    }

    public void Attack()
    {

        if (opponent == null)
        {
            return;
        }
        // Clearing the opponent's isFirstAttack keeps it from also opening a duel in its own Start
        // if that has not run yet, so only one pet strikes first.
        opponent.isFirstAttack = false;
        StartCoroutine("AttackMov");
    }

    IEnumerator AttackMov()
    {

        // The attack line shows first; two seconds pass before the swing and half a second more
        // before the projectile spawns.
        RandomTalk(attackTalk);
        yield return new WaitForSeconds(2f);


        PlayAttack();
        yield return new WaitForSeconds(0.5f);
        GameObject tempo;
        if (fx_EB == null || fx_EB.Count<1)
        {
            tempo = GameObject.Instantiate(PLPResources.SAOFXObj(string.Empty));
        }
        else
        {
            tempo = GameObject.Instantiate(PLPResources.SAOFXObj(fx_EB[Random.Range(0, fx_EB.Count)]));
        }

        if (tempo != null)
        {
            if (tempo.GetComponent<BattleSkillBullet>() != null)
            {
                // DestroyImmediate removes the component at once; Destroy would defer removal to
                // the end of the frame, after SetActive(true) below has enabled it.
                DestroyImmediate(tempo.GetComponent<BattleSkillBullet>());
            }
            tempo.SetActive(true);

            SetAttachUnit(tempo, fxEBPos.gameObject);
            Vector3 dir = opponent.transform.position - tempo.transform.position;
            // Each frame re-aims at the opponent's current position and steps fx_EB_Speed. The
            // test uses the distance before the step, so starting 1.0 away at speed 0.2 takes
            // about five steps.
            while (dir.magnitude > fx_EB_Speed)
            {

                dir = opponent.transform.position - tempo.transform.position;
                tempo.transform.forward = dir.normalized;

                tempo.transform.position += dir.normalized * fx_EB_Speed;
                yield return null;

            }
            yield return null;

            // The impact effect is picked at random from fx_EC and handed to the opponent, whose
            // BeHit starts its counterattack.
            opponent.BeHit(fx_EC[Random.Range(0, fx_EC.Count)]);
            Destroy(tempo.gameObject);
        }
    }



    public void BeHit(string fxec)
    {
        // The impact effect is attached to this pet and destroyed after two seconds.
        GameObject tempo = GameObject.Instantiate(PLPResources.SAOFXObj(fxec)) as GameObject;
        if (tempo != null)
        {
            tempo.SetActive(true);

            SetAttachUnit(tempo, gameObject);
        }
        Destroy(tempo.gameObject, 2f);
        StartCoroutine("BeHitMov");

    }

    IEnumerator BeHitMov()
    {
        
        // The damage is a random whole number from 10 to 99, since the int overload of
        // Random.Range excludes 100.
        BattleUnitDamage damage = new BattleUnitDamage(UnityEngine.Random.Range(10, 100), 0);

        RectTransform temp = PLPResources.PLPUIObj("damage");
        Transform rootui;
        // Damage numbers go under a UITemp holder on the first Canvas found. The holder is created
        // once as the first sibling, so it draws behind that canvas's other children.
        rootui = GameObject.FindObjectOfType<Canvas>().transform;


        if (rootui == null)
        {
            yield break;
        }
        if (rootui.FindChild("UITemp") == null)
        {
            GameObject uitemp = new GameObject();
            uitemp.name = "UITemp";
            // A RectTransform stretched over the canvas, as the tip pages that share UITemp need.
            RectTransform rect = uitemp.AddComponent<RectTransform>();
            uitemp.transform.SetParent(rootui);
            uitemp.transform.localPosition = Vector3.zero;
            uitemp.transform.localScale = Vector3.one;
            uitemp.transform.localRotation = Quaternion.identity;
            uitemp.transform.SetSiblingIndex(0);
            rect.anchorMin = Vector2.zero;
            rect.anchorMax = Vector2.one;
            rect.sizeDelta = Vector2.zero;
        }
        temp.SetParent(rootui.FindChild("UITemp"));

        temp.localPosition = BattleTools.WorldToScreen(uiPos.position);
        temp.localScale = Vector3.one;
        temp.localRotation = Quaternion.identity;
        if (temp.gameObject.GetComponent<UIBattle_Damage>() == null)
        {
            UIBattle_Damage uidamage = temp.gameObject.AddComponent<UIBattle_Damage>();
            uidamage.Init(uiPos.gameObject, damage);
        }

        // The number object is destroyed after one second.
        Destroy(temp.gameObject, 1f);

        // After half a second and one more frame, the hurt line shows; five seconds later this pet
        // strikes back and marks itself isFirstAttack.
        yield return new WaitForSeconds(0.5f);
        yield return null;
        RandomTalk(behitTalk);
        yield return new WaitForSeconds(5f);
        Attack();
        isFirstAttack = true;



    }

    #endregion


    #region 随机对话
    public void RandomTalk(List<string> talk)
    {

        if (talk.Count < 1)
        {
            return;
        }

        StartCoroutine("RandomTalkMov", talk);
    }

    IEnumerator RandomTalkMov(List<string> talk)
    {
        yield return null;
        if (pageTalk == null)
        {
            pageTalk = PageTalkTip.ShowTalkTip(string.Empty, uiPos);
        }

        pageTalk.gameObject.SetActive(true);
        Text[] txts = pageTalk.gameObject.GetComponentsInChildren<Text>();
        string str = talk[Random.Range(0, talk.Count)];
        for (int i = 0; i < txts.Length; i++)
        {
            txts[i].text = str;
        }

        pageTalk.gameObject.GetComponentInChildren<Animator>().Play("show");

        yield return new WaitForSeconds(TalkTimeOn);
        // The bubble may have been destroyed during the wait, which Unity's null check reports.
        if (pageTalk == null)
        {
            yield break;
        }
        pageTalk.gameObject.GetComponentInChildren<Animator>().Play("hide");
    }

    public void RandomMove()
    {
        // Same ring sampling as townsfolk: a random flat direction and a length from minRadius to
        // twice maxRadius, kept only if the point lies within maxRadius of the spawn position.
        // Unlike townsfolk, pets have no player-near pause.
        if (maxRadius <= 0 || maxRadius <= minRadius)
        {

            return;
        }
        bool havefind = false;

        Vector3 initpos = this.transform.position;
        Vector3 posRadius = Vector3.zero;
        while (!havefind)
        {
            posRadius = Vector3.Normalize(new Vector3(Random.Range(-1f, 1f), 0, Random.Range(-1f, 1f)));
            posRadius *= Random.Range(minRadius, maxRadius * 2);


            if ((initpos + posRadius - initPos).magnitude < maxRadius)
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
        // Steps moveSpeed per frame and turns 20% toward the heading each frame, until the
        // distance measured before the latest step is at most moveSpeed.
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



    #region 状态切换

    private void PlayRun()
    {
        ani.Play("Run");
    }

    private void PlayIdle()
    {
        ani.Play("Idle");
    }

    private void PlayAttack()
    {
        ani.Play("Attack");
    }

    private void PlayBeHit()
    {
        ani.Play("battleShake");
    }
    #endregion

}
