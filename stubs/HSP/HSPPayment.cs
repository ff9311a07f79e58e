// Stand-in for HSPPayment (the HSP SDK, hangame Smart Platform: in-app payment), for running the game's scripts outside Unity.
using System.Collections.Generic;

/// <summary>
/// The store's product list is empty unless a test adds products; nothing is ever paid here. The answer
/// arrives on the next frame.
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

	public static void requestProductInfos(HSPRequestProductInfosCB callback)
	{
		List<HSPProductInfo> products = new List<HSPProductInfo>(s_products);
		HSPResult result = new HSPResult(HSPResult.HSPResultCode.HSP_RESULT_SUCCESS, products.Count + " products");
		HSPCore.Answer(() => callback.OnProductInfosReceive(products, result));
	}

	/// <summary>Not HSP API: for tests, puts a product on sale in the store.</summary>
	public static void AddProduct(string productId, string price, string currencyCode)
	{
		s_products.Add(new HSPProductInfo(productId, price, currencyCode));
	}

	internal static void ClearProducts()
	{
		s_products.Clear();
	}
}
