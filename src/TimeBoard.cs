/*
 * Draws the clock, date and rain HUD and runs the end-of-day fade to black and back. Start finds
 * its collaborators by scene object name. Update slides the HUD in or out, and LateUpdate copies
 * time values from TimeManager and starts a fade-out when the day ends. fadeScreen then fades out
 * with the good-night text, waits for the player to close it, starts the new day and fades back
 * in.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class TimeBoard : MonoBehaviour
{
    public virtual void Start()
    {
        dialogBox = (DialogBox)GameObject.Find("DialogBox").GetComponent(typeof(DialogBox));
        dialogXML = (ReadDialogTextXML)GameObject.Find("DialogBox").GetComponent(typeof(ReadDialogTextXML));
        blackScreen = (GUITexture)GameObject.Find("blackscreen").GetComponent(typeof(GUITexture));
        time = (TimeManager)GameObject.Find("Time").GetComponent(typeof(TimeManager));
        playerTools = (PlayerTools)GameObject.Find("PlayerTools").GetComponent(typeof(PlayerTools));
        playerBag = (PlayerBag)GameObject.Find("PlayerBag").GetComponent(typeof(PlayerBag));
        toolsHelp = (ToolsHelp)GameObject.Find("Player").GetComponent(typeof(ToolsHelp));
        mail = (MailBox)GameObject.Find("MailBox").GetComponent(typeof(MailBox));
        weather = (Weather)gameObject.GetComponent(typeof(Weather));
        fadescreen = (GUITexture)GameObject.Find("fadescreen").GetComponent(typeof(GUITexture));
        soundManager = (SoundManager)GameObject.Find("SoundManager").GetComponent(typeof(SoundManager));
        // Layout is authored for a 1024-pixel-wide screen, so a 2048-wide screen gives a ratio of
        // 2 and doubles every rect.
        ratio = Screen.width / 1024f;
        // These rects are in 1024-wide reference units and are scaled by the GUI matrix.
        timeFrame = new Rect(694f, 0, 330, 180);
        clockBox = new Rect(854f, 60, 120, 40);
        dateBox = new Rect(764f, 115, 210, 40);
        rainingBox = new Rect(754f, 23, 80, 80);
        // The HUD starts one full screen height above view, and Update slides it down to 0.
        originAllY = -Screen.height;
        posAllY = originAllY;
    }

    public virtual void OnGUI()
    {
        if (DataManager.IsViewFriend)
            return;

        GUI.depth = depthGUI;

        if (isEnabled)
        {
            // TRS applies the scale before the translation, so posAllY moves the HUD in screen
            // pixels and is not multiplied by ratio.
            GUI.matrix = Matrix4x4.TRS(new Vector3(0f, posAllY, 0f), Quaternion.identity, new Vector3(ratio, ratio, 1f));

            GUI.DrawTexture(timeFrame, timeFrameBG);
            clockStyle.normal.textColor = Color.yellow;
            GUI.Box(clockBox, RuntimeServices.op_Addition(RuntimeServices.op_Addition(hour, " : "), minute), clockStyle);
            dateStyle.normal.textColor = Color.white;
            GUI.Box(dateBox, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(day, " "), season), " "), year), dateStyle);

            // Index 1 is the rain icon and index 0 is used otherwise, so rainingGUI needs at least
            // two textures.
            if (weather.getRaining())
                GUI.DrawTexture(rainingBox, rainingGUI[1], ScaleMode.StretchToFill);
            else
                GUI.DrawTexture(rainingBox, rainingGUI[0], ScaleMode.StretchToFill);
        }
    }

    public virtual void Update()
    {
        bool isPopupOpen = playerTools.showTools || playerBag.showTools || toolsHelp.isEnabled || mail.isEnabled;
        // When this is true the HUD slides to 0, into view; both fade textures must be almost
        // transparent and no popup open.
        bool hideHUD = blackScreen.color.a < 0.01f && fadescreen.color.a < 0.01f && !isPopupOpen;

        // The HUD eases in quickly and out slowly; at 60 fps a lerp factor of 10/60 covers about a
        // sixth of the remaining distance each frame.
        posAllY = Mathf.Lerp(posAllY, hideHUD ? 0 : originAllY, Time.deltaTime * (hideHUD ? 10 : 5));
    }

    public virtual void LateUpdate()
    {
        day = time.getDay();
        hour = time.getClockHour();
        minute = time.getClockMinute();

        // Season and year are localised once per day; any other season string leaves season
        // unchanged.
        if (!setText)
        {
            string s = time.getSeason().ToLower();
            if (s == "summer")
                season = Localization.getString("season", time.getSeason().ToLower(), 1);
            else if (s == "rainy")
                season = Localization.getString("season", time.getSeason().ToLower(), 1);
            else if (s == "winter")
                season = Localization.getString("season", time.getSeason().ToLower(), 1);
            year = time.getYear();
            setText = true;
        }

        // Only requests the fade-out here; the day-start block that setStartDay runs clears
        // TimeManager's end-day flag the next frame.
        if (time.getEndDay())
        {
            endDay = true;
            // The fade-out only starts after a running fade-in has finished, because fadeScreen
            // checks fadeIn first.
            fadeOut = true;
            time.setStartDay(true);
        }

        if (endDay) endDay = false;

        fadeScreen();
    }

    public virtual void fadeScreen()
    {
        if (fadeIn)
        {
            if (blackScreen.color.a > 0)
            {
                FadeScreen.fadeIn(blackScreen);
            }
            else
            {
                fadeIn = false;
                // TimeManager's end-day flag is cleared only once the screen is fully clear again.
                time.setEndDay(false);
            }
        }
        else if (fadeOut)
        {
            if (blackScreen.color.a < 1)
            {
                // sendDialog posts the good-night text once per night, not on every fade frame.
                if (!sendDialog)
                {
                    sendDialog = true;
                    dialogBox.SetTextOnDialog(dialogXML.tEndDay, 10);
                }
                FadeScreen.fadeOut(blackScreen);
                // The dialog is kept enabled throughout the fade, so the branch below waits for
                // the player to close it after the screen turns fully black.
                dialogBox.dialogEnabled = true;
            }
            else if (!dialogBox.dialogEnabled)
            {
                AdManager.ShowAd();

                // These flags make this block run once per night and then hand over to the
                // fade-in.
                sendDialog = false;
                fadeOut = false;
                fadeIn = true;
                // This class only ever sets startNewDay to true, and other code reads it through
                // getStartNewDay.
                setStartNewDay(true);
                // The new day's disasters roll once the good-night text is closed, as a shown
                // dialog holds the tornado back. They share one cooldown, so a lost event does too.
                time.lostEventCreator.TryLostEvent();
                // A tornado is tried once per GridMapGenerator-tagged object, using the
                // TornadoGenerator on the lost-event object.
                foreach (GameObject farm in GameObject.FindGameObjectsWithTag("GridMapGenerator"))
                    ((TornadoGenerator)time.lostEventCreator.GetComponent(typeof(TornadoGenerator))).TryTornado(farm);
                // Clearing setText makes the next LateUpdate refresh the season and year.
                setText = false;
            }
        }
    }

    public virtual void setStartNewDay(bool flag)
    {
        startNewDay = flag;
    }

    public virtual bool getStartNewDay()
    {
        return startNewDay;
    }

    private TimeManager time;
    private DialogBox dialogBox;
    private ReadDialogTextXML dialogXML;
    public GUITexture blackScreen;
    private GUITexture fadescreen;
    private Weather weather;
    private PlayerTools playerTools;
    private PlayerBag playerBag;
    private ToolsHelp toolsHelp;
    private MailBox mail;
    private int day;
    private string hour;
    private string minute;
    private string season;
    private int year;
    private bool getEndDay;
    private bool endDay;
    /// <summary>
    /// Starting true makes each scene open by fading the black screen in.
    /// </summary>
    private bool fadeIn = true;
    private bool fadeOut;
    private bool startNewDay;
    private bool sendDialog;
    private float ratio;
    public Texture2D timeFrameBG;
    public Texture2D[] rainingGUI;
    /// <summary>
    /// Static, so one draw depth is shared by every TimeBoard.
    /// </summary>
    [NonSerialized]
    public static int depthGUI = 1;
    public GUIStyle clockStyle;
    public GUIStyle dateStyle;
    private Rect timeFrame;
    private Rect clockBox;
    private Rect dateBox;
    private Rect rainingBox;
    /// <summary>
    /// Clearing isEnabled only hides the drawing; the fade and day logic keep running.
    /// </summary>
    public bool isEnabled = true;
    private SoundManager soundManager;
    private bool setText;

    /// <summary>
    /// Current vertical slide offset in screen pixels, running from originAllY (hidden) to 0
    /// (shown).
    /// </summary>
    private float posAllY;
    private float originAllY;
}
