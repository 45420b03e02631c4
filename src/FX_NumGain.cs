/*
 * Counts a Text number from beginNum toward targetNum, closing a gainSpeed share of the gap each
 * frame. It shows the exact target and disables itself when near enough.
 */
using UnityEngine;
using UnityEngine.UI;

public class FX_NumGain : MonoBehaviour {
    public float gainSpeed=0.2f;
    public int beginNum;
    public int targetNum;
    int now;
    public Text txt;
    public string txtBefore;
    public string txtAfter;
	// Use this for initialization
	void Start () {
        txt = GetComponent<Text>();
        if (txt == null)
        {
            enabled = false;
        }
	}
    public void SetNum(int begin,int target)
    {
        // Re-enables the component, since Update disables it once a count finishes.
        enabled = true;
        now = beginNum = begin;
        targetNum = target;
    }
	// Update is called once per frame
	void Update () {
        // The int cast truncates. From 0 to 100 at 0.2 the shown values go 20, 36, 48, and so on.
        now = (int)(now + (targetNum - now) * gainSpeed);
        // Stops once the gap times gainSpeed is under 2, which at 0.2 means a gap under 10.
        if (Mathf.Abs(now - targetNum) * gainSpeed < 2f)
        {
            txt.text = txtBefore + targetNum + txtAfter;
            enabled = false;
        }
        else
        {
            txt.text = txtBefore + now + txtAfter;
        }
	}
}
