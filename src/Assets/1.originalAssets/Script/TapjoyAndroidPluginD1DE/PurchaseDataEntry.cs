/*
 * Serializable holder for four purchase strings, all null until assigned; ToString joins them into
 * one labelled line.
 */
using System;
using UnityEngine;

/// <summary>
/// Purchase data entry from Google purchase returns.
/// </summary>
[Serializable]
public class PurchaseDataEntry {
	
	public string payload = null;
	public string signature = null;
	public string purchaseData = null;
	public string productId = null;
	
	public override string ToString() {
		return string.Format("[PurchaseDataEntry] payload : {0}, signature : {1}, purchaseData : {2}, productId : {3}", payload, signature, purchaseData, productId);
	}
}
