/*
 * ScaleByTime pulses x and z scale by a sine of time, between 1-3*size and 1-size, times
 * sizeTotol. With size 0.01 that is 0.97 to 0.99. Nothing in this class calls it.
 */
using UnityEngine;

public class FieldFragScale : MonoBehaviour {
    public float size=0.01f;
    public float speed=10f;
    public float ti=1f;
    public float sizeTotol=1f;
    // Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
    public void ScaleByTime()
    {
        ti = 1f- size*2f + Mathf.Sin(Time.time % 6.2831855f*speed)*size;
        transform.localScale = new Vector3(ti, 1f, ti)*sizeTotol;
    }
    void OnAnimatorMove()
    {

    }
}
