/*
 * Turns on-screen button events, an on-screen stick and Unity Input buttons and axes into public
 * flags and axis values that the player code reads. UI callbacks receive "Down" or "Up" strings
 * and set hold flags. Each frame, Update merges those flags with Input buttons into moveXButton,
 * moveYButton, fireHold and zoomHold. It also adds deadzone-rescaled stick axes into moveX, moveY,
 * lookX and lookY. Timed actions (reload, grenade throw, leaving crouch or prone) start coroutines
 * that raise a flag and clear it after a delay, while weapon cycling, zoom and stance changes
 * raise static events for the UI.
 */
using UnityEngine;
using System.Collections;
using System;
using Examples.Scenes.TouchpadCamera; //For touchCamera and Camera Rotation
	
public class InputControl : MonoBehaviour
{	
    /// <summary>
    /// Raised with true when zooming in on slots 1 to 4, and with false when zoom ends on those
    /// slots or on every changeWeapon call. It is static, so subscribers need no reference to this
    /// component.
    /// </summary>
    public delegate void SetZoomSlider (bool val);
    public static event SetZoomSlider OnSetZoomSlider;
    /// <summary>
    /// Receives the stance counter after each changePlayer_State call, which is 0, 1 or 2 in the
    /// paths traced there.
    /// </summary>
    public delegate void SetStateImage (int state);
    public static event SetStateImage OnSetStateImage;
	
    /// <summary>
    /// Cached in Start. fireWeapon reads it without a check, so Start must have found an FPSPlayer
    /// on the same object before the fire button is used.
    /// </summary>
    private FPSPlayer FPSPlayerComponent;
    public bool fireHold;
    public bool firePress;
    public bool reloadPress;
    public bool fireModePress;
    public bool jumpHold;
    public bool jumpPress;
    public bool crouchHold;
    public bool proneHold;
    public bool sprintHold;
    public bool zoomHold;
    public bool zoomPress;
    public bool leanLeftHold;
    public bool leanRightHold;
    public bool useHold;
    public bool usePress;
    public bool usePressUp;
    public bool toggleCameraHold;
    public bool toggleCameraDown;
    public bool grenadeHold;
    public bool deadzonePress;
    public bool meleePress;
    public bool flashlightPress;
    public bool holsterPress;
    public bool dropPress;
    public bool bulletTimePress;
    public bool moveHold;
    public bool movePress;
    public bool throwHold;
    public bool helpPress;
    public bool menuPress;
    public bool pausePress;
    public bool selectNextPress;
    public bool selectPrevPress;
    public bool selectGrenPress;
    public bool selectWeap1Press;
    public bool selectWeap2Press;
    public bool selectWeap3Press;
    public bool selectWeap4Press;
    public bool selectWeap5Press;
    public bool selectWeap6Press;
    public bool selectWeap7Press;
    public bool selectWeap8Press;
    public bool selectWeap9Press;
    public bool selectWeap10Press;
    public bool selectWeap0Press;
    public float mouseWheel;
    public bool leftHold;
    public bool rightHold;
    public bool forwardHold;
    public bool backHold;
    /// <summary>
    /// Set every frame in Update to -1, 0 or 1. The vertical counterpart moveYButton follows the
    /// same rule with forward and back.
    /// </summary>
    public float moveXButton;
    public float moveYButton;
    private Vector2 moveInput;
    private Vector2 lookInput;
    [HideInInspector]
    public float deadzone = .25f; // Used to create a deadzone for the joystick controls
    [HideInInspector]
    public float moveX;
    [HideInInspector]
    public float moveY;
    [HideInInspector]
    public float lookX;
    [HideInInspector]
    public float lookY;
    [HideInInspector]
    public bool xboxDpadLeftHold;	
    [HideInInspector]
    public bool xboxDpadRightHold;		
    [HideInInspector]
    public bool xboxDpadUpHold;
    [HideInInspector]
    public bool xboxDpadDownHold;		
    [HideInInspector]
    public bool xboxDpadLeftPress;	
    [HideInInspector]
    public bool xboxDpadRightPress;		
    [HideInInspector]
    public bool xboxDpadUpPress;
    [HideInInspector]
    public bool xboxDpadDownPress;	
    private bool xbdpLstate;
    private bool xbdpRstate;	
    private bool xbdpUstate;
    private bool xbdpDstate;
    /// <summary>
    /// Latched by fireWeapon until release; Update copies it into fireHold every frame.
    /// </summary>
    public bool fireWeapon_now;
    private bool switchCamera;
    /// <summary>
    /// Flipped by each zoomWeapon call and kept across frames, which keeps zoomHold true while
    /// zoomed.
    /// </summary>
    public bool zoomWeapon_now;
    /// <summary>
    /// Highest slot that changeWeapon selects before wrapping to 0. Wrapping needs slot 0 to pass
    /// this check, so it must be at least 0.
    /// </summary>
    public int maxWeaponsAllowed = -1;
    public bool usingJoyStick;
    public bool isClimbing_Ladder;
    /// <summary>
    /// Slot index used by changeWeapon, zoomWeapon and the grenade coroutine; Start seeds it from
    /// SessionManager.gunNo.
    /// </summary>
    public int currentWeapon;
    /// <summary>
    /// Stance counter advanced by changePlayer_State: 1 sets crouchHold, 2 sets proneHold or resets
    /// to 0, and 3 resets to 0.
    /// </summary>
    public int playerState;
    /// <summary>
    /// Read only while usingJoyStick is true.
    /// </summary>
    public CnControls.SimpleJoystick joystickValue;
    public GameObject mainCamera;
    /// <summary>
    /// Its RotationSpeed is switched by zoomWeapon, so it must be assigned before zoom is used.
    /// </summary>
    public RotateCamera rc;

    /// <summary>
    /// Button callback: "Down" sets the flag, "Up" clears it, and any other string changes nothing.
    /// A null value throws at Equals. The other three move callbacks work the same way.
    /// </summary>
    public void moveForward(string value)
    {
        if(value.Equals("Down"))
        forwardHold = true;
        if(value.Equals("Up"))
        forwardHold = false;
    }

    public void moveBackWards(string value)
    {
        if (value.Equals("Down"))
        	backHold = true;    
        if (value.Equals("Up"))
       		backHold = false;
    }

    public void moveLeft(string value)
    {
        if (value.Equals("Down"))
        	leftHold = true;
        if (value.Equals("Up"))
        	leftHold = false;
    }

    public void moveRight(string value)
    {
        if (value.Equals("Down"))
        	rightHold = true;
        if (value.Equals("Up"))
        	rightHold = false;
    }

    public void fireWeapon(string value)
    {
        // The ammo check is made only at press time, so running out while holding does not switch
        // to melee until the next press.
        if(value.Equals("Down"))
        {
            // With no ammo and no loaded bullets the fire button acts as melee. Release clears
            // whichever flag the press set.
            if(FPSPlayerComponent.WeaponBehaviorComponent.ammo == 0 && 
                FPSPlayerComponent.WeaponBehaviorComponent.bulletsLeft == 0)
                meleePress = true;
            else
                fireWeapon_now = true;
        }
        if(value.Equals("Up"))
        {
            if(meleePress)
                meleePress = false;
            else
                fireWeapon_now = false;
        }
    }

    /// <summary>
    /// Sprint also presses forward, and releasing sprint releases forward even if a separate
    /// forward button is still held.
    /// </summary>
    public void sprintState(string value)
    {
        if (value.Equals("Down"))
        {
        	sprintHold = true;
        	moveForward("Down");
        }
        if (value.Equals("Up"))
        {
        	sprintHold = false;
        	moveForward("Up");
        }
    }

    public void jumpButton_State(string value)
    {
        if(value.Equals("Down"))
        {
            // Both flags follow the button, so jumpPress stays true for the whole hold rather than
            // for one frame.
            jumpPress = true; jumpHold = true;
        }
        if(value.Equals("Up"))
        {
            jumpPress = false; jumpHold = false;
        }

    }

    /// <summary>
    /// Advances to the next slot and wraps past maxWeaponsAllowed. Example with max 3 and current
    /// 3: 4 fails the check, currentWeapon becomes -1, and the recursive call raises it to 0 and
    /// selects slot 0.
    /// </summary>
    public void changeWeapon()
    {
        currentWeapon++;
        // currentWeapon has already advanced here, so the unzoom sees the new slot. For example,
        // zoomed on 4 and moving to 5 skips the slider event inside zoomWeapon, but the call at
        // the end still hides the slider.
        if(zoomWeapon_now)
            zoomWeapon();
        if(currentWeapon <= maxWeaponsAllowed)
            selectWeapon(currentWeapon);
        else
        {
            currentWeapon = -1;
            changeWeapon();
        }
        if(OnSetZoomSlider != null)
            OnSetZoomSlider(false);
    }

    /// <summary>
    /// With toggleCameraHold false the cycle is 0, then 1 (crouch), then 2 (prone), then 3, which
    /// clears both, pulses jump and resets to 0. With toggleCameraHold true, reaching 2 clears
    /// crouch, pulses jump and resets to 0, skipping prone.
    /// </summary>
    public void changePlayer_State()
    {
        playerState++;
        if(playerState == 1)
        {
            crouchHold = true;
            proneHold = false;
        }
        if(playerState == 2 && toggleCameraHold)
        {
            crouchHold = false;
            StartCoroutine(delayed_DisableCrouch_Prone());
            playerState = 0;
        }
        if(playerState == 2 && !toggleCameraHold)
        {
            crouchHold = false;
            proneHold = true;
        }
        if(playerState == 3 && !toggleCameraHold)
        {
            crouchHold = false;
            proneHold = false;
            StartCoroutine(delayed_DisableCrouch_Prone());
            playerState = 0;
        }
        if(OnSetStateImage != null)
            OnSetStateImage(playerState);

    }
    /// <summary>
    /// Holds jumpHold for half a second after a stance reset. It shares jumpHold with the jump
    /// button, so a release of that button during the half second clears it early.
    /// </summary>
    IEnumerator delayed_DisableCrouch_Prone()
    {
        jumpHold = true;
        yield return new WaitForSeconds(.5f);
        jumpHold = false;
    }

    public void reloadGun()
    {
        StartCoroutine(delayed_StopReloading());
    }
    /// <summary>
    /// Keeps reloadPress up for one second. Overlapping calls each clear the flag on their own
    /// timer, so the earliest one ends it.
    /// </summary>
    public IEnumerator delayed_StopReloading()
    {
        reloadPress = true;
        yield return new WaitForSeconds(1);
        reloadPress = false;
    }

    public void throwGernade()
    {
        StartCoroutine(delayed_StopGrandeThrow());
    }
    /// <summary>
    /// Clears every slot flag, holds grenadeHold for 1 s, then waits 3 s more before selecting a
    /// slot again. The slot is read after the wait, so a weapon change during the throw is the one
    /// reselected.
    /// </summary>
    public IEnumerator delayed_StopGrandeThrow()
    {
        deselectWeapons();
        grenadeHold = true;
        yield return new WaitForSeconds(1);
        grenadeHold = false;
        yield return new WaitForSeconds(3);
        selectWeapon(currentWeapon);
    }

	/// <summary>
	/// Each call flips zoomWeapon_now. Zooming in sets RotationSpeed to 0.8 for slots 1 to 4 and to
	/// 2 otherwise, and zooming out always restores 5. The slot is checked at each call, so the
	/// slider event depends on the slot held at that moment.
	/// </summary>
	public void zoomWeapon()
	{
		if(!zoomWeapon_now) // this is the toggle for zoomHold and zooming per weapon
		{
			zoomWeapon_now = true;
			if(currentWeapon >= 1 && currentWeapon <= 4) // weapons 1 to 4 use the zoom slider
			{
				rc.RotationSpeed = .8f; // Lower rotationSpeed to give more accurate zoom
				if(OnSetZoomSlider != null) // Enable the slider for control
					OnSetZoomSlider(true);
			}
			else // other weapons
			{
				rc.RotationSpeed = 2f;
			}
		}
		else
		{	
			zoomWeapon_now = false; //Disable zoomHold, effectively disabling zoom
			rc.RotationSpeed = 5f; // Change rotationSpeed back to normal because hes not zoomed in anymore
			if(currentWeapon >= 1 && currentWeapon <= 4) 
			{
				if(OnSetZoomSlider != null)  //disable the slider because hes not zoomed in anymore
					OnSetZoomSlider(false);
			}
		}
	
	}
    /// <summary>
    /// Clears all eleven slot flags, 0 through 10, so no weapon is requested.
    /// </summary>
    private void deselectWeapons()
    {
        selectWeap0Press = false;
        selectWeap1Press = false;
        selectWeap2Press = false;
        selectWeap3Press = false;
        selectWeap4Press = false;
        selectWeap5Press = false;
        selectWeap6Press = false;
        selectWeap7Press = false;
        selectWeap8Press = false;
        selectWeap9Press = false;
        selectWeap10Press = false;
    }
    /// <summary>
    /// Sets exactly one of the eleven slot flags for values 0 to 10. Any other value, such as -1 or
    /// 11, matches no case and leaves the flags as they were. The flags stay set until the next
    /// select or deselect.
    /// </summary>
    private void selectWeapon(int slot)
    {
        switch (slot)
        {
            case 0:
                selectWeap0Press = true;
                selectWeap1Press = false;
                selectWeap2Press = false;
                selectWeap3Press = false;
                selectWeap4Press = false;
                selectWeap5Press = false;
                selectWeap6Press = false;
                selectWeap7Press = false;
                selectWeap8Press = false;
                selectWeap9Press = false;
                selectWeap10Press = false;
                break;
            case 1:
                selectWeap0Press = false;
                selectWeap1Press = true;
                selectWeap2Press = false;
                selectWeap3Press = false;
                selectWeap4Press = false;
                selectWeap5Press = false;
                selectWeap6Press = false;
                selectWeap7Press = false;
                selectWeap8Press = false;
                selectWeap9Press = false;
                selectWeap10Press = false;
                break;
            case 2:
                selectWeap0Press = false;
                selectWeap1Press = false;
                selectWeap2Press = true;
                selectWeap3Press = false;
                selectWeap4Press = false;
                selectWeap5Press = false;
                selectWeap6Press = false;
                selectWeap7Press = false;
                selectWeap8Press = false;
                selectWeap9Press = false;
                selectWeap10Press = false;
                break;
            case 3:
                selectWeap0Press = false;
                selectWeap1Press = false;
                selectWeap2Press = false;
                selectWeap3Press = true;
                selectWeap4Press = false;
                selectWeap5Press = false;
                selectWeap6Press = false;
                selectWeap7Press = false;
                selectWeap8Press = false;
                selectWeap9Press = false;
                selectWeap10Press = false;
                break;
            case 4:
                selectWeap0Press = false;
                selectWeap1Press = false;
                selectWeap2Press = false;
                selectWeap3Press = false;
                selectWeap4Press = true;
                selectWeap5Press = false;
                selectWeap6Press = false;
                selectWeap7Press = false;
                selectWeap8Press = false;
                selectWeap9Press = false;
                selectWeap10Press = false;
                break;
            case 5:
                selectWeap0Press = false;
                selectWeap1Press = false;
                selectWeap2Press = false;
                selectWeap3Press = false;
                selectWeap4Press = false;
                selectWeap5Press = true;
                selectWeap6Press = false;
                selectWeap7Press = false;
                selectWeap8Press = false;
                selectWeap9Press = false;
                selectWeap10Press = false;
                break;
            case 6:
                selectWeap0Press = false;
                selectWeap1Press = false;
                selectWeap2Press = false;
                selectWeap3Press = false;
                selectWeap4Press = false;
                selectWeap5Press = false;
                selectWeap6Press = true;
                selectWeap7Press = false;
                selectWeap8Press = false;
                selectWeap9Press = false;
                selectWeap10Press = false;
                break;
            case 7:
                selectWeap0Press = false;
                selectWeap1Press = false;
                selectWeap2Press = false;
                selectWeap3Press = false;
                selectWeap4Press = false;
                selectWeap5Press = false;
                selectWeap6Press = false;
                selectWeap7Press = true;
                selectWeap8Press = false;
                selectWeap9Press = false;
                selectWeap10Press = false;
                break;
            case 8:
                selectWeap0Press = false;
                selectWeap1Press = false;
                selectWeap2Press = false;
                selectWeap3Press = false;
                selectWeap4Press = false;
                selectWeap5Press = false;
                selectWeap6Press = false;
                selectWeap7Press = false;
                selectWeap8Press = true;
                selectWeap9Press = false;
                selectWeap10Press = false;
                break;
            case 9:
                selectWeap0Press = false;
                selectWeap1Press = false;
                selectWeap2Press = false;
                selectWeap3Press = false;
                selectWeap4Press = false;
                selectWeap5Press = false;
                selectWeap6Press = false;
                selectWeap7Press = false;
                selectWeap8Press = false;
                selectWeap9Press = true;
                selectWeap10Press = false;
                break;
            case 10:
                selectWeap0Press = false;
                selectWeap1Press = false;
                selectWeap2Press = false;
                selectWeap3Press = false;
                selectWeap4Press = false;
                selectWeap5Press = false;
                selectWeap6Press = false;
                selectWeap7Press = false;
                selectWeap8Press = false;
                selectWeap9Press = false;
                selectWeap10Press = true;
                break;
        }
    }

    void Start()
    {
        // Must run before the fire button is used, since fireWeapon reads this reference.
        FPSPlayerComponent = GetComponent<FPSPlayer>();
        currentWeapon = SessionManager.gunNo;
    }

    void Update()
    {
        // Input is processed only while an FPSPlayer is present and not restarting.
        if (FPSPlayerComponent && !FPSPlayerComponent.restarting)
        {
            // To use joysticks, check this bool and set values based on joystick values.
            if (usingJoyStick)
            {
                // The on-screen stick drives the same callbacks as the buttons every frame, so
                // while usingJoyStick is true a centered stick releases any on-screen move button.
                // Example with a stick at (0.5, 0.9): right is pressed and sprint and forward are
                // released, then forward is pressed again, and since 0.9 > 0.8 sprint comes back
                // on, so diagonal pushes still sprint.
                if(joystickValue.horizontalJoyStick_Movement < -0.2F && !joystickValue.joystickUp){
                    moveLeft("Down");
                    sprintState("Up");
                }
                else
                    moveLeft("Up");
				
                if(joystickValue.horizontalJoyStick_Movement > 0.2F && !joystickValue.joystickUp){
                    moveRight("Down");
                    sprintState("Up");
                }
                else
                    moveRight("Up");
				
                if(joystickValue.verticalJoyStick_Movement > 0.3F && !joystickValue.joystickUp){
                    moveForward("Down");
                    sprintHold = false;
                }
                else
                    moveForward("Up");
				
                // This runs after the forward check, which already released sprint, so sprint
                // turns on only when the stick is pushed past 0.8; sprintState("Down") also
                // presses forward.
                if(joystickValue.verticalJoyStick_Movement > 0.8F && !joystickValue.joystickUp){
                    sprintState("Down");
                }
				
                // Pulling back past -0.3 drops sprint, which also releases forward, before
                // pressing back.
                if(joystickValue.verticalJoyStick_Movement < -0.3F && !joystickValue.joystickUp) {
                    sprintState("Up");
                    moveBackWards("Down");
                }
                else
                    moveBackWards("Up");
            }

            // Only the UI flags block the opposite side. Both UI flags held gives 0, but keyboard
            // Left and Right held together give -1.
            if ((Input.GetButton("Left") || leftHold) && !rightHold)
            {
                moveXButton = -1;
            }
            else if ((Input.GetButton("Right") || rightHold) && !leftHold)
            {
                moveXButton = 1;
            }
            else
            {
                moveXButton = 0;
            }

            if ((Input.GetButton("Forward") || forwardHold) && !backHold)
            {
                moveYButton = 1;
            }
            else if ((Input.GetButton("Back") || backHold) && !forwardHold)
            {
                moveYButton = -1;
            }
            else
            {
                moveYButton = 0;
            }

            // Calculate the input vectors
            moveInput = new Vector2(Input.GetAxis("Joystick Move X"), Input.GetAxis("Joystick Move Y"));

            // Check to see if the vector size is within the deadzone
            if (moveInput.magnitude < deadzone)
            {
                // Inside the deadzone the stick counts as centered. Outside it, the length is
                // remapped from 0.25..1 to 0..1 while the direction is kept: a push of 0.625
                // becomes (0.625 - 0.25) / 0.75 = 0.5.
                moveInput = Vector2.zero;
            }
            else
            {
                // Ensure the input is proportional to the deadzone (so it doesn't 'jump' to movespeed just after it leaves)
                moveInput = moveInput.normalized * ((moveInput.magnitude - deadzone) / (1 - deadzone));
            }

            // The look stick uses the same deadzone and remap, then AccelerateInput below.
            lookInput = new Vector2(Input.GetAxis("Joystick Look X"), Input.GetAxis("Joystick Look Y"));

            // Check to see if the vector size is within the deadzone
            if (lookInput.magnitude < deadzone)
            {
                lookInput = Vector2.zero;
            }
            else
            {
                // Ensure the input is proportional to the deadzone (so it doesn't 'jump' to movespeed just after it leaves)
                lookInput = lookInput.normalized * ((lookInput.magnitude - deadzone) / (1 - deadzone));
            }

            // Set the "walk" and "look" vectors for joystick only controls. Also add in any macro-key inputs

            moveX = moveXButton + moveInput.x;
            // Buttons and stick add together. For example, forward held (1) plus a stick value of
            // 0.5 gives 1.5.
            moveY = moveYButton + moveInput.y;
            // The raw mouse delta is added to the accelerated stick value, so both can steer at
            // once.
            lookX = Input.GetAxisRaw("Mouse X") + AccelerateInput(lookInput.x);
            lookY = Input.GetAxisRaw("Mouse Y") + AccelerateInput(lookInput.y);

            // Recomputed every frame from the Fire button or the latched UI flag.
            if (Input.GetButton("Fire") || fireWeapon_now)
            {
                fireHold = true;
            }
            else
            {
                fireHold = false;
            }

            if (Input.GetButton("Zoom") || zoomWeapon_now)
            {
                zoomHold = true;
            }
            else
            {
                zoomHold = false;
            }
        }
        else
        {
            // Only firing is cleared here. Movement, zoom and look values keep whatever they held
            // on the last processed frame.
            fireHold = false;
        }
    }

    /// <summary>
    /// Reduces to input * |input| * smoothDeltaTime * 60. Squaring keeps the sign but damps small
    /// pushes, and the time factor scales per frame. At 60 fps, 0.5 gives 0.25; at 30 fps the same
    /// push gives 0.5.
    /// </summary>
    private float AccelerateInput(float input)
	{
		return 0.25f * input * (Mathf.Abs(input) * 4f) * Time.smoothDeltaTime * 60f;
	}
}
