/*
 * Shows a debug button that advances the first plant under plantLink by one day, and logs a
 * message when plantLink has no children.
 */
using UnityEngine;

[System.Serializable]
public class PlantGrowthGUI : MonoBehaviour {

	public	Transform plantLink;
	
	public virtual void OnGUI() {
		if (GUI.Button (new Rect (10, 10, 100, 100), "GoFuture for 1 day.")) {
				if(plantLink.childCount != 0) {
					Plant3D plant = (Plant3D)plantLink.GetChild(0).GetComponent ("Plant3D");
					plant.GoFutureUpdate(1);
				} else
					Debug.Log ("No plant!");
				}
	}
}
