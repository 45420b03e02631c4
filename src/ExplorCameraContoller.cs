/*
 * Aims the exploration camera at the player. ResetCameraAngle takes over the pose of a camera
 * placed in the scene and derives offset and distance from its target child. Init then follows the
 * unit and runs CameraFlyClose, which starts at twice the offset and eases it in.
 */
using UnityEngine;
using System.Collections;

public class ExplorCameraContoller : PLPCameraControlS
{

    public Texture screenShot;

    public override void Awake()
    {
        base.Awake();
    }

    public void ResetCameraAngle(Transform scenecamera)
    {

        scenecamera.GetComponent<Camera>().enabled = false;
        transform.position = scenecamera.FindChild("target").position;
        mainCa.transform.position = scenecamera.position;
        mainCa.transform.rotation = scenecamera.rotation;
        cameraRot0 = mainCa.transform.rotation;
        // Offset, direction and distances come from the scene camera's pose, so they are taken
        // before that camera is destroyed.
        cameraOffset = mainCa.transform.position - transform.position;
        camreadir = cameraOffset.normalized;
        targetDis1 = targetDis0 = cameraOffset.magnitude;
        CameraScale = 0;
        Destroy(scenecamera.gameObject);
    }

    public void Init(ExplorUnitController unit)
    {
        targetObj = unit.transform;
        cameraTarget.position = targetObj.position;

        StopCoroutine("CameraFlyClose");
        StartCoroutine("CameraFlyClose");
    }

    IEnumerator CameraFlyClose()
    {
        Vector3 offsettemp = new Vector3(cameraOffset.x, cameraOffset.y, cameraOffset.z) ;
        cameraOffset *= 2;
        mainCa.transform.position = cameraTarget.position + cameraOffset;
        for (int i = 0; i < 200; i++)
        {
            // Each frame closes 10% of the gap to the stored offset. After 200 frames the
            // stored offset itself is restored.
            cameraOffset += (offsettemp - cameraOffset) * 0.1f;
            yield return null;
        }

        cameraOffset = offsettemp;

        yield return null;
    }

}
