/*
 * Sets a follow flag while this collider stays in a trigger tagged CameraFollowX or CameraFollowZ,
 * and clears it on exit; both flags start true.
 */
using UnityEngine;
[System.Serializable]
public class CameraFollow : MonoBehaviour
{
  public Transform player;
  public bool isFollowX;
  public bool isFollowZ;
	
	public CameraFollow() {
		isFollowX = true;
		isFollowZ = true;
	}
	
 public virtual void OnTriggerStay (Collider hit){ 
  	if (hit.tag == "CameraFollowX"){
  		isFollowX = true;
  	}
  	if (hit.tag == "CameraFollowZ"){
  		isFollowZ = true;
  	}
  }
   public virtual void OnTriggerExit (Collider hit){ 
  	if (hit.tag == "CameraFollowX"){
  		isFollowX = false;
  	}
  	if (hit.tag == "CameraFollowZ"){
  		isFollowZ = false;
  	}
  }	
}
