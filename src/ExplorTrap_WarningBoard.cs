/*
 * Warning board that shows a tip page holding msg when an object tagged Player enters its trigger,
 * and plays the page's hide animation when that object leaves.
 */
using UnityEngine;

/// <summary>
/// Explor trap_ warning board.  大地图警告板
/// </summary>
public class ExplorTrap_WarningBoard : MonoBehaviour
{
    /// <summary>
    /// The page tip.  警告板PAGE
    /// </summary>
    public PageWarningTip pageTip;

    /// <summary>
    /// The message. 消息
    /// </summary>
    public string msg;

    #region 默认触发器
    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            // The page is created only once, under the child named UI; later entries reactivate it
            // and replay show.
            if (pageTip == null)
                pageTip = PageWarningTip.Show(transform.FindChild("UI"), msg);
            else
            {
                pageTip.gameObject.SetActive(true);
                pageTip.gameObject.GetComponentInChildren<Animator>().Play("show");
            }
        }
    }

    public virtual void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player" && pageTip != null)
        {
            // Exit only plays hide, so the page object stays active and is reused on the next
            // entry.
            pageTip.gameObject.GetComponentInChildren<Animator>().Play("hide");
        }
    }
    #endregion
}
