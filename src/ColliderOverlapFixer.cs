/*
 * Under a parent tagged "Grass", turns the parent's collider into a trigger if an object named
 * "Player" is within detectRange at start. It then makes the collider solid again and disables
 * itself on the first frame no such object is found. With any other parent, or no Player in range
 * at start, it disables itself at once.
 */
using UnityEngine;

[System.Serializable]
public class ColliderOverlapFixer : MonoBehaviour {
	bool inDetect;
	public float detectRange = 5;
	
	void Start () {
		if(transform.parent == null || transform.parent.tag!="Grass")
		GetComponent<ColliderOverlapFixer>().enabled=false;
		else
		{
			Collider[] objectsInRange = Physics.OverlapSphere(transform.position,detectRange);
			foreach(Collider col in objectsInRange) {
				if(col.name=="Player")
				{
					inDetect=true;
					transform.parent.collider.isTrigger=true;
					return;
				}
			}
			GetComponent<ColliderOverlapFixer>().enabled=false;
		}
	}
	void Update () {
		if(inDetect)
		{
			bool stillInDetect = true;
			Collider[] objectsInRange = Physics.OverlapSphere(transform.position,detectRange);
			foreach(Collider col in objectsInRange) {
				if(col.name=="Player"){
					stillInDetect=false;
					break;
				}
			}
			if(stillInDetect){
				transform.parent.collider.isTrigger=false;
				GetComponent<ColliderOverlapFixer>().enabled=false;
			}
		}
	}
}
