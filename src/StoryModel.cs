/*
 * Models game events as dates carrying a name, a scene and a flag that makes the day ignored.
 * GameEvent extends TimeDate and compares itself with another date in IsPast. GameMessageEvent
 * adds a message text, and StoryEvent adds a list of story images.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameEvent : TimeDate
{
	protected bool ignoreTime;
	protected String onScene;
	protected String name;
	private bool initialized;

	public GameEvent()
	{
		// initialized is false on every new instance, so this always runs.
		if (initialized) return;
		this.ignoreTime = true;
		initialized = true;
	}

	public GameEvent(String n, String scene, TimeDate time)
		: base(time)
	{
		if (!initialized)
		{
			this.ignoreTime = true;
			initialized = true;
		}
		// Only the constructor given a time clears ignoreTime, so only such events compare days in
		// IsPast.
		this.ignoreTime = false;
		this.onScene = scene;
		this.name = n;
	}

	public GameEvent(String n, String scene)
	{
		if (!initialized)
		{
			this.ignoreTime = true;
			initialized = true;
		}
		this.onScene = scene;
		this.name = n;
	}

	public GameEvent(String n)
	{
		if (!initialized)
		{
			this.ignoreTime = true;
			initialized = true;
		}
		this.name = n;
	}

	public virtual void setScene(String scene)
	{
		this.onScene = scene;
	}

	public virtual void setTime(TimeDate t)
	{
		this.setDay(t.getDay());
		this.setYear(t.getYear());
		this.setSeason(t.getSeason());
	}

	public virtual void setName(String n)
	{
		this.name = n;
	}

	public virtual String getScene()
	{
		return this.onScene;
	}

	public virtual TimeDate getTime()
	{
		// Returns a new TimeDate built from the inherited fields, so changing it leaves the event
		// as it is.
		return new TimeDate(day, season, year);
	}

	public virtual String getName()
	{
		return name;
	}

	public virtual bool IsIgnoreTime()
	{
		return ignoreTime;
	}

	public virtual void IgnoreTime(bool ignore)
	{
		this.ignoreTime = ignore;
	}

	public virtual bool IsPast(TimeDate t)
	{
		// True when the event's year is later than t's, or when its year is not later and its
		// season index is. If neither is later, it is true only when days count and the event's
		// day is earlier. Example: day 10 against day 12 in the same season and year gives true,
		// or false when ignoreTime is set.
		return year <= t.getYear() ? (GameLibery.IndexOfSeason(season) <= GameLibery.IndexOfSeason(t.getSeason()) ? (!ignoreTime && day < t.getDay() ? true : false) : true) : true;
	}
}


public class GameMessageEvent : GameEvent
{
	protected String message;

	public GameMessageEvent()
	{
	}

	public GameMessageEvent(String name, String scene, String message, TimeDate time)
		: base(name, scene, time)
	{
		// Only the message is set here; name, scene and time go through the GameEvent constructor,
		// which clears ignoreTime.
		this.message = message;
	}

	public GameMessageEvent(String name, String scene, String message)
		: base(name, scene)
	{
		this.message = message;
	}

	public GameMessageEvent(String name)
		: base(name)
	{
	}

	public virtual void setMessage(String mes)
	{
		this.message = mes;
	}

	public virtual String getMessage()
	{
		return message;
	}
}

public class StoryEvent : GameEvent
{
    protected List<Texture2D> storyImage;
	private bool initialized;

	public StoryEvent()
	{
		// initialized is false on every new instance, so the list is always created.
		if (initialized) return;
        // Images are kept in insertion order, so the index given to getImage is the page number.
        storyImage = new List<Texture2D>();
		initialized = true;
	}

	public StoryEvent(String name): base(name)
	{
		if (initialized) return;
        storyImage = new List<Texture2D>();
		initialized = true;
	}

	public virtual void AddImage(Texture2D image)
	{
		storyImage.Add(image);
	}

	public virtual Texture2D getImage(int index)
	{
		// Throws ArgumentOutOfRangeException for an index outside 0 to PageSize() - 1.
		return storyImage[index];
	}

	public virtual int PageSize()
	{
		return storyImage.Count;
	}
}
