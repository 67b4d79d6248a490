/*
 * Once per in-game day, while no dialog is open, looks up date-bound special events and story
 * events and switches to their scene. Update builds a day key, stores it in TimeManager and saves
 * the time before checking, so a day already checked is skipped. Special events are matched in the
 * language text XML and story events in the story event XML. A match passes its key through
 * PlayerPrefs to the scene it loads.
 */
using System;
using System.Xml;
using UnityEngine;

public class StoryEventChecker : MonoBehaviour
{
    private DataManager dataManager;
    private TimeManager timeMg;
    private DialogBox dialog;

    public StoryEventChecker()
	{
        
	}

	public virtual void Awake()
	{
		timeMg = (TimeManager)GameObject.FindGameObjectWithTag("TimeManager").GetComponent(typeof(TimeManager));
		dataManager = (DataManager)this.gameObject.GetComponent(typeof(DataManager));
		dialog = (DialogBox)GameObject.Find("DialogBox").GetComponent(typeof(DialogBox));
	}
	/**
	 * This method is use to load a story event. It will search for the story event with the given date
	 * @param t
	 *            The date that want to be check.
	 */
	public virtual void TryLoadStory(TimeDate t)
	{
        TextAsset storyText = (TextAsset)Resources.Load(DataPath.StoryEventPath);
        System.Xml.XmlDocument m_xmldoc = new System.Xml.XmlDocument();
        m_xmldoc.XmlResolver = null;
        m_xmldoc.LoadXml(storyText.text);
        System.Xml.XmlNode root = m_xmldoc.FirstChild;
        System.Xml.XmlNode mapping = null;
        for (int i = 0; i < root.ChildNodes.Count; i++)
        {
            if (root.ChildNodes[i].Name == "event-mapping")
            {
                mapping = root.ChildNodes[i];
                break;
            }
        }
        // The story XML must contain an event-mapping child. Each of its entries carries day,
        // season and year attributes and names its story in its first child.
        for (int i = 0; i < mapping.ChildNodes.Count; i++)
        {
            System.Xml.XmlNode node = mapping.ChildNodes[i];
			TimeDate time = new TimeDate(int.Parse(node.Attributes["day"].Value), node.Attributes["season"].Value, int.Parse(node.Attributes["year"].Value));
			if(t.IsEquals(time))
			{
				String nodeName = node.ChildNodes[0].InnerText;
                // The story name reaches the StoryPlayer scene through PlayerPrefs.
                PlayerPrefs.SetString("LoadStory", nodeName);
				m_xmldoc = null ;
                Application.LoadLevel("StoryPlayer");
			}
        }
	}

	public virtual void LoadSpecialEvent(String date)
	{
			TextAsset storyText = (TextAsset)Resources.Load(DataPath.LanguageTextPath + Localization.language);
            System.Xml.XmlDocument m_xmldoc = new System.Xml.XmlDocument();
            m_xmldoc.XmlResolver = null;
            m_xmldoc.LoadXml(storyText.text);
			System.Xml.XmlNode root = m_xmldoc.FirstChild;
			for (int i = 0; i < root.ChildNodes.Count; i++)
			{
				if(root.ChildNodes[i].Name == "SpecialEvent" )
				{
					// A match on the name attribute stores the key as an int under EventDay before
					// the SpecialEvent scene loads.
					if(root.ChildNodes[i].Attributes["name"].Value == date)
					{
                        PlayerPrefs.SetInt("EventDay", int.Parse(date));
                        Application.LoadLevel("SpecialEvent");
					}
				}
			}

	}

    public virtual void Update()
    {
        if (dialog.dialogEnabled)
            return;
        if (timeMg.getYear() < 2017)
        {
            string dateKey = timeMg.getDay() + ":" + timeMg.getSeason().ToLower() + ":" + timeMg.getYear();
            // The key, e.g. 5:summer:2015, changes once per day, so each day is checked only once.
            if (timeMg.lastCheckStory != dateKey)
            {
                timeMg.lastCheckStory = dateKey;
                timeMg.SaveTime();
                // The special-event key joins day, season number and year, e.g. day 5, season 2,
                // year 2015 give 522015.
                LoadSpecialEvent(timeMg.getDay() + string.Empty + timeMg.getSeasonInt() + string.Empty + timeMg.getYear());
                TryLoadStory(new TimeDate(timeMg.getDay(), timeMg.getSeason().ToLower(), timeMg.getYear()));
            }
        }
    }
}
