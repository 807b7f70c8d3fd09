// Stand-in for the store's billing service behind Purchaser: every purchase and restore answers unpaid.
// Only a test's own call to AnswerPaid makes it answer paid.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Billing {
	public static class BillingStore {
		static bool paid;
		static List<string> bought = new List<string>();

		public static void AnswerPaid(bool answer) { paid = answer; }

		public static void Purchase(string productId, Action<bool> done) {
			Debug.Log("Billing: " + productId + (paid ? " paid" : " unpaid"));
			if (paid) bought.Add(productId);
			done(paid);
		}

		public static void Restore(Action<string[]> done) {
			done(paid ? bought.ToArray() : new string[0]);
		}
	}
}
