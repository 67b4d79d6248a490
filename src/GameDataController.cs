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
		// Goes back into the saved game: GamePlay loads it as it stands.
		if (GUILayout.Button("Continue"))
		{
			Application.LoadLevel("GamePlay");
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
