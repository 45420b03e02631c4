/*
 * Drives the visuals of a unit on the same object: Animator states, a timed colour flash on all
 * visible materials, and a grey tint while paused. PlayColor sets the flash colour at once and
 * restarts PlayColorMov, which fades the "_AddStr" strength back to zero. AnimatorPause and
 * AnimatorGoon hand the tint to the unit's BattleUnitEffect.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;


#region ▂▂▂ 类 - BattleUnitAnimator
public class BattleUnitAnimator : MonoBehaviour
{
    public BattleUnitController battleUnitController;
    public Animator ani;

    private void Awake()
    {
        battleUnitController = GetComponent<BattleUnitController>();
        ani = GetComponent<Animator>();
    }
    void Start()
    {
    }
    void Update()
    {
    }

    #region ----- 基础控制 -----

    /// <summary>
    /// Resets speed to 1, which also resumes a stopped animator, then cross-fades over 0.01 s on
    /// layer 0.
    /// </summary>
    public void PlayAnimation(string stateName)
    {
        ani.speed = 1;
        ani.CrossFade(stateName, 0.01f, 0);//后面参数是过度时间
    }
    public void PlayAnimation(string stateName, bool again)
    {
        ani.speed = 1;
        // With `again` set, the state restarts from normalized time 0 even if it is already
        // playing.
        if (again)
        {
            ani.Play(stateName, 0, 0);
        }
        else
        {
            PlayAnimation(stateName);
        }
    }

    /// <summary>
    /// Every listed nature value maps to red; any other value leaves `new Color()`, which is (0, 0,
    /// 0, 0).
    /// </summary>
    public void PlayColor(int nature, float time)
    {
        Color temp = new Color();
        switch (nature)
        {
            case 0:
                temp = Color.red;
                break;
            case 1:
                temp = Color.red;
                break;
            case 2:
                temp = Color.red;
                break;
            case 3:
                temp = Color.red;
                break;
            case 4:
                temp = Color.red;
                break;
            case 5:
                temp = Color.red;
                break;
        }

        // The fade is started by name, so stopping it by name cancels a previous fade before the
        // new one begins.
        StopCoroutine("PlayColorMov");
        Renderer[] rs = GetComponentsInChildren<Renderer>();
        foreach (Renderer r in rs)
        {
            if (!(r.enabled))
            {
                continue;
            }
            foreach (Material m in r.materials)
            {
                m.SetColor("_AddColor", temp);
            }
        }
        StartCoroutine("PlayColorMov", time);
    }

    /// <summary>
    /// Lerps "_AddStr" from 0.5 down to 0 over `time` seconds. Example: with time 1, after 0.25 s
    /// the strength is 0.375, and the last frame clamps it to 0. A time of zero or less skips the
    /// loop.
    /// </summary>
    IEnumerator PlayColorMov(float time)
    {
        Renderer[] rs = GetComponentsInChildren<Renderer>();
        float time1 = time;
        float addstr = 0.5f;
        while (time1 > 0)
        {
            time1 -= Time.deltaTime;
            addstr = Mathf.Lerp(0f, 0.5f, time1 / time);
            foreach (Renderer r in rs)
            {
                if (!(r.enabled))
                {
                    continue;
                }
                foreach (Material m in r.materials)
                {
                    m.SetFloat("_AddStr", addstr);
                }
            }
            yield return null;
        }
    }

    public void AnimatorPause()
    {
        // The grey tint is applied only once the current layer-0 state has played through at least
        // once.
        if (ani.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
        {
            battleUnitController.battleUnitEffect.ChangeColor(Color.grey);
        }
    }
    public void AnimatorGoon()
    {
        battleUnitController.battleUnitEffect.RecoverColor();
    }
    #endregion
}
#endregion </类 - BattleUnitAnimator>
