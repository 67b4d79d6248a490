/*
 * Plays an end-of-year cartoon: a sequence of pages, each an image with dialog texts, with
 * background music, then returns to gameplay. EndYearCartoonPlayer takes the year and outcome that
 * EndGameAlerter left in PlayerPrefs and deletes them. It then builds Page objects from the
 * image-mapping XML, choosing the unlock or lock branch, and queues each text on the inherited
 * dialog. OnGUI steps through texts and pages on button presses and loads the GamePlay scene after
 * the last page. Unlocker holds one end-game condition as read by EndGameAlerter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Unlocker
{
    public int year;
    public int fameNeed;
    public string monthText;
    public string yearUnlockText;
    public string yearLockText;

    public virtual int getYear()
    {
        return year;
    }

    public virtual void setYear(int year)
    {
        this.year = year;
    }

    public virtual int getFameNeed()
    {
        return fameNeed;
    }

    public virtual void setFameNeed(int fameNeed)
    {
        this.fameNeed = fameNeed;
    }

    public virtual string getMonthText()
    {
        return monthText;
    }

    public virtual void setMonthText(string monthText)
    {
        this.monthText = monthText;
    }

    public virtual string getYearUnlockText()
    {
        return yearUnlockText;
    }

    public virtual void setYearUnlockText(string yearUnlockText)
    {
        this.yearUnlockText = yearUnlockText;
    }

    public virtual string getYearLockText()
    {
        return yearLockText;
    }

    public virtual void setYearLockText(string yearLockText)
    {
        this.yearLockText = yearLockText;
    }

    /// <summary>
    /// Joins all fields with colons, e.g. 2014:300:5:6:7.
    /// </summary>
    public virtual string toString()
    {
    	return getYear().ToString() + ":" + getFameNeed().ToString() + ":" + getMonthText() + ":" + getYearUnlockText() + ":" + getYearLockText();
    }
}


public class EndYearCartoonPlayer : StoryDialogBox
{
    public List<Page> Pages = new List<Page>();
    /// <summary>
    /// Index of the page shown; moving past the last page makes OnGUI load GamePlay.
    /// </summary>
    public int pageIndex = 0;
    /// <summary>
    /// Index of the text within the current page; reset to 0 when the page advances.
    /// </summary>
    public int textPageIndex = 0;
    private Rect cartoonStory ;
    private bool Loaded = false;
    public String music;
    public AudioSource bgm;
    public AudioClip clip;
    private String aYear;
	/// <summary>
	/// True when the unlock branch was loaded; selects the music key in LoadCartoon.
	/// </summary>
	private bool loadUnlock = false;
	private bool isPlayMusic = false;

	public override void Awake()
	{
		Localization.Initialize();
        if (PlayerPrefs.HasKey("LoadCartoon"))
        {
            int year = PlayerPrefs.GetInt("LoadCartoon");
            bool isComplete = PlayerPrefs.GetString("isComplete") == "true";
            // The keys are deleted right after reading, so their values drive only this one load.
            PlayerPrefs.DeleteKey("LoadCartoon");
            PlayerPrefs.DeleteKey("isComplete");
            LoadCartoon(year , isComplete);
        }
	}

	public override void Start()
	{
        ratio = Screen.width * 1.0f / 768;
		// The cartoon rect is centred on the origin because OnGUI moves the GUI origin to the
		// screen centre before drawing it.
		cartoonStory.width = 1310.76f;
		cartoonStory.height = 768.0f;
		cartoonStory.x = -cartoonStory.width / 2;
		cartoonStory.y = -cartoonStory.height / 2;

		dialogEnabled = false;

		bgBox.width = 900.0f ;
		bgBox.height = 150.0f ;
		bgBox.x = -bgBox.width / 2 ;
		// The dialog boxes sit 20 units above the bottom edge, since the second GUI matrix puts
		// the origin at the bottom centre of the screen.
		bgBox.y = - ( bgBox.height + 20 ) ;

		box.width = 900.0f ;
		box.height = 150.0f ;
		box.x = -box.width / 2 ;
		box.y = - ( bgBox.height + 20 ) ;

		button.width = 100.0f ;
		button.height = 48.0f ;
		// Right-aligned in the box with a 20 unit margin: -450 + 900 - 100 - 20 = 330.
		button.x = bgBox.x + bgBox.width - button.width - 20;
		button.y = -83;

		dialogEnabled = true;
	}

    public override IEnumerator SetAudioClip()
    {
            // Waits half a second, then plays the clip named by music from Resources/BGM.
            yield return new WaitForSeconds(0.5f);
            clip = Resources.Load("BGM/" + music) as AudioClip;
            bgm.clip = clip;
            bgm.Play();
    }

	public override void LoadCartoon(int year , bool isComplete)
	{
        if (!DataPath.isLoaded)
        {
            DataPath.SetDataPath();
        }
		TextAsset endGameText = (TextAsset) Resources.Load(DataPath.EndGameImageMappingPath);
        System.Xml.XmlDocument m_xmldoc = new System.Xml.XmlDocument();
        m_xmldoc.XmlResolver = null;
        m_xmldoc.LoadXml(endGameText.text);
		int sum = 0;
		System.Xml.XmlNode root = m_xmldoc.FirstChild;
		for(int i = 0 ; i < root.ChildNodes.Count ; i ++)
		{
            System.Xml.XmlNode node = root.ChildNodes[i];
			// The mapping is keyed by the previous year, because EndGameAlerter stored the
			// condition year plus one. Example: LoadCartoon 2015 reads the 2014 node.
			if(node.Attributes["year"].Value == (year - 1).ToString())
			{
                System.Xml.XmlNode pageList = null;
				for(int j = 0 ; j < node.ChildNodes.Count ; j ++)
				{
                    List<String> texts = null;
					if(isComplete && node.ChildNodes[j].Name == "unlock")
					{
						loadUnlock = true;
						pageList = node.ChildNodes[j];
						for(int n = 0 ; n < pageList.ChildNodes.Count ; n++)
						{
							// sum counts every child of every page, including the image node, so
							// it exceeds the number of texts by the number of pages. It counts
							// down as each text is queued.
							sum += pageList.ChildNodes[n].ChildNodes.Count;	
						}
						for(int k = 0 ; k < pageList.ChildNodes.Count ; k ++)
						{
							Pages.Add( LoadPage ( pageList.ChildNodes[k] , year - 1) );
							// Pages[k] is the page just added only while Pages started empty,
							// which holds for the call from Awake.
							texts = Pages[k].getTexts() ;
							for (int l = 0; l < texts.Count; l++)
							{
								this.SetTextOnDialog( texts[l] , sum--);
							}
						}
					}
					else if(!isComplete && node.ChildNodes[j].Name == "lock")
					{
						loadUnlock = false;
						pageList = node.ChildNodes[j];
						for(int n = 0 ; n < pageList.ChildNodes.Count ; n++)
						{
							sum += pageList.ChildNodes[n].ChildNodes.Count;	
						}
						for(int k = 0 ; k < pageList.ChildNodes.Count ; k ++)
						{
							Pages.Add( LoadPage ( pageList.ChildNodes[k] , year - 1) );
							texts = Pages[k].getTexts() ;
							for (int l = 0; l < texts.Count; l++)
							{
								this.SetTextOnDialog( texts[l] , sum--);
							}
						}
					}
				}
			}
		}
        aYear = (year - 1).ToString();
		Loaded = true ;
        // pageIndex is still 0 here, so the unlock track uses key 1 and the lock track uses key
        // 11.
        if (loadUnlock)
            music = Localization.getStringBGM("Cartoon", aYear, pageIndex + 1);
        else music = Localization.getStringBGM("Cartoon", aYear, pageIndex + 11);
        StartCoroutine(SetAudioClip());
	}

    private Page LoadPage(System.Xml.XmlNode node, int year)
    {
		// Child 0 names the image under EndGameImagesPath; every later child is a numeric key into
		// the Cartoon strings for that year.
		Page page = new Page(Resources.Load(DataPath.EndGameImagesPath + node.ChildNodes[0].InnerText) as Texture2D);
        for (int i = 1; i < node.ChildNodes.Count; i++)
        {
            page.AddText(Localization.getString("Cartoon", year.ToString(), int.Parse(node.ChildNodes[i].InnerText)));
        }
        return page;
    }

	public override void OnGUI()
	{
        // Any queued dialog entry reopens the view.
        if (listDialog.Count != 0)
            dialogEnabled = true;

        if (dialogEnabled && dialog != String.Empty && Loaded)
        {
            // The page image is scaled by screen height over 768 about the screen centre; the
            // dialog parts below use screen width over 1024 about the bottom centre.
            GUI.matrix = Matrix4x4.TRS(new Vector3(Screen.width / 2, Screen.height / 2, 0), Quaternion.identity, new Vector3(Screen.height / 768.0f, Screen.height / 768.0f, 1));
            GUI.DrawTexture(cartoonStory, Pages[pageIndex].getPage());
            GUI.matrix = Matrix4x4.TRS(new Vector3(Screen.width / 2, Screen.height, 0), Quaternion.identity, new Vector3(Screen.width / 1024.0f, Screen.width / 1024.0f, 1));

            if (pageIndex < Pages.Count && dialog != String.Empty)
            {
                GUI.DrawTexture(bgBox, bg);
                GUI.Label(box, dialog, dialogStyle);
                // On the last text of the last page the close button shows. Pressing it moves
                // pageIndex past the end, and the check below then loads GamePlay.
                if (pageIndex == Pages.Count - 1 && textPageIndex == Pages[pageIndex].getTexts().Count - 1)
                {
                    if (GUI.Button(button, String.Empty, buttonStyle))
                    {
                        SetShowGUI(true);
                        pageIndex++;
                        this.listDialog.RemoveAt(0);
                        dialogEnabled = false;
                    }
                }
                else if (GUI.Button(button, String.Empty, buttonNextStyle))
                {
                    // Otherwise the next button advances one text and wraps to the next page.
                    // Example: on a page with 3 texts, pressing at textPageIndex 2 gives
                    // textPageIndex 0 and moves to the next page.
                    textPageIndex++;
                    if (textPageIndex == Pages[pageIndex].getTexts().Count)
                    {
                        textPageIndex = 0;
                        pageIndex++;
                    }
                    SetShowGUI(true);
                    // Each press drops the front queued entry, keeping the queue in step with the
                    // text shown.
                    this.listDialog.RemoveAt(0);
               }
            }
        }
        // Also fires straight away if no pages were loaded, since Pages.Count is then 0.
        if (pageIndex >= Pages.Count && Loaded) {
                Application.LoadLevel("GamePlay");
        }
	}
}

/// <summary>
/// One cartoon page: an image and its texts in display order.
/// </summary>
public class Page
{
    public Texture2D page;
    public List<String> texts = new List<String>();

    public Page()
    {
    }

    public Page( Texture2D page )
    {
        this.page = page;
    }

    public virtual Texture2D getPage()
    {
        return page;
    }

    public virtual void setPage(Texture2D page)
    {
        this.page = page;
    }

    public virtual List<String> getTexts()
    {
        return texts;
    }

    public virtual void AddText(String text)
    {
        texts.Add(text);
    }
}
