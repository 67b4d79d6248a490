/*
 * Drives the player character's hands-on play. Each frame it picks walk, run or idle clips and
 * reads the A, B, tool and bag buttons from the game controller. An A press becomes a tool action
 * chosen from the held tool and the name of the object in front. Start looks up every scene
 * service by object name or tag and restores from PlayerPrefs whether the hands hold a tool or a
 * bag item. LateUpdate consumes one-frame flags, handles the new-day move and scene reload, then
 * calls OnRaycast. OnRaycast casts five units forward to open shops, help dialogs, mail and NPC
 * talk, and closes them when nothing is hit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class CharacterAction : MonoBehaviour
{
	/// <summary>
	/// Model whose animation component plays every clip here. It must contain the names held in
	/// anim plus the fixed clip names used in Update and OnRaycast.
	/// </summary>
	public GameObject character;

	/// <summary>
	/// Clip names by index, as used below: 0 hand pickup or carry, 1 swing for hoe, hammer and axe,
	/// 2 sickle, 3 watering, 4 placing a tool object, 5 sowing, 6 switching to the bag, 7 switching
	/// to tools, 8 throwing or giving, 9 shovel, 10 switching to item tools. CheckAnimation reads
	/// indices 0 to 10, so the array needs at least eleven entries.
	/// </summary>
	public string[] anim;

	/// <summary>
	/// Lifetime given to the tool model cloned when switching to tools, and the base of the switch
	/// sound delay (showToolsTime - 1.5).
	/// </summary>
	public float showToolsTime = 0.6f;

	/// <summary>
	/// Each delay is how long Action waits after starting the matching clip before raising action.
	/// The swing tools keep their cloned model 0.2 s longer than their delay, and the watering can
	/// 1 s longer.
	/// </summary>
	public float delayHandTime = 0.5f;

	public float delayAxeTime = 0.5f;

	public float delayHammerTime = 0.5f;

	public float delaySickleTime = 0.5f;

	public float delayHoeTime = 0.5f;

	public float delayWaterTime = 0.5f;

	public float delayShovelTime = 0.5f;

	public float delayItemTime = 0.5f;

	public float delaySeedTime = 0.5f;

	/// <summary>
	/// Parent for cloned tool models, so they follow the hand; its starting rotation is saved in
	/// firstHandRotation.
	/// </summary>
	public Transform hand;

	/// <summary>
	/// Parent for the carried item's model, which CloneItemFromBag shows at 1.5x scale.
	/// </summary>
	public Transform topHead;

	/// <summary>
	/// Prefabs indexed by tool number for cloneTools and searched by name in GetTool and
	/// GetIndexOfTool. Index 0 is never cloned because cloneTools returns for indices at or below
	/// zero.
	/// </summary>
	public GameObject[] toolsObject;

	/// <summary>
	/// Icon on the A button. Start replaces it with the Button_A object's texture component, so an
	/// inspector value does not survive.
	/// </summary>
	public GUITexture toolsTypeIcon;

	/// <summary>
	/// Icon textures for the A and B buttons. The low indices are used directly as tool numbers, so
	/// tool numbering and this array must stay aligned.
	/// </summary>
	public Texture2D[] toolsType;

	public GUITexture buttonB;

	public Texture2D[] basketIcon;

	/// <summary>
	/// Raised by Action after its delay; nothing in this class lowers it again.
	/// </summary>
	public bool action;

	/// <summary>
	/// Names the pending action, such as "hoe", "seed" or "throw". It is set just before Action
	/// starts and keeps that value afterwards.
	/// </summary>
	public string tools = "none";

	/// <summary>
	/// Copied from the seed item when sowing starts, before the item's amount is lowered or the
	/// item is removed.
	/// </summary>
	public GameLibery.PlantType seedType;

	public int seedIndex;

	/// <summary>
	/// Copied with IsSpecial from the carried bag item when it is placed on grass.
	/// </summary>
	public int environmentIndex;

	public bool IsSpecial;

	public Quaternion firstHandRotation;

	private CharacterActionController controller;

	private PlayerTools playerTools;

	private PlayerBag playerBag;

	private Cooperative cooperative;

	private Factory factory;

	private GiftShop giftshop;

	private TimeManager time;

	private TimeBoard timeBoard;

	private ObjectLibery objectLibery;

	private ForestLibery forestLibery;

	private Transform house;

	private CharacterMotor characterMotor;

	private PlayerInteraction interaction;

	private PlayerWarehouse warehouse;

	private ShopMall shopping;

	private ShopTools shopTools;

	private SoundManager soundManager;

	private DataManager dataManager;

	private OrderManager orderManager;

	private DialogBox dialogBox;

	private ReadDialogTextXML dialogXML;

	private bool isAsk;

	private bool isStore;

	private bool isBuy;

	private bool isTalkNPC;

	private MailBox mail;

	private ToolsHelp toolsHelp;

	private GameObject gcChecker;

	private AchievementChecker achievementChecker;

	private CharacterController chaController;

	/// <summary>
	/// True when the hands hold a tool or tool item, false when a bag item is carried overhead. It
	/// is mirrored in the selectedTools PlayerPrefs key as 1 or 0, and it selects the walk, run and
	/// idle clips in Update.
	/// </summary>
	public bool selectedTools = true;

	/// <summary>
	/// Only one of curTool and curToolItem is in use at a time: switching to tools sets curToolItem
	/// to -1, and switching to item tools sets curTool to -1.
	/// </summary>
	public int curTool;

	public int curToolItem = -1;

	/// <summary>
	/// True while an item picked up through CarryNewItem is carried. B then tries to add it to the
	/// bag instead of simply releasing it, and LateUpdate stops the pickup clip once it passes 70%.
	/// </summary>
	public bool getNewItem;

	private AudioSource chickenSound;

	public AudioSource sound;

	public AudioClip[] toolsSound;

	public AudioClip shopSound;

	public AudioClip startDaySound;

	public AudioClip getItemSound;

	/// <summary>
	/// Raised when the player is moved to the house at the start of a day; this class never lowers
	/// it.
	/// </summary>
	public bool setNewCameraTransform;

	[NonSerialized]
	public static bool loadNewDay = false;

	/// <summary>
	/// Set while the ray hits a building, help or mail object. Together with isBuy and isTalkNPC it
	/// tells OnRaycast to restore the A icon once the ray hits nothing.
	/// </summary>
	private bool onShop;

	/// <summary>
	/// Set while facing water with the watering tool, so the A icon is restored once after turning
	/// away.
	/// </summary>
	private bool onWater;

	/// <summary>
	/// Waterings left. A well refill sets it to 30 and each watering uses one.
	/// </summary>
	private int water;

	/// <summary>
	/// Tool mode as it stood when the menu was last closed. Closing the tools or bag menu writes it
	/// back to playerTools, so a mode only browsed in the menu is not kept.
	/// </summary>
	private bool isToolsMode = true;

	/// <summary>
	/// The TimeSkip object, found by name; house is its transform. It is null in scenes without
	/// that object, and then OnRaycast skips the skip-day reset.
	/// </summary>
	private GameObject aHouse;

	/// <summary>
	/// One-shot requests: LateUpdate handles each once and clears it at once.
	/// </summary>
	public bool getSelectedTools;

	public bool getSelectedBag;

	public AudioClip shopBGM;

	public AudioClip summerBGM;

	public AudioClip rainnyBGM;

	public AudioClip winterBGM;

	/// <summary>
	/// Model currently shown above the head. It is destroyed before a new one is cloned, and by
	/// ThrowItemFromHand.
	/// </summary>
	private GameObject product;

	public virtual void Start()
	{
		// Saved so the doghouse clone can start from the hand's first rotation, however the hand
		// turns later.
		firstHandRotation = hand.rotation;
		// These objects must exist in the scene: Find returns null for a missing name, and the
		// GetComponent call after it would then throw. Only the mail box and the TimeSkip object
		// are looked up with a null check.
		toolsTypeIcon = (GUITexture)GameObject.Find("Button_A").GetComponent(typeof(GUITexture));
		buttonB = (GUITexture)GameObject.Find("Button_B").GetComponent(typeof(GUITexture));
		soundManager = (SoundManager)GameObject.Find("SoundManager").GetComponent(typeof(SoundManager));
		playerTools = (PlayerTools)GameObject.Find("PlayerTools").GetComponent(typeof(PlayerTools));
		playerBag = (PlayerBag)GameObject.Find("PlayerBag").GetComponent("PlayerBag");
		controller = (CharacterActionController)GameObject.Find("GameController").GetComponent(typeof(CharacterActionController));
		time = (TimeManager)GameObject.Find("Time").GetComponent(typeof(TimeManager));
		timeBoard = (TimeBoard)GameObject.Find("Time").GetComponent(typeof(TimeBoard));
		characterMotor = (CharacterMotor)GameObject.Find("Player").GetComponent(typeof(CharacterMotor));
		objectLibery = (ObjectLibery)GameObject.FindGameObjectWithTag("ObjectLibery").GetComponent(typeof(ObjectLibery));
		forestLibery = (ForestLibery)GameObject.FindGameObjectWithTag("ForestLibery").GetComponent(typeof(ForestLibery));
		interaction = (PlayerInteraction)GameObject.Find("PlayerInteract").GetComponent(typeof(PlayerInteraction));
		warehouse = (PlayerWarehouse)GameObject.Find("Warehouse").GetComponent(typeof(PlayerWarehouse));
		shopping = (ShopMall)GameObject.Find("Shop").GetComponent(typeof(ShopMall));
		shopTools = (ShopTools)GameObject.Find("ShopTools").GetComponent(typeof(ShopTools));
		cooperative = (Cooperative)GameObject.Find("Cooperative").GetComponent(typeof(Cooperative));
		factory = (Factory)GameObject.Find("Factory").GetComponent(typeof(Factory));
		giftshop = (GiftShop)GameObject.Find("GiftShop").GetComponent(typeof(GiftShop));
		dataManager = (DataManager)GameObject.Find("DataManager").GetComponent(typeof(DataManager));
		orderManager = (OrderManager)GameObject.Find("OrderManager").GetComponent(typeof(OrderManager));
		dialogBox = (DialogBox)GameObject.Find("DialogBox").GetComponent(typeof(DialogBox));
		dialogXML = (ReadDialogTextXML)GameObject.Find("DialogBox").GetComponent(typeof(ReadDialogTextXML));
		toolsHelp = (ToolsHelp)gameObject.GetComponent(typeof(ToolsHelp));
		GameObject mailBoxObject = GameObject.FindWithTag("MailBox");
		chaController = (CharacterController)GetComponent(typeof(CharacterController));
		if (mailBoxObject != null)
		{
			mail = (MailBox)mailBoxObject.GetComponent(typeof(MailBox));
		}
		aHouse = GameObject.Find("TimeSkip");
		if (aHouse != null)
		{
			house = (Transform)aHouse.GetComponent(typeof(Transform));
		}
		gcChecker = GameObject.Find("GameCenterChecker");
		achievementChecker = (AchievementChecker)gcChecker.GetComponent(typeof(AchievementChecker));
		// No key means a fresh launch, since OnApplicationQuit deletes it. The game then starts
		// with tools in hand and stores 1.
		if (!PlayerPrefs.HasKey("selectedTools"))
		{
			PlayerPrefs.SetInt("selectedTools", 1);
			selectedTools = true;
		}
		else if (PlayerPrefs.GetInt("selectedTools") == 1)
		{
			selectedTools = true;
			buttonB.texture = toolsType[15];
		}
		else
		{
			// Bag mode restored: if a bag slot is selected, the carried item is rebuilt from it
			// and its model shown after the usual one-second wait. getNewItem is cleared because
			// the item already belongs to the bag, so B releases it rather than adding it again.
			if (playerBag.selectSlot != -1)
			{
				playerBag.tmpItem = playerBag.ItemInBag[playerBag.selectSlot];
				playerBag.tmpSelectSlot = playerBag.selectSlot;
				playerBag.SetSelectItem();
				StartCoroutine_Auto(CloneItemFromBag(playerBag.GetCurrentTool()));
				getNewItem = false;
			}
			selectedTools = false;
			buttonB.texture = basketIcon[1];
		}
		curTool = playerTools.GetCurrentTool();
		curToolItem = playerTools.GetCurrentItemIndex();
		if (selectedTools)
		{
			if (playerTools.isToolsMode)
			{
				// Tool numbers below 7 index toolsType directly, with -1 showing icon 0. Higher
				// numbers are placeable objects whose icon is picked by name, and any other name
				// leaves the icon unchanged.
				if (playerTools.GetCurrentTool() < 7)
				{
					toolsTypeIcon.texture = toolsType[((playerTools.GetCurrentTool() != -1) ? playerTools.GetCurrentTool() : 0)];
				}
				else
				{
					if (playerTools.GetCurrentToolObject().GetName() == "Scarecrow")
					{
						toolsTypeIcon.texture = toolsType[7];
					}
					if (playerTools.GetCurrentToolObject().GetName() == "DogHouse")
					{
						toolsTypeIcon.texture = toolsType[8];
					}
				}
			}
			else
			{
				toolsTypeIcon.texture = toolsType[9];
			}
		}
		else
		{
			toolsTypeIcon.texture = toolsType[0];
		}
		if (playerTools.isToolsMode)
		{
			isToolsMode = true;
		}
		else
		{
			isToolsMode = false;
		}
	}

	public virtual void OnApplicationQuit()
	{
		// Clearing the key makes the next Start treat the launch as fresh and begin with tools in
		// hand.
		PlayerPrefs.DeleteKey("selectedTools");
	}

	public virtual void Update()
	{
		// The PlayerPrefs flag is written right after reporting, so each money achievement is
		// reported at most once even though this check runs every frame while the threshold is
		// exceeded.
		if (!achievementChecker.CheckAchievementWasCompleted("th.co.dralano.countrylife.richman") && !PlayerPrefs.HasKey("UnlockRichMan") && playerTools.money > SystemLib.richman)
		{
			achievementChecker.ReportedAchievement("th.co.dralano.countrylife.richman");
			achievementChecker.PostAchievementToFB("th.co.dralano.countrylife.richman");
			PlayerPrefs.SetInt("UnlockRichMan", 1);
		}
		if (!achievementChecker.CheckAchievementWasCompleted("th.co.dralano.countrylife.millionaire") && !PlayerPrefs.HasKey("UnlockMillionaire") && playerTools.money > SystemLib.millionare)
		{
			achievementChecker.ReportedAchievement("th.co.dralano.countrylife.millionaire");
			achievementChecker.PostAchievementToFB("th.co.dralano.countrylife.millionaire");
			PlayerPrefs.SetInt("UnlockMillionaire", 1);
		}
		// The nested checks reduce to this: while no action clip plays, walk or run clips play
		// only if the dialog box, cooperative and factory dialogs are all closed and the motor
		// walks. Every other case plays the idle clip chosen by selectedTools, and a playing
		// action clip is never overridden here.
		if (!CheckAnimation())
		{
			if (!dialogBox.dialogEnabled)
			{
				if (!cooperative.dialogEnabled)
				{
					if (!factory.dialogEnabled)
					{
						if (characterMotor.walk)
						{
							if (!characterMotor.run)
							{
								if (selectedTools)
								{
									character.animation.Play("Walk 1");
								}
								else
								{
									// Carrying clips run at half speed.
									character.animation["WalkShow"].speed = 0.5f;
									character.animation.Play("WalkShow");
								}
								soundManager.PlayLoop(sound, toolsSound[7]);
							}
							else
							{
								if (selectedTools)
								{
									character.animation.Play("Run2");
								}
								else
								{
									character.animation["ShowRun"].speed = 0.5f;
									character.animation.Play("ShowRun");
								}
								soundManager.PlayLoop(sound, toolsSound[8]);
							}
						}
						else if (selectedTools)
						{
							character.animation.Play("StretchNew");
						}
						else
						{
							Debug.Log("Show stop!!");
							character.animation.Play("showStop");
						}
					}
					else if (selectedTools)
					{
						character.animation.Play("StretchNew");
					}
					else
					{
						character.animation.Play("showStop");
					}
				}
				else if (selectedTools)
				{
					character.animation.Play("StretchNew");
				}
				else
				{
					character.animation.Play("showStop");
				}
			}
			else if (selectedTools)
			{
				character.animation.Play("StretchNew");
			}
			else
			{
				character.animation.Play("showStop");
			}
		}
	}

	public virtual void LateUpdate()
	{
		// Runs in the freshly loaded scene. Only x and z are copied from the house, so the player
		// keeps its height; the house rotation is copied too.
		if (loadNewDay)
		{
			loadNewDay = false;
			float x = house.position.x;
			Vector3 position = transform.position;
			position.x = x;
			transform.position = position;
			float z = house.position.z;
			Vector3 position2 = transform.position;
			position2.z = z;
			transform.position = position2;
			transform.rotation = house.rotation;
			setNewCameraTransform = true;
			if (PlayerPrefs.HasKey("giftItem"))
			{
				mail.AddGiftMail();
			}
			// Looked up again here because the scene has just been reloaded.
			chickenSound = (AudioSource)GameObject.Find("ChickenAlarm").GetComponent(typeof(AudioSource));
			soundManager.Play(chickenSound, startDaySound);
		}
		// Once the pickup clip passes 70% while an item is carried, it is stopped; CheckAnimation
		// then turns false and Update switches to the carry clips.
		if (getNewItem && !(character.animation[anim[0]].normalizedTime < 0.7f))
		{
			character.animation.Stop();
		}
		if (getSelectedTools)
		{
			getSelectedTools = false;
			if (playerTools.isToolsMode)
			{
				character.animation.CrossFade(anim[7]);
				selectedTools = true;
				PlayerPrefs.SetInt("selectedTools", 1);
				curTool = playerTools.tmpIndex[0];
				curToolItem = -1;
				isToolsMode = true;
				Quaternion quaternion = firstHandRotation;
				// Tools below 7 get their icon by number and their model by name. DogHouse uses an
				// offset from firstHandRotation and the rotation overload, while Scarecrow keeps
				// the hand's rotation.
				if (playerTools.GetCurrentTool() < 7)
				{
					toolsTypeIcon.texture = toolsType[playerTools.GetCurrentTool()];
					cloneTools(GetIndexOfTool(playerTools.GetCurrentToolObject().Name), showToolsTime);
				}
				else
				{
					if (playerTools.GetCurrentToolObject().GetName() == "DogHouse")
					{
						toolsTypeIcon.texture = toolsType[8];
						quaternion.z += 45f;
						quaternion.y -= 15f;
						cloneTools(GetIndexOfTool(playerTools.GetCurrentToolObject().Name), showToolsTime, quaternion);
					}
					if (playerTools.GetCurrentToolObject().GetName() == "Scarecrow")
					{
						toolsTypeIcon.texture = toolsType[7];
						cloneTools(GetIndexOfTool(playerTools.GetCurrentToolObject().Name), showToolsTime);
					}
				}
				StartCoroutine_Auto(soundManager.Play(sound, toolsSound[9], showToolsTime - 1.5f));
			}
			else if (!playerTools.isToolsMode)
			{
				character.animation.CrossFade(anim[10]);
				selectedTools = true;
				PlayerPrefs.SetInt("selectedTools", 1);
				curToolItem = playerTools.tmpIndex[1];
				curTool = -1;
				isToolsMode = false;
				toolsTypeIcon.texture = toolsType[9];
				StartCoroutine_Auto(soundManager.Play(sound, toolsSound[9], showToolsTime - 1.5f));
			}
			// In both modes, switching to tools drops the carried model and clears the bag's
			// current tool.
			if (product != null)
			{
				UnityEngine.Object.Destroy(product);
			}
			playerBag.CurrentTool = null;
			buttonB.texture = toolsType[15];
		}
		if (getSelectedBag)
		{
			getSelectedBag = false;
			getNewItem = false;
			// Switching to the bag shows the selected bag item's model after CloneItemFromBag's
			// one-second wait.
			character.animation.CrossFade(anim[6]);
			selectedTools = false;
			PlayerPrefs.SetInt("selectedTools", 0);
			toolsTypeIcon.texture = toolsType[0];
			StartCoroutine_Auto(soundManager.Play(sound, toolsSound[9], showToolsTime - 1.5f));
			buttonB.texture = basketIcon[1];
			if (product != null)
			{
				UnityEngine.Object.Destroy(product);
			}
			StartCoroutine_Auto(CloneItemFromBag(playerBag.GetCurrentTool()));
		}
		// Buttons are read only while fewer than two touches are down.
		if (Input.touchCount < 2)
		{
			// A acts only with no action clip playing, both menus closed, no cooperative or
			// factory dialog and no open mail.
			if (controller.getButton_A_up && !CheckAnimation() && !playerTools.showTools && !playerBag.showTools && !cooperative.dialogEnabled && !factory.dialogEnabled && (mail == null || !mail.isEnabled))
			{
				usedTools();
			}
			if (controller.getButton_B_up)
			{
				// B closes any open menu and restores playerTools to the mode saved in
				// isToolsMode.
				if (playerTools.showTools || playerBag.showTools)
				{
					if (isToolsMode)
					{
						playerTools.toolMode = PlayerTools.ToolMode.Tools;
						playerTools.isToolsMode = true;
					}
					else
					{
						playerTools.toolMode = PlayerTools.ToolMode.ItemTools;
						playerTools.isToolsMode = false;
					}
					playerTools.ShowTools(false);
					playerBag.ShowTools(false);
					buttonB.texture = toolsType[15];
					setButtonAction();
				}
				// With a bag item carried, a newly picked item is added to the bag, and the carry
				// state is cleared only if AddTool reports success; if the bag refuses it, the
				// item stays carried. An item taken from the bag is simply released, with slot,
				// hover and temporary selection reset to -1 and null.
				if (!selectedTools && playerBag.GetCurrentTool() != null)
				{
					Debug.Log(RuntimeServices.op_Addition("getNewItem : ", getNewItem));
					if (getNewItem)
					{
						bool added = playerBag.AddTool(playerBag.GetCurrentTool());
						Debug.Log(RuntimeServices.op_Addition("Add is ", added));
						if (added)
						{
							playerBag.selectSlot = -1;
							playerBag.tmpSelectSlot = -1;
							playerBag.hoverItem = -1;
							playerBag.tmpItem = null;
							playerBag.CurrentTool = null;
							// Starting the pickup clip at normalized time 0.5 plays only its
							// second half.
							character.animation[anim[0]].normalizedTime = 0.5f;
							character.animation.Play(anim[0]);
							selectedTools = true;
							PlayerPrefs.SetInt("selectedTools", 1);
							setButtonAction();
							buttonB.texture = toolsType[15];
							StartCoroutine_Auto(ThrowItemFromHand());
							getNewItem = false;
						}
					}
					else
					{
						playerBag.selectSlot = -1;
						playerBag.tmpSelectSlot = -1;
						playerBag.hoverItem = -1;
						playerBag.tmpItem = null;
						playerBag.CurrentTool = null;
						character.animation[anim[0]].normalizedTime = 0.5f;
						character.animation.Play(anim[0]);
						selectedTools = true;
						PlayerPrefs.SetInt("selectedTools", 1);
						setButtonAction();
						buttonB.texture = toolsType[15];
						StartCoroutine_Auto(ThrowItemFromHand());
					}
				}
				else
				{
					// B with a tool in hand, or with no carried item, opens the tools help.
					toolsHelp.isEnabled = true;
				}
			}
			// The tool button opens the tools menu and hides the bag menu. A second press commits
			// the mode, saves the tools and refreshes the A icon before closing.
			if (controller.getButtonTool_up && !CheckAnimation())
			{
				if (!playerTools.showTools)
				{
					playerTools.ShowTools(true);
					playerBag.ShowTools(false);
				}
				else
				{
					if (isToolsMode)
					{
						playerTools.toolMode = PlayerTools.ToolMode.Tools;
						playerTools.isToolsMode = true;
					}
					else
					{
						playerTools.toolMode = PlayerTools.ToolMode.ItemTools;
						playerTools.isToolsMode = false;
					}
					playerTools.SaveTools();
					setButtonAction();
					playerTools.ShowTools(false);
				}
			}
			// The bag button switches straight from the tools menu to the bag (saving tools
			// first), or else toggles the bag menu.
			if (controller.getButtonBag_up && !CheckAnimation())
			{
				if (playerTools.showTools)
				{
					if (isToolsMode)
					{
						playerTools.toolMode = PlayerTools.ToolMode.Tools;
						playerTools.isToolsMode = true;
					}
					else
					{
						playerTools.toolMode = PlayerTools.ToolMode.ItemTools;
						playerTools.isToolsMode = false;
					}
					playerTools.SaveTools();
					playerTools.ShowTools(false);
					playerBag.ShowTools(true);
				}
				else if (!playerBag.showTools)
				{
					playerBag.ShowTools(true);
					playerTools.ShowTools(false);
				}
				else
				{
					setButtonAction();
					playerBag.ShowTools(false);
				}
			}
		}
		if (timeBoard.getStartNewDay())
		{
			timeBoard.setStartNewDay(false);
			// Any exception from ExitScene is discarded, so the day change still goes ahead.
			try
			{
				dataManager.ExitScene();
			}
			catch (Exception)
			{
			}
			if (Application.loadedLevelName == "GamePlay")
			{
				float x = house.position.x;
				Vector3 position = transform.position;
				position.x = x;
				transform.position = position;
				float z = house.position.z;
				Vector3 position2 = transform.position;
				position2.z = z;
				transform.position = position2;
				transform.rotation = house.rotation;
				setNewCameraTransform = true;
				if (PlayerPrefs.HasKey("giftItem"))
				{
					mail.AddGiftMail();
				}
				chickenSound = (AudioSource)GameObject.Find("ChickenAlarm").GetComponent(typeof(AudioSource));
				soundManager.Play(chickenSound, startDaySound);
			}
			else
			{
				// Outside GamePlay the level is reloaded, and loadNewDay lets the next scene's
				// LateUpdate finish the move to the house.
				Application.LoadLevel("GamePlay");
				loadNewDay = true;
			}
		}
		if (time.getEndDay())
		{
			playerTools.showTools = false;
			playerBag.showTools = false;
		}
		// Runs after the input handling above; usedTools therefore sees the isTalkNPC value from
		// the previous frame's ray.
		OnRaycast();
		// isAsk is cleared once the dialog has left skip-day mode, so the next TimeSkip hit can
		// ask again.
		if (!dialogBox.GetSkipDay() && isAsk)
		{
			DisableSkipDayGUI();
		}
	}

	/// <summary>
	/// Plays the clip at once and raises action after delay seconds; callers set tools first. While
	/// the clip plays, CheckAnimation is true, which blocks further A presses and the locomotion
	/// clips.
	/// </summary>
	public virtual IEnumerator Action(string animation, float delay)
	{
		character.animation.Play(animation);
		yield return new WaitForSeconds(delay);
		action = true;
	}

	/// <summary>
	/// Turns a world object into the carried bag item. Product and Environment tags copy image
	/// index, name, price, sell value and special flag, and any other tag carries a blank
	/// BagObjectItem. The bag selection is reset to -1, the bag menu hidden, and the model appears
	/// over the head one second later.
	/// </summary>
	public virtual void CarryNewItem(GameObject item)
	{
		getNewItem = true;
		BagObjectItem bagObjectItem = new BagObjectItem();
		if (item.tag == "Product")
		{
			Product productComponent = (item.GetComponent("Product") as Product);
			bagObjectItem = new BagObjectItem(productComponent.ImageIndex, GameLibery.ObjectType.Product, item.name);
			bagObjectItem.SetPriceSell(productComponent.GetPrice(), productComponent.GetSell());
			bagObjectItem.setSpecial(productComponent.IsSpecial());
		}
		else if (item.tag == "Environment")
		{
			Environment3D environment3D = (item.GetComponent("Environment3D") as Environment3D);
			bagObjectItem = new BagObjectItem(environment3D.ImageIndex, GameLibery.ObjectType.Environment, item.name);
			bagObjectItem.SetPriceSell(environment3D.GetPrice(), environment3D.GetSell());
			bagObjectItem.setSpecial(environment3D.IsSpecial());
		}
		playerBag.tmpItem = bagObjectItem;
		playerBag.hoverItem = (playerBag.tmpSelectSlot = (playerBag.selectSlot = -1));
		playerBag.showTools = false;
		playerBag.SetCurrectTool(bagObjectItem);
		character.animation.CrossFade(anim[0]);
		selectedTools = false;
		toolsTypeIcon.texture = toolsType[0];
		StartCoroutine_Auto(soundManager.Play(sound, toolsSound[9], showToolsTime - 1.5f));
		buttonB.texture = basketIcon[1];
		if (product != null)
		{
			UnityEngine.Object.Destroy(product);
		}
		StartCoroutine_Auto(CloneItemFromBag(bagObjectItem));
	}

	/// <summary>
	/// True while any of anim[0] to anim[10] or the well's waterIn clip is playing.
	/// </summary>
	public virtual bool CheckAnimation()
	{
		bool flag = false;
		flag = ((!character.animation.IsPlaying(anim[0]) && !character.animation.IsPlaying(anim[1]) && !character.animation.IsPlaying(anim[2]) && !character.animation.IsPlaying(anim[3]) && !character.animation.IsPlaying(anim[4]) && !character.animation.IsPlaying(anim[5]) && !character.animation.IsPlaying(anim[6]) && !character.animation.IsPlaying(anim[7]) && !character.animation.IsPlaying(anim[8]) && !character.animation.IsPlaying(anim[9]) && !character.animation.IsPlaying(anim[10]) && !character.animation.IsPlaying("waterIn")) ? false : true);
		return flag;
	}

	/// <summary>
	/// Spawns the prefab at toolType in the hand, parented so it follows the hand, and stores
	/// cloneTime on an added ToolsCloneTime component. A toolType of 0, or -1 as returned by
	/// GetIndexOfTool when nothing matches, spawns nothing.
	/// </summary>
	public virtual void cloneTools(int toolType, float cloneTime)
	{
		if (toolType <= 0)
		{
			return;
		}
		GameObject toolModel = (GameObject)UnityEngine.Object.Instantiate(toolsObject[toolType], hand.position, hand.rotation);
		toolModel.transform.parent = hand;
		ToolsCloneTime toolsCloneTime = (ToolsCloneTime)toolModel.AddComponent(typeof(ToolsCloneTime));
		toolsCloneTime.time = cloneTime;
	}

	public virtual void cloneTools(int toolType, float cloneTime, Quaternion rotation)
	{
		if (toolType <= 0)
		{
			return;
		}
		// The flag is set on the prefab's grandchild before instantiating, so the clone copies it.
		// If that child is missing, the exception is ignored.
		if (toolsObject[toolType].name.ToLower().Contains("doghouse"))
		{
			try
			{
				toolsObject[toolType].transform.GetChild(0).GetChild(0).animation.playAutomatically = false;
			}
			catch (Exception)
			{
			}
		}
		GameObject toolModel = (GameObject)UnityEngine.Object.Instantiate(toolsObject[toolType], hand.position, rotation);
		// The "(Clone)" suffix is stripped so comparisons by object name still match the prefab's
		// name.
		toolModel.name = toolModel.name.Replace("(Clone)", string.Empty);
		toolModel.transform.parent = hand;
		ToolsCloneTime toolsCloneTime = (ToolsCloneTime)toolModel.AddComponent(typeof(ToolsCloneTime));
		toolsCloneTime.time = cloneTime;
	}

	/// <summary>
	/// Runs on an A press. With a tool in hand it acts on the object named by PlayerInteraction,
	/// and with a bag item carried it places, throws or breaks that item. A refused action plays
	/// toolsSound[10] (toolsSound[11] for an empty watering can) instead of starting a clip.
	/// </summary>
	public virtual void usedTools()
	{
		if (selectedTools)
		{
			if (interaction.InteractObject != null)
			{
				// Order matters here: ForestLand and MineLand names also contain Land, so they
				// must be tested before the general Land case.
				if (interaction.InteractObject.name.Contains("ForestLand"))
				{
					ForestDirtMap forestDirtMap = (ForestDirtMap)interaction.InteractObject.GetComponent(typeof(ForestDirtMap));
					if (forestDirtMap.hasProduct() && playerTools.isToolsMode)
					{
						int currentTool = playerTools.GetCurrentTool();
						// The hand picks a forest product only if the bag has room (itemCount
						// below BagSize); the sickle also harvests it.
						if (currentTool == 0)
						{
							if (playerBag.itemCount < playerBag.BagSize)
							{
								tools = "none";
								StartCoroutine_Auto(Action(anim[0], delayHandTime));
								soundManager.Play(sound, toolsSound[0]);
							}
							else
							{
								soundManager.Play(sound, toolsSound[10]);
							}
						}
						else if (currentTool == 3)
						{
							tools = "sickle";
							StartCoroutine_Auto(Action(anim[2], delaySickleTime));
							AddCountToolsAchievement("UsedSickle");
							cloneTools(3, delaySickleTime + 0.2f);
							StartCoroutine_Auto(soundManager.Play(sound, toolsSound[2], delaySickleTime));
						}
						else
						{
							soundManager.Play(sound, toolsSound[10]);
						}
					}
				}
				else if (interaction.InteractObject.name.Contains("MineLand"))
				{
					MineLand mineLand = (MineLand)interaction.InteractObject.GetComponent(typeof(MineLand));
					if (!mineLand.IsDig() && playerTools.isToolsMode)
					{
						int currentTool = playerTools.GetCurrentTool();
						if (currentTool == 4)
						{
							tools = "hoe";
							StartCoroutine_Auto(Action(anim[1], delayHoeTime));
							AddCountToolsAchievement("UsedHoe");
							cloneTools(4, delayHoeTime + 0.2f);
							StartCoroutine_Auto(soundManager.Play(sound, toolsSound[3], delayHoeTime));
						}
						else
						{
							soundManager.Play(sound, toolsSound[10]);
						}
					}
				}
				else if (interaction.InteractObject.name.Contains("Land"))
				{
					DirtMap dirtMap = (DirtMap)interaction.InteractObject.GetComponent("DirtMap");
					if (playerTools.isToolsMode)
					{
						// Tool numbers as used here: 0 hand, 1 axe on Lumber, 2 hammer on Stone, 3
						// sickle on a plant, 4 hoe on an empty grass tile, 5 watering on farm
						// soil, 6 shovel on an empty dirt or farm tile, and 7 or more places the
						// held object on an empty tile.
						int currentTool = playerTools.GetCurrentTool();
						if (currentTool == 0)
						{
							// The hand picks up an environment object or a plant that is not dead,
							// if the bag has room. A scarecrow or doghouse is taken back as a tool
							// instead.
							if (dirtMap.CurrentObject != null && (dirtMap.CurrentObject.tag == "Environment" || dirtMap.isRelatePlant()) && !dirtMap.isDeathPlant())
							{
								if (playerBag.itemCount < playerBag.BagSize)
								{
									tools = "none";
									StartCoroutine_Auto(Action(anim[0], delayHandTime));
									soundManager.Play(sound, toolsSound[0]);
								}
								else
								{
									soundManager.Play(sound, toolsSound[10]);
								}
							}
							else if (dirtMap.CurrentObject != null && (dirtMap.CurrentObject.name.ToLower() == "scarecrow" || dirtMap.CurrentObject.name.ToLower() == "doghouse"))
							{
								tools = "getTool";
								StartCoroutine_Auto(Action(anim[0], delayHandTime));
								soundManager.Play(sound, toolsSound[0]);
							}
							else
							{
								soundManager.Play(sound, toolsSound[10]);
							}
						}
						else if (currentTool != 1)
						{
							if (currentTool != 2)
							{
								if (currentTool != 3)
								{
									if (currentTool != 4)
									{
										if (currentTool != 5)
										{
											if (currentTool != 6)
											{
												if (dirtMap.CurrentObject == null)
												{
													// The placed object leaves the tool list and the
													// selection falls back to slot 0 (the hand), so
													// curTool and the icon follow tool 0.
													Agricultural currentToolObject = (Agricultural)playerTools.GetCurrentToolObject();
													tools = currentToolObject.Name.ToLower();
													playerTools.RemoveTool(currentToolObject.Name.ToLower());
													playerTools.tmpIndex[0] = 0;
													playerTools.hoverItem[0] = 0;
													playerTools.SetSelectItem();
													curTool = playerTools.tmpIndex[0];
													curToolItem = -1;
													StartCoroutine_Auto(Action(anim[4], delayItemTime));
													cloneTools(GetIndexOfTool(currentToolObject.Name), 0.4f);
													soundManager.Play(sound, toolsSound[6]);
													toolsTypeIcon.texture = toolsType[playerTools.GetCurrentTool()];
												}
												else
												{
													soundManager.Play(sound, toolsSound[10]);
												}
											}
											else if (dirtMap.mode == GameLibery.DirtMode.Dirt || dirtMap.mode == GameLibery.DirtMode.Farm)
											{
												if (dirtMap.CurrentObject == null)
												{
													tools = "shovel";
													StartCoroutine_Auto(Action(anim[9], delayShovelTime));
													AddCountToolsAchievement("UsedShovel");
													cloneTools(6, delayShovelTime + 0.2f);
													soundManager.Play(sound, toolsSound[6]);
												}
												else
												{
													soundManager.Play(sound, toolsSound[10]);
												}
											}
											else
											{
												soundManager.Play(sound, toolsSound[10]);
											}
										}
										else if (dirtMap.mode == GameLibery.DirtMode.Farm && !dirtMap.isRelatePlant() && !dirtMap.isDeathPlant())
										{
											// Example: after a refill to 30, each watering lowers
											// water by one. The thirty-first attempt finds 0 and
											// only plays toolsSound[11].
											if (water > 0)
											{
												tools = "water";
												water--;
												StartCoroutine_Auto(Action(anim[3], delayWaterTime));
												AddCountToolsAchievement("UsedWater");
												// Watering clones toolsObject[7], not the entry at
												// tool number 5.
												cloneTools(7, delayWaterTime + 1f);
												StartCoroutine_Auto(soundManager.Play(sound, toolsSound[4], delayWaterTime - 0.4f));
											}
											else
											{
												soundManager.Play(sound, toolsSound[11]);
											}
										}
										else
										{
											soundManager.Play(sound, toolsSound[10]);
										}
									}
									else if (dirtMap.CurrentObject == null && dirtMap.mode == GameLibery.DirtMode.Grass)
									{
										tools = "hoe";
										StartCoroutine_Auto(Action(anim[1], delayHoeTime));
										AddCountToolsAchievement("UsedHoe");
										cloneTools(4, delayHoeTime + 0.2f);
										StartCoroutine_Auto(soundManager.Play(sound, toolsSound[3], delayHoeTime));
									}
									else
									{
										soundManager.Play(sound, toolsSound[10]);
									}
								}
								else if (dirtMap.CurrentObject != null && dirtMap.objectType == GameLibery.ObjectType.Plant)
								{
									tools = "sickle";
									StartCoroutine_Auto(Action(anim[2], delaySickleTime));
									AddCountToolsAchievement("UsedSickle");
									cloneTools(3, delaySickleTime + 0.2f);
									StartCoroutine_Auto(soundManager.Play(sound, toolsSound[2], delaySickleTime));
								}
								else
								{
									soundManager.Play(sound, toolsSound[10]);
								}
							}
							else if (dirtMap.CurrentObject != null && dirtMap.CurrentObject.name == "Stone")
							{
								tools = "hammer";
								StartCoroutine_Auto(Action(anim[1], delayHammerTime));
								AddCountToolsAchievement("UsedHammer");
								cloneTools(2, delayHammerTime + 0.2f);
								StartCoroutine_Auto(soundManager.Play(sound, toolsSound[1], delayHammerTime));
							}
							else
							{
								soundManager.Play(sound, toolsSound[10]);
							}
						}
						else if (dirtMap.CurrentObject != null && dirtMap.CurrentObject.name == "Lumber")
						{
							tools = "axe";
							StartCoroutine_Auto(Action(anim[1], delayAxeTime));
							AddCountToolsAchievement("UsedAxe");
							cloneTools(1, delayAxeTime + 0.2f);
							StartCoroutine_Auto(soundManager.Play(sound, toolsSound[1], delayAxeTime));
						}
						else
						{
							soundManager.Play(sound, toolsSound[10]);
						}
					}
					else if (playerTools.GetCurrentItem().GetTypes() == GameLibery.ObjectType.Seed)
					{
						// In item mode only seeds act, and only on an empty dirt or farm tile.
						// Example: amount 3 becomes 2; at amount 1 the item is removed and the
						// hands return to tool 0 in tools mode.
						if ((dirtMap.mode == GameLibery.DirtMode.Dirt || dirtMap.mode == GameLibery.DirtMode.Farm) && dirtMap.CurrentObject == null)
						{
							seedType = playerTools.GetCurrentItem().GetPlantType();
							seedIndex = playerTools.GetCurrentItem().GetIndex();
							tools = "seed";
							StartCoroutine_Auto(Action(anim[5], delaySeedTime));
							soundManager.Play(sound, toolsSound[5]);
							int amount = playerTools.GetCurrentItem().GetAmount();
							if (amount > 1)
							{
								playerTools.GetCurrentItem().SetAmount(amount - 1);
							}
							else
							{
								playerTools.RemoveSelectItem();
								curToolItem = -1;
								toolsTypeIcon.texture = toolsType[0];
								curTool = 0;
								playerTools.tmpIndex[0] = 0;
								playerTools.hoverItem[0] = 0;
								playerTools.SetCurrectTool(playerTools.tmpIndex[0]);
								playerTools.isToolsMode = true;
								isToolsMode = true;
								playerTools.toolMode = PlayerTools.ToolMode.Tools;
							}
						}
						else
						{
							soundManager.Play(sound, toolsSound[10]);
						}
					}
				}
			}
		}
		else if (playerBag.GetCurrentTool() != null)
		{
			// A carried item placed on an empty grass tile switches the hands back to tools and
			// removes the overhead model after half a second.
			if (interaction.InteractObject != null && interaction.InteractObject.tag == "Grass")
			{
				DirtMap dirtMap = (DirtMap)interaction.InteractObject.GetComponent("DirtMap");
				if (dirtMap.CurrentObject == null)
				{
					if (playerBag.GetCurrentTool().IsSpecial())
					{
						tools = "break";
					}
					else if (playerBag.GetCurrentTool().GetTypes() == GameLibery.ObjectType.Environment)
					{
						tools = "drop";
					}
					BagObjectItem bagObjectItem = (BagObjectItem)playerBag.GetCurrentTool().GetComponent(typeof(BagObjectItem));
					IsSpecial = bagObjectItem.IsSpecial();
					environmentIndex = bagObjectItem.GetIndex();
					StartCoroutine_Auto(Action(anim[8], delayItemTime));
					selectedTools = true;
					PlayerPrefs.SetInt("selectedTools", 1);
					toolsTypeIcon.texture = toolsType[playerTools.GetCurrentTool()];
					soundManager.Play(sound, toolsSound[5]);
					buttonB.texture = toolsType[15];
					StartCoroutine_Auto(ThrowItemFromHand());
				}
				else
				{
					soundManager.Play(sound, toolsSound[10]);
				}
			}
			// Runs after the grass check, whatever that did. While the previous ray hit an NPC,
			// products and specials are kept so OnRaycast can hand them over instead of throwing
			// them.
			if (!isTalkNPC)
			{
				if (playerBag.GetCurrentTool().GetTypes() == GameLibery.ObjectType.Product)
				{
					tools = "throw";
					StartCoroutine_Auto(Action(anim[8], delayItemTime));
					playerBag.RemoveSelectItem();
					selectedTools = true;
					PlayerPrefs.SetInt("selectedTools", 1);
					toolsTypeIcon.texture = toolsType[playerTools.GetCurrentTool()];
					soundManager.Play(sound, toolsSound[5]);
					buttonB.texture = toolsType[15];
					StartCoroutine_Auto(ThrowItemFromHand());
				}
				else if (playerBag.GetCurrentTool().GetTypes() == GameLibery.ObjectType.Special)
				{
					tools = "break";
					StartCoroutine_Auto(Action(anim[8], delayItemTime));
					playerBag.RemoveSelectItem();
					selectedTools = true;
					PlayerPrefs.SetInt("selectedTools", 1);
					toolsTypeIcon.texture = toolsType[playerTools.GetCurrentTool()];
					soundManager.Play(sound, toolsSound[5]);
					buttonB.texture = toolsType[15];
					StartCoroutine_Auto(ThrowItemFromHand());
				}
			}
		}
	}

	public virtual void OnRaycast()
	{
		Vector3 forward = transform.TransformDirection(Vector3.forward);
		RaycastHit hitInfo = default(RaycastHit);
		// ~4 clears only bit 2, so colliders on layer 2 are skipped and every other layer can be
		// hit.
		int layerMask = ~4;
		Debug.DrawRay(transform.position, forward * 5, Color.red);
		if (Physics.Raycast(transform.position, forward, out hitInfo, 5f, layerMask))
		{
			// Facing water with tool 5 shows icon 12, and A refills the can to 30 waterings and
			// plays waterIn.
			if (hitInfo.transform.name == "Water" && playerTools.GetCurrentTool() == 5)
			{
				toolsTypeIcon.texture = toolsType[12];
				onWater = true;
				if (controller.getButton_A_up && !playerTools.showTools && !playerBag.showTools)
				{
					Debug.Log("Get a Water!!");
					setWater(30);
					cloneTools(5, 1.7f);
					soundManager.Play(sound, toolsSound[12]);
					character.animation.Play("waterIn");
				}
			}
			// Building, help and NPC interactions start only with no carried item and no action
			// clip playing. Each also needs A released this frame and both menus closed.
			if (playerBag.GetCurrentTool() == null && !CheckAnimation())
			{
				if (hitInfo.transform.name == "TimeSkip" && controller.getButton_A_up && !playerTools.showTools && !playerBag.showTools)
				{
					EnableSkipDayGUI();
				}
				if (hitInfo.transform.name == "WarehouseCollider" && controller.getButton_A_up && !playerTools.showTools && !playerBag.showTools)
				{
					EnableStoreGUI();
				}
				if (hitInfo.transform.name == "ShoppingMall" && controller.getButton_A_up && !playerTools.showTools && !playerBag.showTools)
				{
					EnabledShopGUI();
				}
				if (hitInfo.transform.name == "ShoppingTools" && controller.getButton_A_up && !playerTools.showTools && !playerBag.showTools)
				{
					EnabledShopToolsGUI();
				}
				if (hitInfo.transform.name == "FactoryHouse" && controller.getButton_A_up && !playerTools.showTools && !playerBag.showTools)
				{
					EnabledFactory();
				}
				if (hitInfo.transform.name == "CooperativeHouse" && controller.getButton_A_up && !playerTools.showTools && !playerBag.showTools)
				{
					EnabledCooperative();
				}
				if (hitInfo.transform.name == "GiftShopHouse" && controller.getButton_A_up && !playerTools.showTools && !playerBag.showTools)
				{
					EnabledGiftShop();
				}
				if (hitInfo.transform.name == "ShopToolsHelp" && controller.getButton_A_up && !playerTools.showTools && !playerBag.showTools)
				{
					dialogBox.SetTextOnDialog(dialogXML.tTool, 1);
					dialogBox.dialogEnabled = true;
				}
				if (hitInfo.transform.name == "ShopSeedHelp" && controller.getButton_A_up && !playerTools.showTools && !playerBag.showTools)
				{
					dialogBox.SetTextOnDialog(dialogXML.tSeed, 1);
					dialogBox.dialogEnabled = true;
				}
				if (hitInfo.transform.name == "FactoryHelp" && controller.getButton_A_up && !playerTools.showTools && !playerBag.showTools)
				{
					dialogBox.SetTextOnDialog(dialogXML.tFact, 1);
					dialogBox.dialogEnabled = true;
				}
				if (hitInfo.transform.name == "CooperativeHelp" && controller.getButton_A_up && !playerTools.showTools && !playerBag.showTools)
				{
					dialogBox.SetTextOnDialog(dialogXML.tCoop, 1);
					dialogBox.dialogEnabled = true;
				}
				if (hitInfo.transform.name == "HelpWarehouse" && controller.getButton_A_up && !playerTools.showTools && !playerBag.showTools)
				{
					dialogBox.SetTextOnDialog(dialogXML.tWare, 1);
					dialogBox.dialogEnabled = true;
				}
				if (hitInfo.transform.name == "HelpHouse" && controller.getButton_A_up && !playerTools.showTools && !playerBag.showTools)
				{
					dialogBox.SetTextOnDialog(dialogXML.tHome, 1);
					dialogBox.dialogEnabled = true;
				}
				if (hitInfo.transform.name == "HelpWater" && controller.getButton_A_up && !playerTools.showTools && !playerBag.showTools && !cooperative.dialogEnabled && !factory.dialogEnabled)
				{
					dialogBox.SetTextOnDialog(dialogXML.tWell, 1);
					dialogBox.dialogEnabled = true;
				}
				if (hitInfo.transform.name == "HelpMine" && controller.getButton_A_up && !playerTools.showTools && !playerBag.showTools && !cooperative.dialogEnabled && !factory.dialogEnabled)
				{
					dialogBox.SetTextOnDialog(dialogXML.tMine, 1);
					dialogBox.dialogEnabled = true;
				}
				if (hitInfo.transform.name == "GiftShopHelp" && controller.getButton_A_up && !playerTools.showTools && !playerBag.showTools && !cooperative.dialogEnabled && !factory.dialogEnabled)
				{
					dialogBox.SetTextOnDialog(dialogXML.tGift, 1);
					dialogBox.dialogEnabled = true;
				}
				if (hitInfo.transform.name == "MailBox" && controller.getButton_A_up && !playerTools.showTools && !playerBag.showTools && !cooperative.dialogEnabled && !factory.dialogEnabled)
				{
					mail.isEnabled = true;
				}
				// If the NPC can give an item and the bag has room, the item is added to the bag;
				// otherwise the NPC just answers.
				if (hitInfo.transform.name == "NPC" && controller.getButton_A_up && !playerTools.showTools && !playerBag.showTools)
				{
					NPC npc = (NPC)hitInfo.transform.GetComponent(typeof(NPC));
					if (npc.canGiveYouItem() && playerBag.itemCount < playerBag.BagSize)
					{
						dialogBox.SetTextOnDialog(npc.getGiveItemText(), 1);
						GameObject item = npc.GiveNPCItem();
						playerBag.AddItem(item);
						soundManager.Play(sound, getItemSound);
					}
					else
					{
						dialogBox.SetTextOnDialog(npc.responseTalk(), 1);
					}
					dialogBox.dialogEnabled = true;
					dialogBox.SetShowHeartLevel(true);
					dialogBox.setShowNPC(true);
					SetNPCGraphic(npc.aName);
					dialogBox.SetHeartLevel(npc.getRelationPoint());
				}
				if (hitInfo.transform.name == "Tida" && controller.getButton_A_up && !playerTools.showTools && !playerBag.showTools)
				{
					NPC npc = (NPC)hitInfo.transform.GetComponent(typeof(NPC));
					dialogBox.SetTextOnDialog(npc.responseTalkTida(), 1);
					dialogBox.dialogEnabled = true;
					dialogBox.SetShowHeartLevel(false);
					dialogBox.setShowNPC(true);
					SetNPCGraphic(npc.aName);
					dialogBox.SetHeartLevel(npc.getRelationPoint());
				}
				// Hover icons: buildings use toolsType[17], any name containing Help uses [13],
				// and the mail box uses [16]. They change only while both menus are closed. onShop
				// marks that the icon must be restored later.
				if (hitInfo.transform.name == "TimeSkip" || hitInfo.transform.name == "WarehouseCollider" || hitInfo.transform.name == "ShoppingMall" || hitInfo.transform.name == "ShoppingTools" || hitInfo.transform.name == "FactoryHouse" || hitInfo.transform.name == "CooperativeHouse" || hitInfo.transform.name == "GiftShopHouse")
				{
					if (!playerBag.showTools && !playerTools.showTools)
					{
						toolsTypeIcon.texture = toolsType[17];
					}
					onShop = true;
				}
				if (hitInfo.transform.name.Contains("Help"))
				{
					if (!playerBag.showTools && !playerTools.showTools)
					{
						toolsTypeIcon.texture = toolsType[13];
					}
					onShop = true;
				}
				if (hitInfo.transform.name == "MailBox")
				{
					if (!playerBag.showTools && !playerTools.showTools)
					{
						toolsTypeIcon.texture = toolsType[16];
					}
					onShop = true;
				}
				if (hitInfo.transform.name == "Box" && !playerBag.showTools && !playerTools.showTools)
				{
					setButtonAction();
				}
			}
			else if (playerBag.GetCurrentTool() != null && !CheckAnimation() && hitInfo.transform.name == "NPC" && controller.getButton_A_up && !playerTools.showTools && !playerBag.showTools)
			{
				NPC npc = (NPC)hitInfo.transform.GetComponent(typeof(NPC));
				if (npc.isMeet)
				{
					if (npc.canGive())
					{
						StartCoroutine_Auto(Action(anim[8], delayItemTime));
						StartCoroutine_Auto(ThrowItemFromHand());
						dialogBox.SetTextOnDialog(npc.responseThank(playerBag.GetCurrentTool().GetName()), 1);
						playerBag.RemoveSelectItem();
						selectedTools = true;
						PlayerPrefs.SetInt("selectedTools", 1);
						toolsTypeIcon.texture = toolsType[playerTools.GetCurrentTool()];
						soundManager.Play(sound, toolsSound[5]);
						buttonB.texture = toolsType[15];
						dialogBox.dialogEnabled = true;
						dialogBox.SetShowHeartLevel(true);
						dialogBox.setShowNPC(true);
						SetNPCGraphic(npc.aName);
						dialogBox.SetHeartLevel(npc.getRelationPoint());
					}
					else
					{
						dialogBox.SetTextOnDialog(npc.getRejectText(), 1);
						dialogBox.dialogEnabled = true;
						dialogBox.SetShowHeartLevel(true);
						dialogBox.setShowNPC(true);
						SetNPCGraphic(npc.aName);
						dialogBox.SetHeartLevel(npc.getRelationPoint());
					}
				}
			}
			// Facing an NPC shows icon 10, or icon 14 when carrying an item for an NPC already
			// met. isTalkNPC keeps thrown items back in usedTools.
			if (hitInfo.transform.name == "NPC" || hitInfo.transform.name == "Tida")
			{
				if (!playerBag.showTools && !playerTools.showTools)
				{
					if (playerBag.GetCurrentTool() == null)
					{
						toolsTypeIcon.texture = toolsType[10];
					}
					else
					{
						NPC npc = (NPC)hitInfo.transform.GetComponent(typeof(NPC));
						if (npc.isMeet)
						{
							toolsTypeIcon.texture = toolsType[14];
						}
						else
						{
							toolsTypeIcon.texture = toolsType[10];
						}
					}
				}
				isTalkNPC = true;
			}
		}
		else
		{
			// Nothing hit: the A icon is restored once after leaving a building, NPC or well, and
			// then every shop and store GUI is closed. Because this runs every frame the ray
			// misses, turning away from a building closes its GUI.
			if (!onShop && !isBuy && !isTalkNPC)
			{
				if (onWater)
				{
					onWater = false;
					setButtonAction();
				}
			}
			else if (onShop || isBuy || isTalkNPC)
			{
				onShop = false;
				isBuy = false;
				isTalkNPC = false;
				setButtonAction();
			}
			if (aHouse != null)
			{
				DisableSkipDayGUI();
			}
			DisableStoreGUI();
			DisabledShopGUI();
			DisabledShopToolsGUI();
			DisabledFactory();
			DisabledCooperative();
			DisabledGiftShop();
		}
	}

	/// <summary>
	/// Maps the NPC's aName to a dialog portrait number; any other name leaves the previous
	/// portrait.
	/// </summary>
	public virtual void SetNPCGraphic(string name)
	{
		if (name == "NPC001")
		{
			dialogBox.setNpcNum(4);
		}
		else if (name == "NPC002")
		{
			dialogBox.setNpcNum(5);
		}
		else if (name == "NPC003")
		{
			dialogBox.setNpcNum(6);
		}
		else if (name == "Tida")
		{
			dialogBox.setNpcNum(8);
		}
	}

	/// <summary>
	/// isAsk makes the question open once per approach. DisableSkipDayGUI clears it when the dialog
	/// leaves skip mode or the ray hits nothing.
	/// </summary>
	public virtual void EnableSkipDayGUI()
	{
		if (!isAsk)
		{
			isAsk = true;
			dialogBox.SetTextOnDialog(dialogXML.tAskSkip, 10);
			dialogBox.dialogEnabled = true;
			dialogBox.SetSkipDay(true);
		}
	}

	public virtual void DisableSkipDayGUI()
	{
		isAsk = false;
	}

	public virtual void EnableStoreGUI()
	{
		isStore = true;
		warehouse.showTools = true;
	}

	public virtual void DisableStoreGUI()
	{
		isStore = false;
		warehouse.showTools = false;
	}

	/// <summary>
	/// isBuy is shared by the shop, tools shop, cooperative, factory and gift shop. Disabling any
	/// one of them clears it, and OnRaycast disables all of them together.
	/// </summary>
	public virtual void EnabledShopGUI()
	{
		shopping.showTools = true;
		isBuy = true;
	}

	public virtual void DisabledShopGUI()
	{
		isBuy = false;
		shopping.showTools = false;
	}

	public virtual void EnabledShopToolsGUI()
	{
		shopTools.showTools = true;
		isBuy = true;
	}

	public virtual void DisabledShopToolsGUI()
	{
		shopTools.showTools = false;
		isBuy = false;
	}

	public virtual void EnabledCooperative()
	{
		cooperative.dialogEnabled = true;
		isBuy = true;
	}

	public virtual void DisabledCooperative()
	{
		cooperative.dialogEnabled = false;
		isBuy = false;
	}

	public virtual void EnabledFactory()
	{
		factory.dialogEnabled = true;
		isBuy = true;
	}

	public virtual void DisabledFactory()
	{
		factory.dialogEnabled = false;
		isBuy = false;
	}

	public virtual void EnabledGiftShop()
	{
		giftshop.isEnabled = true;
		isBuy = true;
	}

	public virtual void DisabledGiftShop()
	{
		giftshop.isEnabled = false;
		isBuy = false;
	}

	/// <summary>
	/// Recomputes the A icon from the current mode: the tool number (with -1 shown as 0), icon 9
	/// for item tools, or icon 0 while carrying.
	/// </summary>
	public virtual void setButtonAction()
	{
		if (selectedTools)
		{
			if (isToolsMode)
			{
				toolsTypeIcon.texture = toolsType[(playerTools.GetCurrentTool() != -1) ? playerTools.GetCurrentTool() : 0];
			}
			else
			{
				toolsTypeIcon.texture = toolsType[9];
			}
		}
		else
		{
			toolsTypeIcon.texture = toolsType[0];
		}
	}

	public virtual void setWater(int water)
	{
		this.water = water;
	}

	public virtual int getWater()
	{
		return water;
	}

	/// <summary>
	/// Linear, case-insensitive search by prefab name. Null entries are skipped, the first match
	/// wins, and null is returned when nothing matches.
	/// </summary>
	public virtual GameObject GetTool(string toolName)
	{
		int i = 0;
		GameObject result;
		while (true)
		{
			if (i < toolsObject.Length)
			{
				if (toolsObject[i] != null && toolsObject[i].name.ToLower() == toolName.ToLower())
				{
					result = toolsObject[i];
					break;
				}
				i++;
				continue;
			}
			result = null;
			break;
		}
		return result;
	}

	/// <summary>
	/// Same search as GetTool but returns the index, or -1 when nothing matches, which cloneTools
	/// treats as no model.
	/// </summary>
	public virtual int GetIndexOfTool(string toolName)
	{
		int i = 0;
		int result;
		while (true)
		{
			if (i < toolsObject.Length)
			{
				if (toolsObject[i] != null && toolsObject[i].name.ToLower() == toolName.ToLower())
				{
					result = i;
					break;
				}
				i++;
				continue;
			}
			result = -1;
			break;
		}
		return result;
	}

	public virtual bool getAskSkipDay()
	{
		return isAsk;
	}

	/// <summary>
	/// product is read when the half-second wait ends, so whatever model sits on the head at that
	/// moment is destroyed.
	/// </summary>
	public virtual IEnumerator ThrowItemFromHand()
	{
		yield return new WaitForSeconds(0.5f);
		UnityEngine.Object.Destroy(product);
	}

	/// <summary>
	/// Waits one second, matching the pickup motion, then puts the item's model over the head at
	/// 1.5x scale. Forest yam, mushroom and shoot always use the first summer, winter and rainy
	/// prefab. Other items are matched by name in their library list. With no match, nothing is shown.
	/// </summary>
	public virtual IEnumerator CloneItemFromBag(BagObjectItem item)
	{
		yield return new WaitForSeconds(1f);
		if (item.Name.ToLower() == "yam" || item.Name.ToLower() == "mushroom" || item.Name.ToLower() == "shoot")
		{
			if (item.Name.ToLower() == "yam")
			{
				product = (GameObject)UnityEngine.Object.Instantiate(forestLibery.SummerProducts[0], topHead.position, topHead.rotation);
				product.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
				product.transform.parent = topHead;
			}
			if (item.Name.ToLower() == "mushroom")
			{
				product = (GameObject)UnityEngine.Object.Instantiate(forestLibery.WinterProducts[0], topHead.position, topHead.rotation);
				product.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
				product.transform.parent = topHead;
			}
			if (item.Name.ToLower() == "shoot")
			{
				product = (GameObject)UnityEngine.Object.Instantiate(forestLibery.RainyProducts[0], topHead.position, topHead.rotation);
				product.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
				product.transform.parent = topHead;
			}
			yield break;
		}
		// Special items are searched only in Specials, whatever their object type. Other objects
		// are searched in the list for their type; any type other than Product, Environment or
		// Plant shows nothing.
		if (!item.IsSpecial())
		{
			if (item.objectType == GameLibery.ObjectType.Product)
			{
				for (int i = 0; i < objectLibery.Products.Length; i++)
				{
					if (objectLibery.Products[i].name.ToLower() == item.Name.ToLower())
					{
						product = (GameObject)UnityEngine.Object.Instantiate(objectLibery.Products[i], topHead.position, topHead.rotation);
						product.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
						product.transform.parent = topHead;
						break;
					}
				}
			}
			else if (item.objectType == GameLibery.ObjectType.Environment)
			{
				for (int j = 0; j < objectLibery.Environments.Length; j++)
				{
					if (objectLibery.Environments[j].name.ToLower() == item.Name.ToLower())
					{
						product = (GameObject)UnityEngine.Object.Instantiate(objectLibery.Environments[j], topHead.position, topHead.rotation);
						product.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
						product.transform.parent = topHead;
						break;
					}
				}
			}
			else if (item.objectType == GameLibery.ObjectType.Plant)
			{
				for (int j = 0; j < objectLibery.Plants.Length; j++)
				{
					if (objectLibery.Plants[j].name.ToLower() == item.Name.ToLower())
					{
						product = (GameObject)UnityEngine.Object.Instantiate(objectLibery.Plants[j], topHead.position, topHead.rotation);
						product.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
						product.transform.parent = topHead;
						break;
					}
				}
			}
		}
		else
		{
			for (int k = 0; k < objectLibery.Specials.Length; k++)
			{
				if (objectLibery.Specials[k].name.ToLower() == item.Name.ToLower())
				{
					product = (GameObject)UnityEngine.Object.Instantiate(objectLibery.Specials[k], topHead.position, topHead.rotation);
					product.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
					product.transform.parent = topHead;
					break;
				}
			}
		}
	}

	/// <summary>
	/// PlayerPrefs.GetInt returns 0 for a missing key, so the first use stores 1.
	/// </summary>
	public virtual void AddCountToolsAchievement(string achievementName)
	{
		int count = PlayerPrefs.GetInt(achievementName);
		PlayerPrefs.SetInt(achievementName, count + 1);
	}
}
