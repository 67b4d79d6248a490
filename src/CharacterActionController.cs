/*
 * Turns touch or mouse input into state for four on-screen buttons and a floating joystick, and
 * slides the buttons off screen while any menu, shop or dialog is open. Each frame Update passes
 * every touch, or the mouse when no finger is down, to GetInput, which handles the input as a
 * press, a hold or a release. A press or release over one of the four GUITexture buttons sets that
 * button's public down, held or up flag. A press anywhere else anchors the joystick there, and
 * later holds write a clamped drag offset into position. Start must run first, because every
 * method uses the panel components it looks up. A frame with two or more touches, or with no
 * press, hold or release, resets the flags and the joystick.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class CharacterActionController : MonoBehaviour 
{
    /// <summary>
    /// These four buttons are hit-tested in order A, B, Tool, Bag, so only the first matching
    /// button reacts to a press, hold or release. LateUpdate slides their transforms sideways.
    /// </summary>
    public GUITexture buttonA;
    public GUITexture buttonB;
    public GUITexture buttonTool;
    public GUITexture buttonBag;
    /// <summary>
    /// The joystick graphic. A press off the buttons moves its pixelInset under the finger, and it
    /// is shown only while a drag is steering.
    /// </summary>
    public GUITexture joystickZone;
    /// <summary>
    /// A press inside one of these zones sets deactivateZone. Deactivate2 and Deactivate4 count
    /// only while info.GetShowInfo() is true.
    /// </summary>
    public GUITexture Deactivate;
    public GUITexture Deactivate2;
    public GUITexture Deactivate3;
    public GUITexture Deactivate4;

    /// <summary>
    /// Each button has three flags: _down on the press frame, the plain flag on each later held
    /// frame over the button, and _up on the release frame. Every assignment makes at most one flag
    /// of a set true, and a frame with no input clears all of them.
    /// </summary>
    public bool getButton_A_down = false;
    public bool getButton_A = false;
    public bool getButton_A_up = false;
    public bool getButton_B_down = false;
    public bool getButton_B = false;
    public bool getButton_B_up = false;
    public bool getButtonTool_down = false;
    public bool getButtonTool = false;
    public bool getButtonTool_up = false;
    public bool getButtonBag_down = false;
    public bool getButtonBag = false;
    public bool getButtonBag_up = false;
    /// <summary>
    /// Set by a press inside a Deactivate zone. While it is set, holds change nothing and presses
    /// do not move the joystick. It clears on a release over a zone or on a frame with two or more
    /// touches, so a release elsewhere leaves it set.
    /// </summary>
    public bool deactivateZone;
    
    /// <summary>
    /// Screen position where the current drag began. The joystick offset is measured from this
    /// point.
    /// </summary>
    private Vector2 firstPos;
    /// <summary>
    /// Raised by any press or hold over a button, so a drag that leaves a button gives a zero
    /// joystick. The next press off the buttons clears it.
    /// </summary>
    private bool cancelFirstPos = false;
    /// <summary>
    /// Joystick output, kept in the range -1 to 1 on each axis and zero when no drag is steering.
    /// </summary>
    public Vector2 position;
    /// <summary>
    /// World-space point hit by the last tap raycast. It is meaningful only after haveTapScreen has
    /// been raised.
    /// </summary>
    public Vector3 tapPosition;

    private PlayerTools playerTools;
    private PlayerBag playerBag;
    /// <summary>
    /// Integer quotient of the screen width by 480, used to scale the joystick offset. A 960 px
    /// screen gives 2, 800 px gives 1, and anything under 480 px gives 0.
    /// </summary>
    private int ratio = 1;
    private PlayerWarehouse warehouse;
    private ShopMall shopping;
    private ShopTools shopTools;
    private DialogBox dialogBox;
    private Cooperative cooperative;
    private Factory factory;
    private CharacterGUIControl info;
    private ControlPanel controlPanel;
    private MailBox mail;
    private ToolsHelp toolsHelp;
    private GiftShop giftShop;
    private PlayerInteraction interactor;
    /// <summary>
    /// True from a press until its release. Holds only update the buttons and the joystick while it
    /// is set.
    /// </summary>
    private bool firstTouch = false;
    /// <summary>
    /// The resting rect of the button being animated, which ScaleIcon restores at the end. One
    /// field is enough because click allows only one animation at a time.
    /// </summary>
    private Rect originIcon;
    /// <summary>
    /// True while a ScaleIcon pulse runs. Releases during that time still set the up flags but do
    /// not start another pulse.
    /// </summary>
    private bool click;

    /// <summary>
    /// Time.time of the last press in GetInput. The 0.2 s tap window is measured from this value.
    /// </summary>
    private float tapTime;
    /// <summary>
    /// Raised when a tap raycast hits something. This class only ever sets it to true.
    /// </summary>
    public bool haveTapScreen;
    /// <summary>
    /// While true, holds off the buttons disable the joystick, and a release off the buttons casts
    /// a ray instead of resetting. A hold more than 0.2 s after the press clears it.
    /// </summary>
    private bool isOneTap = false;

    public virtual void  Start()
    {
        // Seeds originIcon so it holds a real rect before the first release.
        SetOriginIcon(buttonA.pixelInset);
        
        // Each lookup below assumes the named object exists. GameObject.Find returns null for a
        // missing name, and GetComponent on null throws, so the scene names must match exactly.
        info = (CharacterGUIControl)GameObject.Find("Player").GetComponent(typeof(CharacterGUIControl));
        playerTools = (PlayerTools)GameObject.Find("PlayerTools").GetComponent(typeof(PlayerTools));
        playerBag = (PlayerBag)GameObject.Find("PlayerBag").GetComponent(typeof(PlayerBag));
        warehouse = (PlayerWarehouse)GameObject.Find("Warehouse").GetComponent(typeof(PlayerWarehouse));
        shopping = (ShopMall)GameObject.Find("Shop").GetComponent(typeof(ShopMall));
        shopTools = (ShopTools)GameObject.Find("ShopTools").GetComponent(typeof(ShopTools));
        dialogBox = (DialogBox)GameObject.Find("DialogBox").GetComponent(typeof(DialogBox));
        cooperative = (Cooperative)GameObject.Find("Cooperative").GetComponent(typeof(Cooperative));
        factory = (Factory)GameObject.Find("Factory").GetComponent(typeof(Factory));
        toolsHelp = (ToolsHelp)GameObject.Find("Player").GetComponent(typeof(ToolsHelp));
        giftShop = (GiftShop)GameObject.Find("GiftShop").GetComponent(typeof(GiftShop));
        interactor = (PlayerInteraction)GameObject.Find("PlayerInteract").GetComponent(typeof(PlayerInteraction));
        controlPanel = (ControlPanel)GameObject.Find("Player").GetComponent(typeof(ControlPanel));

        // The mail box is optional. It is found by tag, and every check that reads mail first
        // tests it for null.
        GameObject GO_mail = GameObject.FindWithTag("MailBox");

        if (GO_mail != null)
            mail = (MailBox)GO_mail.GetComponent(typeof(MailBox));
        
        // Screen.width is already an int, so this division truncates. See the ratio field for
        // worked values.
        ratio = (int)Screen.width / 480;
        firstTouch = false;
    }

    public virtual void LateUpdate()
    {
        // The buttons hide while any of these is open. The info view, the friend list and
        // DataManager.IsViewFriend hide the buttons but do not block joystick placement.
        if (warehouse.showTools || (shopping.showTools) || (shopTools.showTools) || playerTools.showTools || playerBag.showTools || dialogBox.dialogEnabled || cooperative.dialogEnabled || factory.dialogEnabled || (mail != null && mail.isEnabled) || toolsHelp.isEnabled || info.isShowInfo || giftShop.isEnabled || controlPanel.showFriendList || DataManager.IsViewFriend)
        {
            // Eases toward viewport x 2, past the right edge, with t = deltaTime*6. At 60 fps t is
            // 0.1, so a button starting at x 1 reaches 1.1 after one frame and 1.19 after two.
            // Lerp clamps t, so a frame longer than 1/6 s jumps straight to the target.
            float a = Mathf.Lerp(buttonA.transform.position.x, 2, Time.deltaTime * 6);
            // Transform.position returns a struct copy, so the changed x has to be assigned back
            // to take effect.
            Vector3 vector_a = buttonA.transform.position;
            vector_a.x = a;
            buttonA.transform.position = vector_a;

            float b = Mathf.Lerp(buttonB.transform.position.x, 2, Time.deltaTime * 6);
            Vector3 vector_b = buttonB.transform.position;
            vector_b.x = b;
            buttonB.transform.position = vector_b;

            float ba = Mathf.Lerp(buttonBag.transform.position.x, 2, Time.deltaTime * 6);
            Vector3 vector_ba = buttonBag.transform.position;
            vector_ba.x = ba;
            buttonBag.transform.position = vector_ba;
            
            float bt = Mathf.Lerp(buttonTool.transform.position.x, 2, Time.deltaTime * 6);
            Vector3 vector_bt = buttonTool.transform.position;
            vector_bt.x = bt;
            buttonTool.transform.position = vector_bt;
        }
        else
        {
            // The same easing back toward viewport x 1, the right edge, where the buttons rest
            // when nothing is open.
            float a = Mathf.Lerp(buttonA.transform.position.x, 1, Time.deltaTime * 6);
            Vector3 vector_a = buttonA.transform.position;
            vector_a.x = a;
            buttonA.transform.position = vector_a;

            float b = Mathf.Lerp(buttonB.transform.position.x, 1, Time.deltaTime * 6);
            Vector3 vector_b = buttonB.transform.position;
            vector_b.x = b;
            buttonB.transform.position = vector_b;

            float ba = Mathf.Lerp(buttonBag.transform.position.x, 1, Time.deltaTime * 6);
            Vector3 vector_ba = buttonBag.transform.position;
            vector_ba.x = ba;
            buttonBag.transform.position = vector_ba;

            float bt = Mathf.Lerp(buttonTool.transform.position.x, 1, Time.deltaTime * 6);
            Vector3 vector_bt = buttonTool.transform.position;
            vector_bt.x = bt;
            buttonTool.transform.position = vector_bt;
        }
    }

    public virtual void Update()
    {
        // Touches take priority. The mouse path runs only on frames with no finger down.
        if (Input.touchCount > 0)
        {
            int i = 0;
            
            Touch[] touches = Input.touches;
            
            // Every touch is handled in turn against the same shared fields. With two or more
            // fingers, each call falls into GetInput's multi-touch reset.
            for (int j = touches.Length; i < j; i++)
            {
                // RayInteract runs once per touch here, and once per frame on the mouse path
                // below.
                interactor.RayInteract();
                // Moved and Stationary both count as a hold. Canceled matches none of the three
                // arguments, so GetInput takes its reset branch.
                GetInput(touches[i].phase == TouchPhase.Began, 
                    (touches[i].phase == TouchPhase.Moved) || (touches[i].phase == TouchPhase.Stationary), 
                    touches[i].phase == TouchPhase.Ended, touches[i].position);
            }
        }
        else
        {
            interactor.RayInteract();
            // On a frame with no mouse button activity, all three arguments are false, so the
            // flags and the joystick are reset.
            GetInput(Input.GetMouseButtonDown(0), Input.GetMouseButton(0), Input.GetMouseButtonUp(0), Input.mousePosition);
        }
    }

    /// <summary>
    /// Press handler that repeats GetInput's press branch without the two-touch check and without
    /// recording tapTime.
    /// </summary>
    public virtual void  GetInputDown(Vector2 inputPosition)
    {
        firstTouch = true;

        if (Deactivate.HitTest(inputPosition) || (Deactivate3.HitTest(inputPosition) || ((info.GetShowInfo() && Deactivate2.HitTest(inputPosition)) || (info.GetShowInfo() && Deactivate4.HitTest(inputPosition)))))
            deactivateZone = true;

        // Each button press also raises cancelFirstPos, so a drag that starts on a button never
        // steers, and it hides the ad.
        if (buttonA.HitTest(inputPosition))
        {
            getButton_A_down = true;
            getButton_A = false;
            getButton_A_up = false;
            cancelFirstPos = true;
            AdManager.HideAd();
        }
        else if (buttonB.HitTest(inputPosition))
        {
            getButton_B_down = true;
            getButton_B = false;
            getButton_B_up = false;
            cancelFirstPos = true;
            AdManager.HideAd();
        }
        else if (buttonTool.HitTest(inputPosition))
        {
            getButtonTool_down = true;
            getButtonTool = false;
            getButtonTool_up = false;
            cancelFirstPos = true;
            AdManager.HideAd();
        }
        else if (buttonBag.HitTest(inputPosition))
        {
            getButtonBag_down = true;
            getButtonBag = false;
            getButtonBag_up = false;
            cancelFirstPos = true;
            AdManager.HideAd();
        }
        else
        {
            // Both branches anchor firstPos at the press. This branch also clears cancelFirstPos,
            // so the drag from this press can steer.
            if (cancelFirstPos)
            {
                cancelFirstPos = false;
                firstPos = inputPosition;

                // The joystick moves only when no panel or dialog is open and the press is outside
                // the Deactivate zones.
                if (!playerTools.showTools && !playerBag.showTools && !warehouse.showTools && !shopping.showTools 
                    && !shopTools.showTools && !dialogBox.dialogEnabled && !cooperative.dialogEnabled 
                    && !factory.dialogEnabled && !deactivateZone && (mail == null || !mail.isEnabled) && !toolsHelp.isEnabled && !giftShop.isEnabled)
                {
                    // Places the inset corner 50*ratio pixels left of and below the press. With
                    // ratio 2, a press at (300,200) puts the corner at (200,100).
                    float a_joystick_x = inputPosition.x - 50 * ratio;
                    Rect joy = joystickZone.pixelInset;

                    joy.x = a_joystick_x;
                    joystickZone.pixelInset = joy;

                    float b_joystick_y = inputPosition.y - 50 * ratio;
                    Rect joy_b = joystickZone.pixelInset;

                    joy_b.y = b_joystick_y;
                    joystickZone.pixelInset = joy_b;
                }
            }
            else
            {
                firstPos = inputPosition;

                if (!playerTools.showTools && !playerBag.showTools && !warehouse.showTools && !shopping.showTools 
                    && !shopTools.showTools && !dialogBox.dialogEnabled && !cooperative.dialogEnabled 
                    && !factory.dialogEnabled && !deactivateZone && (mail == null || !mail.isEnabled) && !toolsHelp.isEnabled && !giftShop.isEnabled)
                {
                    float a_joystick_x = inputPosition.x - 50 * ratio;
                    Rect joy = joystickZone.pixelInset;

                    joy.x = a_joystick_x;
                    joystickZone.pixelInset = joy;

                    float b_joystick_y = inputPosition.y - 50 * ratio;
                    Rect joy_b = joystickZone.pixelInset;

                    joy_b.y = b_joystick_y;
                    joystickZone.pixelInset = joy_b;
                }
            }
        }
    }

    /// <summary>
    /// Hold handler that repeats GetInput's hold branch without the two-touch check.
    /// </summary>
    public virtual void  GetInputStay(Vector2 inputPosition)
    {
        if((Time.time - tapTime) > 0.2f)
            isOneTap = false;

        // The whole if/else chain below falls under this condition. A hold with no recorded press,
        // or one that began in a Deactivate zone, changes nothing.
        if (firstTouch && !deactivateZone)
            if (buttonA.HitTest(inputPosition))
            {
                getButton_A_down = false;
                getButton_A = true;
                getButton_A_up = false;
                cancelFirstPos = true;
            }
            else if (buttonB.HitTest(inputPosition))
            {
                getButton_B_down = false;
                getButton_B = true;
                getButton_B_up = false;
                cancelFirstPos = true;
            }
            else if (buttonTool.HitTest(inputPosition))
            {
                getButtonTool_down = false;
                getButtonTool = true;
                getButtonTool_up = false;
                cancelFirstPos = true;
            }
            else if (buttonBag.HitTest(inputPosition))
            {
                getButtonBag_down = false;
                getButtonBag = true;
                getButtonBag_up = false;
                cancelFirstPos = true;
            }
            else
                if (!isOneTap)
                {
                    // When a hold moves off the buttons, every button flag is cleared. A finger
                    // sliding off a button drops its held flag without ever setting _up.
                    DonTouchButton();
                    
                    if (Input.touchCount < 2)
                    {
                        if (!cancelFirstPos)
                        {
                            joystickZone.enabled = true;
                            
                            // Offset from the anchor, divided by 100 and clamped. A drag from
                            // (200,150) to (260,100) gives (0.6,-0.5), and 150 px to the right
                            // gives 1.5, clamped to 1. ratio is not applied, so full deflection is
                            // 100 px on any screen.
                            position.x = Mathf.Clamp((inputPosition.x - firstPos.x) / 100, -1, 1);
                            position.y = Mathf.Clamp((inputPosition.y - firstPos.y) / 100, -1, 1);
                        }
                        else
                        {
                            // A drag that began on a button leaves the joystick hidden and at
                            // zero.
                            joystickZone.enabled = false;

                            position.x = 0;
                            position.y = 0;
                        }
                    }
                    else
                    {
                        joystickZone.enabled = false;

                        position.x = 0;
                        position.y = 0;
                    }
                }
                else
                {
                    joystickZone.enabled = false;
                    position = Vector2.zero;
                }
    }

    /// <summary>
    /// Release handler that repeats GetInput's release branch without the two-touch check. Its tap
    /// branch also skips the Deactivate zones and the info view, casts up to 1000 units, logs the
    /// hit and clears isOneTap.
    /// </summary>
    public virtual void  GetInputUp(Vector2 inputPosition)
    {
        firstTouch = false;
        
        if (buttonA.HitTest(inputPosition))
        {
            getButton_A_down = false;
            getButton_A = false;
            getButton_A_up = true;

            // A release over a button always sets its _up flag, but the pulse animation starts
            // only when none is running.
            if(!click)
            {
                click = true;
                SetOriginIcon(buttonA.pixelInset);
                StartCoroutine(ScaleIcon(buttonA));
            }
        }
        else if (buttonB.HitTest(inputPosition))
        {
            getButton_B_down = false;
            getButton_B = false;
            getButton_B_up = true;

            if(!click)
            {
                click = true;
                SetOriginIcon(buttonB.pixelInset);
                StartCoroutine(ScaleIcon(buttonB));
            }
        }
        else if (buttonTool.HitTest(inputPosition))
        {
            getButtonTool_down = false;
            getButtonTool = false;
            getButtonTool_up = true;

            if(!click)
            {
                click = true;
                SetOriginIcon(buttonTool.pixelInset);
                StartCoroutine(ScaleIcon(buttonTool));
            }
        }
        else if (buttonBag.HitTest(inputPosition))
        {
            getButtonBag_down = false;
            getButtonBag = false;
            getButtonBag_up = true;

            if(!click)
            {
                click = true;
                SetOriginIcon(buttonBag.pixelInset);
                StartCoroutine(ScaleIcon(buttonBag));
            }
        }
        else
            if (!isOneTap)
            {
                // With touch input, the touch that is ending still counts in touchCount on its
                // Ended frame. The reset therefore usually happens on the next frame with no
                // input.
                if (Input.touchCount == 0)
                {
                    joystickZone.enabled = false;
                    position = Vector2.zero;
                }
            }
            else
            {
                if (!Deactivate.HitTest(inputPosition) && !Deactivate3.HitTest(inputPosition) && !info.GetShowInfo() && !Deactivate2.HitTest(inputPosition) && !info.GetShowInfo() && !Deactivate4.HitTest(inputPosition))
                {
                    // The main camera is looked up by name on each tap. ScreenPointToRay takes
                    // pixel coordinates, the same space as inputPosition.
                    Camera tempCamera = GameObject.Find("Main Camera").camera;
                    Ray ray = tempCamera.ScreenPointToRay(inputPosition);
                    RaycastHit hit = new RaycastHit(); 
                    
                    Debug.DrawRay(ray.origin, ray.direction, Color.red, 10);
                    
                    if (Physics.Raycast(ray, out hit, 1000))
                    {
                        tapPosition = hit.point;
                        haveTapScreen = true;
                        Debug.Log(tapPosition);
                    }
                    isOneTap = false;
                }
            }

        // deactivateZone clears only when the release lands on one of the zones.
        if (Deactivate.HitTest(inputPosition) || Deactivate3.HitTest(inputPosition) || (info.GetShowInfo() && Deactivate2.HitTest(inputPosition)) || (info.GetShowInfo() && Deactivate4.HitTest(inputPosition)))
            deactivateZone = false;
    }

    /// <summary>
    /// The dispatcher tests press, then hold, then release, so a call with several true arguments
    /// acts on the first one only. When two or more touches are down it resets everything instead.
    /// </summary>
    public virtual void  GetInput(bool inputDown, bool input, bool inputUp, Vector2 inputPosition)
    {
        if (Input.touchCount < 2)
        {
        
        if (inputDown)
        {
            firstTouch = true;
            // Starts the tap window that the hold branch measures against.
            tapTime = Time.time;

            // The zone check runs before the button checks, so the flag is set even when the press
            // also hits a button.
            if (Deactivate.HitTest(inputPosition) || (Deactivate3.HitTest(inputPosition) || ((info.GetShowInfo() && Deactivate2.HitTest(inputPosition)) || (info.GetShowInfo() && Deactivate4.HitTest(inputPosition)))))
                deactivateZone = true;

            // A button press sets that button's _down flag, raises cancelFirstPos so a drag from
            // the button never steers, and hides the ad.
            if (buttonA.HitTest(inputPosition))
            {
                getButton_A_down = true;
                getButton_A = false;
                getButton_A_up = false;
                cancelFirstPos = true;
                AdManager.HideAd();
            }
            else if (buttonB.HitTest(inputPosition))
            {
                getButton_B_down = true;
                getButton_B = false;
                getButton_B_up = false;
                cancelFirstPos = true;
                AdManager.HideAd();
            }
            else if (buttonTool.HitTest(inputPosition))
            {
                getButtonTool_down = true;
                getButtonTool = false;
                getButtonTool_up = false;
                cancelFirstPos = true;
                AdManager.HideAd();
            }
            else if (buttonBag.HitTest(inputPosition))
            {
                getButtonBag_down = true;
                getButtonBag = false;
                getButtonBag_up = false;
                cancelFirstPos = true;
                AdManager.HideAd();
            }
            else
            {
                // Either way, firstPos becomes this press. cancelFirstPos is cleared so that a
                // drag starting here can steer the joystick.
                if (cancelFirstPos)
                {
                    cancelFirstPos = false;
                    firstPos = inputPosition;

                    // The same panel and zone conditions as the press handler decide whether the
                    // joystick moves under the finger.
                    if (!playerTools.showTools && !playerBag.showTools && !warehouse.showTools && !shopping.showTools 
                       && !shopTools.showTools && !dialogBox.dialogEnabled && !cooperative.dialogEnabled 
                       && !factory.dialogEnabled && !deactivateZone && (mail == null || !mail.isEnabled) && !toolsHelp.isEnabled && !giftShop.isEnabled)
                    {
                        // Moves the inset corner 50*ratio pixels down and left of the press. With
                        // ratio 1, a press at (120,80) puts it at (70,30).
                        float a_joystick_x = inputPosition.x - 50 * ratio;
                        Rect joy = joystickZone.pixelInset;

                        joy.x = a_joystick_x;
                        joystickZone.pixelInset = joy;

                        float b_joystick_y = inputPosition.y - 50 * ratio;
                        Rect joy_b = joystickZone.pixelInset;

                        joy_b.y = b_joystick_y;
                        joystickZone.pixelInset = joy_b;
                    }
                }
                else
                {
                    firstPos = inputPosition;

                    if (!playerTools.showTools && !playerBag.showTools && !warehouse.showTools && !shopping.showTools 
                       && !shopTools.showTools && !dialogBox.dialogEnabled && !cooperative.dialogEnabled 
                       && !factory.dialogEnabled && !deactivateZone && (mail == null || !mail.isEnabled) && !toolsHelp.isEnabled && !giftShop.isEnabled)
                    {
                        float a_joystick_x = inputPosition.x - 50 * ratio;
                        Rect joy = joystickZone.pixelInset;

                        joy.x = a_joystick_x;
                        joystickZone.pixelInset = joy;

                        float b_joystick_y = inputPosition.y - 50 * ratio;
                        Rect joy_b = joystickZone.pixelInset;

                        joy_b.y = b_joystick_y;
                        joystickZone.pixelInset = joy_b;
                    }
                }
            }
        }
        else if (input)
        {
            // The tap window lasts 0.2 s from the press's tapTime.
            if((Time.time - tapTime) > 0.2f)
                isOneTap = false;

            // The whole chain below falls under this condition. A hold that started in a
            // Deactivate zone, or with no recorded press, updates neither the buttons nor the
            // joystick.
            if (firstTouch && !deactivateZone)
                if (buttonA.HitTest(inputPosition))
                {
                    // Holding over a button moves it from its down flag to its held flag and keeps
                    // drags from steering.
                    getButton_A_down = false;
                    getButton_A = true;
                    getButton_A_up = false;
                    cancelFirstPos = true;
                }
                else if (buttonB.HitTest(inputPosition))
                {
                    getButton_B_down = false;
                    getButton_B = true;
                    getButton_B_up = false;
                    cancelFirstPos = true;
                }
                else if (buttonTool.HitTest(inputPosition))
                {
                    getButtonTool_down = false;
                    getButtonTool = true;
                    getButtonTool_up = false;
                    cancelFirstPos = true;
                }
                else if (buttonBag.HitTest(inputPosition))
                {
                    getButtonBag_down = false;
                    getButtonBag = true;
                    getButtonBag_up = false;
                    cancelFirstPos = true;
                }
                else if(!isOneTap)
                {
                    // Off the buttons, all button flags are cleared first, so sliding off a button
                    // loses its held flag without an _up.
                    DonTouchButton();

                    if (Input.touchCount < 2)
                    {
                        if (!cancelFirstPos)
                        {
                            joystickZone.enabled = true;
                            
                            // The drag offset is scaled by 1/100 and clamped to -1 to 1. A drag
                            // from (100,100) to (100,180) gives y 0.8, and a 250 px drag saturates
                            // at 1.
                            position.x = Mathf.Clamp((inputPosition.x - firstPos.x) / 100, -1, 1);
                            position.y = Mathf.Clamp((inputPosition.y - firstPos.y) / 100, -1, 1);
                        }
                        else
                        {
                            joystickZone.enabled = false;

                            position.x = 0;
                            position.y = 0;
                        }
                    }
                    else
                    {
                        joystickZone.enabled = false;

                        position.x = 0;
                        position.y = 0;
                    }

                }
                else
                {
                    // While isOneTap is set, holds off the buttons keep the joystick hidden and at
                    // zero.
                    joystickZone.enabled = false;
                    position = Vector2.zero;
                }
        }
        else if (inputUp)
        {
            // The release ends the press, so any hold that follows without a new press changes
            // nothing.
            firstTouch = false;
            
            if (buttonA.HitTest(inputPosition))
            {
                getButton_A_down = false;
                getButton_A = false;
                getButton_A_up = true;
                
                // The _up flag is set on every release over a button. The pulse starts only if
                // click shows no pulse is running, and it captures this button's rect first.
                if(!click)
                {
                    click = true;
                    SetOriginIcon(buttonA.pixelInset);
                    StartCoroutine(ScaleIcon(buttonA));
                }
            }
            else if (buttonB.HitTest(inputPosition))
            {
                getButton_B_down = false;
                getButton_B = false;
                getButton_B_up = true;
                
                if(!click)
                {
                    click = true;
                    SetOriginIcon(buttonB.pixelInset);
                    StartCoroutine(ScaleIcon(buttonB));
                }
            }
            else if (buttonTool.HitTest(inputPosition))
            {
                getButtonTool_down = false;
                getButtonTool = false;
                getButtonTool_up = true;
                
                if(!click)
                {
                    click = true;
                    SetOriginIcon(buttonTool.pixelInset);
                    StartCoroutine(ScaleIcon(buttonTool));
                }
            }
            else if (buttonBag.HitTest(inputPosition))
            {
                getButtonBag_down = false;
                getButtonBag = false;
                getButtonBag_up = true;
                
                if(!click)
                {
                    click = true;
                    SetOriginIcon(buttonBag.pixelInset);
                    StartCoroutine(ScaleIcon(buttonBag));
                }
            }
            else
                if (!isOneTap)
                {
                    // touchCount still includes the ending touch on its Ended frame, so for touch
                    // input this reset normally comes from the idle branch on a later frame.
                    if (Input.touchCount == 0)
                    {
                        joystickZone.enabled = false;
                        position = Vector2.zero;
                    }
                }
                else
                {
                    // The tap raycast reaches 100 units here. Unlike GetInputUp, it does not skip
                    // the Deactivate zones or the info view.
                    Camera tempCamera = GameObject.Find("Main Camera").camera;
                    Ray ray = tempCamera.ScreenPointToRay(inputPosition);
                    RaycastHit hit = new RaycastHit();
                    
                    if (Physics.Raycast(ray, out hit, 100))
                    {
                        tapPosition = hit.point;
                        haveTapScreen = true;
                    }
                }

            // Only a release on a zone clears deactivateZone. A press in a zone followed by a
            // release elsewhere leaves it set.
            if (Deactivate.HitTest(inputPosition) || Deactivate3.HitTest(inputPosition) || ((info.GetShowInfo() && Deactivate2.HitTest(inputPosition)) || (info.GetShowInfo() && Deactivate4.HitTest(inputPosition))))
                deactivateZone = false;
        }
        else
        {
            // Reached when there is no press, hold or release, for example on an idle mouse frame
            // or for a canceled touch. It clears every flag and the joystick but leaves
            // deactivateZone unchanged.
            firstTouch = false;
            joystickZone.enabled = false;
            position = Vector2.zero;
            getButton_A_down = false;
            getButton_A = false;
            getButton_A_up = false;
            getButton_B_down = false;
            getButton_B = false;
            getButton_B_up = false;
            getButtonTool_down = false;
            getButtonTool = false;
            getButtonTool_up = false;
            getButtonBag_down = false;
            getButtonBag = false;
            getButtonBag_up = false;
        }
        }
        else
        {
            // Two or more touches give the same reset and also clear deactivateZone, so a second
            // finger cancels any steering or pressed button.
            firstTouch = false;
            joystickZone.enabled = false;
            position = Vector2.zero;
            getButton_A_down = false;
            getButton_A = false;
            getButton_A_up = false;
            getButton_B_down = false;
            getButton_B = false;
            getButton_B_up = false;
            getButtonTool_down = false;
            getButtonTool = false;
            getButtonTool_up = false;
            getButtonBag_down = false;
            getButtonBag = false;
            getButtonBag_up = false;
            deactivateZone = false;

        }
    }

    /// <summary>
    /// Clears all twelve button flags. It is called when a hold moves off every button.
    /// </summary>
    public virtual void  DonTouchButton()
    {
        getButton_A_down = false;
        getButton_A = false;
        getButton_A_up = false;
        getButton_B_down = false;
        getButton_B = false;
        getButton_B_up = false;
        getButtonTool_down = false;
        getButtonTool = false;
        getButtonTool_up = false;
        getButtonBag_down = false;
        getButtonBag = false;
        getButtonBag_up = false;
    }

    public virtual void  SetOriginIcon(Rect icon)
    {
        originIcon = icon;
    }

    public virtual Rect GetOriginIcon()
    {
        return originIcon;
    }

    /// <summary>
    /// Plays a release pulse on the given button. The button dims to alpha 0.2 and grows, then
    /// after 0.1 s rises to alpha 0.5 and shrinks. After another 0.1 s it snaps back to originIcon,
    /// and 0.2 s later click is cleared, so a new pulse can start about 0.4 s after the previous
    /// one.
    /// </summary>
    public virtual IEnumerator ScaleIcon(GUITexture icon)
    {
        float color_scale = 0.2f;
        Color color = icon.color;

        color.a = color_scale;
        icon.color = color;

        // Width and height grow by deltaTime*500 while x and y move back by half that, which keeps
        // the centre in place. At a deltaTime of 0.016, each side grows 8 px and the corner moves
        // 4 px down and left.
        float width_scale = icon.pixelInset.width + Time.deltaTime * 500;
        Rect rect = icon.pixelInset;

        rect.width = width_scale;
        icon.pixelInset = rect;

        float height_scale = icon.pixelInset.height + Time.deltaTime * 500;
        Rect rect_b = icon.pixelInset;

        rect_b.height = height_scale;
        icon.pixelInset = rect_b;


        float rect_x_scale = icon.pixelInset.x - Time.deltaTime * 250;
        Rect rect_x = icon.pixelInset;

        rect_x.x = rect_x_scale;
        icon.pixelInset = rect_x;

        float rect_y_scale = icon.pixelInset.y - Time.deltaTime * 250;
        Rect rect_y = icon.pixelInset;

        rect_y.y = rect_y_scale;
        icon.pixelInset = rect_y;

        yield return new WaitForSeconds(0.1f);
        float color_scale_b = 0.5f;
        Color color_b = icon.color;

        color_b.a = color_scale_b;
        icon.color = color_b;

        // The shrink uses the deltaTime of a later frame, which can differ from the growth step.
        // The exact rect is restored afterwards in any case.
        if(icon.pixelInset.width > GetOriginIcon().width)
        {
            float width_scale_b = icon.pixelInset.width - Time.deltaTime * 500;
            Rect rect_c = icon.pixelInset;
            
            rect_c.width = width_scale_b;
            icon.pixelInset = rect_c;
            
            float height_scale_b = icon.pixelInset.height - Time.deltaTime * 500;
            Rect rect_d = icon.pixelInset;
            
            rect_d.height = height_scale_b;
            icon.pixelInset = rect_d;
            
            
            float rect_x_scale_b = icon.pixelInset.x + Time.deltaTime * 250;
            Rect rect_x_b = icon.pixelInset;
            
            rect_x_b.x = rect_x_scale_b;
            icon.pixelInset = rect_x_b;
            
            float rect_y_scale_b = icon.pixelInset.y + Time.deltaTime * 250;
            Rect rect_y_b = icon.pixelInset;
            
            rect_y_b.y = rect_y_scale_b;
            icon.pixelInset = rect_y_b;
        }

        yield return new WaitForSeconds(0.1f);
        // Restores the stored rect exactly. The alpha stays at 0.5.
        icon.pixelInset = GetOriginIcon();
        yield return new WaitForSeconds(0.2f);
        // Clearing click lets the next button release start a pulse.
        click = false;
    }

	public virtual void Main() 
    {

	}
}
