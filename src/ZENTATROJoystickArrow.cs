/*
 * Draws the touch joystick's direction arrow from the controller's inputAxis. Each frame it
 * rotates arrowCenter and stickLight to the input's angle and picks one of three looks by input
 * length. At zero it shows the idle look. Below 0.5 it shows bg1, stick1 and arrow0. At 0.5 or
 * more it adds arrow1 and the light. The controller also calls Update directly to refresh these
 * visuals after a reset.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZENTATROJoystickArrow : MonoBehaviour {
    public ZENTATROJoystickController zentatroJoystickController;
    public Transform arrowCenter;
    public Transform stickLight;
    public GameObject bg0;
    public GameObject bg1;
    public GameObject arrow0;
    public GameObject arrow1;
    public GameObject stick0;
    public GameObject stick1;
    public GameObject stickLightGo;

    // Use this for initialization
    void Start () {
	}
	
	public void Update () {

        // Atan2(y, x) gives the angle of the input, which is multiplied by the constant and set as
        // the Z rotation; at zero input Atan2 returns 0.
        arrowCenter.eulerAngles = new Vector3(0, 0, 57.32484f * Mathf.Atan2(zentatroJoystickController.inputAxis.y, zentatroJoystickController.inputAxis.x));
        stickLight.eulerAngles = new Vector3(0, 0, 57.32484f * Mathf.Atan2(zentatroJoystickController.inputAxis.y, zentatroJoystickController.inputAxis.x));

        float inputlength = Mathf.Sqrt(zentatroJoystickController.inputAxis.y * zentatroJoystickController.inputAxis.y + zentatroJoystickController.inputAxis.x * zentatroJoystickController.inputAxis.x);
        // The controller keeps inputAxis within length 1, so these cases split 0 to 1; for example
        // (0.3, 0.4) has length 0.5 and falls into the last case.
        if (inputlength <= 0) {
            // The activeSelf checks skip SetActive calls when the wanted object is already in
            // place.
            if (!bg0.activeSelf) {
                bg0.SetActive(true);
                bg1.SetActive(false);
            }
            if (!stick0.activeSelf) {
                stick0.SetActive(true);
                stick1.SetActive(false);
            }

            if (arrow0.activeSelf) arrow0.SetActive(false);
            if (arrow1.activeSelf) arrow1.SetActive(false);
            if(stickLightGo.activeSelf)stickLightGo.SetActive(false);
        } else if (inputlength>0&&inputlength<.5f) {
            if (!bg1.activeSelf) {
                bg0.SetActive(false);
                bg1.SetActive(true);
            }
            if (!stick1.activeSelf) {
                stick0.SetActive(false);
                stick1.SetActive(true);
            }

            if (!arrow0.activeSelf) arrow0.SetActive(true);
            if (arrow1.activeSelf) arrow1.SetActive(false);
            if(stickLightGo.activeSelf)stickLightGo.SetActive(false);
        } else {
            if (!bg1.activeSelf) {
                bg0.SetActive(false);
                bg1.SetActive(true);
            }
            if (!stick1.activeSelf) {
                stick0.SetActive(false);
                stick1.SetActive(true);
            }

            if (arrow0.activeSelf) arrow0.SetActive(false);
            if (!arrow1.activeSelf) arrow1.SetActive(true);
            if (!stickLightGo.activeSelf) stickLightGo.SetActive(true);
        }
    }
	
}
