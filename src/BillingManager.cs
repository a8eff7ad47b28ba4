/*
 * Wraps OpenIAB in-app billing for a single ad-removal product. Init starts the billing service,
 * the event handlers record when billing is supported, and a successful purchase of that product
 * saves a PlayerPrefs flag and turns ads off. A purchase requested before initialisation only
 * starts Init, so the caller must ask again once IsInitialized is true.
 */
using System.Collections.Generic;
using UnityEngine;

public class BillingManager : MonoBehaviour
{
	public const string SKU_ADMOB = "admob";
	const string PUBLIC_KEY = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
	/// <summary>
	/// Set in Awake, so it points at the most recently awakened instance.
	/// </summary>
	public static BillingManager Instance;

	private bool _isInitialized;

	private OnePF.Inventory _inventory;
	private static Dictionary<string, int> dp;

	public bool IsInitialized
	{
		get { return _isInitialized; }
	}

	private void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Handlers are attached while the component is enabled and detached in OnDisable, so a
	/// disabled manager ignores billing events.
	/// </summary>
	private void OnEnable()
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

	private void OnDisable()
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

	/// <summary>
	/// Maps the product id to itself for each of the three stores.
	/// </summary>
	public void MapSKU()
	{
		OnePF.OpenIAB.mapSku(SKU_ADMOB, OnePF.OpenIAB_Android.STORE_GOOGLE, SKU_ADMOB);
		OnePF.OpenIAB.mapSku(SKU_ADMOB, OnePF.OpenIAB_iOS.STORE, SKU_ADMOB);
		OnePF.OpenIAB.mapSku(SKU_ADMOB, OnePF.OpenIAB_WP8.STORE, SKU_ADMOB);
	}

	/// <summary>
	/// Inventory is not queried at startup. Discovery may take up to 10 s and an inventory check up
	/// to 20 s, and only the Google Play key is configured for verification.
	/// </summary>
	public void Init()
	{
		var options = new OnePF.Options
		{
			checkInventoryTimeoutMs = 20000,
			discoveryTimeoutMs = 10000,
			checkInventory = false,
			verifyMode = OnePF.OptionsVerifyMode.VERIFY_ONLY_KNOWN,
			storeKeys = new Dictionary<string, string>
			{
				{OnePF.OpenIAB_Android.STORE_GOOGLE, PUBLIC_KEY}
			},
			storeSearchStrategy = OnePF.SearchStrategy.INSTALLER_THEN_BEST_FIT
		};
		OnePF.OpenIAB.init(options);
	}

	public void Purchase(string SKU)
	{
		// When billing is not yet initialised, the purchase is not queued: Init runs and the
		// request is dropped.
		if (_isInitialized)
		{
			OnePF.OpenIAB.purchaseProduct(SKU);
		}
		else
		{
			Init();
		}
	}

	public void PurchaseSubscription(string SKU)
	{
		if (_isInitialized)
		{
			OnePF.OpenIAB.purchaseSubscription(SKU);
		}
		else
		{
			Init();
		}
	}

	// Event listeners
	private void billingSupportedEvent()
	{
		// The only place that sets the flag; a not-supported event leaves it false.
		_isInitialized = true;
		Debug.Log("billingSupportedEvent");
	}

	private void billingNotSupportedEvent(string error)
	{
		Debug.Log("billingNotSupportedEvent: " + error);
	}

	private void queryInventorySucceededEvent(OnePF.Inventory inventory)
	{
		Debug.Log("queryInventorySucceededEvent: " + inventory);

		// A null inventory keeps the previously stored one.
		if (inventory != null)
		{
			_inventory = inventory;
		}
	}

	private void queryInventoryFailedEvent(string error)
	{
		Debug.Log("queryInventoryFailedEvent: " + error);
	}

	private void purchaseSucceededEvent(OnePF.Purchase purchase)
	{
		Debug.Log("purchaseSucceededEvent: " + purchase);
		// Other SKUs are only logged; for the admob SKU the flag is saved in PlayerPrefs as 1
		// before ads are disabled.
		switch (purchase.Sku)
		{
			case SKU_ADMOB:
				PlayerPrefs.SetInt(SKU_ADMOB, 1);
				ManagerGoogle.Instance.DisableAdmob();
				break;

		}

	}

	private void purchaseFailedEvent(int errorCode, string errorMessage)
	{
		Debug.Log("purchaseFailedEvent: " + errorMessage);
	}

	private void consumePurchaseSucceededEvent(OnePF.Purchase purchase)
	{
		Debug.Log("consumePurchaseSucceededEvent: " + purchase);
	}

	private void consumePurchaseFailedEvent(string error)
	{
		Debug.Log("consumePurchaseFailedEvent: " + error);
	}

}
