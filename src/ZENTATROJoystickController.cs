/*
 * Reads touches to drive an on-screen joystick and a jump button; touches over UI are ignored.
 * Update starts doJoystick for a new touch in the lower-left 30% of the screen. It starts doJump
 * for a new touch in the lower-right 30% when ShowJump has enabled jumping and no jump is under
 * way. doJoystick follows that finger and publishes a clamped inputAxis for ZENTATROJoystickArrow.
 * doJump keeps jumpIng true while the finger stays down. Reset, also run by OnDisable, stops both
 * and clears all state.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class ZENTATROJoystickController : MonoBehaviour {
    public bool fixPosition = false;
    public float offsetRange;
    /// <summary>
    /// Set true when a new joystick touch starts within 0.5 s of the previous one.
    /// </summary>
    public bool inputDouble = false;
    Transform arrowObj;
    bool show = false;
    /// <summary>
    /// 最后触摸时间 用于确定双击
    /// </summary>
    float lastTouchTime;


    public Vector2 inputAxis = Vector2.zero;


    public GameObject butJump;
    public Animator butjumpAni;
    bool canJump = false;
    public bool jumpIng = false;

    // Use this for initialization
    void Start () {
        arrowObj = transform.FindChild("arrow");
        inputDouble = false;
        // One second in the past, so the first touch is never counted as a double touch.
        lastTouchTime = Time.time - 1;
        butJump = transform.FindChild("but_jump").gameObject;
        butjumpAni = butJump.GetComponent<Animator>();
        butJump.SetActive(false);
    }
	
	// Update is called once per frame
	void Update () {
		// jumpIng is set before doJump first yields and stays true for the whole press, so a later
		// finger cannot start another jump.
		if (canJump&&!jumpIng) {
            for (int i = 0; i < Input.touchCount; i++) {
                Touch t = Input.GetTouch(i);
                if (t.phase == TouchPhase.Began) {
                    if (EventSystem.current.IsPointerOverGameObject(t.fingerId)) continue;
                    if (t.position.x/Screen.width>.7f) {
                        if (t.position.y / Screen.height < .5) {
                            StartCoroutine(doJump(t));
                        }
                    }
                }
            }
        }
       
        // show blocks new joysticks until the running doJoystick ends; the break takes only the
        // first qualifying touch.
        if (!show) {
            for (int i = 0; i < Input.touchCount; i++) {
                Touch t = Input.GetTouch(i);
                if (EventSystem.current.IsPointerOverGameObject(t.fingerId)) continue;

                if (t.phase == TouchPhase.Began) {                    
                    if (t.position.x/Screen.width<.3f) {
                        if (t.position.y / Screen.height < .5) {
                            if(Time.time - lastTouchTime < .5f) {
                                inputDouble = true;
                            } else {
                                inputDouble = false;
                            }
                            show = true;
                            StartCoroutine(doJoystick(t));
                            lastTouchTime = Time.time;

                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 游戏摇杆操作
    /// </summary>
    /// <returns></returns>
    IEnumerator doJoystick(Touch t) {
        Vector2 startposition = t.position;
        
        // Fixed mode turns localPosition into pixels on a 1280-wide reference whose height follows
        // the screen ratio; otherwise the inverse moves the joystick under the finger, so on
        // 1920x1080 a touch at (480, 270) gives (-320, -180).
        if (fixPosition) {
            startposition = new Vector3((transform.localPosition.x / 1280 + .5f) * Screen.width,(transform.localPosition.y * Screen.width / Screen.height / 1280 + .5f) * Screen.height, 0);
        } else {
            /// 直接到位模式
            transform.localPosition=new Vector3((startposition.x / Screen.width - .5f) * 1280, (startposition.y / Screen.height - .5f) * 1280 * Screen.height / Screen.width, 0);
        }
        
        Vector2 mouseoffset = Vector2.zero;
        while (t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled) {
            //鼠标距离原点的偏移
            mouseoffset = t.position - startposition;
            
            //控制箭头的偏移
            if(mouseoffset.magnitude> offsetRange)
                mouseoffset = mouseoffset.normalized * offsetRange;
            
           
            // The offset is clamped to offsetRange first, so inputAxis has length at most 1; with
            // offsetRange 100, a drag of 200 px to the right puts the arrow at (100, 0) and
            // inputAxis at (1, 0).
            arrowObj.localPosition = mouseoffset;
            
            
			inputAxis = mouseoffset / offsetRange;
			
			// Touch is a struct copy, so after each frame the loop looks up the same fingerId to
			// get the current phase and position.
			int finger=t.fingerId;
			yield return null;
			bool freshtouch = false;
			for(int i=0;i<Input.touchCount;i++){
				Touch newt=Input.GetTouch(i);
				if(newt.fingerId == finger){
					t=newt;
					freshtouch = true;
				}
			}
			if (!freshtouch) {
				break;
			}
        }
		
        // Cleared on release so nothing keeps reading the last direction.
        inputAxis = Vector2.zero;
        arrowObj.localPosition = Vector3.zero;
        show = false;
    }
    

    IEnumerator doJump(Touch touch) {
        butjumpAni.gameObject.SetActive(true);

        butjumpAni.Play("show");
        
        // MousePos2ScreenPos gives 720-high units centred on the screen, and the fixed vector
        // shifts the button 464 right and 184 up from the touch.
        butjumpAni.transform.localPosition = MousePos2ScreenPos(touch.position) - new Vector3(-464, -184, 0);
        //存储点击的鼠标位置，并将按钮移动到鼠标点击的位置
        while (touch.phase != TouchPhase.Canceled && touch.phase != TouchPhase.Ended) {
            jumpIng = true;
            yield return null;
            bool freshtouch = false;
            foreach (Touch t1 in Input.touches) {
                if (t1.fingerId == touch.fingerId) {
                    freshtouch=true;
                    touch=t1;
                }
            }
            // The press ends as soon as the finger is no longer in Input.touches.
            if (!freshtouch) {
                break;
            }
        }
        jumpIng = false;

        butjumpAni.Play("hide");
    }

    /// <summary>
    /// Only enables or disables new jump touches; a jump already running carries on.
    /// </summary>
    public void ShowJump(bool show) {
        canJump = show;
    }

    void JumpPressdown(GameObject o) {
        jumpIng = true;
    }
    void JumpPressUp(GameObject o) {
        jumpIng = false;
    }

    void OnDisable(){
        Reset();
    }

    public void Reset() {
        // Stopping the coroutines first ends any joystick or jump loop, so it cannot set state
        // again after the reset.
        StopAllCoroutines();
        show = false;
        butjumpAni.gameObject.SetActive(false);

        inputAxis = Vector2.zero;
        arrowObj.localPosition = Vector3.zero;

        // Calls the arrow's Update directly so its visuals return to the idle look at once, not on
        // a later frame.
        GetComponent<ZENTATROJoystickArrow>().Update();
        jumpIng = false;
    }
    
	private Vector3 MousePos2ScreenPos(Vector3 mousePos){
		float standarHeight=720;
		// Maps pixels to a 720-high space centred on the origin, with width scaled by the aspect
		// ratio; on 1920x1080 a touch at (1920, 0) maps to (640, -360).
		float whRate=(float)Screen.width/(float)Screen.height;
		Vector3 temp=new Vector3(mousePos.x/Screen.width,mousePos.y/Screen.height);
		temp= new Vector3((temp.x-0.5f)*standarHeight*whRate,(temp.y-0.5f)*standarHeight);
		return temp;
		
	}
}
