/*
 * Pulses the alpha of the material's _Color with a sine. ti advances shineSpeed radians every
 * frame.
 */
using UnityEngine;

public class MainCityMainMapMaskShing : MonoBehaviour {
    public float shineSpeed=0.1f;
    public Vector2 shineRange=new Vector2(0.1f,0.8f);
    float ti;
    Color c1;
    
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        ti += shineSpeed;
        c1 = GetComponent<Renderer>().material.GetColor("_Color");
        // Alpha is (x + (1-x)*s)*y, with s running from 0 to 1. The default (0.1, 0.8) gives 0.08
        // to 0.8.
        c1.a = (shineRange.x + (1f - shineRange.x) * (Mathf.Sin(ti) + 1f) / 2f)*shineRange.y;
        GetComponent<Renderer>().material.SetColor("_Color", c1);
	}
}
