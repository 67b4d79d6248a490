/*
 * Keeps its GameObject alive across scene loads by flagging it in Awake.
 */
using UnityEngine;

[System.Serializable]
public class DontDestoryMe : MonoBehaviour
{
    public virtual void Awake() {DontDestroyOnLoad(gameObject);}
	public virtual void Main(){
	}
}
