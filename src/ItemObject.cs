using UnityEngine;

/// <summary>
/// Main munu object, Present item object in the game
/// </summary>
[System.Serializable]
public class ItemObject : MonoBehaviour{
	/// <summary>
	/// Shared by all items; subclasses fill these from the scene when they need them.
	/// </summary>
	protected GameLibery Libery; //Game liibery
	protected ObjectLibery objLibery; //Object liibery
	
	public string idName=string.Empty; //ID name for check as id
	public string Name; //Name for show
	public int ImageIndex; //ImageIndex
	public int Price;//Price
	public int Sell;//Sell
	public bool isSpecial=false;

	public ItemObject(){}
	public ItemObject(int index){
		this.ImageIndex = index;
	}

	public virtual void Awake(){
		// A blank idName falls back to the gameObject name; an assigned idName is kept.
		if( (idName == null) || (idName.Trim() == string.Empty) ){
			this.idName = this.gameObject.name;
			// Instantiated copies carry a "(Clone)" suffix, which is stripped so clones share the
			// prefab's id.
			this.idName = this.idName.Replace("(Clone)", string.Empty);
		}
	}

	//Getter
	public virtual int GetIndex(){return this.ImageIndex;}
	public virtual void SetIndex(int index){this.ImageIndex=index;}
	
	public virtual int GetSell(){return this.Sell;}
	public virtual int GetPrice(){return this.Price;}
	/// <summary>
	/// Sets price before sell; both are plain stores with no range check.
	/// </summary>
	public virtual void SetPriceSell(int price,int sell){
		this.SetPrice(price);
		this.SetSell(sell);
	}
	public virtual void SetPrice(int price){this.Price=price;}
	public virtual void SetSell(int sell){this.Sell=sell;}

	public virtual bool IsSpecial(){return this.isSpecial;}
	public virtual void setSpecial(bool spe){this.isSpecial=spe;}

	//Setter
	public virtual void SetName(string name){this.Name=name;}
	public virtual string GetName(){return this.Name;}

	public virtual void SetIDName(string idName){this.idName=idName;}
	public virtual string GetIDName(){return this.idName;}

	//Overridden by the bag, shop, warehouse, tool and environment items
	public virtual GameLibery.ObjectType GetTypes(){return GameLibery.ObjectType.None;}
	public virtual GameLibery.PlantType GetPlantType(){return GameLibery.PlantType.Perennial;}
	public virtual int GetAmount(){return 0;}
	public virtual Texture2D GetImage(){return null;}
	public virtual Texture2D GetDetailImage(){return null;}
	public virtual void SetType(GameLibery.ObjectType type){}
	public virtual void SetPlantType(GameLibery.PlantType type){}
	public virtual void SetAmount(int amount){}
	public virtual void ClearData(){}
	public virtual void SetItem(BagObjectItem item){}
	public virtual void SetItem(ShopItem item){}
	public virtual void SetItem(WarehouseItem item){}
	public virtual void SetAgricultural(Agricultural tool){}
	public virtual void SetAgricultural(int imageIndex, int lvl, string nam){}
	public virtual void SetLevel(int lvl){}
	public virtual int GetLevel(){return 0;}
	public virtual GameObject AsGameObject(){return null;}
	public virtual void PlayBroke(){}
}
