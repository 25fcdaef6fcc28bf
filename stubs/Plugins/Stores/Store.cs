// Stand-in for the game's store plug-in (namespace Stores): every purchase is answered unpaid.
using System;

namespace Stores
{
	public enum PurchaseState { Unpaid, Paid }

	public static class Store
	{
		public static PurchaseState Purchase(string productId)
		{
			return PurchaseState.Unpaid;
		}

		public static void Purchase(string productId, Action<string, PurchaseState> onResult)
		{
			if (onResult != null)
				onResult(productId, Purchase(productId));
		}
	}
}
