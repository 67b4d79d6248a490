/*
 * Tracks which Interactable the player is pointing at and applies the current tool to it.
 * RayInteract casts a 55-unit ray along this object's forward axis and moves the highlight by
 * calling SetInteract(false) on the old target and SetInteract(true) on the new one. Update
 * watches the CharacterAction on the Player object, and when its action flag is raised it passes
 * the tool name to InteractWithSelectOjbect, which dispatches on the target's tag.
 */
using UnityEngine;

[System.Serializable]
public class PlayerInteraction: MonoBehaviour {
	Transform myTransform;
	public GameObject InteractObject;
	Interactable InteractScript;
	public Color hoverColor;
	public CharacterAction characterAction;
	public RaycastHit RayHit;

	
	// Use this for initialization
	public virtual void  Awake () {
		myTransform = transform;
	}
	
	public virtual void  Start () {
		characterAction = ((CharacterAction)(GameObject.Find("Player").GetComponent(typeof(CharacterAction))));
	}

	/// <summary>
	/// Drops the highlight and the target; does nothing when no target is held.
	/// </summary>
	public virtual void ClearSelect() {
		if(InteractObject != null) {
			((Interactable)(InteractObject.GetComponent(typeof(Interactable)))).SetInteract(false);
			InteractScript = null;
			InteractObject = null;
		}
	}	

	public virtual void RayInteract() {
		// A miss leaves the current target and highlight unchanged.
		if (Physics.Raycast (myTransform.position, myTransform.forward, out RayHit, 55)) {
		
			// Any object whose name contains OutSide clears the highlight and stops the check,
			// even if it carries an Interactable.
			if(RayHit.collider.gameObject.name.Contains("OutSide")) {
				if(InteractObject != null) {
					InteractScript.SetInteract(false);
					InteractScript = null;
					InteractObject = null;
				}
				return;
			}
			if (RayHit.collider.gameObject.GetComponent("Interactable") != null) { 
				//Ray has hit something, check if it is an interactable
				if (InteractObject != null) {
					// Hitting the same object again changes nothing, so SetInteract(true) is not
					// repeated on every call.
					if (InteractObject != RayHit.collider.gameObject) {
						//most recent clicked on object, so unhover other object
						InteractScript.SetInteract(false);

						InteractObject = RayHit.collider.gameObject;
						InteractScript = ((Interactable)(InteractObject.GetComponent(typeof(Interactable))));
						InteractScript.SetInteract(true);
						
					}
				} else {
					InteractObject = RayHit.collider.gameObject;
					InteractScript = ((Interactable)(InteractObject.GetComponent(typeof(Interactable))));
					InteractScript.SetInteract(true);
				}
			} else {
				//did not hit an interactable, so unhover anything that is
				
				if(InteractObject != null) {
					InteractScript.SetInteract(false);
					InteractScript = null;
					InteractObject = null;
				}
			}
			return;
		}
	}
	// Update is called once per frame
	public virtual void  Update () {
		if(characterAction.action) {
			// The flag is cleared first so that each request is handled once.
			characterAction.action = false;
			InteractWithSelectOjbect(characterAction.tools);
		}
	}
	
	public virtual void InteractWithSelectOjbect(string action) {
		if(InteractObject != null) {
			if(InteractObject.tag == "Grass") {
				// When called from Update, action and characterAction.tools are the same string;
				// seed passes the seed index and type, and drop passes the environment index and
				// special flag.
				if(characterAction.tools == "seed"){
					((DirtMap)(InteractObject.GetComponent("DirtMap"))).InteractWith(action, characterAction.seedIndex, characterAction.seedType);
				} else if(characterAction.tools == "drop") {
					((DirtMap)(InteractObject.GetComponent("DirtMap"))).InteractWith(action, characterAction.environmentIndex, characterAction.IsSpecial);
				} else {
					((DirtMap)(InteractObject.GetComponent("DirtMap"))).InteractWith(action);
				}
			} else if(InteractObject.tag == "ForestLand") {
				((ForestDirtMap)(InteractObject.GetComponent(typeof(ForestDirtMap)))).InteractWith(action);
			} else if (InteractObject.tag == "NPC") {
				// NPC and Animal targets take no action here.
				return;
			} else if (InteractObject.tag == "MineLand") {
				((MineLand)(InteractObject.GetComponent(typeof(MineLand)))).InteractWith(action);
			} else if (InteractObject.tag == "Animal") {
				return;
			}
		}
	}

}
