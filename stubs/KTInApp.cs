// Stand-in for the KTInApp store plug-in. No store is here: every purchase and restore answers
// failed, always.
using System;

public class KTInApp {
	static readonly KTInApp shared = new KTInApp();

	public event Action<string> KTPurchaseSuccessful;
	public event Action<string> KTPurchaseFailed;
	public event Action<string> KTRestorePurchaseSuccessful;
	public event Action<string> KTRestorePurchaseFailed;

	public static KTInApp SharedController() { return shared; }

	public void PurchaseProduct(string productId) {
		if(KTPurchaseFailed != null)
			KTPurchaseFailed("no store is available to buy " + productId);
	}

	public void RestorePurchases() {
		if(KTRestorePurchaseFailed != null)
			KTRestorePurchaseFailed("no store is available to restore purchases");
	}
}
