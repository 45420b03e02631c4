/*
 * Click feedback for a UI Image. ShowFx clones the image under itself, strips the clone's children
 * and adds this component. Its coroutine grows and fades the clone, then destroys it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class FX_UIImage_ClickScale : MonoBehaviour {
    float scalenow = 1f;
    float scalemax = 2f;
    float scalespeed = 0.1f;
	// Use this for initialization
	void Start () {
        StartCoroutine(FxMov());
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public static void ShowFx(Image uiimage)
    {
        Image tempI = Instantiate(uiimage);
        tempI.transform.SetParent(uiimage.transform);
        // As the original's first child, the clone draws over the original image but under its
        // other children.
        tempI.transform.SetAsFirstSibling();
        foreach (Transform subt in tempI.transform)
        {
            // Cloned children such as text are removed, so only the image shape pulses.
            Destroy(subt.gameObject);
        }
        tempI.transform.localPosition = Vector3.one;
        tempI.gameObject.AddComponent<FX_UIImage_ClickScale>();
    }
    IEnumerator FxMov()
    {
        Image ima = GetComponent<Image>();
        Color c = ima.color;
        // Scale climbs from 1 toward 2 in steps of 0.1, about 10 frames. Alpha falls by the factor
        // (2-scale), so it is half at 1.5 and zero at 2.
        while (scalenow < scalemax)
        {
            scalenow += scalespeed;
            transform.localScale = Vector3.one * scalenow;
            ima.color = new Color(c.r, c.g, c.b, c.a * (scalemax - scalenow)/(scalemax-1f));
            yield return null;
        }
        Destroy(gameObject);
    }
}
