/*
 * Runs the farm's game clock of day, season and year. Start finds the scene components and
 * restores saved state through LoadTime. Update does the start-of-day work once: the rain roll,
 * the day-14 golden egg and clearing the mail PlayerPrefs keys. It then advances time while no
 * dialog or shop is open. When the day's time is used up, LateUpdate rolls day, season and year
 * forward and hands control to DataManager to leave the scene. SaveTime and LoadTime move the same
 * fields to and from an XML file at storePath.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TimeManager : MonoBehaviour
{
    // CONSTANT
    private readonly float DAYTIME = 540; // 9 Double Hour = 540 minutes.

    // PRIVATE
    private float time;
    /// <summary>
    /// When true, the next Update runs the start-of-day work once and clears the flag. Start sets
    /// it, but LoadTime may replace it with the saved value.
    /// </summary>
    private bool startDay;
    private bool endDay;
    /// <summary>
    /// day runs from 1 to 30 and season from 0 to 2; day 1, season 0, year 2012 is treated as a
    /// brand-new game.
    /// </summary>
    private int day = 1;
    private int season;
    private int year = 2012;
    /// <summary>
    /// Seconds spent in the end-of-day pause; LateUpdate advances the day once this reaches 0.5.
    /// </summary>
    private float startEndTime;

    public bool changeDay;
    private DialogBox dialogBox;
    private ReadDialogTextXML dialogXML;
    private Cooperative cooperative;
    private Factory factory;
    private Weather weather;
    private PlayerWarehouse warehouse;
    private ShopMall shopping;
    private ShopTools shopTools;
    private AudioListener audioListener;
    private PlayerInteraction playerInteract;
    private DataManager dataMan;
    private MailBox mail;
    private ToolsHelp toolsHelp;
    private GiftShop giftShop;
    private GameObject gcChecker;
    private AchievementChecker achievementChecker;
    /// <summary>
    /// -1 marks a new game, and each season change picks a fresh value from 0 to 29.
    /// </summary>
    private int dateGetMail = 0;
    private TimeXml timeXml;
    private string storePath;
    private bool isLoaded;
    public string lastCheckStory;
    public LostEventCreator lostEventCreator;
    /// <summary>
    /// Counted down in days by GoFuture, and saved and loaded with the clock.
    /// </summary>
    public int lostEventCoolDown;
    private bool showAd;
    private bool openSound;
    public AudioClip summerBGM;
    public AudioClip rainnyBGM;
    public AudioClip winterBGM;

    // Use this for initialization
    public virtual void Awake()
    {
        // Sound stays muted until SoundOn sets the volume from SoundManager after a one-second
        // wait.
        AudioListener.volume = 0;
        // Fetched in Awake rather than Start, because LoadTime in Start writes the saved rain
        // state into this component.
        weather = (Weather)gameObject.GetComponent(typeof(Weather));
    }

    public virtual void Start()
    {
        startDay = true;
        // GameObject.Find looks up these exact object names. If one is missing, the GetComponent
        // call on null throws and the rest of Start does not run.
        dialogBox = (DialogBox)GameObject.Find("DialogBox").GetComponent(typeof(DialogBox));
        dialogXML = (ReadDialogTextXML)GameObject.Find("DialogBox").GetComponent(typeof(ReadDialogTextXML));
        cooperative = (Cooperative)GameObject.Find("Cooperative").GetComponent(typeof(Cooperative));
        factory = (Factory)GameObject.Find("Factory").GetComponent(typeof(Factory));
        warehouse = (PlayerWarehouse)GameObject.Find("Warehouse").GetComponent(typeof(PlayerWarehouse));
        shopping = (ShopMall)GameObject.Find("Shop").GetComponent(typeof(ShopMall));
        shopTools = (ShopTools)GameObject.Find("ShopTools").GetComponent(typeof(ShopTools));
        audioListener = (AudioListener)GameObject.FindWithTag("MainCamera").GetComponent(typeof(AudioListener));
        playerInteract = (PlayerInteraction)GameObject.Find("PlayerInteract").GetComponent(typeof(PlayerInteraction));
        dataMan = (DataManager)GameObject.Find("DataManager").GetComponent(typeof(DataManager));
        toolsHelp = (ToolsHelp)GameObject.Find("Player").GetComponent(typeof(ToolsHelp));
        giftShop = (GiftShop)GameObject.Find("GiftShop").GetComponent(typeof(GiftShop));

        gcChecker = GameObject.Find("GameCenterChecker");
        achievementChecker = (AchievementChecker)gcChecker.GetComponent(typeof(AchievementChecker));

        // The mailbox is optional: mail stays null when no object has the MailBox tag, and each
        // use below checks for that.
        GameObject mailGO = GameObject.FindWithTag("MailBox");
        if (mailGO != null)
            mail = (MailBox)mailGO.GetComponent(typeof(MailBox));

        LoadTime();
        if (!isLoaded)
        {
            SetLoadAttribute();
        }

        if (day == 1 && season == 0 && year == 2012)
            dateGetMail = -1;//(player not got site yet

        // When viewing a friend, Update returns early and never reaches its own sound start, so
        // sound is started here.
        if (DataManager.IsViewFriend)
            StartCoroutine(SoundOn());
    }

    public virtual void OnGUI()
    {
    }

    /// <summary>
    /// Reads the Environment3D price of the Specials entry at index; the library object is looked
    /// up again on each call.
    /// </summary>
    public virtual int getProductPrice(int index)
    {
        ObjectLibery library = (ObjectLibery)GameObject.Find("ObjectLibery").GetComponent(typeof(ObjectLibery));
        GameObject special = library.Specials[index];
        Environment3D specialEnv = (Environment3D)special.GetComponent(typeof(Environment3D));
        return specialEnv.Price;
    }
    public virtual int getProductSell(int index)
    {
        ObjectLibery library = (ObjectLibery)GameObject.Find("ObjectLibery").GetComponent(typeof(ObjectLibery));
        GameObject special = library.Specials[index];
        Environment3D specialEnv = (Environment3D)special.GetComponent(typeof(Environment3D));
        return specialEnv.Sell;
    }

    // Update is called once per frame
    public virtual void Update()
    {
        if (DataManager.IsViewFriend)
            return;

        if (startDay)
        {
            setEndDay(false);
            startDay = false;
            // Rain is cleared first, so a brand-new game always starts dry and other days stay dry
            // unless the roll below says otherwise.
            weather.setRaining(false);

            if (day == 1 && season == 0 && year == 2012)
                weather.setRaining(false);
            else
            {
                // getSeason returns null for a season outside 0 to 2; then no roll happens and the
                // day stays dry.
                string seas = getSeason();
                //Summer = 10%
                //Rainny = 50%
                //Winter = 15%
                if (seas == "Summer") weather.RandomChanceOfRain(10);
                else if (seas == "Rainy") weather.RandomChanceOfRain(50);
                else if (seas == "Winter") weather.RandomChanceOfRain(15);

                // On day 14 of each season, a player whose publish login succeeded at some point
                // receives one golden egg.
                if (day == 14 && PlayerPrefs.HasKey("LogInFB"))
                {
                    dialogBox.SetTextOnDialog(dialogXML.tEgg, 1);
                    // This local Warehouse component hides the PlayerWarehouse field of the same
                    // name inside this block.
                    Warehouse warehouse = (Warehouse)GameObject.Find("Warehouse").GetComponent(typeof(Warehouse));
                    WarehouseItem newItem = new WarehouseItem(1, GameLibery.ObjectType.Special, 1, "GoldenEgg");
                    newItem.SetPriceSell(getProductPrice(1), getProductSell(1));
                    newItem.setSpecial(true);
                    warehouse.AddTool(newItem);

                    if (!achievementChecker.CheckAchievementWasCompleted("th.co.dralano.countrylife.goldeneggcollector"))
                    {
                        // Reported only if the achievement is not already completed and the
                        // warehouse holds at least SystemLib.goldenEgg eggs, counting the one just
                        // added.
                        if (warehouse.CheckGodenEgg() >= SystemLib.goldenEgg)
                            achievementChecker.ReportedAchievement("th.co.dralano.countrylife.goldeneggcollector");
                    }
                }
            }

            #region 'Mail Clear Process'
            // A failure while reading the mail day is ignored, so the mail keys below are still
            // cleared.
            try { loadMailDate(); }
            catch (System.Exception e) { }
            PlayerPrefs.DeleteKey("GetMailEffect");

            PlayerPrefs.DeleteKey("addMailEvent");
            PlayerPrefs.DeleteKey("addMailRandom");
            PlayerPrefs.DeleteKey("addMailGift1");
            PlayerPrefs.DeleteKey("addMailGift2");
            PlayerPrefs.DeleteKey("addMailGift3");
            PlayerPrefs.DeleteKey("addMailGift4");
            PlayerPrefs.DeleteKey("addMailGift5");
            PlayerPrefs.DeleteKey("addMailGift6");
            PlayerPrefs.DeleteKey("addMailGift7");
            PlayerPrefs.DeleteKey("addMailGift8");

            PlayerPrefs.DeleteKey("readMailEvent");
            PlayerPrefs.DeleteKey("readMailRandom");
            PlayerPrefs.DeleteKey("readMailGift1");
            PlayerPrefs.DeleteKey("readMailGift2");
            PlayerPrefs.DeleteKey("readMailGift3");
            PlayerPrefs.DeleteKey("readMailGift4");
            PlayerPrefs.DeleteKey("readMailGift5");
            PlayerPrefs.DeleteKey("readMailGift6");
            PlayerPrefs.DeleteKey("readMailGift7");
            PlayerPrefs.DeleteKey("readMailGift8");
            #endregion
        }
        else if (!dialogBox.dialogEnabled)
        {
            // time only grows while no shop, dialog, mailbox, help or gift screen is open, so
            // those screens pause the clock. time grows by one unit per real second, so with
            // DAYTIME at 540 an uninterrupted day lasts nine real minutes.
            if (time < DAYTIME)
            {
                if (!warehouse.showTools && !shopping.showTools && !shopTools.showTools && !cooperative.dialogEnabled
                    && !factory.dialogEnabled && (mail == null || !mail.isEnabled) && !toolsHelp.isEnabled && !giftShop.isEnabled)
                    time += Time.deltaTime;
                if (weather.getRaining())
                    weather.setWetGround = true;
                else
                    weather.setWetGround = false;

                // openSound is cleared at each day change, so sound returns one second after the
                // next day's clock starts running.
                if (!openSound)
                {
                    openSound = true;
                    StartCoroutine(SoundOn());
                }
            }
            else
            {
                // changeDay makes this run once per day end, and sound is muted before the
                // change-over.
                if (!changeDay)
                {
                    setEndDay(true);
                    AudioListener.volume = 0;
                    startEndTime = 0;
                    changeDay = true;
                }
            }
        }
    }

    public virtual IEnumerator SoundOn()
    {
        yield return new WaitForSeconds(1);
        AudioListener.volume = SoundManager.VolumeSound();
        SoundManager.SetSoundBGM(summerBGM, rainnyBGM, winterBGM, season);
    }

    public virtual void LateUpdate()
    {
        // While endDay stays true, this restarts the 0.5-second pause every frame, so the day only
        // advances after setEndDay(false) has cleared it.
        if (endDay)
        {
            startEndTime = 0;
            changeDay = true;
        }
        if (changeDay)
        {
            if (startEndTime < 0.5f)
                startEndTime += Time.deltaTime;
            else
            {
                // The season changes after day 30: for example, day 30, season 2, year 2012
                // becomes season 0, year 2013, and the line below sets day 1.
                if (day % 30 == 0)
                {
                    season += 1;
                    dateGetMail = UnityEngine.Random.Range(0, 30);
                    if (season > 2)
                    {
                        season = season % 3;
                        year += 1;
                    }
                }
                // Day 30 wraps to 1 and every other day goes up by one; for example, 5 becomes 6.
                day = (day % 30) + 1;
                time = 0;
                startEndTime = 0;
                if (mail != null)
                {
                    mail.addMailEvent = false;
                    mail.addMailRandom = false;
                    mail.addMailGift = false;
                    mail.setText = false;
                    mail.ClearMail();
                }
                weather.setWetGround = false;
                openSound = false;

                // Day 1 here means a new season has just begun, so the end-game check gets the
                // year after any increment above.
                if (day == 1)
                    ((EndGameAlerter)GameObject.Find("DataManager").GetComponent(typeof(EndGameAlerter))).TryAlert(year);

                // Only day goes to PlayerPrefs here, before ExitScene and GoFuture(1) hand control
                // to DataManager; the full clock is written only by SaveTime.
                PlayerPrefs.SetInt("day", day);

                changeDay = false;

                dataMan.ExitScene();
                dataMan.GoFuture(1);
            }
        }
    }
    public virtual void setEndDay(bool flag)
    {
        endDay = flag;
    }

    public virtual void GoFuture(int day)
    {
        // The parameter is a count of days and hides the day field. The cooldown is reduced only
        // while positive and can end below zero: 1 minus 3 gives -2.
        if (lostEventCoolDown > 0)
            lostEventCoolDown -= day;
    }
    public virtual void setStartDay(bool flag)
    {
        startDay = flag;
    }
    public virtual bool getStartDay()
    {
        return startDay;
    }

    public virtual bool getEndDay()
    {
        return endDay;
    }
    public virtual int getDay()
    {
        return day;
    }
    public virtual string getSeason()
    {
        // Maps 0, 1 and 2 to Summer, Rainy and Winter; any other value gives null.
        string seasonStr = null;
        switch (season)
        {
            case 0:
                seasonStr = "Summer";
                break;
            case 1:
                seasonStr = "Rainy";
                break;
            case 2:
                seasonStr = "Winter";
                break;
        }
        return seasonStr;
    }
    public virtual int getSeasonInt()
    {
        return season;
    }
    public virtual int getYear()
    {
        return year;
    }
    public virtual string getClockMinute()
    {
        string timer = null;
        // 30 units of time make one game hour, so the first 15 show 00 and the next 15 show 30;
        // for example, time 75 leaves 15 and shows 30.
        if ((time % 30) >= 0 && (time % 30) < 15)
            timer = "00";
        else if ((time % 30) >= 15 && (time % 30) < 30)
            timer = "30";
        return timer;
    }
    public virtual string getClockHour()
    {
        string clock = null;
        int hour;
        // time 75 gives 75 / 30 + 6 = 8.5, truncated to 8 and shown as 08. The 540-unit day runs
        // from 06 up to 24, which % 24 turns into 00.
        hour = (int)((time / 30) + 6);

        hour %= 24;
        if (hour < 10)
            clock = "0" + hour;
        else clock = "" + hour;

        return clock;
    }
    public virtual int getClockHourInt() { int hour = (int)((time / 30) + 6); hour %= 24; return hour; }
    public virtual int getDateGetMail()
    {
        return dateGetMail;
    }
    /// <summary>
    /// Reads only the mail day from the saved clock file; when nothing is read, the current value
    /// is kept.
    /// </summary>
    public virtual void loadMailDate()
    {
        SetLoadAttribute();
        timeXml = new TimeXml();
        timeXml = timeXml.ReadTimeData(storePath);
        //Load timeXml if has data stored
        if (timeXml != null)
            dateGetMail = timeXml.TimeObject.mail;
        else
            Debug.Log("<Data not found> Path: " + storePath);
    }
    public virtual TimeDate AsTimeDate() { return new TimeDate(this.getDay(), this.getSeason(), this.getYear()); }
    /// <summary>
    /// Sets storePath. LoadTime and loadMailDate call this before reading, while SaveTime writes to
    /// whatever path was set last, so one of them must have run first.
    /// </summary>
    public virtual void SetLoadAttribute()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor 
            || Application.platform == RuntimePlatform.OSXEditor)
            storePath = Application.dataPath + "/Resources/XML/TimeManager.xml";
        else
            storePath = Application.dataPath + "/../../Documents/TimeManager.xml";

		storePath = DataPath.TimePath;
    }
    /// <summary>
    /// Writes the same fields LoadTime restores, including the weather's rain flag; errors are
    /// logged, not thrown.
    /// </summary>
    public virtual void SaveTime()
    {
        try
        {
            timeXml = new TimeXml();
            timeXml.TimeObject.time = time;
            timeXml.TimeObject.startDay = startDay;
            timeXml.TimeObject.endDay = endDay;
            timeXml.TimeObject.day = day;
            timeXml.TimeObject.season = season;
            timeXml.TimeObject.year = year;
            timeXml.TimeObject.startEndTime = startEndTime;
            timeXml.TimeObject.changeDay = changeDay;
            timeXml.TimeObject.lostEventCoolDown = lostEventCoolDown;
            timeXml.TimeObject.isRaining = weather.getRaining();
            timeXml.TimeObject.lastCheckStory = lastCheckStory;
            timeXml.TimeObject.mail = dateGetMail;
            timeXml.SaveTimeData(storePath);
        }
        catch (System.Exception e) { Debug.LogError("TimeManagerError > " + e); }
    }
    /// <summary>
    /// Returns false and leaves the defaults in place when ReadTimeData yields null. On success it
    /// sets isLoaded and makes wet ground match the restored rain.
    /// </summary>
    public virtual bool LoadTime()
    {
        SetLoadAttribute();
        timeXml = new TimeXml();
        timeXml = timeXml.ReadTimeData(storePath);
        //Load timeXml if has data stored
        if (timeXml != null)
        {
            time = timeXml.TimeObject.time;
            startDay = timeXml.TimeObject.startDay;
            endDay = timeXml.TimeObject.endDay;
            day = timeXml.TimeObject.day;
            season = timeXml.TimeObject.season;
            year = timeXml.TimeObject.year;
            startEndTime = timeXml.TimeObject.startEndTime;
            changeDay = timeXml.TimeObject.changeDay;
            lostEventCoolDown = timeXml.TimeObject.lostEventCoolDown;
            lastCheckStory = timeXml.TimeObject.lastCheckStory;
            dateGetMail = timeXml.TimeObject.mail;
            weather.setRaining(timeXml.TimeObject.isRaining);
            weather.setWetGround = weather.getRaining();
            isLoaded = true;
            return true;
        }
        else
        {
            Debug.Log("<Data not found> Path: " + storePath);
            return false;
        }
    }
    public virtual int GetLostEventCooldown() { return lostEventCoolDown; }
    public virtual void SetLostEventCooldown(int delay) { lostEventCoolDown = delay; }
}
