// Stand-in for the app store's billing: every purchase is answered unpaid. Only a test's own call may
// set Paid.
public static class Store
{
	public static bool Paid;

	public static void Buy(string productId, System.Action<bool, string> done)
	{
		done(Paid, Paid ? null : "The store did not complete the purchase of " + productId);
	}
}
