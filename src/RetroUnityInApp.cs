using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;

/// <summary>
/// Unity IAP listener with one non-consumable product for each car 1 to 10; a bought car is saved
/// as purchased and unlocked before the caller's success function runs.
/// </summary>
public class RetroUnityInApp : MonoBehaviour, IStoreListener {
	IStoreController storeController;
	UnityAction onPurchaseSuccess;

	// Use this for initialization
	void Start () {
		ConfigurationBuilder builder = ConfigurationBuilder.Instance (StandardPurchasingModule.Instance ());
		for (int i = 1; i <= 10; i++) {
			builder.AddProduct (ProductId (i), ProductType.NonConsumable);
		}
		UnityPurchasing.Initialize (this, builder);
	}

	string ProductId (int carIndex) {
		return "car" + carIndex;
	}

	public void BuyNonConsumable (int carIndex, UnityAction onSuccess) {
		onPurchaseSuccess = onSuccess;
		storeController.InitiatePurchase (ProductId (carIndex));
	}

	public void OnInitialized (IStoreController controller, IExtensionProvider extensions) {
		storeController = controller;
	}

	public void OnInitializeFailed (InitializationFailureReason error) {
		Debug.Log ("In-app initialization failed: " + error);
	}

	/// <summary>
	/// Status 2 unlocks the car and Mode 2 marks it purchased, so the success function can select it.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs args) {
		int carIndex = int.Parse (args.purchasedProduct.definition.id.Substring (3));
		PlayerPrefs.SetInt ("Car" + carIndex + "Status", 2);
		PlayerPrefs.SetInt ("Car" + carIndex + "Mode", 2);
		onPurchaseSuccess.Invoke ();
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed (Product product, PurchaseFailureReason failureReason) {
		Debug.Log ("Purchase of " + product.definition.id + " failed: " + failureReason);
	}
}
