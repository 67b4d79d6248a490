using UnityEngine;

[System.Serializable]
public class CharacterEmotion : MonoBehaviour {
	// Use this for initialization
	void Start () {
		if(DataManager.IsViewFriend)
			this.guiTexture.enabled = false;
	}
}
