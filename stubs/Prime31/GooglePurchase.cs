// Stand-in for Prime31's Google Play billing purchase record (not here): the product and order ids.
namespace Prime31 {
	public class GooglePurchase {
		public string productId;
		public string orderId;
	}
}
