/*
 * Managed component exposing a TryRestorePurchase entry point.
 */
using PRIBEVAN;

namespace Lantaro.MyChild
{
	public class RestorePurchases : ManagedBehaviour
	{
		public void TryRestorePurchase() {
		}
	}
}
