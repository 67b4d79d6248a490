using UnityEngine;

// Dialog
[System.Serializable]
public class HowToPlayDialog : MonoBehaviour{
	/// <summary>
	/// Has no behaviour of its own.
	/// </summary>
	public HowToPlayDialog(){
	}
	
	// Update is called once per frame
	public virtual void Update (){
	}

}
