// Stands in for the device's app store billing (Google Play): the app registers its product ids,
// a purchase answers through a callback, and a paid purchase stays pending (reported, for
// registered ids, by Restore) until the app finishes it. It answers unpaid: a purchase
// fails and a restore finds nothing, unless a test has called ApproveNextPurchase.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Billing
{
	public static class Store
	{
		static readonly HashSet<string> products = new HashSet<string>();
		static readonly HashSet<string> pending = new HashSet<string>();
		static bool approveNext;

		/// <summary>Makes the next purchase go through. For tests only.</summary>
		public static void ApproveNextPurchase()
		{
			approveNext = true;
		}

		public static void Register(IEnumerable<string> productIds)
		{
			products.UnionWith(productIds);
		}

		/// <summary>Calls back true when paid; the purchase then stays pending until Finish.</summary>
		public static void Purchase(string productId, Action<bool> callback)
		{
			bool paid = approveNext;
			approveNext = false;
			if (paid)
				pending.Add(productId);
			ServiceTrace.Add("Billing: purchase " + productId + (paid ? " paid" : " not paid"));
			callback(paid);
		}

		/// <summary>The app has granted the purchase (consumed).</summary>
		public static void Finish(string productId)
		{
			pending.Remove(productId);
		}

		/// <summary>Calls back with the registered ids whose purchases are still pending.</summary>
		public static void Restore(Action<string[]> callback)
		{
			string[] ids = pending.Where(products.Contains).ToArray();
			ServiceTrace.Add("Billing: restore found " + ids.Length);
			callback(ids);
		}
	}
}
