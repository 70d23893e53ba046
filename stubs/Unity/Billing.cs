// Stand-in for the store's in-app billing (UnityEngine.Purchasing): no payment is ever taken; a purchase answers unpaid unless a test sets Store.AnswerPaid.
namespace Billing
{
	public static class Store
	{
		public static bool AnswerPaid { get; set; }

		public static bool Purchase(string productId)
		{
			return AnswerPaid && !string.IsNullOrEmpty(productId);
		}
	}
}
