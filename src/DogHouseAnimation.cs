using UnityEngine;

[System.Serializable]
public class DogHouseAnimation : MonoBehaviour
{
	public virtual void Main(){
	}
	public GameObject dog;
	
	public GameObject dogAndHouse;
	// Use this for initialization
	public virtual void Start ()
	{
		// Set to loop and held stopped until Update starts it.
		dogAndHouse.animation.wrapMode = WrapMode.Loop;
		dogAndHouse.animation.Stop();
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{
		// Plays only while the parent is tagged "Grass", and never restarts a clip already
		// running.
		if(transform.parent.tag == "Grass"&&!dogAndHouse.animation.isPlaying)
		{
			dogAndHouse.animation.Play("ArmatureAction");
		}
	}
}
