// Stand-in for the game's store plug-in (namespace Stores): a purchase is answered unpaid unless a test sets Paid.
using System;

namespace Stores
{
	public enum PurchaseState { Unpaid, Paid }

	public static class Store
	{
		// Set by a test alone: the purchases answer paid.
		public static bool Paid;

		public static PurchaseState Purchase(string productId)
		{
			return Paid ? PurchaseState.Paid : PurchaseState.Unpaid;
		}

		public static void Purchase(string productId, Action<string, PurchaseState> onResult)
		{
			if (onResult != null)
				onResult(productId, Purchase(productId));
		}
	}
}
