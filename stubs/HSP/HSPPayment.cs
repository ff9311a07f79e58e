// Stand-in for HSPPayment (the HSP SDK, hangame Smart Platform: in-app payment), for running the game's scripts outside Unity.
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json.Nodes;

/// <summary>
/// The store sells the products that the game's shop sells for real money: the static_tbl_store rows of
/// buyType 20 in the base data of the game server stand-in, each at its buyValue in USD (none with no game
/// server). Nothing is ever paid here unless a test marks a purchase paid. The answer arrives on the next frame.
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

	private static readonly List<string> s_paid = new List<string>();

	private static List<HSPProductInfo> Products()
	{
		List<HSPProductInfo> products = new List<HSPProductInfo>();
		JsonNode baseData = HSPCore.AskGameServer("cmd", "baseData");
		AddProducts(baseData == null ? null : baseData["baseData"]["static_tbl_store"], products);
		return products;
	}

	/// <summary>The rows of static_tbl_store, whose sections are lists or objects of lists, that are sold for real money.</summary>
	private static void AddProducts(JsonNode node, List<HSPProductInfo> products)
	{
		if (node is JsonArray)
		{
			foreach (JsonNode row in node.AsArray())
			{
				AddProducts(row, products);
			}
		}
		else if (node is JsonObject && !node.AsObject().ContainsKey("idx"))
		{
			foreach (KeyValuePair<string, JsonNode> section in node.AsObject())
			{
				AddProducts(section.Value, products);
			}
		}
		else if (node != null && (int)node["buyType"] == 20)
		{
			products.Add(new HSPProductInfo((string)node["productCode"], ((double)node["buyValue"]).ToString("#,##0.##", CultureInfo.InvariantCulture), "USD"));
		}
	}

	public static void requestProductInfos(HSPRequestProductInfosCB callback)
	{
		List<HSPProductInfo> products = Products();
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
		if (!Products().Exists(product => product.GetProductID() == productId))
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

	internal static void ClearPaid()
	{
		s_paid.Clear();
	}
}
