// Plain stand-in of the app store's billing service: it knows no prices and answers every purchase unpaid.
// Only a test's own call to AnswerPaidForTest makes it answer paid.
using System;
using UnityEngine;

public static class Billing {
	private static bool answerPaid;

	public static void AnswerPaidForTest (bool paid) {
		answerPaid = paid;
	}

	public static string GetPrice (string sku) {
		return string.Empty;
	}

	public static void Purchase (string sku, Action<string, bool> onResult) {
		Debug.Log ("Billing: purchase of " + sku + (answerPaid ? " paid" : " not paid"));
		onResult (sku, answerPaid);
	}
}
