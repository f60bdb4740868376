// Stand-in for the Unity IAP interfaces and enums the game's purchase manager uses
// (UnityEngine.Purchasing IStoreListener, IStoreController, IExtensionProvider, ProductType,
// InitializationFailureReason, PurchaseProcessingResult, PurchaseFailureReason).
namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable,
		NonConsumable
	}

	public enum InitializationFailureReason
	{
		NoProductsAvailable
	}

	public enum PurchaseProcessingResult
	{
		Pending = 1
	}

	public enum PurchaseFailureReason
	{
		ProductUnavailable
	}

	/// <summary>What the game hands the store: its answers to initialization and purchases.</summary>
	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);

		void OnInitializeFailed(InitializationFailureReason error);

		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

		void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
	}

	/// <summary>The initialized store: its products, and purchases.</summary>
	public interface IStoreController
	{
		ProductCollection products { get; }

		void InitiatePurchase(Product product);

		void ConfirmPendingPurchase(Product product);
	}

	/// <summary>The stores' own extensions (none in the stand-in).</summary>
	public interface IExtensionProvider
	{
	}
}
