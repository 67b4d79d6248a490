using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Base of the story and cartoon players: a DialogBox-like queue of texts, shown one at a time
/// over pictures that the subclasses load and draw.
/// </summary>
[System.Serializable]
public class StoryDialogBox : MonoBehaviour
{
	public bool dialogEnabled;
	public Texture2D bg;
	public GUIStyle dialogStyle, buttonStyle, buttonNextStyle;
	protected float ratio;
	protected Rect bgBox = new Rect();
	protected Rect box = new Rect();
	protected Rect button = new Rect();
	protected string dialog;
	protected List<DialogNotification> listDialog = new List<DialogNotification>();
	bool showGUI;

	public virtual void Awake() {}
	public virtual void Start() {}
	public virtual void OnGUI() {}
	public virtual IEnumerator SetAudioClip() { yield break; }
	public virtual bool hasNext() { return false; }
	public virtual void LoadCartoon(int year, bool isComplete) {}

	public virtual void Update()
	{
		// As in DialogBox, only the head of the queue is shown; an empty queue closes the dialog.
		if (listDialog.Count <= 0)
			dialogEnabled = false;
		dialog = dialogEnabled ? listDialog[0].dialog : string.Empty;
	}

	/// <summary>
	/// Queued by descending priority as DialogBox.AddDialog does; an equal priority goes right
	/// after the first match.
	/// </summary>
	public virtual void SetTextOnDialog(string text, int prority)
	{
		int i = 0;
		while (i < listDialog.Count && prority < listDialog[i].priority)
			i++;
		if (i < listDialog.Count && prority == listDialog[i].priority)
			i++;
		listDialog.Insert(i, new DialogNotification(text, prority));
	}

	public virtual void SetShowGUI(bool flag)
	{
		showGUI = flag;
	}
}
