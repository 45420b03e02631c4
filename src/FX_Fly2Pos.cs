/*
 * Flies an object toward a world point, or toward a viewport point, with a damped spring. After 50
 * frames it is pulled in harder, and it destroys itself near the target or after 100 frames.
 * StartFly or StartFlyScreen must run before Start. Otherwise Start takes the current position as
 * the start and turns scrPos into a world target.
 */
using UnityEngine;

public class FX_Fly2Pos : MonoBehaviour {
    public enum FlyMode
    {
        world, screen
    }

    public FlyMode flyMode;
    public Vector3 movSpeed;
    public Vector3 startPos;
    public Vector3 targetPos;
    public Vector3 scrPos;
    /// <summary>
    /// In screen mode this is the current viewport position, whose z carries the depth from the
    /// camera.
    /// </summary>
    Vector3 tempPosNow;
    float maxDis;

    /// <summary>
    /// Set by the StartFly methods so that Start does not overwrite the values they gave.
    /// </summary>
    bool init = false;
    /// <summary>
    /// Counts LateUpdate frames, not seconds.
    /// </summary>
    float ti = 0;

	// Use this for initialization
	void Start () {
        if (!init)
        {
            startPos = transform.position;
            targetPos = Camera.main.ViewportToWorldPoint(scrPos);
            maxDis = (startPos - targetPos).magnitude;
        }
	}
    public void StartFly(Vector3 movspeed,Vector3 startpos,Vector3 targetpos)
    {
        flyMode = FlyMode.world;
        startPos = startpos;
        targetPos = targetpos;
        movSpeed = movspeed;
        maxDis = (startPos - targetPos).magnitude;
        init = true;
    }
    public void StartFlyScreen(Vector3 movspeed, Vector3 startpos, Vector3 scrpos)
    {
        flyMode = FlyMode.screen;
        tempPosNow = startPos = Camera.main.WorldToViewportPoint(startpos);
        scrPos = scrpos;
        movSpeed = movspeed;
        maxDis = (startPos - scrPos).magnitude;
        init = true;
    }
	// Update is called once per frame
	void LateUpdate () {
        ti++;
        switch (flyMode)
        {
            case FlyMode.world:
                float dis = (targetPos - transform.position).magnitude;
                // Velocity eases toward 5% of the remaining offset. The blend grows from 0.03 to
                // 0.23 over 100 frames, for example 0.13 at frame 50, so damping tightens as time
                // passes.
                movSpeed += ((targetPos - transform.position) * 0.05f - movSpeed) * (0.03f + 0.2f * (ti / 100f));
                transform.position += movSpeed;
                if (ti > 50f)
                {
                    // From frame 51 a lerp also pulls toward the target, with a share that rises
                    // from 0.01 to 0.5 by frame 100.
                    transform.position = Vector3.Lerp(transform.position, targetPos, (ti - 50f) / 100f);
                }
                // The distance is taken before this frame's move. The flight ends within 5% of the
                // starting distance or after 100 frames, whichever comes first.
                if (dis < maxDis * 0.05f || ti > 100f)
                {
                    Destroy(gameObject);
                }
                break;
            case FlyMode.screen:
                float dis1 = (scrPos - tempPosNow).magnitude;
                movSpeed += ((scrPos - tempPosNow) * 0.05f - movSpeed) * (0.03f + 0.2f * (ti / 100f));
                tempPosNow += movSpeed;
                if (ti > 50f)
                {
                    tempPosNow = Vector3.Lerp(tempPosNow, scrPos, (ti - 50f) / 100f);
                }
                // Converted to world space every frame, so the object keeps tracking its screen
                // point when the camera moves.
                transform.position = Camera.main.ViewportToWorldPoint(tempPosNow);
                if (dis1 < maxDis * 0.05f || ti > 100f)
                {
                    Destroy(gameObject);
                }
                break;
        }
	}
}
