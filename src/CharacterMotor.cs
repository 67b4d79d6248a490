/*
 * Moves and turns the player's CharacterController from a virtual joystick, lets a single touch or
 * mouse press outside two screen zones turn the player toward that point, and takes over control
 * once the player enters a trigger named "warpper". Start caches components from fixed scene
 * objects. Update gates movement on being grounded and on a long list of open-UI flags, sets the
 * walk and run flags, scales the direction by speed and applies it through controller.Move.
 * TouchToRotate uses the same angle formula as joystick steering. After the trigger, cannotControl
 * stays set, so Update only fades the screen and keeps moving along the direction fixed by
 * OnTriggerEnter.
 */
using Boo.Lang.Runtime;

[System.Serializable]
public class CharacterMotor : UnityEngine.MonoBehaviour
{
	CharacterAction characterAction;

	PlayerTools playerTools;

	PlayerBag playerBag;

	TimeManager time;

	CharacterActionController joystick;

	PlayerWarehouse warehouse;

	ShopMall shopping;

	ShopTools shopTools;

	DialogBox dialogBox;

	Cooperative cooperative;

	Factory factory;

	MailBox mail;

	ToolsHelp toolsHelp;

	GiftShop giftShop;

	UnityEngine.CharacterController controller;

	public UnityEngine.Transform player;

	public float speed;

	public float gravity;

	/// <summary>
	/// Recomputed each controllable frame: both false when idle, walk alone for a light stick push,
	/// both true for a strong push or during the forced walk after the trigger.
	/// </summary>
	public bool walk;

	public bool run;

	/// <summary>
	/// Velocity in units per second, multiplied by deltaTime in Move; it persists across frames, so
	/// gravity builds up in y while airborne.
	/// </summary>
	UnityEngine.Vector3 moveDirection;

	float angles;

	float x_Axis;

	float y_Axis;

	/// <summary>
	/// Set true at most once per idle frame and cleared by the first turn, so TouchToRotate runs at
	/// most once per Update.
	/// </summary>
	bool canRotate;

	bool isPressed;

	UnityEngine.GUITexture fadescreen;

	/// <summary>
	/// Set by OnTriggerEnter; nothing in this class clears it.
	/// </summary>
	bool cannotControl;

	public CharacterMotor()
	{
		speed = 6f;
		gravity = 20f;
		moveDirection = UnityEngine.Vector3.zero;
		canRotate = true;
	}

	public virtual void Start()
	{
		characterAction = (CharacterAction) UnityEngine.GameObject.Find("Player").GetComponent(typeof(CharacterAction));
		playerTools = (PlayerTools) UnityEngine.GameObject.Find("PlayerTools").GetComponent(typeof(PlayerTools));
		playerBag = (PlayerBag) UnityEngine.GameObject.Find("PlayerBag").GetComponent(typeof(PlayerBag));
		joystick = (CharacterActionController) UnityEngine.GameObject.Find("GameController").GetComponent(typeof(CharacterActionController));
		time = (TimeManager) UnityEngine.GameObject.Find("Time").GetComponent(typeof(TimeManager));
		warehouse = (PlayerWarehouse) UnityEngine.GameObject.Find("Warehouse").GetComponent(typeof(PlayerWarehouse));
		shopping = (ShopMall) UnityEngine.GameObject.Find("Shop").GetComponent(typeof(ShopMall));
		shopTools = (ShopTools) UnityEngine.GameObject.Find("ShopTools").GetComponent(typeof(ShopTools));
		dialogBox = (DialogBox) UnityEngine.GameObject.Find("DialogBox").GetComponent(typeof(DialogBox));
		cooperative = (Cooperative) UnityEngine.GameObject.Find("Cooperative").GetComponent(typeof(Cooperative));
		factory = (Factory) UnityEngine.GameObject.Find("Factory").GetComponent(typeof(Factory));
		toolsHelp = (ToolsHelp) UnityEngine.GameObject.Find("Player").GetComponent(typeof(ToolsHelp));
		giftShop = (GiftShop) UnityEngine.GameObject.Find("GiftShop").GetComponent(typeof(GiftShop));
		controller = (UnityEngine.CharacterController) GetComponent(typeof(UnityEngine.CharacterController));
		UnityEngine.GameObject tmp;
		// Only the mailbox lookup is tolerant of absence; without one, mail stays null.
		tmp = UnityEngine.GameObject.FindWithTag("MailBox");
		if (tmp != null)
		{
			mail = (MailBox) tmp.GetComponent(typeof(MailBox));
		}
		fadescreen = (UnityEngine.GUITexture) UnityEngine.GameObject.Find("fadescreen").GetComponent(typeof(UnityEngine.GUITexture));
	}

	public virtual void Update()
	{
		UnityEngine.GUITexture deactivateArea;
		UnityEngine.GUITexture deactivateArea2;
		CharacterGUIControl gui;
		if (!cannotControl)
		{
			// Steering needs the player grounded and no day change, shop, warehouse, dialog, help
			// or gift shop open; a missing mailbox counts as closed.
			if (controller.isGrounded && !time.changeDay && !warehouse.showTools && !shopping.showTools && !shopTools.showTools && !dialogBox.dialogEnabled && !cooperative.dialogEnabled && !factory.dialogEnabled && (mail == null || !mail.isEnabled) && !toolsHelp.isEnabled && !giftShop.isEnabled)
			{
				// The stick must pass 0.35 on either axis, with fewer than two touches, no running
				// animation, no skip-day prompt and tools and bag closed.
				if (UnityEngine.Input.touchCount < 2 && (UnityEngine.Mathf.Abs(joystick.position.x) > 0.35f || UnityEngine.Mathf.Abs(joystick.position.y) > 0.35f) && !characterAction.CheckAnimation() && !characterAction.getAskSkipDay() && !playerTools.showTools && !playerBag.showTools)
				{
					x_Axis = joystick.position.x;
					y_Axis = joystick.position.y;
					// Atan2(x, y) gives the stick's angle clockwise from up, in degrees; a full
					// right push (1, 0) gives 90, and subtracting 135 sets the yaw to -45.
					angles = (UnityEngine.Mathf.Atan2(x_Axis, y_Axis) * 57.29578f);
					float tempAngles;
					tempAngles = angles - 135;
					UnityEngine.Vector3 position;
					position = player.eulerAngles;
					position.y = tempAngles;
					player.eulerAngles = position;
					moveDirection = UnityEngine.Vector3.forward;
					moveDirection = transform.TransformDirection(moveDirection);
					// The average of both absolute axes picks the gait: (0.6, 0.2) averages 0.4
					// and walks, (0.8, 0.4) averages 0.6 and runs.
					if (!((UnityEngine.Mathf.Abs(joystick.position.x) + UnityEngine.Mathf.Abs(joystick.position.y)) / 2 >= 0.5f))
					{
						{
							walk = true;
							run = false;
						}
					}
					else
					{
						{
							walk = true;
							run = true;
						}
					}
				}
				else
				{
					// Idle branch: horizontal motion stops, and tap-to-turn is allowed only when
					// no joystick button or UI window is active.
					moveDirection = UnityEngine.Vector3.zero;
					walk = false;
					run = false;
					if (!joystick.getButton_A_down && !joystick.getButton_A && !joystick.getButton_A_up && !joystick.getButton_B_down && !joystick.getButton_B && !joystick.getButton_B_up && !joystick.getButtonTool_down && !joystick.getButtonTool && !joystick.getButtonTool_up && !joystick.getButtonBag_down && !joystick.getButtonBag && !joystick.getButtonBag_up && !playerTools.showTools && !playerBag.showTools && !warehouse.showTools && !shopping.showTools && !shopTools.showTools && !dialogBox.dialogEnabled && !cooperative.dialogEnabled && !factory.dialogEnabled && (mail == null || !mail.isEnabled) && !toolsHelp.isEnabled && !giftShop.isEnabled)
					{
						canRotate = true;
						deactivateArea = (UnityEngine.GUITexture) UnityEngine.GameObject.Find("DeactivateZone").GetComponent(typeof(UnityEngine.GUITexture));
						deactivateArea2 = (UnityEngine.GUITexture) UnityEngine.GameObject.Find("DeactivateZone2").GetComponent(typeof(UnityEngine.GUITexture));
						gui = (CharacterGUIControl) GetComponent(typeof(CharacterGUIControl));
						// Two or more touches, or a joystick deactivate-zone press, cancel turning
						// and reset the press state.
						if (UnityEngine.Input.touchCount < 2 && !joystick.deactivateZone)
						{
							int i;
							i = 0;
							UnityEngine.Touch[] touches;
							touches = UnityEngine.Input.touches;
							int touchesCount;
							touchesCount = touches.Length;
							for (; i < touchesCount; i++)
							{
								if (!deactivateArea.HitTest(touches[i].position))
								{
									// DeactivateZone always blocks turning, while DeactivateZone2
									// blocks it only while the info panel is expanded.
									if (!gui.GetShowInfo() || !deactivateArea2.HitTest(touches[i].position))
									{
										// isPressed lasts from a touch's Began to its Ended, so
										// its Moved frames after that turn the player.
										if (touches[i].phase == UnityEngine.TouchPhase.Began)
										{
											isPressed = true;
										}
										if (touches[i].phase == UnityEngine.TouchPhase.Moved && UnityEngine.Input.touchCount == 1 && canRotate)
										{
											if (isPressed)
											{
												canRotate = false;
												TouchToRotate(touches[i].position);
											}
										}
										if (touches[i].phase == UnityEngine.TouchPhase.Ended)
										{
											isPressed = false;
										}
									}
								}
							}
							// Mouse fallback: a held left button turns toward the cursor, but only
							// if no touch already turned this frame.
							if (UnityEngine.Input.GetMouseButton(0) && canRotate && !deactivateArea.HitTest(UnityEngine.Input.mousePosition))
							{
								if (!gui.GetShowInfo() || !deactivateArea2.HitTest(UnityEngine.Input.mousePosition))
								{
									canRotate = false;
									TouchToRotate(UnityEngine.Input.mousePosition);
								}
							}
						}
						else
						{
							isPressed = false;
							canRotate = false;
						}
					}
					else
					{
						canRotate = false;
					}
				}
				// Runs even in the idle branch, where the zero vector stays zero; running
				// multiplies speed by 2.4, so the default 6 becomes 14.4 units per second.
				if (!((UnityEngine.Mathf.Abs(joystick.position.x) + UnityEngine.Mathf.Abs(joystick.position.y)) / 2 >= 0.5f))
				{
					moveDirection *= speed;
				}
				else
				{
					moveDirection *= (speed * 2.4f);
				}
			}
			else
			{
				// When steering is blocked in the air, y falls by gravity times deltaTime each
				// frame, 0.4 per frame at 50 fps with the default 20; blocked on the ground stops
				// all motion.
				if (!controller.isGrounded)
				{
					moveDirection.y = moveDirection.y - (gravity * UnityEngine.Time.deltaTime);
				}
				else
				{
					moveDirection = UnityEngine.Vector3.zero;
				}
			}
		}
		else
		{
			// While uncontrolled, the screen fades and walk and run stay true, while moveDirection
			// from the trigger keeps being applied below without gravity.
			FadeScreen.fadeOut(fadescreen, 0.5f);
			walk = true;
			run = true;
		}
		if (moveDirection != UnityEngine.Vector3.zero)
		{
			controller.Move(moveDirection * UnityEngine.Time.deltaTime);
		}
	}

	/// <summary>
	/// Repeats the joystick-button and UI checks, so any call made while input is busy does
	/// nothing. The finger position is mapped to -1..1 around the screen centre with integer
	/// halves: on 800x600, a finger at (600, 300) gives (0.5, 0), an angle of 90 and a yaw of -45.
	/// </summary>
	public virtual void TouchToRotate(UnityEngine.Vector2 fingerPos)
	{
		if (!joystick.getButton_A_down && !joystick.getButton_A && !joystick.getButton_A_up && !joystick.getButton_B_down && !joystick.getButton_B && !joystick.getButton_B_up && !joystick.getButtonTool && !joystick.getButtonTool_down && !joystick.getButtonTool_up && !joystick.getButtonBag && !joystick.getButtonBag_down && !joystick.getButtonBag_up && !joystick.deactivateZone && !playerTools.showTools && !playerBag.showTools && !shopping.showTools && !shopTools.showTools && !dialogBox.dialogEnabled && !cooperative.dialogEnabled && !factory.dialogEnabled && !characterAction.CheckAnimation() && !characterAction.getAskSkipDay() && (mail == null || !mail.isEnabled) && !toolsHelp.isEnabled && !giftShop.isEnabled)
		{
			x_Axis = UnityEngine.Mathf.Clamp(((fingerPos.x - (UnityEngine.Screen.width / 2)) / (UnityEngine.Screen.width / 2)), -1, 1);
			y_Axis = UnityEngine.Mathf.Clamp(((fingerPos.y - (UnityEngine.Screen.height / 2)) / (UnityEngine.Screen.height / 2)), -1, 1);
			angles = (UnityEngine.Mathf.Atan2(x_Axis, y_Axis) * 57.29578f);
			float tempAngles;
			tempAngles = angles - 135;
			UnityEngine.Vector3 position;
			position = player.eulerAngles;
			position.y = tempAngles;
			player.eulerAngles = position;
		}
	}

	public virtual void OnTriggerEnter(UnityEngine.Collider hit)
	{
		// The trigger name is matched case-insensitively.
		if (hit.name.ToLower() == "warpper")
		{
			cannotControl = true;
			UnityEngine.Vector3 target;
			target = hit.transform.position - transform.position;
			// Faces the trigger's centre, then zeroes pitch and roll so only yaw remains and
			// forward stays horizontal.
			transform.rotation = UnityEngine.Quaternion.LookRotation(target, UnityEngine.Vector3.up);
			int xRot;
			xRot = 0;
			UnityEngine.Vector3 eulerAngles;
			eulerAngles = transform.eulerAngles;
			eulerAngles.x = xRot;
			transform.eulerAngles = eulerAngles;
			int zRot;
			zRot = 0;
			eulerAngles = transform.eulerAngles;
			eulerAngles.z = zRot;
			transform.eulerAngles = eulerAngles;
			moveDirection = transform.forward;
			// Sets a constant velocity of twice speed, 12 with the default 6, which Update keeps
			// applying every frame.
			moveDirection *= (speed * 2);
		}
	}
}
