using UnityEngine;

[System.Serializable]
public class Interactable : MonoBehaviour {
	public GameObject InteractHoverObject; //This is object for interaction
	public float UpY; //This is interaction place to display when interact.
	public GameObject currentInteractHover; //This is clone object is interact
	public bool isInteract=false;
	protected string oldMatName;
	public Color hoverColor; //This is color when interact now!
	public bool materialMoreThanOne=false; //enable auto change color when GameObject has more than one material
	public Color startColor; //This is color that is material color when startup
	
	/// <summary>
	/// Unity does not call this for scene objects, so the inspector value of UpY applies there.
	/// </summary>
	public Interactable(){
		this.UpY= 0.1f;
	}
	
	public virtual void Awake(){
		// Without a color property startColor keeps its default.
		if(renderer.material.HasProperty("_Color"))
			this.startColor = renderer.material.color;
		hoverColor = ((PlayerInteraction)GameObject.Find("PlayerInteract").GetComponent(typeof(PlayerInteraction))).hoverColor;
		this.oldMatName=renderer.material.name;
		
	}
	
	public virtual void Update(){
		if(this.InteractHoverObject == null){ //Use interaction when return color start
			// With several materials, a material swap takes the new material's color as the base.
			if((this.materialMoreThanOne) && (this.oldMatName != renderer.material.name)){//Check material name and set 
				this.startColor = renderer.material.color;
				this.oldMatName=renderer.material.name;
			}
			
			if(this.isInteract)
				renderer.material.color =  this.hoverColor;
			else
				renderer.material.color = this.startColor;
		}
	}
	
	public virtual void SetInteract(bool active){ 
		if(active){
			if(this.InteractHoverObject != null){ //Make a clone of interact object
				Vector3 vc = this.transform.position;
				vc.y+=this.UpY;
				// The hover clone sits UpY above the object and drops its "(Clone)" suffix.
				this.currentInteractHover = (GameObject) GameObject.Instantiate(this.InteractHoverObject,vc,this.transform.rotation);
				this.currentInteractHover.name =  this.currentInteractHover.name.Replace("(Clone)", string.Empty);

				Bounds hoverBounds = this.currentInteractHover.renderer.bounds;
				hoverBounds.size = this.renderer.bounds.size;

				this.currentInteractHover.renderer.material.color = this.hoverColor; //Set hover color
				// The hover copy is drawn at 60% opacity.
				float alpha =0.6f; //This is value setter transparency
				Color newColor = this.currentInteractHover.renderer.material.color;
				newColor.a = alpha;
				Color targetColor = newColor;
				this.currentInteractHover.renderer.material.color = newColor;				
			}else{
				this.renderer.material.color=hoverColor;
			}
		}else{
			// With a hover clone, the clone is destroyed and the object's own color is left
			// untouched.
			if(this.currentInteractHover != null)
				Destroy(this.currentInteractHover);
			else
				this.renderer.material.color=this.startColor;
		}
		this.isInteract = active;
	}
	
	public virtual bool IsInteract(){
		return this.isInteract;
	}
}
