/*
 * Removes its GameObject two seconds after Awake, keeping the element temporary.
 */
using UnityEngine;

[System.Serializable]
public class GUICompletedOrder : MonoBehaviour
{
	public virtual void Main(){
	}
	public virtual void Awake(){
		Destroy(gameObject,2.0f);
	}
	
}
