/*
 * A touch joystick and a hold-to-jump button drawn in canvas units of a canvas 720 units tall.
 * Update looks for a touch that began this frame and is not over a UI element. A touch in the
 * bround area starts the doJoystick coroutine, which drives inputAxis. If ShowJump allowed it, a
 * touch in the lower right starts doJump, which holds jumpIng. Each coroutine follows its finger
 * by fingerId until the finger lifts. Reset and OnEnable stop both coroutines and return the stick
 * to rest.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;



public class UIJoystick : MonoBehaviour {
    public Animator butjumpAni;
    /// <summary>
    /// Start sets this to 70: the farthest the knob moves from the base, in canvas units.
    /// </summary>
    public float offsetRange = 0;
    /// <summary>
    /// The knob offset divided by offsetRange, so its length is at most 1 and it is zero while no
    /// stick is active.
    /// </summary>
    public Vector2 inputAxis = Vector2.zero;
    public GameObject player;

    public GameObject butJump;

    public Transform uibg;
    public Transform ui;
    
    public RectTransform uibround;
     public RectTransform jumpbround;

    /// <summary>
    /// True while a doJoystick coroutine runs; Update starts no second stick meanwhile.
    /// </summary>
    public bool show;
    /// <summary>
    /// Rest spot for the knob and base, in canvas units from the screen centre.
    /// </summary>
    private Vector3 uiPos = new Vector3(-500, -213, 0);

    /// <summary>
    /// Set only through ShowJump; Update ignores jump touches while it is false.
    /// </summary>
    private bool canJump;
    public bool jumpIng;

     void Awake()
    {
        uibg = transform.FindChild("uibg");
        ui = transform.FindChild("ui");
        uibg.localPosition = uiPos;
        ui.localPosition = uiPos;
        PLPEventTriggerListener.Get(uibg.gameObject).onDown = ondown;
        PLPEventTriggerListener.Get(ui.gameObject).onDown = ondown;
        uibround = transform.FindChild("bround").GetComponent<RectTransform>();
        jumpbround = transform.FindChild("jumpbround").GetComponent<RectTransform>();
        butJump = transform.FindChild("but_jump").gameObject;
        butjumpAni = butJump.GetComponent<Animator>();
        butJump.SetActive(false);
    }

    void Start()
    {
        offsetRange = 70;
    }
    /// <summary>
    /// Uses the first current touch. With no touches it passes a default Touch, and doJoystick
    /// stops after one frame when that finger id is not found.
    /// </summary>
    private void ondown(GameObject o)
    {
        Touch t = new Touch();
        if (Input.touches.Length > 0)
        {
            t = Input.touches[0];
        }
        StartCoroutine(doJoystick(t));
    }

    void Update()
    {
        Touch touch = new Touch();
        bool b = false;
        // Only the first touch that began this frame is handled; other new touches that frame are
        // skipped.
        for (int i = 0; i < Input.touches.Length; i++)
        {
            touch = Input.touches[i];
            if (touch.phase == TouchPhase.Began)
            {
                b = true;
                break;
            }
        }
        if (Input.touches.Length < 1)
        {
            ui.localPosition = uiPos;
        }

        if (b)
        {
            // The same began touch is checked for the stick and, below, for jump, so one touch can
            // start both when the areas overlap.
            if(!show && !EventSystem.current.IsPointerOverGameObject(touch.fingerId) && IsMouseLimit(touch.position)) {
                StartCoroutine(doJoystick(touch));
            }

            if (canJump && !EventSystem.current.IsPointerOverGameObject(touch.fingerId) && IsMouseLimit_Jump(touch.position))
            {
                StartCoroutine(doJump(touch));
            }
        }
        
    }


    /// <summary>
    /// Maps pixels to canvas units, origin at screen centre. On 1280x720, pixel (1280,720) gives
    /// (1,1), then (0.5*720*1.78, 0.5*720) = (640,360).
    /// </summary>
    Vector3 MousePos2ScreenPos(Vector3 mousePos)
    {
        float height = 720;
        float aspect = (float)Screen.width / (float)Screen.height;

        Vector3 pos = new Vector3(mousePos.x / Screen.width, mousePos.y / Screen.height, 0);

        return new Vector3((pos.x - 0.5f) * height * aspect, (pos.y - 0.5f) * height, 0);
    }
      
    /// <summary>
    /// The base stays at uiPos, so offset is measured from that fixed spot. Example: a drag 140
    /// units right is clamped to (70,0), giving inputAxis (1,0). A drag of 35 gives (0.5,0).
    /// </summary>
    IEnumerator doJoystick(Touch touch)
    {
        show = true;
        ui.localPosition = uiPos;
        uibg.localPosition = uiPos;
    yield return null;
    ui.gameObject.SetActive(false);
    uibg.gameObject.SetActive(false);
    Vector3 mousePos = Vector3.zero;
    Vector3 offset = Vector3.zero;

     while (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
        {
            mousePos = MousePos2ScreenPos(touch.position);
            offset = mousePos - uibg.localPosition;
            // The graphics are hidden for the first frame and shown once the finger has moved from
            // the base.
            if (offset.magnitude > 0.1f)
            {
                ui.gameObject.SetActive(true);
                uibg.gameObject.SetActive(true);
            }
            if (offset.magnitude > offsetRange)
            {
                offset = offset.normalized * (offsetRange);
            }

            ui.localPosition = offset + uibg.localPosition;

            inputAxis = offset / (offsetRange);  

            yield return null;

            // Touch is a copied struct, so the latest data is looked up by fingerId. If the finger
            // is gone, the loop ends.
            bool freshtouch = false;
            foreach (Touch t1 in Input.touches)
            {
                if (t1.fingerId == touch.fingerId)
                {
                    freshtouch = true;
                    touch = t1;
                }
            }
            if (!freshtouch)
            {
                break;
            }
        }
        inputAxis = Vector2.zero;
        show = false;
        ui.localPosition = uiPos;
    }

    /// <summary>
    /// Places the jump button under the finger and plays "show". It keeps jumpIng true while the
    /// finger stays down, then plays "hide".
    /// </summary>
    IEnumerator doJump(Touch touch)
    {
        butjumpAni.gameObject.SetActive(true);
        butjumpAni.Play("show");
        butjumpAni.transform.localPosition = MousePos2ScreenPos(touch.position);
        while (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
        {
            jumpIng = true;
            yield return null;
            bool freshtouch = false;
            foreach (Touch t1 in Input.touches)
            {
                if (t1.fingerId == touch.fingerId)
                {
                    freshtouch = true;
                    touch = t1;
                }
            }
            if (!freshtouch)
            {
                break;
            }
        }
        jumpIng = false;
        butjumpAni.Play("hide");
    }


    Vector3 LimitMouse(Vector3 pos)
    {
        return new Vector3(Mathf.Clamp(pos.x, -uibround.sizeDelta.x/2, uibround.sizeDelta.x/2), Mathf.Clamp(pos.y, -uibround.sizeDelta.y/2, uibround.sizeDelta.y/2), 0);
    }

    /// <summary>
    /// Checks only the right and top edges of bround (its local position plus half its size). Any
    /// point left of and below that corner passes. Example: bround at (-400,-200), size (600,400)
    /// gives edges -100 and 0, so (-150,-50) passes.
    /// </summary>
    bool IsMouseLimit(Vector3 pos)
    {
        float width = (uibround.localPosition.x + uibround.sizeDelta.x/2);
        float height = (uibround.localPosition.y + uibround.sizeDelta.y/2);

        Vector3 pos2 = MousePos2ScreenPos(pos);
        if (pos2.x > width || pos2.y > height)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

   

    bool IsMouseLimit_Jump(Vector3 pos)
    {
        float width = 640;
        float height = 360;

        // Scales pixels to canvas units with the origin at the bottom-left. A touch passes when x
        // is at least 640 and y is at most 360.
        Vector3 pos2 = pos * (720.0f / Screen.height);
        if (pos2.x < width || pos2.y > height)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Unlike Reset, this leaves the jump button's state and jumpIng as they were.
    /// </summary>
    void OnEnable()
    {
        StopAllCoroutines();
        show = false;
        ui.localPosition = uiPos;
        uibg.localPosition = uiPos;
        inputAxis = Vector2.zero;
    }

    void OnDisable()
    {
        Reset();
    }
    public void ShowJump(bool show)
    {
        canJump = show;
    }

    private void JumpPressdown(GameObject o)
    {
        jumpIng = true;
    }

    private void JumpPressUp(GameObject o)
    {
        jumpIng = false;
    }

    /// <summary>
    /// Stopping the coroutines skips doJump's "hide" animation, so the jump button is deactivated
    /// directly instead.
    /// </summary>
    public void Reset()
    {
        StopAllCoroutines();
        show = false;
        ui.localPosition = uiPos;
        uibg.localPosition = uiPos;
        butjumpAni.gameObject.SetActive(false);
        inputAxis = Vector2.zero;
        jumpIng = false;
    }

}
