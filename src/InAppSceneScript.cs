/*
 * Runs the in-game store screen: a first level with two buttons that open either a cash or a gold
 * price panel, and purchase handling through Soomla. Start wires every button, fills the static
 * product table and initialises the store. A price button builds a product id from the platform
 * package name and its own GameObject name and asks Soomla to buy it. When Soomla reports a market
 * purchase, OnMarketPurchase finds the product in the table and adds its points to the PlayerPrefs
 * total of whichever panel is open. The back button closes an open panel, or leaves the store for
 * the screen named by selectedScene.
 */
using UnityEngine;
using System.Collections;

public class InAppSceneScript : MonoBehaviour {
	public  DialogButton GetBucksButton;
	public  DialogButton GetGoldButton;
	public  DialogButton GetFreeGoldButton;
	public  Transform     CashPriceObject;
	public  Transform     GoldPriceObject;
	public  SceneSwitcher sceneSwitcher;
	public  GameObject TutorialLabel;
	
	/// <summary>
	/// Set by the screen that opens the store (the main menu sets MainMenu) and read only when the
	/// back button leaves the store.
	/// </summary>
	public  SceneEnum selectedScene;	
	public  enum SceneEnum{
		MainMenu,				// Main Menu Scene			
		WeaponSelectionMain,	// Weapon Selection SubScene 1
		WeaponSelectionTypeSelection, // Weapon Selection SubScene 2
		WeaponSelection,		// Weapon Selection Scene
		RegionSelection,		// Mission Selection Scene
		WeaponUpgrade
	};
	
	IStoreImplementation storeInterface;
	/// <summary>
	/// Static product catalogue shared with IStoreImplementation: each StoreProduct holds a full
	/// product id, a consumable kind and the points credited when that product is bought.
	/// </summary>
	public static System.Collections.ArrayList table = new System.Collections.ArrayList();
	
	/// <summary>
	/// The back button belongs to the shared SceneSwitcher, so the handler is added on every enable
	/// and removed in OnDisable; without the removal, each reopening of the store would add one
	/// more handler.
	/// </summary>
	void OnEnable(){
		TutorialLabel.SetActive(false);
		sceneSwitcher.Backbutton.gameObject.SetActive(true);
		sceneSwitcher.Backbutton.TouchDown_Click_Event += BackButton_ClickListener;
		Debug.Log("InAppScene OnEnable()");
	}
	
	void OnDisable(){
		sceneSwitcher.Backbutton.TouchDown_Click_Event -= BackButton_ClickListener;
		Debug.Log("InAppScene OnDisable()");
	}
	
	void Awake(){
	}
	
	/// <summary>
	/// Set by OnBuyButtonClickListener and read by OnMarketPurchase to cut the prefix off the
	/// product id; it stays null until a buy button is pressed in this instance.
	/// </summary>
	string package;
	
	// Use this for initialization
	void  Start () {
		GetBucksButton.TouchDown_Click_Event += GetBucksButtonClickListener;
		GetGoldButton.TouchDown_Click_Event += GetGoldButtonClickListener;
		// Every child of both price containers must carry a DialogButton, or GetComponent returns
		// null and the subscription throws; the child's GameObject name is later used as the
		// product suffix.
		for(int i=0; i<CashPriceObject.childCount; i++)
		{
			CashPriceObject.GetChild(i).GetComponent<DialogButton>().TouchDown_Click_Event += OnBuyButtonClickListener;
		}
		for(int i=0; i<GoldPriceObject.childCount; i++)
		{
			GoldPriceObject.GetChild(i).GetComponent<DialogButton>().TouchDown_Click_Event += OnBuyButtonClickListener;
		}
		
		// Ids are built from the Android package name. The last argument is the amount credited:
		// cashprice1 adds 5000 to totalcash and goldprice6 adds 3000 to totalgold.
		table.Add(new StoreProduct(AdNetworkID_Android.PACKAGE_NAME+".cashprice1", Soomla.Store.MarketItem.Consumable.CONSUMABLE, 5000));
		table.Add(new StoreProduct(AdNetworkID_Android.PACKAGE_NAME+".cashprice2", Soomla.Store.MarketItem.Consumable.CONSUMABLE, 10000));
		table.Add(new StoreProduct(AdNetworkID_Android.PACKAGE_NAME+".cashprice3", Soomla.Store.MarketItem.Consumable.CONSUMABLE, 25000));
		table.Add(new StoreProduct(AdNetworkID_Android.PACKAGE_NAME+".cashprice4", Soomla.Store.MarketItem.Consumable.CONSUMABLE, 50000));
		table.Add(new StoreProduct(AdNetworkID_Android.PACKAGE_NAME+".cashprice5", Soomla.Store.MarketItem.Consumable.CONSUMABLE, 80000));
		table.Add(new StoreProduct(AdNetworkID_Android.PACKAGE_NAME+".cashprice6", Soomla.Store.MarketItem.Consumable.CONSUMABLE, 150000));
		table.Add(new StoreProduct(AdNetworkID_Android.PACKAGE_NAME+".goldprice1", Soomla.Store.MarketItem.Consumable.CONSUMABLE, 100));
		table.Add(new StoreProduct(AdNetworkID_Android.PACKAGE_NAME+".goldprice2", Soomla.Store.MarketItem.Consumable.CONSUMABLE, 200));
		table.Add(new StoreProduct(AdNetworkID_Android.PACKAGE_NAME+".goldprice3", Soomla.Store.MarketItem.Consumable.CONSUMABLE, 500));
		table.Add(new StoreProduct(AdNetworkID_Android.PACKAGE_NAME+".goldprice4", Soomla.Store.MarketItem.Consumable.CONSUMABLE, 800));
		table.Add(new StoreProduct(AdNetworkID_Android.PACKAGE_NAME+".goldprice5", Soomla.Store.MarketItem.Consumable.CONSUMABLE, 1500));
		table.Add(new StoreProduct(AdNetworkID_Android.PACKAGE_NAME+".goldprice6", Soomla.Store.MarketItem.Consumable.CONSUMABLE, 3000));
		// The catalogue is handed to the store implementation before SoomlaStore.Initialize is
		// called with it.
		IStoreImplementation.table = table;
		Soomla.Store.SoomlaStore.Initialize (storeInterface = new IStoreImplementation());
		Soomla.Store.StoreEvents.OnMarketPurchase += OnMarketPurchase;
	}

	public void BackButton_ClickListener(GameObject sender){
		sceneSwitcher.PlayButtonClickSound();
		// An active gold button means the first level is showing, so back leaves the store;
		// otherwise a price panel is open and back returns to the two-button level without
		// leaving.
		if(GetGoldButton.gameObject.activeSelf){
			switch(selectedScene)
			{
			case SceneEnum.MainMenu:
				sceneSwitcher.LoadMainMenuScene(sceneSwitcher.GetInAppGUI());
				break;
			case SceneEnum.RegionSelection:
				sceneSwitcher.LoadRegionSelectionGUI(sceneSwitcher.GetInAppGUI());
				break;
			case SceneEnum.WeaponSelectionMain:
				sceneSwitcher.LoadWeaponSelectionMainGUI(sceneSwitcher.GetInAppGUI());
				break;
			case SceneEnum.WeaponSelectionTypeSelection:
				sceneSwitcher.LoadWeaponTypeSelectionGUI(sceneSwitcher.GetInAppGUI());
				break;
			case SceneEnum.WeaponSelection:
				sceneSwitcher.LoadWeaponSelectionScene(sceneSwitcher.GetInAppGUI());
				break;
			case SceneEnum.WeaponUpgrade:
				sceneSwitcher.LoadWeaponUpgradeGUI(sceneSwitcher.GetInAppGUI());
				break;
			}
		}
		else{
			GetGoldButton.gameObject.SetActive(true);
			GetBucksButton.gameObject.SetActive(true);
			GoldPriceObject.gameObject.SetActive(false);
			CashPriceObject.gameObject.SetActive(false);
		}
	}
	
	public void GetBucksButtonClickListener(GameObject sender){
		GetGoldButton.gameObject.SetActive(false);
		GetBucksButton.gameObject.SetActive(false);
		GoldPriceObject.gameObject.SetActive(false);
		CashPriceObject.gameObject.SetActive(true);
		sceneSwitcher.PlayButtonClickSound();
	}
	
	public void GetGoldButtonClickListener(GameObject sender){
		GetGoldButton.gameObject.SetActive(false);
		GetBucksButton.gameObject.SetActive(false);
		GoldPriceObject.gameObject.SetActive(true);
		CashPriceObject.gameObject.SetActive(false);
		sceneSwitcher.PlayButtonClickSound();
	}	
	
	public void OnBuyButtonClickListener(GameObject sender){
		sceneSwitcher.PlayButtonClickSound();
		
		if(Application.platform == RuntimePlatform.Android)
		{
			package = AdNetworkID_Android.PACKAGE_NAME;
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			package = AdNetworkID_IOS.PACKAGE_NAME;
		}
		else
		{
			package = AdNetworkID_Android.PACKAGE_NAME;
		}
		
		// The button's name becomes the product suffix: a button named cashprice2 on Android
		// requests package + ".cashprice2", which the table maps to 10000 cash.
		string pid = package+"."+sender.name;
		Soomla.Store.StoreInventory.BuyItem(pid);
	}

	/// <summary>
	/// Compares trimmed ids with the table and handles only the first match; a purchase whose id is
	/// not in the table changes nothing.
	/// </summary>
	void OnMarketPurchase (Soomla.Store.PurchasableVirtualItem pvi, string payLoad, System.Collections.Generic.Dictionary<string, string> extras) {
		string pid = pvi.ID.Trim();
		string productName = string.Empty;
		for(int i=0; i<table.Count; i++)
		{
			StoreProduct product = (StoreProduct)table[i];
			if(pid==product.pid.Trim())
			{
				// The currency is chosen by which panel is open, not by the product: with the gold
				// panel open, goldprice3 adds 500 to totalgold. If neither panel is active,
				// nothing is credited, but the totals are still refreshed and saved.
				if(GoldPriceObject.gameObject.activeSelf){
					try{
						// Keeps the text after "package.": for package "p.q" (length 3) and pid
						// "p.q.goldprice3" it starts at index 4 and yields "goldprice3". If
						// package is still null, this throws, the catch skips only the analytics
						// event, and the credit below still runs.
						productName=pid.Substring((package.Length+1), pid.Length-package.Length-1);
						FlurryAgent.Instance.logEvent("Purchased: "+productName);
					}catch(System.Exception){
					}
					PlayerPrefs.SetInt("totalgold",(PlayerPrefs.GetInt("totalgold")+product.points));
				}
				else if(CashPriceObject.gameObject.activeSelf){
					try{
						productName=pid.Substring((package.Length+1), pid.Length-package.Length-1);
						FlurryAgent.Instance.logEvent("Purchased: "+productName);
					}catch(System.Exception){
					}
					PlayerPrefs.SetInt("totalcash", PlayerPrefs.GetInt("totalcash") + product.points);
				}
				
				sceneSwitcher.RefreshCurrency();
				PlayerPrefs.Save();
				break;
			}
		}
	}
}
