// Stand-in for HSPPayment (the HSP SDK, hangame Smart Platform: in-app payment), for running the game's scripts outside Unity.
using System.Collections.Generic;

/// <summary>
/// The store's product list is empty unless a test adds products; nothing is ever paid here unless a test
/// marks a purchase paid. The answer arrives on the next frame.
/// </summary>
public static class HSPPayment
{
	public interface HSPRequestProductInfosCB
	{
		void OnProductInfosReceive(List<HSPProductInfo> productInfos, HSPResult result);
	}

	public class HSPProductInfo
	{
		private readonly string m_productId;
		private readonly string m_price;
		private readonly string m_currencyCode;

		internal HSPProductInfo(string productId, string price, string currencyCode)
		{
			m_productId = productId;
			m_price = price;
			m_currencyCode = currencyCode;
		}

		public string GetProductID()
		{
			return m_productId;
		}

		/// <summary>The price as the store shows it, in the local currency.</summary>
		public string GetPrice()
		{
			return m_price;
		}

		/// <summary>ISO 4217 code of the price, for example "KRW".</summary>
		public string GetCurrencyCode()
		{
			return m_currencyCode;
		}
	}

	private static readonly List<HSPProductInfo> s_products = new List<HSPProductInfo>();
	private static readonly List<string> s_paid = new List<string>();

	public static void requestProductInfos(HSPRequestProductInfosCB callback)
	{
		List<HSPProductInfo> products = new List<HSPProductInfo>(s_products);
		HSPResult result = new HSPResult(HSPResult.HSPResultCode.HSP_RESULT_SUCCESS, products.Count + " products");
		HSPCore.Answer(() => callback.OnProductInfosReceive(products, result));
	}

	public delegate void HSPPurchaseCB(HSPResult result);

	/// <summary>
	/// Buys one of a product on sale. Nothing is paid here: the answer is unpaid unless a test's own MarkPaid
	/// call paid this purchase beforehand.
	/// </summary>
	public static void requestPurchase(string productId, HSPPurchaseCB callback)
	{
		HSPResult result;
		if (!s_products.Exists(product => product.GetProductID() == productId))
		{
			result = new HSPResult(HSPResult.HSPResultCode.HSP_RESULT_INVALID_PARAMETER, "no product " + productId);
		}
		else if (s_paid.Remove(productId))
		{
			result = new HSPResult(HSPResult.HSPResultCode.HSP_RESULT_SUCCESS, productId + " paid");
		}
		else
		{
			result = new HSPResult(HSPResult.HSPResultCode.HSP_RESULT_PAYMENT_NOT_PAID, productId + " not paid");
		}
		HSPCore.Answer(() => callback(result));
	}

	/// <summary>Not HSP API: visible to the tests only, pays the next purchase of this product.</summary>
	internal static void MarkPaid(string productId)
	{
		s_paid.Add(productId);
	}

	/// <summary>Not HSP API: for tests, puts a product on sale in the store.</summary>
	internal static void AddProduct(string productId, string price, string currencyCode)
	{
		s_products.Add(new HSPProductInfo(productId, price, currencyCode));
	}

	internal static void ClearProducts()
	{
		s_products.Clear();
		s_paid.Clear();
	}
}
