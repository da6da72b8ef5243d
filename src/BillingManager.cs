/*
 * Wraps OpenIAB in-app billing for a single ad-removal product. MapSKU and then Init set up the
 * stores, and ManagerGoogle.Init calls them in that order. The billingSupported callback sets the
 * initialized flag that Purchase and PurchaseSubscription check. A successful purchase of
 * SKU_ADMOB turns off ads through ManagerGoogle. Store event handlers are attached in OnEnable and
 * removed in OnDisable.
 */
using UnityEngine;
using System.Collections.Generic;

using OnePF;

public class BillingManager : MonoBehaviour 
{
	/// <summary>
	/// The same id serves as the app SKU and as the store SKU in MapSKU, and it is the value
	/// matched in purchaseSucceededEvent.
	/// </summary>
	public const string SKU_ADMOB = "admob";

	private const string PUBLIC_KEY = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

	public static BillingManager Instance;
	
	private bool _isInitialized;
	public bool IsInitialized
	{
		get
		{
			return _isInitialized;
		}
	}

	private Inventory _inventory;
	void Awake()
	{
		// Unity's bool conversion treats a destroyed instance as missing, so it gets replaced. Any
		// later live instance leaves Instance unchanged.
		if(!Instance)
		{
			Instance = this;
		}
	}

	void OnEnable()
	{
		OpenIABEventManager.billingSupportedEvent += billingSupportedEvent;
		OpenIABEventManager.billingNotSupportedEvent += billingNotSupportedEvent;
		OpenIABEventManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		OpenIABEventManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		OpenIABEventManager.purchaseSucceededEvent += purchaseSucceededEvent;
		OpenIABEventManager.purchaseFailedEvent += purchaseFailedEvent;
		OpenIABEventManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		OpenIABEventManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}
	
	void OnDisable()
	{
		OpenIABEventManager.billingSupportedEvent -= billingSupportedEvent;
		OpenIABEventManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		OpenIABEventManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		OpenIABEventManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		OpenIABEventManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		OpenIABEventManager.purchaseFailedEvent -= purchaseFailedEvent;
		OpenIABEventManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		OpenIABEventManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;		
	}
		
	public void MapSKU()
	{
		// Each store gets the identical id, so the product must use that id in every store.
		OpenIAB.mapSku(SKU_ADMOB, OpenIAB_Android.STORE_GOOGLE, SKU_ADMOB);
		OpenIAB.mapSku(SKU_ADMOB, OpenIAB_iOS.STORE, SKU_ADMOB);
		OpenIAB.mapSku(SKU_ADMOB, OpenIAB_WP8.STORE, SKU_ADMOB);
	}

	public void Init()
	{
		// The timeouts are in milliseconds: 20 * 1000 = 20000 ms for the inventory check and 10000
		// ms for store discovery. checkInventory is false, so no inventory check runs during init.
		Options options = new Options()
		{
			checkInventoryTimeoutMs = 20 * 1000,
			discoveryTimeoutMs = 10 * 1000,
			checkInventory = false,
			verifyMode = OptionsVerifyMode.VERIFY_ONLY_KNOWN,
			storeKeys = new Dictionary<string, string>{ 
				{OpenIAB_Android.STORE_GOOGLE, PUBLIC_KEY}},
			storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT
		};
		
		OpenIAB.init(options);
	}

	public void Purchase(string SKU)
	{
		// When billing is not ready, this only starts Init and makes no purchase. The caller must
		// call again after billingSupportedEvent.
		if(_isInitialized)
		{
			OpenIAB.purchaseProduct(SKU, string.Empty);
		}
		else
		{
			Init();
		}
	}

	public void PurchaseSubscription(string SKU)
	{
		if(_isInitialized)
		{
			OpenIAB.purchaseSubscription(SKU, string.Empty);
		}
		else
		{
			Init();
		}
	}
	
	private void billingSupportedEvent()
	{
		// This is the only place the flag is set, and nothing shown resets it.
		_isInitialized = true;
		Debug.Log("billingSupportedEvent");
	}
	
	private void billingNotSupportedEvent(string error)
	{
		Debug.Log("billingNotSupportedEvent: " + error);
	}
	
	private void queryInventorySucceededEvent(Inventory inventory)
	{
		Debug.Log("queryInventorySucceededEvent: " + inventory);
		// A null result keeps the previously stored inventory.
		if(inventory != null)
			_inventory = inventory;
	}
	
	private void queryInventoryFailedEvent(string error)
	{
		Debug.Log("queryInventoryFailedEvent: " + error);
	}
	
	private void purchaseSucceededEvent(Purchase purchase)
	{
		Debug.Log("purchaseSucceededEvent: " + purchase);
		
		// Only SKU_ADMOB triggers an action. Any other SKU is just logged. This needs
		// ManagerGoogle.Instance to exist.
		switch(purchase.Sku)
		{
		case SKU_ADMOB:
			ManagerGoogle.Instance.DisableAdmob();
			break;
		}
	}
	
	private void purchaseFailedEvent(int errorCode, string errorMessage)
	{
		// Only the message is logged, not errorCode.
		Debug.Log("purchaseFailedEvent: " + errorMessage);
	}
	
	private void consumePurchaseSucceededEvent(Purchase purchase)
	{
		Debug.Log("consumePurchaseSucceededEvent: " + purchase);
	}
	
	private void consumePurchaseFailedEvent(string error)
	{
		Debug.Log("consumePurchaseFailedEvent: " + error);
	}
}
