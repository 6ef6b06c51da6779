// Stand-in for Prime31's Google Play billing product details (not here): the product id and its price text.
namespace Prime31 {
	public class GoogleSkuInfo {
		public string productId;
		public string price;
	}
}
