/*
 * The game's shared callback delegate types, and an empty MonoBehaviour whose Start and Update
 * do nothing.
 */
using UnityEngine;

// Callback types shared across the game.
public delegate void PLPDelegate_VoidFunction();
// A UI button's handler; the clicked object may be null, as PageConfirm passes none.
public delegate void PLPDelegate_UIButtonClick(GameObject o);
public delegate void PLPDelegate_VoidObjFunction(GameObject o);
// Receives the screen texture that ScreenShot captured.
public delegate void PLPDelegate_Screenshot(Texture2D tex);

public class PLPEventDelegate : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


}
