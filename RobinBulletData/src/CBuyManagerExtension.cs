namespace BP2UI
{
	/// <summary>
	/// The mini-pet box purchases of CBuyManager, which only the popups that use this namespace
	/// make. The server takes the price and refuses what the player cannot pay.
	/// </summary>
	public static class CBuyManagerExtension
	{
		public static void ExpandMiniPetInventory(this CBuyManager manager, int storeIdx, BP2NetResponseHandler.delegateCompleteWithReturnCode callback)
		{
			BP2Net.Instance.ExpandMiniPetInventory(storeIdx, (retCode, minipetMaxCount, restJewel) => callback(retCode));
		}

		public static void openMiniPetSlot(this CBuyManager manager, int slotIdx, BP2NetResponseHandler.delegateCompleteWithReturnCode callback)
		{
			BP2Net.Instance.UnlockMiniPetSlot(slotIdx, callback);
		}
	}
}
