/*
 * Shows a mood and a hunger value as numbers, plus one of three icons each. It also shows tips
 * only while their touch areas are held down. Awake caches the named children. Init must be called
 * after Awake: it stores the values, shows the matching icons and attaches press and release
 * handlers through PLPEventTriggerListener. Each handler pair sets one tip object active on press
 * and inactive on release.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPublicMoodAndHunger : MonoBehaviour {
    Text txtmood;
    Text txthunger;

    public Transform imgm;
    public Transform imgh;
    public Transform clickTip;
    public Transform tip;
    GameObject tipMood;
    GameObject tipHun;
    GameObject clickMood;
    GameObject clickHun;

    /// <summary>
    /// Shown as text. Only values from 0 to 100 light an icon; other values leave all three icons
    /// hidden.
    /// </summary>
    public int mood;
    public int hunger;

	// Use this for initialization
	void Awake () {
        // FindChild returns null for a missing name, so calling GetComponent here throws when
        // txtmood or txthunger is absent.
        txtmood = transform.FindChild("txtmood").GetComponent<Text>();
        txthunger = transform.FindChild("txthunger").GetComponent<Text>();
        imgm = transform.FindChild("imgm");
        imgh = transform.FindChild("imgh");

        tipMood = transform.FindChild("imgm/mood").gameObject;
        tipHun = transform.FindChild("imgh/hunger").gameObject;
        clickMood = transform.FindChild("imgm/click").gameObject;
        clickHun= transform.FindChild("imgh/click").gameObject;

        clickTip = transform.FindChild("click");
        tip = transform.FindChild("tip");
	}
    
    public void Init(int m, int h)
    {
        mood = m;
        hunger = h;

        // Hides the first three children of both icon holders before one is chosen. Each holder
        // needs at least three children, or GetChild throws.
        for (int i = 0; i < 3; i++)
        {
            imgh.GetChild(i).gameObject.SetActive(false);
            imgm.GetChild(i).gameObject.SetActive(false);
        }      

        // The combined tip's texts are filled only when the click area exists, and tip is then
        // expected to have "mood" and "hun" children.
        if (clickTip != null)
        {
            PLPEventTriggerListener.Get(clickTip.gameObject).onDown = OnDownTip;
            PLPEventTriggerListener.Get(clickTip.gameObject).onUp = OnUpTip;
            tip.FindChild("mood").GetComponent<Text>().text = "" + mood;
            tip.FindChild("hun").GetComponent<Text>().text = "" + hunger;
        }
        if (clickMood != null)
        {
            PLPEventTriggerListener.Get(clickMood).onDown = OnDownMood;
        }
        if (clickHun != null)
        {
            PLPEventTriggerListener.Get(clickHun).onDown = OnDownHun;
        }
        if (clickMood != null)
        {
            PLPEventTriggerListener.Get(clickMood).onUp = OnUpMood;
        }
        if (clickHun != null)
        {
            PLPEventTriggerListener.Get(clickHun).onUp = OnUpHun;
        }
        txtmood.text = "" + mood;
        txthunger.text = "" + hunger;
        // Child 0 covers 66 to 100, child 1 covers 33 to 65 and child 2 covers 0 to 32. For
        // example, a mood of 50 shows child 1.
        if (mood <= 100 && mood >= 66)
        {
            imgm.GetChild(0).gameObject.SetActive(true);
        }
        else if (mood < 66 && mood >= 33 )
        {
            imgm.GetChild(1).gameObject.SetActive(true);
        }
        else if (mood < 33 && mood >= 0)
        {
            imgm.GetChild(2).gameObject.SetActive(true);
        }

        if (hunger <= 100 && hunger >= 66)
        {
            imgh.GetChild(0).gameObject.SetActive(true);
        }
        else if (hunger < 66 && hunger >= 33)
        {
            imgh.GetChild(1).gameObject.SetActive(true);
        }
        else if (hunger < 33 && hunger >= 0)
        {
            imgh.GetChild(2).gameObject.SetActive(true);
        }
    }

    void Start()
    {

    }

	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Shows the combined tip only while the click area is held; OnUpTip hides it on release.
    /// </summary>
    public void OnDownTip(GameObject o)
    {
        tip.gameObject.SetActive(true);
    }

    public void OnUpTip(GameObject o)
    {
        tip.gameObject.SetActive(false);
    }

    public void OnDownMood(GameObject o)
    {
        tipMood.SetActive(true);
    }

    public void OnUpMood(GameObject o)
    {
        tipMood.SetActive(false);
    }

    public void OnDownHun(GameObject o)
    {
        tipHun.SetActive(true);
    }

    public void OnUpHun(GameObject o)
    {
        tipHun.SetActive(false);
    }
}
