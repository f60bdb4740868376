// Stand-in for the PlayFab client models of receipt validation (PlayFab.ClientModels
// ValidateGooglePlayPurchaseRequest/Result, ValidateIOSReceiptResult).
namespace PlayFab.ClientModels
{
	public class ValidateGooglePlayPurchaseRequest
	{
		public string ReceiptJson;
		public string Signature;
		public string CurrencyCode;
		public uint? PurchasePrice;
	}

	public class ValidateGooglePlayPurchaseResult
	{
	}

	public class ValidateIOSReceiptResult
	{
	}
}
