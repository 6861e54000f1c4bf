/*
 * Managed component whose start step defers entirely to the base class.
 */
using PRIBEVAN;

namespace Lantaro.MyChild
{
	public class PurchaseStarter : ManagedBehaviour
	{
		protected override void OnStart()
		{
			base.OnStart();
		}
	}
}
