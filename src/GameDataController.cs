using UnityEngine;
public class GameDataController : MonoBehaviour
{
	public GameDataController()
	{
	}

	public virtual void OnGUI()
	{
		{
		GUILayout.BeginArea(new Rect(10.0f, 10.0f, 300f, 300f));
		// Starts a fresh game and loads the "GamePlay" scene through DataManager.
		if (GUILayout.Button("New Game"))
		{
			DataManager.NewGame("GamePlay");
		}
		if (GUILayout.Button("Continue"))
		{
		}
		GUILayout.EndArea();
		}
	}

	public virtual System.Collections.IEnumerator Wait(float time)
	{
	{
		yield return new WaitForSeconds(time);
	}
	}

	public virtual void Main()
	{
	}
}
