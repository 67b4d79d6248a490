/*
 * Checks the in-game date against end-game conditions read from an XML resource and queues the
 * matching message on the shared dialog box. TryAlert parses the conditions into Unlocker entries
 * and uses the first entry that fits the given year and today's date. For a year end it compares
 * the player's fame with the entry's need, raises the factory level when it is met, and records
 * the outcome in PlayerPrefs. Update then loads the story scene once that dialog has been closed
 * on the first day of summer.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class EndGameAlerter : MonoBehaviour
{
	private DialogBox dialogBox = null;
	public float waitDelay = 0.8f;
	public bool isShowed = false;
	private String showText = null;
	private String showText2 = null;
	private bool needClose;
	private bool isLoaded = false;
	private TimeManager timeMg = null;
    /// <summary>
    /// Filled by TryAlert from the condition XML, in document order.
    /// </summary>
    private List<Unlocker> unlockers = new List<Unlocker>();

	public virtual void Awake()
	{
		{
			dialogBox = (DialogBox)GameObject.Find("DialogBox").GetComponent(typeof(DialogBox));
			timeMg = (TimeManager)GameObject.Find("Time").GetComponent(typeof(TimeManager));
			showText = null;
		}
	}

	public virtual void TryAlert(int year)
	{
			OrderManager orderManager = (OrderManager)GameObject.Find("OrderManager").GetComponent(typeof(OrderManager));
			if (!orderManager.IsLoaded())
			{
				orderManager.Load();
			}
            TextAsset endGameText = (TextAsset) Resources.Load(DataPath.EndGameConditionPath);
            System.Xml.XmlDocument m_xmldoc = new System.Xml.XmlDocument();
            m_xmldoc.XmlResolver = null;
            m_xmldoc.LoadXml(endGameText.text);
            System.Xml.XmlNode root = m_xmldoc.FirstChild;
            for (int i = 0; i < root.ChildNodes.Count; i++)
            {
                // Each condition node needs a year attribute and children in a fixed order: the
                // fame needed, a month text key, then a node holding the unlock key and the lock
                // key. The keys are parsed with int.Parse and passed to Localization.getString.
                System.Xml.XmlNode node = root.ChildNodes[i];
                if (node.Name != "#comment")
                {
                    Unlocker unlocker = new Unlocker();
                    unlocker.setYear(int.Parse(node.Attributes["year"].Value));
                    unlocker.setFameNeed(int.Parse(node.ChildNodes[0].InnerText));
                    unlocker.setMonthText(node.ChildNodes[1].InnerText);
                    unlocker.setYearUnlockText(node.ChildNodes[2].ChildNodes[0].InnerText);
                    unlocker.setYearLockText(node.ChildNodes[2].ChildNodes[1].InnerText);
                    unlockers.Add(unlocker);
                }
			
            }
            for (int i = 0; i < unlockers.Count; i++)
            {
                // Year-end case: an entry matches the year after its own, on the first day of
                // summer. Example: an entry for 2014 fires when TryAlert gets 2015. When year
                // equals the first entry's year, the inner test fails and the loop stops with
                // nothing to show.
                if (unlockers[i].getYear() + 1 == year && IsNewYear())
                {
                    if (year != unlockers[0].getYear())
                    {
                        // EndYearCartoonPlayer.Awake reads and deletes this key, together with
                        // isComplete, to choose the unlock or lock cartoon.
                        PlayerPrefs.SetInt("LoadCartoon", year);
                        showText = null;
                        showText2 = Localization.getString("endGameCondition", unlockers[i].getYear().ToString(), 4);
                        if (unlockers[i].getFameNeed() <= orderManager.playerOrder.getPlayerFame())
                        {
                            // Since the entry's year plus one equals year, this argument is always
                            // 2, e.g. 2015 - 2014 + 1.
                            orderManager.UpFactoryLevel(year - unlockers[i].getYear() + 1);
                            showText = Localization.getString("endGameCondition", unlockers[i].getYear().ToString(), int.Parse(unlockers[i].getYearUnlockText()));
                            PlayerPrefs.SetString("isComplete", "true");
                            break;
                        }
                        else
                        {
                            showText = Localization.getString("endGameCondition", unlockers[i].getYear().ToString(), int.Parse(unlockers[i].getYearLockText()));
                            PlayerPrefs.SetString("isComplete", "false");
                            break;
                        }
                    }
                    break;
                } else if (unlockers[i].getYear() == year && IsNewMonth())
                {
                    showText = Localization.getString("endGameCondition", unlockers[i].getYear().ToString(), int.Parse(unlockers[i].getMonthText()));
                    break;
                }
            }
            isLoaded = true;
			// Only a non-blank main text opens the dialog; the HAPPY text is queued after it.
			if ((showText != null) && (showText.Trim() != String.Empty))
			{
				dialogBox.SetTextOnDialog(showText, Dialog.TypeOfContent.NATURAL);
                if (showText2!=null)
                    dialogBox.SetTextOnDialog(showText2, Dialog.TypeOfContent.HAPPY);
				dialogBox.dialogEnabled = true;
			}
			// Lets Update leave for the story scene once the dialog has closed.
			needClose = true;
	}

	/// <summary>
	/// True on day 1 when the season is summer, compared case-insensitively.
	/// </summary>
	public virtual bool IsNewYear()
	{
		bool b = timeMg.getDay() == 1;
		if(b)
		{
			b = timeMg.getSeason().ToLower() == "summer";
		}
		return b;
	}

	public virtual bool IsNewMonth()
	{
		return timeMg.getDay() == 1;
	}

	public virtual void Update()
	{
		// Waits until the alert dialog has been closed before loading the StoryPlayer scene.
		if (timeMg.getYear() < 2017 && needClose && !dialogBox.dialogEnabled && IsNewYear())
		{
			Application.LoadLevel("StoryPlayer");
		}
	}
}
