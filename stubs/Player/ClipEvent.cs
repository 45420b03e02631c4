// Stand-in for an animation clip's event: in Unity the clip fires its event when its playback
// reaches it. Here the clip's time is counted at the Animator's speed, and once a clip length has
// played its event, EndAni, is sent to the object, once.
using UnityEngine;

public class ClipEvent : MonoBehaviour
{
    /// <summary>The Animator that plays the clip.</summary>
    public Animator animator;
    /// <summary>The clip's length at speed 1, in seconds.</summary>
    const float Length = 4f;
    float played;

    void Update()
    {
        if (played >= Length) return;
        played += Time.deltaTime * animator.speed;
        if (played >= Length) SendMessage("EndAni");
    }
}
