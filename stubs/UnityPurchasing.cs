// Billing stand-in for Unity IAP (UnityEngine.Purchasing), only what RetroUnityInApp calls: the
// store starts at once and every purchase fails unpaid; only a test's own call to PayForTest
// makes it pay.
namespace UnityEngine.Purchasing {
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum PurchaseFailureReason { PaymentDeclined }
	public enum InitializationFailureReason { PurchasingUnavailable }

	public interface IPurchasingModule { }
	public interface IExtensionProvider { }

	public interface IStoreController {
		void InitiatePurchase (string productId);
	}

	public interface IStoreListener {
		void OnInitialized (IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed (InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs e);
		void OnPurchaseFailed (Product product, PurchaseFailureReason reason);
	}

	public class ProductDefinition {
		public string id;
	}

	public class Product {
		public ProductDefinition definition;
	}

	public class PurchaseEventArgs {
		public Product purchasedProduct;
	}

	public class StandardPurchasingModule : IPurchasingModule {
		public static StandardPurchasingModule Instance () { return new StandardPurchasingModule (); }
	}

	public class ConfigurationBuilder {
		internal System.Collections.Generic.List<string> products = new System.Collections.Generic.List<string> ();

		public static ConfigurationBuilder Instance (IPurchasingModule module) { return new ConfigurationBuilder (); }

		public ConfigurationBuilder AddProduct (string id, ProductType type) {
			products.Add (id);
			return this;
		}
	}

	public class UnityPurchasing : IStoreController, IExtensionProvider {
		internal static bool pays;
		IStoreListener listener;
		ConfigurationBuilder builder;

		/// <summary>Test only: the next purchases are paid.</summary>
		public static void PayForTest () {
			pays = true;
		}

		public static void Initialize (IStoreListener listener, ConfigurationBuilder builder) {
			UnityPurchasing store = new UnityPurchasing { listener = listener, builder = builder };
			listener.OnInitialized (store, store);
		}

		public void InitiatePurchase (string productId) {
			Product product = new Product { definition = new ProductDefinition { id = productId } };
			// A product id never added to the builder fails here as PaymentDeclined, where Unity
			// IAP reports ProductUnavailable; and the ProcessPurchase result is dropped, so
			// Pending leaves nothing open to confirm, unlike Unity IAP.
			if (pays && builder.products.Contains (productId)) {
				listener.ProcessPurchase (new PurchaseEventArgs { purchasedProduct = product });
			} else {
				listener.OnPurchaseFailed (product, PurchaseFailureReason.PaymentDeclined);
			}
		}
	}
}
