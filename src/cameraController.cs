/*
 * Keeps the camera over a target by copying the target's x and z while leaving the camera's own y
 * unchanged. Start snaps both axes and finds the CharacterAction on "Player". LateUpdate, which
 * runs after all Update calls, snaps both axes when that component requests it, then follows each
 * axis only while CameraFollow allows.
 */
using UnityEngine;

[System.Serializable]
public class CameraController : MonoBehaviour
{
	public Transform target;
	public CameraFollow cameraFollow;
	private CharacterAction player;
	private Camera cam; 
	
	public virtual void Start (){
		player = (CharacterAction)GameObject.Find("Player").GetComponent(typeof(CharacterAction));
		transform.position = new Vector3(target.position.x,transform.position.y,transform.position.z);
		transform.position = new Vector3(transform.position.x,transform.position.y,target.position.z);
	}

	public virtual void LateUpdate (){
	  	// Clearing the flag makes each request force exactly one snap.
	  	if(player.setNewCameraTransform){
	  		player.setNewCameraTransform = false;
		 	transform.position = new Vector3(target.position.x,transform.position.y,transform.position.z);
        	transform.position = new Vector3(transform.position.x,transform.position.y,target.position.z);
	  	}
        if(cameraFollow.isFollowX){
        	transform.position = new Vector3(target.position.x,transform.position.y,transform.position.z);
        }
        if(cameraFollow.isFollowZ){
        	transform.position = new Vector3(transform.position.x,transform.position.y,target.position.z);
        }
        
    }
}
