/*
 * Third-person camera. It is placed at debugv in a frame built at a point debugv2 above the player
 * and turned by the player's yaw only, then aimed at that point. It unparents itself, survives
 * scene loads, and destroys itself once the player is gone.
 */
using UnityEngine;

public class Camera2Face : MonoBehaviour {
    public Camera playerCam;
    public Transform player;

    public Vector3 debugv = new Vector3(1.6f, -0.15f, 0f);
    public Vector3 debugv1 = new Vector3(0f, 1f, 0f);
    public Vector3 debugv2 = new Vector3(0f, 0.23f, 0f);

	// Use this for initialization
	void Awake () {
        playerCam = GetComponent<Camera>();        
	}
	
    void Start()
    {
        playerCam.transform.SetParent(null);
        DontDestroyOnLoad(gameObject);
    }
    void Update()
    {
        if (player == null)
        {
            Destroy(gameObject);
        }
    }
    void LateUpdate()
    {
        if (player != null)
        {
            // Scaling by (0,1,0) keeps only the yaw, so the player's pitch and roll never tilt the
            // camera.
            Vector3 angle = player.eulerAngles; angle.Scale(debugv1);
            Matrix4x4 newM=Matrix4x4.TRS(player.position+debugv2, Quaternion.Euler(angle), Vector3.one);
            playerCam.transform.position = newM.MultiplyPoint(debugv);
            playerCam.transform.LookAt(player.position + debugv2);
            
        }
    }
}
