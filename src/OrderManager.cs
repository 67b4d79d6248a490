/*
 * Manages the player's two kinds of orders, factory and cooperative, against warehouse stock.
 * Awake finds the dialog, time, warehouse and sound components by GameObject name. GoFuture
 * advances the orders and calls checkOrder, which cancels expired orders and draws new random
 * ones. The IsComplete checks compare warehouse stock with the amount required at the order's
 * level. The Complete methods show a dialog, take the goods from the warehouse, add fame and
 * return the money earned. Load replaces playerOrder with the saved state, or with a new one, and
 * Save writes it to DataPath.PlayerOrderPath.
 */
using UnityEngine;
using System.Timers;

[System.Serializable]
public class OrderManager : MonoBehaviour
{
	public	GameObject completedEmoticon;
	public	GameObject failedEmoticon;
		
	public	OrderStorage orderStorage = new OrderStorage ();
	public	PlayerOrder  playerOrder = new PlayerOrder ();
	
	private	DialogBox dialog;
	private	TimeManager timeMg ;
	
	private Warehouse warehouse;

	private bool isLoaded = false;
	
	/// <summary>
	/// These ratios multiply sell price times amount to give order payouts. ShowOrderCompleteDialog
	/// uses the same ratios, so the money it shows matches the value returned.
	/// </summary>
	public float factoryMoneyRatio = 2.0f;
	public float cooperativeMoneyRatio = 1.5f;

	public AudioClip orderPassSound;
	public AudioClip orderFailSound;
	public AudioSource sound;
	private SoundManager soundManager;

	public virtual void Awake () {
		// Each lookup uses a fixed GameObject name. If that object is absent, GameObject.Find
		// returns null and the GetComponent call throws.
		dialog = (DialogBox)GameObject.Find("DialogBox").GetComponent(typeof (DialogBox));
		timeMg = (TimeManager)GameObject.Find("Time").GetComponent(typeof (TimeManager));
		warehouse = (Warehouse)GameObject.Find("Warehouse").GetComponent(typeof (Warehouse));
		sound = (AudioSource)GameObject.Find("Sound").GetComponent(typeof(AudioSource));
		soundManager = (SoundManager)GameObject.Find("SoundManager").GetComponent (typeof(SoundManager));
	}
	
	public virtual bool FactoryOrderIsComplete () {
		Order o = playerOrder.getFactoryOrder();
		WarehouseItem item = warehouse.getItem(o.getProductName());
		if(item != null) {
			int amount = playerOrder.getAmountByLevel(o,PlayerOrder.OrderType.Factory);
			// The order counts as complete when stock is at least the required amount. For
			// example, need 5 and have 5 gives true, and a missing warehouse item gives false.
			if(amount > item.GetAmount())
				return false;
			else
				return true;
		}
		else
			return false;
	}
	
	public virtual bool CooperativeOrderIsComplete () {
		Order o = playerOrder.getCooperativeOrder();
		WarehouseItem item = warehouse.getItem(o.getProductName());
		if(item != null) {
			int amount = playerOrder.getAmountByLevel(o, PlayerOrder.OrderType.Cooperative) ;
			if(amount > item.GetAmount())
				return false;
			else
				return true;
		}
		else
			return false;
	}
	
	public virtual int CompleteFactoryOrder () {
		ShowOrderCompleteDialog(playerOrder.getFactoryOrder(), PlayerOrder.OrderType.Factory);
		// Price and amount are read before SendOrder removes the goods and completeFactoryOrder
		// changes the order state. Example: sell price 10, amount 5 and ratio 2.0 pay 100.
		int price = (int)warehouse.getItem(playerOrder.getFactoryOrder().getProductName()).GetSell ();	
		int amount = playerOrder.getAmountByLevel(playerOrder.getFactoryOrder(),PlayerOrder.OrderType.Factory);
		SendOrder(playerOrder.getFactoryOrder(), PlayerOrder.OrderType.Factory);
		playerOrder.setPlayerFame(playerOrder.getPlayerFame() + playerOrder.completeFactoryOrder());
		return (int)(price * amount * factoryMoneyRatio);
	}

	public virtual int CompleteCooperativeOrder () {
		ShowOrderCompleteDialog (playerOrder.getCooperativeOrder (), PlayerOrder.OrderType.Cooperative);
		int price = (int)warehouse.getItem (playerOrder.getCooperativeOrder ().getProductName ()).GetSell ();	
		int amount = playerOrder.getAmountByLevel (playerOrder.getCooperativeOrder (), PlayerOrder.OrderType.Cooperative);
		SendOrder (playerOrder.getCooperativeOrder (), PlayerOrder.OrderType.Cooperative);
		playerOrder.setPlayerFame (playerOrder.getPlayerFame () + playerOrder.completeCooperativeOrder ());
		// The cooperative level rises by at most one per completion, and only when UpLevel accepts
		// the new fame at the current level.
		if (orderStorage.UpLevel(playerOrder.getPlayerFame(), playerOrder.getCooperativeOrderLevel(),PlayerOrder.OrderType.Cooperative)) {
			playerOrder.setCooperativeOrderLevel (playerOrder.getCooperativeOrderLevel () + 1);
		}
		// The cast truncates: sell price 3, amount 3 and ratio 1.5 give 13.5, which is paid as 13.
		return (int)(price * amount * cooperativeMoneyRatio);
	}

	public virtual void CancelFactoryOrder () {
		ShowOrderFailDialog (playerOrder.getFactoryOrder (), PlayerOrder.OrderType.Factory);
		playerOrder.cancelFactoryOrder ();
	}
	
	public virtual void CancelCooperativeOrder () {
		ShowOrderFailDialog (playerOrder.getCooperativeOrder (), PlayerOrder.OrderType.Cooperative);
		playerOrder.cancelCooperativeOrder ();
	}

	public virtual void SendOrder (Order ord, PlayerOrder.OrderType type) {
		warehouse.ReductItem(ord.getProductName (),playerOrder.getAmountByLevel(ord,type));
	}
	
	public virtual void UpFactoryLevel (int maxLevel) {
		int gap = orderStorage.UpFactoryLevel (playerOrder.getPlayerFame (), playerOrder.getFactoryOrderLevel ());
		// The level gap from OrderStorage is capped at maxLevel. For example, level 3 plus a gap
		// of 4 with maxLevel 5 sets level 5. The new level is saved at once.
		if (playerOrder.getFactoryOrderLevel () + gap > maxLevel)
			playerOrder.setFactoryOrderLevel (maxLevel);
		else
			playerOrder.setFactoryOrderLevel (playerOrder.getFactoryOrderLevel () + gap);
		this.Save ();
	}
	
	public virtual int getItemCountInWarehouse (Order ord) {
		WarehouseItem item = warehouse.getItem(ord.getProductName());
		if(item != null) 
			return item.amount;
		else return 0;
	}
	
	public virtual GameLibery.Season convertSeason (string season) {
		string se = season.ToLower ();
		// Matching ignores case. Any name other than summer, winter or rainy returns -1 cast to
		// Season.
		if (se == "summer")
			return GameLibery.Season.Summer;
		else if (se == "winter")
			return GameLibery.Season.Winter;
		else if (se == "rainy")
			return GameLibery.Season.Rainy;
		else
			return (GameLibery.Season)(-1);
	}
	
	/// <summary>
	/// Saves before checking, so the day change is kept even when checkOrder throws and the
	/// exception is logged.
	/// </summary>
	public virtual void GoFuture (int day) {
		playerOrder.GoFuture (day);
		Save ();
		try{
		checkOrder();
		}
		catch(System.Exception e) {
			Debug.LogError(e);
		}
	}	
	
	public virtual void ShowOrderFailDialog (Order ord, PlayerOrder.OrderType type) {
		string message = orderStorage.getFailOrderText (type);
		int penalty = playerOrder.getPenaltyByLevel (ord, type);
		// A {penalty} placeholder in the fail text is replaced with the level-based penalty, and
		// text without one is shown unchanged.
		message = message.Replace("{penalty}", penalty.ToString());
		dialog.SetTextOnDialog (message,2);
		dialog.dialogEnabled = true;
		soundManager.PlayLoop(sound, orderFailSound);
		Instantiate (failedEmoticon, new Vector3 (0.5f, 1, 1), Quaternion.identity);
	}
	
	public virtual void ShowOrderCompleteDialog (Order ord, PlayerOrder.OrderType type) {
		int price = (int)warehouse.getItem (ord.getProductName ()).GetSell ();
		int amount = playerOrder.getAmountByLevel (ord, type);
		// This recomputes the payout that the Complete methods return: int price times amount,
		// multiplied by the type's ratio, then truncated.
		int total = price * amount;
		if (type == PlayerOrder.OrderType.Cooperative)
			total = (int)(total * cooperativeMoneyRatio);
		else
			total = (int)(total * factoryMoneyRatio);
		int reward = playerOrder.getRewardByLevel (ord, type);
		
		string message = orderStorage.getCompleteOrderText (type);
		message = message.Replace ("{money}", total.ToString ());
		message = message.Replace ("{reward}", reward.ToString ());
		dialog.SetTextOnDialog (message, 2);
		dialog.dialogEnabled = true;
		soundManager.PlayLoop(sound, orderPassSound);
		Instantiate (completedEmoticon, new Vector3 (0.5f, 1, 1), Quaternion.identity);
	}

	public virtual bool IsLoaded () {
		return isLoaded;	
}

	public virtual void Load () {
		orderStorage.Load ();
		// A null result falls back to a new PlayerOrder, so the other methods always have an
		// instance to work with.
		playerOrder = playerOrder.Load (DataPath.PlayerOrderPath);
		if(playerOrder == null)
			playerOrder = new PlayerOrder ();
		isLoaded = true;
	}
	
	public virtual void Save () {
		playerOrder.Save (DataPath.PlayerOrderPath);
	}
	
	public virtual void checkOrder () {
		// A change of season clears isSendFacOrder.
		if (playerOrder.factoryOrderSeason != timeMg.getSeason ())
			playerOrder.isSendFacOrder = false;
		if (playerOrder.hasFactoryOrder ()) {
			Order ord = playerOrder.getFactoryOrder ();
			// Seasons are compared as lower-case strings. A factory order is cancelled when it
			// times out or when getLastFactoryOrderSeason differs from the current season.
			if(ord.IsTimeOut() || playerOrder.getLastFactoryOrderSeason().ToLower() != timeMg.getSeason().ToLower())
				 CancelFactoryOrder();
		} else {
			// A new factory order is drawn at most once per date, and lastRandomDate holds the
			// date string of the last draw. If an order was cancelled above, this branch is
			// skipped, so a replacement can only come on a later call.
			if(playerOrder.lastRandomDate != timeMg.AsTimeDate().toString())
			{
					playerOrder.setRandomFactoryOrder (timeMg.getSeason (), orderStorage.RandomFactoryOrder (timeMg.getSeason (), timeMg.getDay ()));
					playerOrder.lastRandomDate = timeMg.AsTimeDate().toString();
			}
		}

		if (playerOrder.hasCooperativeOrder ()) {
			Order ord = playerOrder.getCooperativeOrder ();
			if(ord.IsTimeOut())
				CancelCooperativeOrder();
		} else {
				// Cooperative orders have no date check. One is drawn whenever none is held, and
				// lastRandomDate is overwritten with today's date.
				playerOrder.setRandomCooperativeOrder (orderStorage.RandomCooperativeOrder (timeMg.getSeason ()));
				playerOrder.lastRandomDate = timeMg.AsTimeDate().toString();
		}
		Save ();
	}
}
