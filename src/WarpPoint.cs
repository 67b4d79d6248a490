/*
 * Moves the player between scenes. Entering the trigger stores warpIndex in PlayerPrefs under
 * JumpIndex, saves through DataManager and loads SceneName after LoadSceneDelay seconds. In the
 * new scene, the WarpPoint whose warpIndex matches places the player at its standPoint and deletes
 * the key.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class WarpPoint : MonoBehaviour
{
	public int warpIndex;
	public  Transform standPoint;

	DataManager dataManager;

	public string SceneName;
	public	float LoadSceneDelay;

	bool saved = false;

	public virtual void  Awake(){
				
		if (standPoint != null && PlayerPrefs.HasKey ("JumpIndex")) {
			int index = PlayerPrefs.GetInt ("JumpIndex");
			if (index == warpIndex) {	
				GameObject player = GameObject.Find ("Player");
				player.transform.position = standPoint.position;
				player.transform.rotation = standPoint.rotation; 
				PlayerPrefs.DeleteKey ("JumpIndex");
			}
		}
		dataManager = (DataManager)GameObject.Find("DataManager").GetComponent (typeof(DataManager)) as DataManager;
	}
	
	public virtual void  OnTriggerEnter (Collider hit){
		if(hit.name == "Player") {
			PlayerPrefs.SetInt ("JumpIndex", warpIndex);
			
			// The saved flag keeps later trigger entries from saving and loading again. The online
			// save path is used when FacebookCL.me is set.
			if(SceneName != string.Empty && !saved){
					if(FacebookCL.me != null)
					{
							dataManager.ExitSceneOnline (null);
							StartCoroutine( LoadScene (SceneName,LoadSceneDelay));
					}
					else
					{
							StartCoroutine(LoadScene (SceneName,LoadSceneDelay));
							dataManager.ExitScene();
					}
					
					saved = true;
				}
		}
	}
	
	public virtual void OnSavedOnline ()
	{
		Application.LoadLevel(SceneName);
	}

	public virtual IEnumerator LoadScene(string sceneName, float time)
	{
		yield return new WaitForSeconds(time);
		Application.LoadLevel(sceneName);
	}
	
}
